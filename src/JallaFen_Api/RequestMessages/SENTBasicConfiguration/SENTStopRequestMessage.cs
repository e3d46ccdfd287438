using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Stops a SENT channel
    /// </summary>
    public class SENTStopRequestMessage : ChannelRequestMessage
    {
        public override MessageId MessageId => MessageId.SENTChannelStopResponse;
    }
}
