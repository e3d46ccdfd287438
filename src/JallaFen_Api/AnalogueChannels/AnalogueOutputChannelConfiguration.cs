using System.Runtime.Serialization;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.AnalogueChannels
{
    /// <summary>
    /// Configuration of an analogue output: the RX SENT channel whose data it outputs, where in the data, its scaling and limits
    /// </summary>
    [DataContract]
    public class AnalogueOutputChannelConfiguration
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
        public float VoltageOutputMultiplier { get; set; }

        /// <summary>
        /// Lowest output voltage in millivolts
        /// </summary>
        [DataMember]
        public ushort MinOut { get; set; }

        /// <summary>
        /// Highest output voltage in millivolts
        /// </summary>
        [DataMember]
        public ushort MaxOut { get; set; }
    }
}
