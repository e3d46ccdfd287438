using System;
using System.Threading.Tasks;
using TorvoTo.JallaFen.Api.Connection;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.ResponseMessages;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTExtendedConfiguration;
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
        /// <summary>
        /// Port 0 lets the system choose a free port, read back from Port, so test instances never
        /// clash.
        /// </summary>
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
        public async Task WrittenSENTChannelSettingsAreReadBackIntoTheModel()
        {
            var port = await Connect();
            var written = new SENTChannel(ChannelId.Ch1)
            {
                Direction = Direction.TX, NibbleCount = 3, SlowChannelMode = SlowChannelMode.Short, CrcMode = CrcMode.Legacy, SwapFastDataNibbles = true,
                SPCEnabled = true, SPCTriggerPulseTicks = 77, LoggingEnabled = true, ChannelLogMode = ChannelLogMode.SlowOnly, LogMode = LogMode.Circular
            };
            var read = new SENTChannel(ChannelId.Ch1);
            // The waiters subscribe before any request is sent, so an answer that arrives quickly
            // is not missed.
            var answer = WaitFor<SENTReadCfgResponseMessage>(port);
            var spcAnswer = WaitFor<SENTReadSPCCfgResponseMessage>(port);
            var loggingAnswer = WaitFor<SENTReadLoggingInfoResponseMessage>(port);

            written.WriteConfiguration(port);
            written.WriteSPCConfiguration(port);
            written.WriteLoggingConfiguration(port);
            read.ReadConfiguration(port);
            read.ReadSPCConfiguration(port);
            read.ReadLoggingConfiguration(port);
            // The read requests only ask the device; the model is filled here from each converted
            // answer.
            read.SetConfiguration((await answer).ToSENTChannelConfiguration());
            read.SetSPCConfiguration((await spcAnswer).ToSENTChannelSPCConfiguration());

            // (byte)77 gives the expected tuple the same element types as the read one.
            Assert.Equal((written.Direction, written.NibbleCount, written.SlowChannelMode, written.CrcMode, written.SwapFastDataNibbles, true, (byte)77),
                (read.Direction, read.NibbleCount, read.SlowChannelMode, read.CrcMode, read.SwapFastDataNibbles, read.SPCEnabled, read.SPCTriggerPulseTicks));
            var logging = await loggingAnswer;
            Assert.Equal((true, ChannelLogMode.SlowOnly, LogMode.Circular), (logging.LoggingEnabled, logging.ChannelLogMode, logging.LogMode));
        }

        private async Task<IPort> Connect()
        {
            Assert.True(await connector.Connect());
            return connector.SelectedConnectionInterface.SelectedConnection;
        }

        /// <summary>
        /// Responses of other types are ignored; the returned task fails with a TimeoutException if
        /// no T arrives within Wait.
        /// </summary>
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
