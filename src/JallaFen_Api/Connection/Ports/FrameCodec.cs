using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.Connection.Ports
{
    /// <summary>
    /// Frames of the device protocol: ushort message id, ushort payload length, payload; little-endian
    /// </summary>
    public class FrameCodec
    {
        public const int HeaderLength = 4;

        private readonly List<byte> buffer = new List<byte>();

        public static byte[] Encode(MessageId messageId, byte[] payload)
        {
            var frame = new byte[HeaderLength + payload.Length];
            BinaryPrimitives.WriteUInt16LittleEndian(frame, (ushort)messageId);
            BinaryPrimitives.WriteUInt16LittleEndian(frame.AsSpan(2), (ushort)payload.Length);
            payload.CopyTo(frame, HeaderLength);
            return frame;
        }

        /// <summary>
        /// Adds received bytes and returns the frames completed by them; a partial frame is kept for the next call
        /// </summary>
        public List<(MessageId MessageId, byte[] Payload)> Decode(byte[] data, int count)
        {
            buffer.AddRange(new ArraySegment<byte>(data, 0, count));

            var frames = new List<(MessageId, byte[])>();
            while (buffer.Count >= HeaderLength)
            {
                var length = buffer[2] | (buffer[3] << 8);
                if (buffer.Count < HeaderLength + length)
                    break;

                frames.Add(((MessageId)(buffer[0] | (buffer[1] << 8)), buffer.GetRange(HeaderLength, length).ToArray()));
                buffer.RemoveRange(0, HeaderLength + length);
            }

            return frames;
        }
    }
}
