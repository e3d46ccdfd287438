using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TorvoTo.JallaFen.Api.Connection;
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.ResponseMessages;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration;
using TorvoTo.JallaFen.App.Models;
using TorvoTo.JallaFen.App.Models.ChannelLoggingPlayback;
using TorvoTo.JallaFen.DeviceStandIn;
using Xunit;

namespace TorvoTo.JallaFen.Tests
{
    /// <summary>
    /// The view model with the device stand-in as its device. Paths that open a window, or that change a SENT
    /// channel (its handler shows a message box), need WPF at run time and are tested at the layers under them:
    /// the answers that set a SENT channel's run state are not handed to the view model.
    /// </summary>
    public class ViewModelTests : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose the port; the constructor passes the chosen one to the
        /// Ethernet interface.
        /// </summary>
        private readonly DeviceServer device = new DeviceServer(0);
        private readonly MainViewModel viewModel;

        public ViewModelTests()
        {
            // Set before the view model is built, so whatever it takes from
            // SynchronizationContext.Current finds a context; the base class runs posted callbacks
            // on the thread pool.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            device.Start();
            viewModel = new MainViewModel();
            ((EthernetConnectionInterface)viewModel.Connector.SelectedConnectionInterface).TcpPort = device.Port;
        }

        public void Dispose()
        {
            viewModel.Port = null;
            viewModel.Connector.Disconnect();
            device.Dispose();
            viewModel.Dispose();
        }

        [Fact]
        public async Task DeviceInformationAndClockAreRead()
        {
            await Connect();
            new ReadSerialNumberRequestMessage().SendTo(viewModel.Port);
            new ReadSoftwareInfoRequestMessage().SendTo(viewModel.Port);
            new ReadHardwareInfoRequestMessage().SendTo(viewModel.Port);

            // Only the clock is waited on; the version and serial checks after it expect those
            // answers to have been handled by then.
            await Until(() => viewModel.RTCTimeStampProvider.TimestampFromDevice != null);
            Assert.Equal((1, 3, 1, 0), (viewModel.FwVersionMajor, viewModel.FwVersionMinor, viewModel.HwVersionMajor, viewModel.HwVersionMinor));
            Assert.False(string.IsNullOrEmpty(viewModel.SerialNumber));
            Assert.True(viewModel.EnableAnalogueConfiguration);
            Assert.Contains(CrcMode.Faulty, viewModel.AllowedCrcModeValues);

            var chosenTime = new DateTime(2031, 5, 6, 7, 8, 9);
            viewModel.RTCTimeStampProvider.TimestampToSet = chosenTime;
            viewModel.RTCTimeStampProvider.SetTimestampToDevice(false);
            // Any reading within the minute after the chosen time passes, as the device clock may
            // have moved on: a reading 30 s later is accepted, one 60 s later is not.
            await Until(() => viewModel.RTCTimeStampProvider.TimestampFromDevice >= chosenTime && viewModel.RTCTimeStampProvider.TimestampFromDevice < chosenTime.AddMinutes(1));
        }

        [Fact]
        public async Task InterfaceConfigurationsAreRestoredFromTheDevice()
        {
            await Connect();
            viewModel.EthernetInterface.IPAddress = "10.1.2.3";
            viewModel.EthernetInterface.DefaultGateway = "10.1.2.254";
            // Ethernet settings go out through the command, CAN settings straight through WriteTo
            // on the port.
            viewModel.Commands["ApplyEthernetConfiguration"].Execute(null);
            viewModel.CANInterface.RXIdData.Id = 0x321;
            viewModel.CANInterface.DataBaudRate = CANDeviceDataBaudRate.Rate4M;
            viewModel.CANInterface.ProtocolType = CANProtocolType.CANFD;
            viewModel.CANInterface.WriteTo(viewModel.Port);
            // Local values are spoiled so that only the device's answers to the restore commands
            // can bring them back.
            viewModel.EthernetInterface.IPAddress = viewModel.EthernetInterface.DefaultGateway = "0.0.0.0";
            viewModel.CANInterface.RXIdData.Id = 0;
            viewModel.CANInterface.DataBaudRate = CANDeviceDataBaudRate.Rate1M;

            viewModel.Commands["RestoreEthernetConfiguration"].Execute(null);
            viewModel.Commands["RestoreCANConfiguration"].Execute(null);

            // Waits on one value of each interface, then checks the rest; the MAC address can only
            // have come from the device's answer.
            await Until(() => viewModel.EthernetInterface.DefaultGateway == "10.1.2.254" && viewModel.CANInterface.DataBaudRate == CANDeviceDataBaudRate.Rate4M);
            Assert.Equal(("10.1.2.3", 0x321u), (viewModel.EthernetInterface.IPAddress, viewModel.CANInterface.RXIdData.Id));
            Assert.False(string.IsNullOrEmpty(viewModel.EthernetInterface.MACAddress));
            Assert.True(viewModel.EepromDirty);
        }

