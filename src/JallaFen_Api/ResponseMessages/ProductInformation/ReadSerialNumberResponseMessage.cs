/*
 * Decodes the serial number reply: four little-endian payload bytes form one unsigned number, so
 * bytes 01 00 00 00 give serial number 1.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.ProductInformation
{
    /// <summary>
    /// Serial number of the device
    /// </summary>
    public class ReadSerialNumberResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.SerialNumberResponse;

        public uint SerialNumber { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            SerialNumber = reader.ReadUInt32();
        }
    }
}
