/*
 * Parses a CAN channel's logging configuration, which is one byte for the channel id followed by
 * one boolean byte, read in that order.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Logging configuration of a CAN channel read from the device
    /// </summary>
    public class CANReadLoggingInfoResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.CANChannelLoggingConfigResponse;

        public CANChannelId CANChannelId { get; private set; }

        public bool LoggingEnabled { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            CANChannelId = (CANChannelId)reader.ReadByte();
            // ReadBoolean treats any nonzero byte as true, so only a zero byte means logging is
            // off.
            LoggingEnabled = reader.ReadBoolean();
        }
    }
}
