using System.Runtime.Serialization;

namespace TorvoTo.JallaFen.Api.SENTChannels
{
    /// <summary>
    /// Short PWM code configuration of a SENT channel: whether the channel works with master trigger pulses and their length
    /// </summary>
    [DataContract]
    public class SENTChannelSPCConfiguration
    {
        [DataMember]
        public bool Enabled { get; set; }

        [DataMember]
        public byte TriggerPulseTicks { get; set; }
    }
}
