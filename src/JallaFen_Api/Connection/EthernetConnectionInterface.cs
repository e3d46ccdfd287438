using System.Threading.Tasks;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.Connection
{
    /// <summary>
    /// Connection to the device over Ethernet, at the device address and TCP port the user sets
    /// </summary>
    public class EthernetConnectionInterface : IConnectionInterface
    {
        public const string DefaultDeviceAddress = "127.0.0.1";

        public const int DefaultTcpPort = 50500;

        public InterfaceType InterfaceType => InterfaceType.Ethernet;

        public string DeviceAddress { get; set; } = DefaultDeviceAddress;

        public int TcpPort { get; set; } = DefaultTcpPort;

        public IPort SelectedConnection { get; private set; }

        /// <summary>
        /// Makes the port to the device at the address and TCP port that are set now
        /// </summary>
        public void RefreshAvailableConnections()
        {
            SelectedConnection = new EthernetPort(DeviceAddress, TcpPort);
        }

        public Task<bool> Connect()
        {
            RefreshAvailableConnections();
            return ((EthernetPort)SelectedConnection).Connect();
        }
    }
}
