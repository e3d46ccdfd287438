using System.IO;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationETH
{
    /// <summary>
    /// Writes the Ethernet configuration; laid out like the answer to its read without the read-only MAC address
    /// </summary>
    public class ETHWriteConfigurationRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.EthernetStaticIPConfigurationRequest;

        public string IPAddress { get; set; }

        public string SubnetMask { get; set; }

        public ushort EthernetPort { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            writer.WriteIPAddress(IPAddress);
            writer.WriteIPAddress(SubnetMask);
            writer.Write(EthernetPort);
        }
    }
}