        [Fact]
        public async Task AnalogueConfigurationsAreWrittenAndReadBack()
        {
            await Connect();
            var output = viewModel.AnalogueOutputChannels[AnalogueOutputChannelId.AOUT1];
            var input = viewModel.AnalogueInputChannels[AnalogueInputChannelId.AIN2];
            output.BoundChannelId = ChannelId.Ch0;
            output.MaxOut = 4200;
            input.VoltageInputMultiplier = 2.5f;
            // The write commands take the id of the single channel to write.
            viewModel.Commands["WriteDACConfig"].Execute(AnalogueOutputChannelId.AOUT1);
            viewModel.Commands["WriteADCConfig"].Execute(AnalogueInputChannelId.AIN2);
            output.MaxOut = 1;
            input.VoltageInputMultiplier = 1;

            viewModel.Commands["ReadAllDACConfigs"].Execute(null);
            viewModel.Commands["ReadAllADCConfigs"].Execute(null);

            await Until(() => output.MaxOut == 4200 && input.VoltageInputMultiplier == 2.5f);
            Assert.Equal(ChannelId.Ch0, output.BoundChannelId);
            // After the read-back, the output counts as unchanged and its binding to Ch0 as valid.
            Assert.False(output.WrongSENTChannelBinding || output.IsChanged);
        }

        [Fact]
        public async Task InputVoltagesAreReadAndAnOutputIsForced()
        {
            await Connect();
            var output = viewModel.AnalogueOutputChannels[AnalogueOutputChannelId.AOUT0];

            // With this flag set, every input is expected to report a positive voltage within the
            // wait below.
            viewModel.UpdateValuesOnAnalogueInputsOutputsNeeded = true;
            output.CurrentForcedOutputVoltage = 2500;
            // The toggle command switches forcing on here and off again below; switching off
            // resets the last forced voltage to 0 without waiting for the device.
            viewModel.Commands["ToggleForceDACOutput"].Execute(output);

            await Until(() => viewModel.AnalogueInputChannels.Values.All(channel => channel.Voltage > 0));
            Assert.True(output.ForcingOutputVoltageEnabled);
            Assert.Equal(2500, output.LastSetForcedOutputVoltage);
            viewModel.Commands["ToggleForceDACOutput"].Execute(output);
            Assert.Equal((false, (ushort)0), (output.ForcingOutputVoltageEnabled, output.LastSetForcedOutputVoltage));
        }

        [Fact]
        public async Task TransmittedFramesAreEchoedIntoTheTrace()
        {
            await Connect();
            viewModel.Commands["SENTChannelTransmitCmd"].Execute(new FastMessage(false, Direction.TX, ChannelId.Ch2) { Status = 1, DataNibbles = new byte[] { 1, 2, 3 } });
            viewModel.Commands["SENTChannelTransmitSlowCmd"].Execute(new SlowMessage(false, Direction.TX, ChannelId.Ch3) { FrameMessageId = 5, Data = new byte[] { 7 } });
            // The multiplex command takes a tuple of the message and the channel to send it on.
            viewModel.Commands["SENTChannelTransmitMultiplexCmd"].Execute((new MultiplexMessage(1) { Enabled = true, MessageId = 9, Data = 0x123 }, ChannelId.Ch3));

            await Until(() => viewModel.FastMessagesStorage.Messages.Any() && viewModel.SlowMessagesStorage.Messages.Any());
            // Exactly one fast frame is expected in the trace: the one transmitted on Ch2, echoed
            // with a timestamp.
            var fast = viewModel.FastMessagesStorage.Messages.Single();
            Assert.Equal((ChannelId.Ch2, Direction.TX), (fast.ChannelId, fast.Direction));
            Assert.Equal(new byte[] { 1, 2, 3 }, fast.DataNibbles);
            Assert.NotNull(fast.Timestamp);
            Assert.Equal(5, viewModel.SlowMessagesStorage.Messages.Single().FrameMessageId);

            // Clearing empties the trace and resets the received count at once, with no device
            // round trip.
            viewModel.Commands["ClearCommunicationCmd"].Execute(null);
            Assert.Empty(viewModel.FastMessagesStorage.Messages);
            Assert.Equal(0u, viewModel.FastMessagesStorage.TotalReceivedMessagesNum);
        }

