using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Writes the CAN TX identifier; laid out like the answer to its read
    /// </summary>
    public class CANWriteTXIdRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.TxIdRequest;

        public uint CANTXId { get; set; }

        public bool IsExtendedId { get; set; }

        public bool IsCANFD { get; set; }

        public bool BRS { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            writer.Write(CANTXId);
            writer.Write(IsExtendedId);
            writer.Write(IsCANFD);
            writer.Write(BRS);
        }
    }
}
