using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Forces the voltage of an analogue output in millivolts; 0xFFFF ends the forcing
    /// </summary>
    public class DACWriteValueRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.AnalogueOutputChannelValueRequest;

        public AnalogueOutputChannelId AnalogueOutputChannelId { get; set; }

        public ushort Value { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            writer.Write((byte)AnalogueOutputChannelId);
            writer.Write(Value);
        }
    }
}
