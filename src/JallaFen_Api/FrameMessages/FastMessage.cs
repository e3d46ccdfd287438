/*
 * Represents one SENT fast channel frame and its binary form. After the fields written by
 * base.Write come the status, an error code byte and a length-prefixed array of data nibbles. Read
 * consumes the leading fields itself, then the common fields, then its own fields, so it must
 * follow the order that Write and base.Write produce.
 */
using System;
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.FrameMessages
{
    /// <summary>
    /// SENT fast channel frame: status nibble and data nibbles
    /// </summary>
    public class FastMessage : Message
    {
        /// <summary>
        /// An absent ErrorCode is written as this byte and read back as null, so a FrameErrorCode
        /// with this value would also read back as null.
        /// </summary>
        private const byte NoErrorCode = 0xFF;

        public FastMessage(bool isErrorFrame, Direction direction, ChannelId channelId)
            : base(isErrorFrame, direction, channelId, SENTFrameType.Fast)
        {
            DataNibbles = Array.Empty<byte>();
        }

        public byte Status { get; set; }

        public byte[] DataNibbles { get; set; }

        public FrameErrorCode? ErrorCode { get; set; }

        /// <summary>
        /// Reverses the order of the data nibbles
        /// </summary>
        public void SwapDataNibbles()
        {
            Array.Reverse(DataNibbles);
        }

        internal override void Write(BinaryWriter writer)
        {
            base.Write(writer);
            writer.Write(Status);
            writer.Write(ErrorCode.HasValue ? (byte)ErrorCode.Value : NoErrorCode);
            // The count is a single byte, so it can express at most 255 nibbles, and Read uses it
            // to know how many bytes follow.
            writer.Write((byte)DataNibbles.Length);
            writer.Write(DataNibbles);
        }

        internal static FastMessage Read(BinaryReader reader)
        {
            var message = new FastMessage(reader.ReadBoolean(), (Direction)reader.ReadByte(), (ChannelId)reader.ReadByte());
            message.ReadCommonFields(reader);
            message.Status = reader.ReadByte();
            var errorCode = reader.ReadByte();
            message.ErrorCode = errorCode == NoErrorCode ? null : (FrameErrorCode)errorCode;
            message.DataNibbles = reader.ReadBytes(reader.ReadByte());
            return message;
        }
    }
}
