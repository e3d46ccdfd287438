using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using TorvoTo.JallaFen.Api.Connection;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.ResponseMessages;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration;
using Xunit;

namespace TorvoTo.JallaFen.Tests
{
    public class ConnectionTests
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);

        [Fact]
        public void FrameCodecKeepsAFrameWholeAcrossReads()
        {
            var frame = FrameCodec.Encode(MessageId.SENTChannelStatusResponse, new byte[] { 1, 2, 3 });
            var codec = new FrameCodec();

            Assert.Empty(codec.Decode(frame, 5));
            var decoded = codec.Decode(frame.Skip(5).Concat(FrameCodec.Encode(MessageId.GeneralErrorResponse, new byte[0])).ToArray(), frame.Length - 5 + 4);

            Assert.Equal(new[] { MessageId.SENTChannelStatusResponse, MessageId.GeneralErrorResponse }, decoded.Select(f => f.MessageId));
            Assert.Equal(new byte[] { 1, 2, 3 }, decoded[0].Payload);
        }

        [Fact]
        public async Task RequestIsAnsweredByThePeerAndTheAnswerIsRaised()
        {
            using var peer = new TcpListener(IPAddress.Loopback, 0);
            peer.Start();
            var port = await ConnectPort(peer);
            var answer = new TaskCompletionSource<ResponseMessage>();
            port.ResponseReceived += answer.SetResult;
            using var device = await peer.AcceptTcpClientAsync();

            new SENTReadStatusRequestMessage().SendTo(port);
            var request = new byte[4];
            await device.GetStream().ReadExactlyAsync(request);
            await device.GetStream().WriteAsync(FrameCodec.Encode((MessageId)BitConverter.ToUInt16(request), new byte[] { 1, (byte)ChannelId.Ch2, 1, 0, 1 }));

            var status = Assert.IsType<SENTReadStatusResponseMessage>(await answer.Task.WaitAsync(Wait));
            Assert.True(status.ChannelStatuses[ChannelId.Ch2].Running);
            Assert.True(status.ChannelStatuses[ChannelId.Ch2].Replaying);
            port.Disconnect();
        }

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
