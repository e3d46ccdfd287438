/*
 * Decodes an analogue output's whole configuration in one fixed order: the output id, the bound
 * SENT channel, the nibble order, the start bit, the bit length, and then the offset and
 * multiplier as 4-byte floats. Unlike the analogue input reply, it has no operation byte, so all
 * parts arrive together.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Configuration of an analogue output read from the device
    /// </summary>
    public class SENTDACReadConfigResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.AnalogueOutputChannelConfigResponse;

        public AnalogueOutputChannelId AnalogueOutputChannelId { get; private set; }

        public ChannelId? BoundSENTChannelId { get; private set; }

        public NibbleOrder NibbleOrder { get; private set; }

        public byte StartBit { get; private set; }

        public byte BitLength { get; private set; }

        public float Offset { get; private set; }

        public float Multiplier { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            AnalogueOutputChannelId = (AnalogueOutputChannelId)reader.ReadByte();
            // This is the only nullable field; its nullable result allows an output with no bound
            // SENT channel.
            BoundSENTChannelId = reader.ReadNullableChannelId();
            NibbleOrder = (NibbleOrder)reader.ReadByte();
            StartBit = reader.ReadByte();
            BitLength = reader.ReadByte();
            Offset = reader.ReadSingle();
            Multiplier = reader.ReadSingle();
        }
    }
}
