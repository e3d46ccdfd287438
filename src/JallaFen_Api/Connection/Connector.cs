/*
 * Offers the connection interfaces the caller accepts, connects through the selected one and
 * tracks the resulting port until it closes. Connect subscribes to the port's Disconnected event.
 * OnPortDisconnected then unsubscribes, clears the port and forwards the event to this connector's
 * listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.Connection
{
    /// <summary>
    /// Connects to the device through the selected connection interface
    /// </summary>
    public class Connector
    {
        private Port connectedPort;

        public Connector(InterfaceType[] acceptedInterfaces)
        {
            ConnectionInterfaces = new List<IConnectionInterface>();
            if (acceptedInterfaces.Contains(InterfaceType.Ethernet))
                ConnectionInterfaces.Add(new EthernetConnectionInterface());

            // Only Ethernet is ever created, so when Ethernet is not in the accepted list the
            // selection is null and Connect returns false.
            SelectedConnectionInterface = ConnectionInterfaces.FirstOrDefault();
        }

        /// <summary>
        /// Raised when the connected port is closed, by either side
        /// </summary>
        public event Action Disconnected;

        public List<IConnectionInterface> ConnectionInterfaces { get; }

        public IConnectionInterface SelectedConnectionInterface { get; set; }

        public bool HasConnectionInterfaces => ConnectionInterfaces.Count > 0;

        public bool IsConnected => connectedPort?.IsConnected ?? false;

        public bool HasConnectionInterface(InterfaceType interfaceType)
        {
            return ConnectionInterfaces.Any(connectionInterface => connectionInterface.InterfaceType == interfaceType);
        }

        public async Task<bool> Connect()
        {
            if (SelectedConnectionInterface == null || !await SelectedConnectionInterface.Connect())
                return false;

            // The cast requires the selected connection to derive from Port, because the
            // Disconnected event is declared on Port and not on IPort.
            connectedPort = (Port)SelectedConnectionInterface.SelectedConnection;
            connectedPort.Disconnected += OnPortDisconnected;
            return true;
        }

        public void Disconnect()
        {
            // Does nothing when no port is held. Otherwise the port's close raises Disconnected,
            // which resets this connector through OnPortDisconnected.
            connectedPort?.Disconnect();
        }

        private void OnPortDisconnected()
        {
            connectedPort.Disconnected -= OnPortDisconnected;
            connectedPort = null;
            Disconnected?.Invoke();
        }
    }
}
