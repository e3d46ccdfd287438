/*
 * Decodes one part of an analogue input's configuration. The payload starts with the input id and
 * an operation byte, and the operation decides which nullable properties Read fills. The
 * properties of the other part keep their null value, so a user of the message can tell which part
 * arrived.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration
{
    /// <summary>
    /// One part of the configuration of an analogue input read from the device; the values of the other part stay null
    /// </summary>
    public class SENTADCReadConfigResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.AnalogueInputChannelConfigResponse;

        public AnalogueInputChannelId AnalogueInputChannelId { get; private set; }

        public ADCConfigOperation Operation { get; private set; }

        public ChannelId? BoundSENTChannelId { get; private set; }

        public NibbleOrder? NibbleOrder { get; private set; }

        public byte? StartBit { get; private set; }

        public byte? BitLength { get; private set; }

        public float? Offset { get; private set; }

        public float? Multiplier { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            AnalogueInputChannelId = (AnalogueInputChannelId)reader.ReadByte();
            Operation = (ADCConfigOperation)reader.ReadByte();
            // BindSENTChannel reads the bound channel, the nibble order, the start bit, the bit
            // length and a 4-byte float offset. Multiplier reads only one float. Any other
            // operation byte reads nothing further and leaves every nullable property null.
            switch (Operation)
            {
                case ADCConfigOperation.BindSENTChannel:
                    BoundSENTChannelId = reader.ReadNullableChannelId();
                    NibbleOrder = (NibbleOrder)reader.ReadByte();
                    StartBit = reader.ReadByte();
                    BitLength = reader.ReadByte();
                    Offset = reader.ReadSingle();
                    break;
                case ADCConfigOperation.Multiplier:
                    Multiplier = reader.ReadSingle();
                    break;
            }
        }
    }
}
