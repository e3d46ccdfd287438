/*
 * Builds the payload that writes one part of an analogue input's configuration. The input id and
 * operation bytes come first, followed only by the fields that the operation covers. Properties
 * that belong to another operation may be set but are ignored by Write.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Writes one part of the configuration of an analogue input; laid out like the answer to its read,
    /// only the values of the operation are written
    /// </summary>
    public class SENTADCWriteConfigRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.AnalogueInputChannelConfigRequest;

        public AnalogueInputChannelId AnalogueInputChannelId { get; set; }

        public ADCConfigOperation Operation { get; set; }

        public ChannelId? BoundSENTChannelId { get; set; }

        public NibbleOrder NibbleOrder { get; set; }

        public byte StartBit { get; set; }

        public byte BitLength { get; set; }

        public float Offset { get; set; }

        public float Multiplier { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            writer.Write((byte)AnalogueInputChannelId);
            writer.Write((byte)Operation);
            // For BindSENTChannel, the channel, nibble order, StartBit, BitLength and a 4-byte
            // float Offset follow. For Multiplier, only a 4-byte float follows, so the payload is
            // 6 bytes in all. Any other operation sends just the two leading bytes.
            switch (Operation)
            {
                case ADCConfigOperation.BindSENTChannel:
                    // WriteNullableChannelId decides how a null BoundSENTChannelId is encoded.
                    writer.WriteNullableChannelId(BoundSENTChannelId);
                    writer.Write((byte)NibbleOrder);
                    writer.Write(StartBit);
                    writer.Write(BitLength);
                    writer.Write(Offset);
                    break;
                case ADCConfigOperation.Multiplier:
                    writer.Write(Multiplier);
                    break;
            }
        }
    }
}
