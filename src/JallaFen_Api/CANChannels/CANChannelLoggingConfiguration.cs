/*
 * Serializable holder of a CAN channel's logging flag for DataContractSerializer.
 */
using System.Runtime.Serialization;

namespace TorvoTo.JallaFen.Api.CANChannels
{
    [DataContract]
    public class CANChannelLoggingConfiguration
    {
        [DataMember]
        public bool LoggingEnabled { get; set; }
    }
}
