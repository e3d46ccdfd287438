/*
 * Decodes an analogue output's voltage limits: an output id byte, then the minimum and maximum as
 * little-endian 16-bit millivolt values. Example: bytes 01, E8 03, 88 13 give output id 1 with
 * 1000 mV to 5000 mV.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Voltage limits of an analogue output in millivolts read from the device
    /// </summary>
    public class SENTDACReadLimitResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.AnalogueOutputChannelLimitsResponse;

        public AnalogueOutputChannelId AnalogueOutputChannelId { get; private set; }

        public ushort MinVoltage { get; private set; }

        public ushort MaxVoltage { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            AnalogueOutputChannelId = (AnalogueOutputChannelId)reader.ReadByte();
            MinVoltage = reader.ReadUInt16();
            MaxVoltage = reader.ReadUInt16();
        }
    }
}
