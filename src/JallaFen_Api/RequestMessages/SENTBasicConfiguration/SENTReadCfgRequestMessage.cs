using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Reads the configuration of a SENT channel
    /// </summary>
    public class SENTReadCfgRequestMessage : ChannelRequestMessage
    {
        public override MessageId MessageId => MessageId.SENTChannelConfigurationResponse;
    }
}
