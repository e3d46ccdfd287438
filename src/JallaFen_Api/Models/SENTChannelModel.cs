/*
 * Extends a SENT channel with two display flags and an IsSet flag that records whether a
 * configuration has been applied, with setters going through the base OnPropertyChanged.
 */
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.SENTChannels;

namespace TorvoTo.JallaFen.App.Models
{
    public class SENTChannelModel : SENTChannel
    {
        private bool showMessages;

        public bool ShowMessages
        {
            get => showMessages;
            set => OnPropertyChanged(ref showMessages, value);
        }

        private bool showMessagesSlow;

        public bool ShowMessagesSlow
        {
            get => showMessagesSlow;
            set => OnPropertyChanged(ref showMessagesSlow, value);
        }

        private bool isSet;
        public bool IsSet
        {
            get => isSet;
            private set => OnPropertyChanged(ref isSet, value);
        }

        public SENTChannelModel(ChannelId id) : base(id)
        {
            // Both flags start true and are written to the fields directly, so construction does
            // not go through the notifying setters.
            showMessages = true;
            showMessagesSlow = true;
        }

        public override void SetConfiguration(SENTChannelConfiguration config)
        {
            base.SetConfiguration(config);
            // IsSet is set to true only after the base call returns, and this class never sets it
            // back to false.
            IsSet = true;
        }
    }

}
