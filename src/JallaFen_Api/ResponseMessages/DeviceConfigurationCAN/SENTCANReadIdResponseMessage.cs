/*
 * Decodes the device's reply carrying the alternative CAN identifier of a SENT channel.
 * ResponseMessage.Decode finds this class by its RxAltMessageIdResponse id and hands Read a reader
 * over the payload.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Alternative CAN identifier of a SENT channel read from the device
    /// </summary>
    public class SENTCANReadIdResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.RxAltMessageIdResponse;

        public ChannelId RelatedSENTChannelId { get; private set; }

        public uint CANId { get; private set; }

        public bool IsExtendedId { get; private set; }

        public bool IsCANFD { get; private set; }

        public bool BRS { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            // The payload is eight bytes in this order: a channel byte, a little-endian 32-bit
            // identifier, then three one-byte flags that each read as true when nonzero.
            RelatedSENTChannelId = (ChannelId)reader.ReadByte();
            CANId = reader.ReadUInt32();
            IsExtendedId = reader.ReadBoolean();
            IsCANFD = reader.ReadBoolean();
            BRS = reader.ReadBoolean();
        }
    }
}
