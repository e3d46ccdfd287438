/*
 * A slow-channel SENT message with a mode, an enhanced-format flag, a message id and a byte
 * payload. Write appends these after the base fields: mode, flag, id, a one-byte length and then
 * the data. Read consumes them in the same order, so the two methods must change together.
 */
using System;
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.FrameMessages
{
    /// <summary>
    /// SENT slow channel (serial) message: message id and data
    /// </summary>
    public class SlowMessage : Message
    {
        public SlowMessage(bool isErrorFrame, Direction direction, ChannelId channelId)
            : base(isErrorFrame, direction, channelId, SENTFrameType.Slow)
        {
            // Starts empty so that Data.Length is defined before any payload is assigned. A
            // message with no data writes a length of 0 and no data bytes.
            Data = Array.Empty<byte>();
        }

        public byte FrameMessageId { get; set; }

        public SlowChannelMode SlowChannelMode { get; set; }

        public bool EnhancedFormat { get; set; }

        public byte[] Data { get; set; }

        internal override void Write(BinaryWriter writer)
        {
            base.Write(writer);
            writer.Write((byte)SlowChannelMode);
            writer.Write(EnhancedFormat);
            writer.Write(FrameMessageId);
            writer.Write((byte)Data.Length);
            writer.Write(Data);
        }

        internal static SlowMessage Read(BinaryReader reader)
        {
            // The arguments are evaluated left to right, so they consume the error flag, direction
            // and channel bytes in the order base.Write emitted them.
            var message = new SlowMessage(reader.ReadBoolean(), (Direction)reader.ReadByte(), (ChannelId)reader.ReadByte());
            message.ReadCommonFields(reader);
            message.SlowChannelMode = (SlowChannelMode)reader.ReadByte();
            message.EnhancedFormat = reader.ReadBoolean();
            message.FrameMessageId = reader.ReadByte();
            // The one-byte length prefix written by Write tells ReadBytes how many payload bytes
            // follow.
            message.Data = reader.ReadBytes(reader.ReadByte());
            return message;
        }
    }
}
