using System;
using System.Threading.Tasks;
using TorvoTo.JallaFen.Api.Connection;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.ResponseMessages;
using TorvoTo.JallaFen.Api.ResponseMessages.ProductInformation;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTMessageControl;
using TorvoTo.JallaFen.Api.SENTChannels;
using TorvoTo.JallaFen.DeviceStandIn;
using Xunit;

namespace TorvoTo.JallaFen.Tests
{
    /// <summary>
    /// The device library against the device stand-in, over TCP
    /// </summary>
    public class DeviceTests : IDisposable
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);
        private readonly DeviceServer device = new DeviceServer(0);
        private readonly Connector connector = new Connector(new[] { InterfaceType.Ethernet });

        public DeviceTests()
        {
            device.Start();
            ((EthernetConnectionInterface)connector.SelectedConnectionInterface).TcpPort = device.Port;
        }

        public void Dispose()
        {
            connector.Disconnect();
            device.Dispose();
        }

        [Fact]
        public async Task ConnectorReadsSerialNumberAndVersions()
        {
            var port = await Connect();
            var serialNumber = WaitFor<ReadSerialNumberResponseMessage>(port);
            var hardware = WaitFor<ReadHardwareInfoResponseMessage>(port);
            var software = WaitFor<ReadSoftwareInfoResponseMessage>(port);

            new ReadSerialNumberRequestMessage().SendTo(port);
            new ReadHardwareInfoRequestMessage().SendTo(port);
            new ReadSoftwareInfoRequestMessage().SendTo(port);

            Assert.NotEqual(0u, (await serialNumber).SerialNumber);
            Assert.Equal((1, 0), ((await hardware).HwVersionMajor, (await hardware).HwVersionMinor));
            Assert.Equal((1, 3), ((await software).FwVersionMajor, (await software).FwVersionMinor));
        }

        [Fact]
        public async Task WrittenSENTChannelConfigurationIsReadBackIntoTheModel()
        {
            var port = await Connect();
            var written = new SENTChannel(ChannelId.Ch1) { Direction = Direction.TX, NibbleCount = 3, SlowChannelMode = SlowChannelMode.Short, CrcMode = CrcMode.Legacy, SwapFastDataNibbles = true };
            var read = new SENTChannel(ChannelId.Ch1);
            var answer = WaitFor<SENTReadCfgResponseMessage>(port);

            written.WriteConfiguration(port);
            read.ReadConfiguration(port);
            read.SetConfiguration((await answer).ToSENTChannelConfiguration());

            Assert.Equal((written.Direction, written.NibbleCount, written.SlowChannelMode, written.CrcMode, written.SwapFastDataNibbles),
                (read.Direction, read.NibbleCount, read.SlowChannelMode, read.CrcMode, read.SwapFastDataNibbles));
        }

        [Fact]
        public async Task StartedRXChannelDeliversFastFrames()
        {
            var port = await Connect();
            var frame = WaitFor<SENTReceivedFastResponseMessage>(port);

            new SENTChannel(ChannelId.Ch0).StartChannel(port);

            var message = (await frame).Message;
            Assert.Equal((ChannelId.Ch0, Direction.RX, 6), (message.ChannelId, message.Direction, message.DataNibbles.Length));
            Assert.Equal(message.CrcCalculated, message.CrcReceived);
        }

        private async Task<IPort> Connect()
        {
            Assert.True(await connector.Connect());
            return connector.SelectedConnectionInterface.SelectedConnection;
        }

        private static Task<T> WaitFor<T>(IPort port) where T : ResponseMessage
        {
            var answer = new TaskCompletionSource<T>();
            port.ResponseReceived += response =>
            {
                if (response is T expected)
                    answer.TrySetResult(expected);
            };
            return answer.Task.WaitAsync(Wait);
        }
    }
}
