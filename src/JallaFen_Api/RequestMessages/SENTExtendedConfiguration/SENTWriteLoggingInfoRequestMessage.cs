using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTExtendedConfiguration
{
    /// <summary>
    /// Writes the logging configuration of a SENT channel; laid out like the answer to its read
    /// </summary>
    public class SENTWriteLoggingInfoRequestMessage : ChannelRequestMessage
    {
        public override MessageId MessageId => MessageId.SENTChannelLoggingConfigRequest;

        public bool LoggingEnabled { get; set; }

        public ChannelLogMode ChannelLogMode { get; set; }

        public LogMode LogMode { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            base.Write(writer);
            writer.Write(LoggingEnabled);
            writer.Write((byte)ChannelLogMode);
            writer.Write((byte)LogMode);
        }
    }
}
