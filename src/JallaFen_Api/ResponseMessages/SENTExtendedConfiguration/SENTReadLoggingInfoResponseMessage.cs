/*
 * Decodes a SENT channel's logging settings: after the base part, an enabled flag byte and two
 * mode bytes cast to ChannelLogMode and LogMode, in that order.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTExtendedConfiguration
{
    /// <summary>
    /// Logging configuration of a SENT channel read from the device
    /// </summary>
    public class SENTReadLoggingInfoResponseMessage : ChannelResponseMessage
    {
        public override MessageId MessageId => MessageId.SENTChannelLoggingConfigResponse;

        public bool LoggingEnabled { get; private set; }

        public ChannelLogMode ChannelLogMode { get; private set; }

        public LogMode LogMode { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            // The base part comes first in the payload, so it must be read before the three
            // logging bytes.
            base.Read(reader);
            LoggingEnabled = reader.ReadBoolean();
            ChannelLogMode = (ChannelLogMode)reader.ReadByte();
            LogMode = (LogMode)reader.ReadByte();
        }
    }
}
