/*
 * Decodes the acknowledgement of one written part of an analogue input configuration. Two bytes,
 * the input id and then the operation, echo which part was written. Decode maps it through the
 * request's own AnalogueInputChannelConfigRequest id.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Acknowledges one written part of the configuration of an analogue input
    /// </summary>
    public class SENTADCWriteConfigResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.AnalogueInputChannelConfigRequest;

        public AnalogueInputChannelId AnalogueInputChannelId { get; private set; }

        public ADCConfigOperation Operation { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            AnalogueInputChannelId = (AnalogueInputChannelId)reader.ReadByte();
            Operation = (ADCConfigOperation)reader.ReadByte();
        }
    }
}
