/*
 * Writes a SENT channel's settings after the base channel payload. Direction, nibble count, slow
 * channel mode and CRC mode each go out as one byte, and the swap flag as a one-byte boolean.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Writes the configuration of a SENT channel; laid out like the answer to its read
    /// </summary>
    public class SENTWriteCfgRequestMessage : ChannelRequestMessage
    {
        public override MessageId MessageId => MessageId.SENTChannelConfigurationRequest;

        public Direction Direction { get; set; }

        public byte NibbleCount { get; set; }

        public SlowChannelMode SlowChannelMode { get; set; }

        public CrcMode CrcMode { get; set; }

        public bool SwapFastDataNibbles { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            // The base payload must come first, because the settings follow it at fixed positions
            // and moving this call would shift every field.
            base.Write(writer);
            writer.Write((byte)Direction);
            writer.Write(NibbleCount);
            writer.Write((byte)SlowChannelMode);
            writer.Write((byte)CrcMode);
            writer.Write(SwapFastDataNibbles);
        }
    }
}
