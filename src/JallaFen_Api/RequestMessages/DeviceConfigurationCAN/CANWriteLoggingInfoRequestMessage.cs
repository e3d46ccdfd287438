using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Writes the logging configuration of a CAN channel; laid out like the answer to its read
    /// </summary>
    public class CANWriteLoggingInfoRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.CANChannelLoggingConfigRequest;

        public CANChannelId CANChannelId { get; set; }

        public bool LoggingEnabled { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            writer.Write((byte)CANChannelId);
            writer.Write(LoggingEnabled);
        }
    }
}
