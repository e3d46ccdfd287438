/*
 * Decodes the device's MAC address reply by taking the first six payload bytes as they come; a
 * shorter payload gives a shorter array rather than an error.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationETH
{
    /// <summary>
    /// MAC address reported by the device
    /// </summary>
    public class ETHReadMACAddressResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.EthernetMACAddressResponse;

        public byte[] MACAddress { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            MACAddress = reader.ReadBytes(6);
        }
    }
}
