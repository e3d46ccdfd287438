using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTExtendedConfiguration
{
    /// <summary>
    /// Reads the logging configuration of a SENT channel
    /// </summary>
    public class SENTReadLoggingInfoRequestMessage : ChannelRequestMessage
    {
        public override MessageId MessageId => MessageId.SENTChannelLoggingConfigResponse;
    }
}
