/*
 * Decodes the hardware version reply from two payload bytes, major first and then minor, after
 * Decode picks this class by its HWInfoResponse id. Example: bytes 2 then 1 give major 2 and minor
 * 1.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.ProductInformation
{
    /// <summary>
    /// Hardware version of the device
    /// </summary>
    public class ReadHardwareInfoResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.HWInfoResponse;

        public byte HwVersionMajor { get; private set; }

        public byte HwVersionMinor { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            HwVersionMajor = reader.ReadByte();
            HwVersionMinor = reader.ReadByte();
        }
    }
}
