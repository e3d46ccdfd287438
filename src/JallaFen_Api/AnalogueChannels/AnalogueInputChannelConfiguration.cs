using System.Runtime.Serialization;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.AnalogueChannels
{
    /// <summary>
    /// Configuration of an analogue input: the TX SENT channel its voltage is sent on, where in the data, and its scaling
    /// </summary>
    [DataContract]
    public class AnalogueInputChannelConfiguration
    {
        [DataMember]
        public ChannelId? BoundChannelId { get; set; }

        [DataMember]
        public NibbleOrder NibbleOrder { get; set; }

        [DataMember]
        public byte StartBit { get; set; }

        [DataMember]
        public byte BitLength { get; set; }

        [DataMember]
        public float VoltageOffset { get; set; }

        [DataMember]
        public float VoltageInputMultiplier { get; set; }
    }
}
