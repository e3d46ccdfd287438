/*
 * Fills one buffer of a SENT channel's slow messages. After the base channel payload come two
 * boolean bytes, the buffer index, the slow message id and finally 16-bit data.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTMessageControl
{
    /// <summary>
    /// Fills one buffer of the slow messages a SENT channel transmits in turn
    /// </summary>
    public class SENTWriteSlowBufferWithMultiplexingRequestMessage : ChannelRequestMessage
    {
        public override MessageId MessageId => MessageId.SENTSendSlowMultiplexingRequest;

        public bool EnhancedSerial { get; set; }

        public bool BufferEnabled { get; set; }

        public byte BufferIndex { get; set; }

        public byte SlowFrameMessageId { get; set; }

        public ushort SlowFrameData { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            base.Write(writer);
            writer.Write(EnhancedSerial);
            writer.Write(BufferEnabled);
            writer.Write(BufferIndex);
            writer.Write(SlowFrameMessageId);
            // BinaryWriter writes the ushort little-endian, so 0x1234 goes out as the bytes 0x34
            // then 0x12.
            writer.Write(SlowFrameData);
        }
    }
}
