using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Reports a started SENT channel
    /// </summary>
    public class SENTStartResponseMessage : ChannelResponseMessage
    {
        public override MessageId MessageId => MessageId.SENTChannelStartResponse;
    }
}
