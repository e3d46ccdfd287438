using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Writes the alternative CAN identifier of a SENT channel; laid out like the answer to its read
    /// </summary>
    public class SENTCANWriteIdRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.RxAltMessageIdRequest;

        public ChannelId RelatedSENTChannelId { get; set; }

        public uint CANId { get; set; }

        public bool IsExtendedId { get; set; }

        public bool IsCANFD { get; set; }

        public bool BRS { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            writer.Write((byte)RelatedSENTChannelId);
            writer.Write(CANId);
            writer.Write(IsExtendedId);
            writer.Write(IsCANFD);
            writer.Write(BRS);
        }
    }
}
