using System;
using System.Runtime.CompilerServices;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;

namespace TorvoTo.JallaFen.Api.AnalogueChannels
{
    /// <summary>
    /// Analogue channel of the device bound to the data of a SENT channel
    /// </summary>
    public abstract class AnalogueChannelBase : ModelBase
    {
        private ChannelId? boundChannelId;
        private NibbleOrder nibbleOrder;
        private byte startBit;
        private byte bitLength;
        private float voltageOffset;
        private bool isChanged;

        public ChannelId? BoundChannelId
        {
            get => boundChannelId;
            set => SetConfigurationValue(ref boundChannelId, value);
        }

        public NibbleOrder NibbleOrder
        {
            get => nibbleOrder;
            set => SetConfigurationValue(ref nibbleOrder, value);
        }

        public byte StartBit
        {
            get => startBit;
            set => SetConfigurationValue(ref startBit, value);
        }

        public byte BitLength
        {
            get => bitLength;
            set => SetConfigurationValue(ref bitLength, value);
        }

        public float VoltageOffset
        {
            get => voltageOffset;
            set => SetConfigurationValue(ref voltageOffset, value);
        }

        /// <summary>
        /// True when the configuration was changed since it was last written or applied as a whole
        /// </summary>
        public bool IsChanged
        {
            get => isChanged;
            protected set => OnPropertyChanged(ref isChanged, value);
        }

        public abstract void ReadConfiguration(IPort port);

        public abstract void WriteConfiguration(IPort port);

        /// <summary>
        /// Starts the channel's work on a new connection
        /// </summary>
        public abstract void InitBehavior(Action<RequestMessage> sendRequest);

        protected void SetConfigurationValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (OnPropertyChanged(ref field, value, propertyName))
                IsChanged = true;
        }
    }
}
