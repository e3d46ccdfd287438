using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationETH
{
    /// <summary>
    /// Restores the default Ethernet settings
    /// </summary>
    public class ETHResetConfigurationRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.EthernetConfigurationResetResponse;
    }
}
