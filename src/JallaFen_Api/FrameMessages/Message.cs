/*
 * Holds the fields shared by all SENT frames: error flag, direction, channel, frame type,
 * timestamp, the received and calculated CRC, and the error type. Write emits the error flag,
 * direction and channel first, then the CRC pair and error type. A subclass's static reader reads
 * the first three itself to call the constructor, then calls ReadCommonFields, so both sides must
 * keep this byte order. Timestamp and FrameType are not written, and the frame type comes from the
 * subclass constructor.
 */
using System;
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.FrameMessages
{
    /// <summary>
    /// SENT frame received or transmitted on a channel
    /// </summary>
    public abstract class Message
    {
        protected Message(bool isErrorFrame, Direction direction, ChannelId channelId, SENTFrameType frameType)
        {
            IsErrorFrame = isErrorFrame;
            Direction = direction;
            ChannelId = channelId;
            FrameType = frameType;
        }

        public TimeSpan? Timestamp { get; set; }

        public bool IsErrorFrame { get; }

        public ChannelId ChannelId { get; }

        public SENTFrameType FrameType { get; }

        public Direction Direction { get; }

        public byte CrcReceived { get; set; }

        public byte CrcCalculated { get; set; }

        public FrameErrorType ErrorType { get; set; }

        /// <summary>
        /// Writes the frame; the first three fields are the constructor arguments
        /// </summary>
        internal virtual void Write(BinaryWriter writer)
        {
            writer.Write(IsErrorFrame);
            writer.Write((byte)Direction);
            writer.Write((byte)ChannelId);
            writer.Write(CrcReceived);
            writer.Write(CrcCalculated);
            writer.Write((byte)ErrorType);
        }

        /// <summary>
        /// Reads only the three bytes Write emits after the constructor fields. The caller must
        /// already have consumed the error flag, direction and channel bytes.
        /// </summary>
        protected void ReadCommonFields(BinaryReader reader)
        {
            CrcReceived = reader.ReadByte();
            CrcCalculated = reader.ReadByte();
            ErrorType = (FrameErrorType)reader.ReadByte();
        }
    }
}
