using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTExtendedConfiguration
{
    /// <summary>
    /// Acknowledges the written logging configuration of a SENT channel
    /// </summary>
    public class SENTWriteLoggingInfoResponseMessage : ChannelResponseMessage
    {
        public override MessageId MessageId => MessageId.SENTChannelLoggingConfigRequest;
    }
}
