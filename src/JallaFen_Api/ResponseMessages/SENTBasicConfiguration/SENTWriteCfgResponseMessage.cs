using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Acknowledges the written configuration of a SENT channel
    /// </summary>
    public class SENTWriteCfgResponseMessage : ChannelResponseMessage
    {
        public override MessageId MessageId => MessageId.SENTChannelConfigurationRequest;
    }
}
