/*
 * Decodes the acknowledgement of a written analogue output configuration. Its single payload byte
 * names the output, and Decode reaches this class through the request's own
 * AnalogueOutputChannelConfigRequest id.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Acknowledges the written configuration of an analogue output
    /// </summary>
    public class SENTDACWriteConfigResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.AnalogueOutputChannelConfigRequest;

        public AnalogueOutputChannelId AnalogueOutputChannelId { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            AnalogueOutputChannelId = (AnalogueOutputChannelId)reader.ReadByte();
        }
    }
}
