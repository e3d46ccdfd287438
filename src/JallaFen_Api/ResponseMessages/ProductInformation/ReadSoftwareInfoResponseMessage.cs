/*
 * Decodes the firmware version reply from two payload bytes, major first and then minor, after
 * Decode picks this class by its FWVersionResponse id. Example: bytes 3 then 0 give major 3 and
 * minor 0.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.ProductInformation
{
    /// <summary>
    /// Firmware version of the device
    /// </summary>
    public class ReadSoftwareInfoResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.FWVersionResponse;

        public byte FwVersionMajor { get; private set; }

        public byte FwVersionMinor { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            FwVersionMajor = reader.ReadByte();
            FwVersionMinor = reader.ReadByte();
        }
    }
}
