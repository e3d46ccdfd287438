/*
 * Parses the CAN timing report. Protocol, arbitration baud rate and arbitration sample point are
 * one byte each, and two more bytes follow only for CAN FD. The protocol byte therefore sets the
 * expected length: three bytes, or five for CANFD.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// CAN protocol, baud rates and sample points read from the device; the data baud rate and sample point only for CAN FD
    /// </summary>
    public class CANReadSimpleConfigResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.CANSimpleConfigResponse;

        public CANProtocolType ProtocolType { get; private set; }

        public CANDeviceArbitrationBaudRate ArbitrationBaudRate { get; private set; }

        public CANSamplePoint ArbitrationSamplePoint { get; private set; }

        /// <summary>
        /// This stays null unless ProtocolType is CANFD, because only then are these bytes read.
        /// DataSamplePoint follows the same rule.
        /// </summary>
        public CANDeviceDataBaudRate? DataBaudRate { get; private set; }

        public CANSamplePoint? DataSamplePoint { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            ProtocolType = (CANProtocolType)reader.ReadByte();
            ArbitrationBaudRate = (CANDeviceArbitrationBaudRate)reader.ReadByte();
            ArbitrationSamplePoint = (CANSamplePoint)reader.ReadByte();
            // The casts accept any byte, so a value outside an enum is kept as it is rather than
            // rejected.
            if (ProtocolType == CANProtocolType.CANFD)
            {
                DataBaudRate = (CANDeviceDataBaudRate)reader.ReadByte();
                DataSamplePoint = (CANSamplePoint)reader.ReadByte();
            }
        }
    }
}
