using System.Threading.Tasks;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.Connection
{
    /// <summary>
    /// Kind of connection to the device and the port it connects through
    /// </summary>
    public interface IConnectionInterface
    {
        InterfaceType InterfaceType { get; }

        IPort SelectedConnection { get; }

        void RefreshAvailableConnections();

        Task<bool> Connect();
    }
}
