/*
 * Parses the CAN TX identifier report. It is a 4-byte identifier followed by extended-id, CAN FD
 * and BRS flags of one byte each, seven bytes in all.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// CAN TX identifier read from the device
    /// </summary>
    public class CANReadTXIdResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.TxIdResponse;

        public uint CANTXId { get; private set; }

        public bool IsExtendedId { get; private set; }

        public bool IsCANFD { get; private set; }

        public bool BRS { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            // The identifier is read little-endian, so the bytes 0xFF 0x07 0x00 0x00 give 0x7FF.
            CANTXId = reader.ReadUInt32();
            IsExtendedId = reader.ReadBoolean();
            IsCANFD = reader.ReadBoolean();
            BRS = reader.ReadBoolean();
        }
    }
}
