using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Reads the SPC configuration of a SENT channel
    /// </summary>
    public class SENTReadSPCCfgRequestMessage : ChannelRequestMessage
    {
        public override MessageId MessageId => MessageId.SENTChannelSPCConfigResponse;
    }
}
