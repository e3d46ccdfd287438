/*
 * Decodes a SENT channel's base configuration. After the fields read by the ChannelResponseMessage
 * base, five bytes give the direction, the nibble count, the slow channel mode, the CRC mode and
 * the nibble swap flag. ToSENTChannelConfiguration copies these into an object that
 * SENTChannel.SetConfiguration can apply.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.SENTChannels;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Configuration of a SENT channel read from the device
    /// </summary>
    public class SENTReadCfgResponseMessage : ChannelResponseMessage
    {
        public override MessageId MessageId => MessageId.SENTChannelConfigurationResponse;

        public Direction Direction { get; private set; }

        public byte NibbleCount { get; private set; }

        public SlowChannelMode SlowChannelMode { get; private set; }

        public CrcMode CrcMode { get; private set; }

        public bool SwapFastDataNibbles { get; private set; }

        /// <summary>
        /// Sets only the five base fields and does not fill SPCConfiguration or
        /// LoggingConfiguration. Where those stay null, SetConfiguration keeps the channel's
        /// current SPC and logging values.
        /// </summary>
        public SENTChannelConfiguration ToSENTChannelConfiguration()
        {
            return new SENTChannelConfiguration
            {
                Direction = Direction,
                NibbleCount = NibbleCount,
                SlowChannelMode = SlowChannelMode,
                CrcMode = CrcMode,
                SwapFastDataNibbles = SwapFastDataNibbles
            };
        }

        protected override void Read(BinaryReader reader)
        {
            // The base part must be read first because it comes before these fields in the
            // payload.
            base.Read(reader);
            Direction = (Direction)reader.ReadByte();
            NibbleCount = reader.ReadByte();
            SlowChannelMode = (SlowChannelMode)reader.ReadByte();
            CrcMode = (CrcMode)reader.ReadByte();
            SwapFastDataNibbles = reader.ReadBoolean();
        }
    }
}
