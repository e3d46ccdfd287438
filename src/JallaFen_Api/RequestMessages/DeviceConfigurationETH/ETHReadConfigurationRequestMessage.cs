/*
 * Asks for the Ethernet configuration with an empty payload, because Write is not overridden here.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationETH
{
    /// <summary>
    /// Reads the Ethernet configuration
    /// </summary>
    public class ETHReadConfigurationRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.EthernetStaticIPConfigurationResponse;
    }
}
