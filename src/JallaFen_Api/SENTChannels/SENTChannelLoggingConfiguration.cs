using System.Runtime.Serialization;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.SENTChannels
{
    /// <summary>
    /// How the device logs the frames of a SENT channel
    /// </summary>
    [DataContract]
    public class SENTChannelLoggingConfiguration
    {
        [DataMember]
        public bool LoggingEnabled { get; set; }

        [DataMember]
        public ChannelLogMode ChannelLogMode { get; set; }

        [DataMember]
        public LogMode LogMode { get; set; }
    }
}
