/*
 * Sends a new default gateway to the device, and the payload holds only that address.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationETH
{
    /// <summary>
    /// Writes the default gateway
    /// </summary>
    public class ETHWriteDefaultGatewayRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.EthernetDefaultGatewayIPConfigurationRequest;

        public string DefaultGateway { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            // The address's byte layout comes entirely from the WriteIPAddress extension, and
            // nothing is written before or after it.
            writer.WriteIPAddress(DefaultGateway);
        }
    }
}
