/*
 * Asks for an analogue output's voltage limits. The payload is the output id as a single byte, and
 * the answer is laid out like SENTDACWriteLimitRequestMessage's payload.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Reads the voltage limits of an analogue output
    /// </summary>
    public class SENTDACReadLimitRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.AnalogueOutputChannelLimitsResponse;

        public AnalogueOutputChannelId AnalogueOutputChannelId { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            // The enum is cast to a byte, so the device sees only its low eight bits.
            writer.Write((byte)AnalogueOutputChannelId);
        }
    }
}
