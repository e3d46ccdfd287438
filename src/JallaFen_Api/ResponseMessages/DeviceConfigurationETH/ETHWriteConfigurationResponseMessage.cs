using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationETH
{
    /// <summary>
    /// Acknowledges the written Ethernet configuration
    /// </summary>
    public class ETHWriteConfigurationResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.EthernetStaticIPConfigurationRequest;
    }
}
