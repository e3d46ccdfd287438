/*
 * Asks for one part of an analogue input's configuration with a two-byte payload: the input id,
 * then the operation, each cast to a single byte.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Reads one part of the configuration of an analogue input
    /// </summary>
    public class SENTADCReadConfigRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.AnalogueInputChannelConfigResponse;

        public AnalogueInputChannelId AnalogueInputChannelId { get; set; }

        public ADCConfigOperation Operation { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            writer.Write((byte)AnalogueInputChannelId);
            // Operation picks which part the device reports, and it uses the same values that
            // SENTADCWriteConfigRequestMessage switches on.
            writer.Write((byte)Operation);
        }
    }
}
