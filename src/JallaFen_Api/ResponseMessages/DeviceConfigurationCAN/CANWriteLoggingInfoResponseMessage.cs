using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Acknowledges the written logging configuration of a CAN channel
    /// </summary>
    public class CANWriteLoggingInfoResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.CANChannelLoggingConfigRequest;

        public CANChannelId CANChannelId { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            CANChannelId = (CANChannelId)reader.ReadByte();
        }
    }
}
