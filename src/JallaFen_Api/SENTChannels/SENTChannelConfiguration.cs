using System.Runtime.Serialization;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.SENTChannels
{
    /// <summary>
    /// Configuration of a SENT channel; its SPC and logging configuration are left null where they are not part of it
    /// </summary>
    [DataContract]
    public class SENTChannelConfiguration
    {
        [DataMember]
        public Direction Direction { get; set; }

        [DataMember]
        public byte NibbleCount { get; set; }

        [DataMember]
        public SlowChannelMode SlowChannelMode { get; set; }

        [DataMember]
        public CrcMode CrcMode { get; set; }

        [DataMember]
        public bool SwapFastDataNibbles { get; set; }

        [DataMember]
        public SENTChannelSPCConfiguration SPCConfiguration { get; set; }

        [DataMember]
        public SENTChannelLoggingConfiguration LoggingConfiguration { get; set; }
    }
}
