using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Writes the voltage limits of an analogue output in millivolts; laid out like the answer to its read
    /// </summary>
    public class SENTDACWriteLimitRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.AnalogueOutputChannelLimitsRequest;

        public AnalogueOutputChannelId AnalogueOutputChannelId { get; set; }

        public ushort MinVoltage { get; set; }

        public ushort MaxVoltage { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            writer.Write((byte)AnalogueOutputChannelId);
            writer.Write(MinVoltage);
            writer.Write(MaxVoltage);
        }
    }
}
