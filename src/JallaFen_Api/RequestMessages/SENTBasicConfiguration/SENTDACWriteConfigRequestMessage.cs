/*
 * Writes an analogue output's whole configuration in one fixed order. Unlike the analogue input
 * write, every field is always sent, whatever its value. The Offset and Multiplier floats go out
 * as 4 bytes each, so the length depends only on how WriteNullableChannelId encodes the bound
 * channel.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Writes the configuration of an analogue output; laid out like the answer to its read
    /// </summary>
    public class SENTDACWriteConfigRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.AnalogueOutputChannelConfigRequest;

        public AnalogueOutputChannelId AnalogueOutputChannelId { get; set; }

        public ChannelId? BoundSENTChannelId { get; set; }

        public NibbleOrder NibbleOrder { get; set; }

        public byte StartBit { get; set; }

        public byte BitLength { get; set; }

        public float Offset { get; set; }

        public float Multiplier { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            writer.Write((byte)AnalogueOutputChannelId);
            // WriteNullableChannelId decides how a null BoundSENTChannelId, meaning no bound
            // channel, is encoded.
            writer.WriteNullableChannelId(BoundSENTChannelId);
            writer.Write((byte)NibbleOrder);
            writer.Write(StartBit);
            writer.Write(BitLength);
            // BinaryWriter writes each float as 4 bytes, so Offset and Multiplier together take 8
            // bytes.
            writer.Write(Offset);
            writer.Write(Multiplier);
        }
    }
}
