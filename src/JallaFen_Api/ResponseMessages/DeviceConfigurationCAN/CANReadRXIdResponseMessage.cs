/*
 * Parses the CAN RX identifier report. It is a 4-byte identifier followed by one-byte extended-id
 * and CAN FD flags, six bytes in all.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// CAN RX identifier read from the device
    /// </summary>
    public class CANReadRXIdResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.RxIdResponse;

        public uint CANRXId { get; private set; }

        public bool IsExtendedId { get; private set; }

        public bool IsCANFD { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            // The identifier is read little-endian, so the bytes 0x00 0x01 0x00 0x00 give 0x100.
            CANRXId = reader.ReadUInt32();
            IsExtendedId = reader.ReadBoolean();
            IsCANFD = reader.ReadBoolean();
        }
    }
}
