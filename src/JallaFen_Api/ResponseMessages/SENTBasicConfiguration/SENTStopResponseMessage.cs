using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Reports a stopped SENT channel
    /// </summary>
    public class SENTStopResponseMessage : ChannelResponseMessage
    {
        public override MessageId MessageId => MessageId.SENTChannelStopResponse;
    }
}
