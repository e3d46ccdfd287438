using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Acknowledges the written SPC configuration of a SENT channel
    /// </summary>
    public class SENTWriteSPCCfgResponseMessage : ChannelResponseMessage
    {
        public override MessageId MessageId => MessageId.SENTChannelSPCConfigRequest;
    }
}
