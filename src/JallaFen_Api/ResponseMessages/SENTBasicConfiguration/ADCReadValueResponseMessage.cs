using System.Collections.Generic;
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Voltages of the analogue inputs in millivolts: a count, then input id and voltage of each input
    /// </summary>
    public class ADCReadValueResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.AnalogueInputChannelValueResponse;

        public Dictionary<AnalogueInputChannelId, ushort> AnalogueInputChannelVoltageValues { get; } = new Dictionary<AnalogueInputChannelId, ushort>();

        protected override void Read(BinaryReader reader)
        {
            for (int count = reader.ReadByte(); count > 0; count--)
                AnalogueInputChannelVoltageValues[(AnalogueInputChannelId)reader.ReadByte()] = reader.ReadUInt16();
        }
    }
}