        [Fact]
        public async Task CANChannelLoggingIsWrittenAndTheChannelStarted()
        {
            await Connect();
            var channel = viewModel.CANChannels[CANChannelId.Ch0];
            channel.LoggingEnabled = true;
            viewModel.Commands["WriteSingleCANChannelLoggingConfigCmd"].Execute(CANChannelId.Ch0);
            // Spoiled locally so the read-all command must restore it from the device.
            channel.LoggingEnabled = false;

            viewModel.Commands["ReadAllCANChannelsLoggingConfig"].Execute(null);
            channel.StartChannel(viewModel.Port);

            // Starting the CAN channel is expected to set AnyCANChannelRunning and to write a
            // console line containing "started".
            await Until(() => channel.LoggingEnabled && viewModel.AnyCANChannelRunning);
            Assert.False(channel.IsChanged);
            Assert.Contains(viewModel.ConsoleData, line => line.Contains("started"));
            viewModel.Commands["ClearConsoleCmd"].Execute(null);
            Assert.Empty(viewModel.ConsoleData);
        }

        [Fact]
        public async Task ReceivedFramesAndErrorFramesReachTheTraceOfTheirChannel()
        {
            await Connect();

            viewModel.Channels[ChannelId.Ch0].StartChannel(viewModel.Port);

            await Until(() => viewModel.FastMessagesStorage.Messages.Any(message => message.IsErrorFrame));
            var error = viewModel.FastMessagesStorage.Messages.First(message => message.IsErrorFrame);
            Assert.Equal((ChannelId.Ch0, FrameErrorType.Crc), (error.ChannelId, error.ErrorType));
            // A CRC error frame is expected to carry differing calculated and received CRCs, with
            // good frames from Ch0 appearing beside it.
            Assert.NotEqual(error.CrcCalculated, error.CrcReceived);
            Assert.Contains(viewModel.FastMessagesStorage.Messages, message => !message.IsErrorFrame && message.ChannelId == ChannelId.Ch0);
        }

        [Fact]
        public async Task PlaybackListsTheDeviceLogsAndEndsWhenItsChannelsAreStopped()
        {
            var playback = viewModel.ChannelLoggingPlaybackController;
            // Called once before connecting, with no port set, then again once connected and after
            // the reset command.
            playback.RefreshLogFilesList();
            await Connect();
            viewModel.Commands["ResetChannelLoggingPlaybackCmd"].Execute(null);
            playback.RefreshLogFilesList();
            await Until(() => playback.LogFileLoadingState == PlaybackControllerLogFileLoadingState.Loaded);
            Assert.NotEmpty(playback.LogFileEntries);
            var percents = new List<int>();
            // Records each PlaybackPercent change so the test can see that only 100 was reported.
            playback.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(playback.PlaybackPercent))
                    percents.Add(playback.PlaybackPercent);
            };
            playback.ChannelPlaybackSelection[ChannelId.Ch1] = true;

            playback.StartPlayback(playback.LogFileEntries[0].FileIndex);
            // Stopping the playback of the selected channel ends the playback, which is then
            // reported as succeeded.
            viewModel.Commands["StopChannelPlaybackCmd"].Execute(ChannelId.Ch1);
            await Until(() => playback.PlaybackState == PlaybackControllerPlaybackState.PlaybackSucceeded);
            Assert.Equal(new[] { 100 }, percents);

            // With the port removed, the failed state can only come from the hand-built progress
            // answer with status Failed fed to OnResponseReceived below, which sets it at once.
            viewModel.Port = null;
            playback.StartPlayback(0);
            viewModel.OnResponseReceived(ResponseMessage.Decode(MessageId.SENTPlaybackProgressResponse, new byte[] { 10, (byte)LogPlaybackStatus.Failed }));
            Assert.Equal(PlaybackControllerPlaybackState.PlaybackFailed, playback.PlaybackState);
        }

        /// <summary>
        /// Does by hand what Connector_PortConnectSucceeded does: that path clears the sensor messages, a collection that names WPF
        /// </summary>
        private async Task Connect()
        {
            Assert.True(await viewModel.Connector.Connect());
            viewModel.Port = viewModel.Connector.SelectedConnectionInterface.SelectedConnection;
            // Every other answer is handed straight to OnResponseReceived.
            viewModel.Port.ResponseReceived += response =>
            {
                if (response is not (SENTReadStatusResponseMessage or SENTStartResponseMessage))
                    viewModel.OnResponseReceived(response);
            };
        }

        private static async Task Until(Func<bool> condition)
        {
            // Checks up to 100 times, 50 ms apart, about 5 s in all; the final assert checks once
            // more, so a late success still passes.
            for (var i = 0; i < 100 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition());
        }
    }
}
