using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Reads the voltages of all analogue inputs
    /// </summary>
    public class ADCReadValueRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.AnalogueInputChannelValueResponse;
    }
}
