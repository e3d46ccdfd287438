using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Writes the CAN RX identifier; laid out like the answer to its read
    /// </summary>
    public class CANWriteRXIdRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.RxIdRequest;

        public uint CANRXId { get; set; }

        public bool IsExtendedId { get; set; }

        public bool IsCANFD { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            writer.Write(CANRXId);
            writer.Write(IsExtendedId);
            writer.Write(IsCANFD);
        }
    }
}
