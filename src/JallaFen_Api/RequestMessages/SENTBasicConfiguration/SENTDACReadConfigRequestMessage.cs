/*
 * Asks for an analogue output's configuration. The payload is the single byte of the output id,
 * and the answer is laid out like SENTDACWriteConfigRequestMessage's payload.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Reads the configuration of an analogue output
    /// </summary>
    public class SENTDACReadConfigRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.AnalogueOutputChannelConfigResponse;

        public AnalogueOutputChannelId AnalogueOutputChannelId { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            // The enum is cast to a byte, so its underlying value must fit in one byte.
            writer.Write((byte)AnalogueOutputChannelId);
        }
    }
}
