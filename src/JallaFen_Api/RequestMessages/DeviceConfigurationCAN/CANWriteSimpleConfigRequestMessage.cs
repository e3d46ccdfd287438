using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Writes the CAN protocol, baud rates and sample points; laid out like the answer to its read,
    /// the data baud rate and sample point only for CAN FD
    /// </summary>
    public class CANWriteSimpleConfigRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.CANSimpleConfigRequest;

        public CANProtocolType ProtocolType { get; set; }

        public CANDeviceArbitrationBaudRate ArbitrationBaudRate { get; set; }

        public CANSamplePoint ArbitrationSamplePoint { get; set; }

        public CANDeviceDataBaudRate DataBaudRate { get; set; }

        public CANSamplePoint DataSamplePoint { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            writer.Write((byte)ProtocolType);
            writer.Write((byte)ArbitrationBaudRate);
            writer.Write((byte)ArbitrationSamplePoint);
            if (ProtocolType == CANProtocolType.CANFD)
            {
                writer.Write((byte)DataBaudRate);
                writer.Write((byte)DataSamplePoint);
            }
        }
    }
}
