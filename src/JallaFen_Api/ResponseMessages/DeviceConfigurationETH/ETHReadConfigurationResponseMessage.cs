/*
 * Decodes the device's static Ethernet settings: two addresses through the ReadIPAddress helper,
 * then the port and the MAC address, read in that fixed order from the payload that Decode
 * supplies.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationETH
{
    /// <summary>
    /// Ethernet configuration read from the device
    /// </summary>
    public class ETHReadConfigurationResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.EthernetStaticIPConfigurationResponse;

        public string IPAddress { get; private set; }

        public string SubnetMask { get; private set; }

        public ushort EthernetPort { get; private set; }

        public byte[] MACAddress { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            IPAddress = reader.ReadIPAddress();
            SubnetMask = reader.ReadIPAddress();
            // The port is a little-endian 16-bit value. ReadBytes returns a shorter array instead
            // of throwing if the payload ends before six MAC bytes.
            EthernetPort = reader.ReadUInt16();
            MACAddress = reader.ReadBytes(6);
        }
    }
}
