/*
 * Holds the device's Ethernet settings as a data contract; all four properties are DataMembers and
 * are serialized, with the addresses kept as strings.
 */
using System.Runtime.Serialization;

namespace TorvoTo.JallaFen.Api.InterfaceConfiguration
{
    /// <summary>
    /// Ethernet settings of the device
    /// </summary>
    [DataContract]
    public class EthernetConfiguration
    {
        [DataMember]
        public string IPAddress { get; set; }

        [DataMember]
        public string SubnetMask { get; set; }

        [DataMember]
        public ushort EthernetPort { get; set; }

        /// <summary>
        /// ETHWriteConfigurationRequestMessage does not carry this value; it writes only the
        /// address, mask and port.
        /// </summary>
        [DataMember]
        public string DefaultGateway { get; set; }
    }
}
