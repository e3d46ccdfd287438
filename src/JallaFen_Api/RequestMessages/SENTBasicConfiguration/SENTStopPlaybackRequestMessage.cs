using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Stops the playback of a device log on a SENT channel
    /// </summary>
    public class SENTStopPlaybackRequestMessage : ChannelRequestMessage
    {
        public override MessageId MessageId => MessageId.SENTStopPlaybackResponse;
    }
}
