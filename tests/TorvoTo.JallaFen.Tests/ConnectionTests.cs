/*
 * Checks the Ethernet connection layer against a bare TcpListener on loopback that accepts
 * connections but never answers. A request with no reply must raise ResponseTimeout with the id of
 * the awaited response, and a Connector must report Disconnected once the peer closes its end.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using TorvoTo.JallaFen.Api.Connection;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using Xunit;

namespace TorvoTo.JallaFen.Tests
{
    public class ConnectionTests
    {
        /// <summary>
        /// Bounds every awaited event, so a missing one fails the test with a timeout instead of
        /// hanging it.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

        [Fact]
        public async Task UnansweredRequestRaisesResponseTimeoutWithItsId()
        {
            using var peer = new TcpListener(IPAddress.Loopback, 0);
            peer.Start();
            var port = await ConnectPort(peer);
            port.ResponseTimeoutInterval = TimeSpan.FromMilliseconds(200);
            var timeout = new TaskCompletionSource<MessageId>();
            port.ResponseTimeout += (sender, id) => timeout.TrySetResult(id);

            new SENTLoadConfigurationRequestMessage().SendTo(port);

            // The reported id is that of the expected answer, SENTToEEPROMResponse, not of the
            // request that was sent.
            Assert.Equal(MessageId.SENTToEEPROMResponse, await timeout.Task.WaitAsync(Wait));
            port.Disconnect();
        }

        [Fact]
        public async Task ConnectorConnectsAndReportsWhenThePeerCloses()
        {
            using var peer = new TcpListener(IPAddress.Loopback, 0);
            peer.Start();
            var connector = new Connector(new[] { InterfaceType.Ethernet });
            var ethernet = Assert.IsType<EthernetConnectionInterface>(connector.SelectedConnectionInterface);
            // Port 0 let the system pick the listener's port, so it is read back from its
            // endpoint.
            ethernet.TcpPort = ((IPEndPoint)peer.LocalEndpoint).Port;
            var disconnected = new TaskCompletionSource();
            connector.Disconnected += () => disconnected.TrySetResult();

            Assert.True(await connector.Connect());
            Assert.True(connector.IsConnected);
            (await peer.AcceptTcpClientAsync()).Close();

            await disconnected.Task.WaitAsync(Wait);
            Assert.False(connector.IsConnected);
        }

        private static async Task<EthernetPort> ConnectPort(TcpListener peer)
        {
            var port = new EthernetPort(EthernetConnectionInterface.DefaultDeviceAddress, ((IPEndPoint)peer.LocalEndpoint).Port);
            Assert.True(await port.Connect());
            return port;
        }
    }
}
