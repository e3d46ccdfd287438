/*
 * Asks for the default gateway with an empty payload, because Write is not overridden here.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationETH
{
    /// <summary>
    /// Reads the default gateway
    /// </summary>
    public class ETHReadDefaultGatewayRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.EthernetDefaultGatewayIPConfigurationResponse;
    }
}
