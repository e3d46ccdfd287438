/*
 * Decodes the acknowledgement of written analogue output voltage limits. Its single payload byte
 * names the output, and Decode reaches this class through the request's own
 * AnalogueOutputChannelLimitsRequest id.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Acknowledges the written voltage limits of an analogue output
    /// </summary>
    public class SENTDACWriteLimitResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.AnalogueOutputChannelLimitsRequest;

        public AnalogueOutputChannelId AnalogueOutputChannelId { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            AnalogueOutputChannelId = (AnalogueOutputChannelId)reader.ReadByte();
        }
    }
}
