using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationETH
{
    /// <summary>
    /// Reports the default Ethernet settings restored
    /// </summary>
    public class ETHResetConfigurationResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.EthernetConfigurationResetResponse;
    }
}
