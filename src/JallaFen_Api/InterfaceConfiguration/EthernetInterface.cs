/*
 * The observable model of the device's Ethernet settings: IP address, subnet mask, port, default
 * gateway and a read-only MAC address. SetConfiguration and GetConfiguration exchange the first
 * four with EthernetConfiguration. ReadFrom, WriteTo and Reset only send requests to a port. The
 * IP address, mask and port are written as one request, and the gateway as a separate one.
 */
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationETH;

namespace TorvoTo.JallaFen.Api.InterfaceConfiguration
{
    /// <summary>
    /// Ethernet interface of the device: its static IP configuration, default gateway and MAC address
    /// </summary>
    public class EthernetInterface : ModelBase
    {
        private string ipAddress = "0.0.0.0";
        private string subnetMask = "0.0.0.0";
        private ushort ethernetPort;
        private string defaultGateway = "0.0.0.0";
        private string macAddress;

        public string IPAddress
        {
            get => ipAddress;
            set => OnPropertyChanged(ref ipAddress, value);
        }

        public string SubnetMask
        {
            get => subnetMask;
            set => OnPropertyChanged(ref subnetMask, value);
        }

        public ushort EthernetPort
        {
            get => ethernetPort;
            set => OnPropertyChanged(ref ethernetPort, value);
        }

        public string DefaultGateway
        {
            get => defaultGateway;
            set => OnPropertyChanged(ref defaultGateway, value);
        }

        public string MACAddress
        {
            get => macAddress;
            // A private setter, so UpdateMACAddress is the only way to change it. It is not part
            // of EthernetConfiguration, so SetConfiguration and GetConfiguration leave it
            // untouched.
            private set => OnPropertyChanged(ref macAddress, value);
        }

        public void UpdateMACAddress(string address)
        {
            MACAddress = address;
        }

        /// <summary>
        /// Each assignment raises PropertyChanged only when the incoming value differs.
        /// </summary>
        public void SetConfiguration(EthernetConfiguration config)
        {
            IPAddress = config.IPAddress;
            SubnetMask = config.SubnetMask;
            EthernetPort = config.EthernetPort;
            DefaultGateway = config.DefaultGateway;
        }

        public EthernetConfiguration GetConfiguration()
        {
            return new EthernetConfiguration
            {
                IPAddress = IPAddress,
                SubnetMask = SubnetMask,
                EthernetPort = EthernetPort,
                DefaultGateway = DefaultGateway
            };
        }

        #region Device requests

        /// <summary>
        /// Sends the configuration read before the gateway read. No property of this model is
        /// assigned here.
        /// </summary>
        public void ReadFrom(IPort port)
        {
            new ETHReadConfigurationRequestMessage().SendTo(port);
            new ETHReadDefaultGatewayRequestMessage().SendTo(port);
        }

        public void WriteTo(IPort port)
        {
            new ETHWriteConfigurationRequestMessage { IPAddress = IPAddress, SubnetMask = SubnetMask, EthernetPort = EthernetPort }.SendTo(port);
            new ETHWriteDefaultGatewayRequestMessage { DefaultGateway = DefaultGateway }.SendTo(port);
        }

        /// <summary>
        /// Sends only the reset request. The local properties keep their current values.
        /// </summary>
        public void Reset(IPort port)
        {
            new ETHResetConfigurationRequestMessage().SendTo(port);
        }

        #endregion
    }
}
