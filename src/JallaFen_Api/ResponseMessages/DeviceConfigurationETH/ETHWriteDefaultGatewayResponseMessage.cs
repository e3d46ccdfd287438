using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationETH
{
    /// <summary>
    /// Acknowledges the written default gateway
    /// </summary>
    public class ETHWriteDefaultGatewayResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.EthernetDefaultGatewayIPConfigurationRequest;
    }
}
