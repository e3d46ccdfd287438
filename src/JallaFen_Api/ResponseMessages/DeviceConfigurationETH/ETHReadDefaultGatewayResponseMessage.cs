/*
 * Decodes the device's default gateway reply. The only value read is one address taken by the
 * ReadIPAddress helper, and Decode selects this class by its
 * EthernetDefaultGatewayIPConfigurationResponse id.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationETH
{
    /// <summary>
    /// Default gateway read from the device
    /// </summary>
    public class ETHReadDefaultGatewayResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.EthernetDefaultGatewayIPConfigurationResponse;

        public string DefaultGateway { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            DefaultGateway = reader.ReadIPAddress();
        }
    }
}
