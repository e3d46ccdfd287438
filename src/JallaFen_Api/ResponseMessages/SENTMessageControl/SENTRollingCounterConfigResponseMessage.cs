using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTMessageControl
{
    /// <summary>
    /// Reports the rolling counter configuration of a SENT channel applied
    /// </summary>
    public class SENTRollingCounterConfigResponseMessage : ChannelResponseMessage
    {
        public override MessageId MessageId => MessageId.SENTToggleRollingCounterResponse;
    }
}
