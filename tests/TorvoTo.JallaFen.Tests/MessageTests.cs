using System;
using System.Collections.Generic;
using System.Linq;
using TorvoTo.JallaFen.Api.AnalogueChannels;
using TorvoTo.JallaFen.Api.CANChannels;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.InterfaceConfiguration;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN;
using TorvoTo.JallaFen.Api.ResponseMessages;
using TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN;
using TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationETH;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTExtendedConfiguration;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTMessageControl;
using TorvoTo.JallaFen.Api.SENTChannels;
using Xunit;

namespace TorvoTo.JallaFen.Tests
{
    public class MessageTests
    {
        [Fact]
        public void SENTAndCANChannelConfigurationsReadBackAsWritten()
        {
            var port = new CapturingPort();
            var sent = new SENTChannel(ChannelId.Ch2)
            {
                Direction = Direction.TX, NibbleCount = 4, SlowChannelMode = SlowChannelMode.Enhanced8Bit, CrcMode = CrcMode.Legacy, SwapFastDataNibbles = true,
                SPCEnabled = true, SPCTriggerPulseTicks = 77, LoggingEnabled = true, ChannelLogMode = ChannelLogMode.SlowOnly, LogMode = LogMode.Circular
            };
            sent.WriteConfiguration(port);
            sent.WriteSPCConfiguration(port);
            sent.WriteLoggingConfiguration(port);
            new CANChannel(CANChannelId.Ch0) { LoggingEnabled = true }.WriteLoggingConfiguration(port);

            var config = ReadBack<SENTReadCfgResponseMessage>(port.Sent[0]);
            Assert.Equal((ChannelId.Ch2, Direction.TX, (byte)4, SlowChannelMode.Enhanced8Bit, CrcMode.Legacy, true), (config.ChannelId, config.Direction, config.NibbleCount, config.SlowChannelMode, config.CrcMode, config.SwapFastDataNibbles));
            var spc = ReadBack<SENTReadSPCCfgResponseMessage>(port.Sent[1]);
            Assert.Equal((true, (byte)77), (spc.Enabled, spc.TriggerPulseTicks));
            var logging = ReadBack<SENTReadLoggingInfoResponseMessage>(port.Sent[2]);
            Assert.Equal((true, ChannelLogMode.SlowOnly, LogMode.Circular), (logging.LoggingEnabled, logging.ChannelLogMode, logging.LogMode));
            var canLogging = ReadBack<CANReadLoggingInfoResponseMessage>(port.Sent[3]);
            Assert.Equal((CANChannelId.Ch0, true), (canLogging.CANChannelId, canLogging.LoggingEnabled));
        }

        [Fact]
        public void AnalogueChannelConfigurationsReadBackAsWritten()
        {
            var port = new CapturingPort();
            new AnalogueInputChannel(AnalogueInputChannelId.AIN2) { BoundChannelId = ChannelId.Ch1, NibbleOrder = NibbleOrder.Reversed, StartBit = 3, BitLength = 12, VoltageOffset = 1.5f, VoltageInputMultiplier = 2.25f }.WriteConfiguration(port);
            new AnalogueOutputChannel(AnalogueOutputChannelId.AOUT1) { NibbleOrder = NibbleOrder.Reversed, StartBit = 5, BitLength = 8, VoltageOffset = -0.5f, VoltageOutputMultiplier = 3f, MinOut = 100, MaxOut = 4900 }.WriteConfiguration(port);

            var binding = ReadBack<SENTADCReadConfigResponseMessage>(port.Sent[0]);
            Assert.Equal((AnalogueInputChannelId.AIN2, ADCConfigOperation.BindSENTChannel, ChannelId.Ch1, NibbleOrder.Reversed, (byte)3, (byte)12, 1.5f),
                (binding.AnalogueInputChannelId, binding.Operation, binding.BoundSENTChannelId, binding.NibbleOrder, binding.StartBit, binding.BitLength, binding.Offset));
            var multiplier = ReadBack<SENTADCReadConfigResponseMessage>(port.Sent[1]);
            Assert.Equal((ADCConfigOperation.Multiplier, 2.25f), (multiplier.Operation, multiplier.Multiplier));
            var output = ReadBack<SENTDACReadConfigResponseMessage>(port.Sent[2]);
            Assert.Equal((AnalogueOutputChannelId.AOUT1, (ChannelId?)null, NibbleOrder.Reversed, (byte)5, (byte)8, -0.5f, 3f),
                (output.AnalogueOutputChannelId, output.BoundSENTChannelId, output.NibbleOrder, output.StartBit, output.BitLength, output.Offset, output.Multiplier));
            var limits = ReadBack<SENTDACReadLimitResponseMessage>(port.Sent[3]);
            Assert.Equal(((ushort)100, (ushort)4900), (limits.MinVoltage, limits.MaxVoltage));
        }

        [Fact]
        public void InterfaceConfigurationsReadBackAsWritten()
        {
            var port = new CapturingPort();
            new CANInterface(new[] { ChannelId.Ch0, ChannelId.Ch3 })
            {
                RXIdData = { Id = 0x123, UseCANFD = true },
                TXIdData = { Id = 0x1ABCDEF, UseExtendedId = true, UseCANFD = true, BitRateSwitch = true },
                AlternativeCANIds = { [ChannelId.Ch3] = { Id = 0x77, BitRateSwitch = true } },
                ProtocolType = CANProtocolType.CANFD, ArbitrationBaudRate = CANDeviceArbitrationBaudRate.Rate500k, ArbitrationSamplePoint = CANSamplePoint.Percent80,
                DataBaudRate = CANDeviceDataBaudRate.Rate2M, DataSamplePoint = CANSamplePoint.Percent87_5, WriteConfigToEEPROMImmediately = true
            }.WriteTo(port);
            new EthernetInterface { IPAddress = "192.168.10.20", SubnetMask = "255.255.0.0", EthernetPort = 5025, DefaultGateway = "192.168.10.1" }.WriteTo(port);

            var rx = ReadBack<CANReadRXIdResponseMessage>(port.Sent[0]);
            Assert.Equal((0x123u, false, true), (rx.CANRXId, rx.IsExtendedId, rx.IsCANFD));
            var tx = ReadBack<CANReadTXIdResponseMessage>(port.Sent[1]);
            Assert.Equal((0x1ABCDEFu, true, true, true), (tx.CANTXId, tx.IsExtendedId, tx.IsCANFD, tx.BRS));
            var simple = ReadBack<CANReadSimpleConfigResponseMessage>(port.Sent[2]);
            Assert.Equal((CANProtocolType.CANFD, CANDeviceArbitrationBaudRate.Rate500k, CANSamplePoint.Percent80, CANDeviceDataBaudRate.Rate2M, CANSamplePoint.Percent87_5),
                (simple.ProtocolType, simple.ArbitrationBaudRate, simple.ArbitrationSamplePoint, simple.DataBaudRate.Value, simple.DataSamplePoint.Value));
            var alternative = ReadBack<SENTCANReadIdResponseMessage>(port.Sent[4]);
            Assert.Equal((ChannelId.Ch3, 0x77u, false, false, true), (alternative.RelatedSENTChannelId, alternative.CANId, alternative.IsExtendedId, alternative.IsCANFD, alternative.BRS));
            Assert.IsType<CANSaveConfigRequestMessage>(port.Sent[5]);

            var mac = new byte[] { 0x02, 0x00, 0x5E, 0x10, 0x20, 0x30 };
            var ethernet = ReadBack<ETHReadConfigurationResponseMessage>(port.Sent[6], mac);
            Assert.Equal(("192.168.10.20", "255.255.0.0", (ushort)5025), (ethernet.IPAddress, ethernet.SubnetMask, ethernet.EthernetPort));
            Assert.Equal(mac, ethernet.MACAddress);
            Assert.Equal("192.168.10.1", ReadBack<ETHReadDefaultGatewayResponseMessage>(port.Sent[7]).DefaultGateway);
        }

        [Fact]
        public void ReceivedFramesDecodeIntoTheirMessages()
        {
            var fast = Decode<SENTReceivedFastResponseMessage>(0, 0, 1, 9, 9, 0, 3, 0xFF, 3, 1, 2, 15).Message;
            Assert.Equal((false, ChannelId.Ch1, (byte)3, (FrameErrorCode?)null), (fast.IsErrorFrame, fast.ChannelId, fast.Status, fast.ErrorCode));
            Assert.Equal(new byte[] { 1, 2, 15 }, fast.DataNibbles);

            var error = Decode<SENTReceivedFastErrorResponseMessage>(1, 0, 0, 4, 7, (byte)FrameErrorType.Pulse, 0, (byte)FrameErrorCode.PulseTooLong, 0).Message;
            Assert.Equal((true, (byte)4, FrameErrorType.Pulse, (FrameErrorCode?)FrameErrorCode.PulseTooLong), (error.IsErrorFrame, error.CrcReceived, error.ErrorType, error.ErrorCode));

            var slow = Decode<SENTReceivedSlowResponseMessage>(0, 0, 3, 5, 5, 0, (byte)SlowChannelMode.Enhanced12Bit, 1, 0x21, 2, 0xAB, 0x0C).Message;
            Assert.Equal((ChannelId.Ch3, SlowChannelMode.Enhanced12Bit, true, (byte)0x21), (slow.ChannelId, slow.SlowChannelMode, slow.EnhancedFormat, slow.FrameMessageId));
            Assert.Equal(new byte[] { 0xAB, 0x0C }, slow.Data);
        }

        private static T ReadBack<T>(RequestMessage write, params byte[] appended) where T : ResponseMessage, new()
        {
            return Decode<T>(write.GetPayload().Concat(appended).ToArray());
        }

        private static T Decode<T>(params byte[] payload) where T : ResponseMessage, new()
        {
            return Assert.IsType<T>(ResponseMessage.Decode(new T().MessageId, payload));
        }

        private class CapturingPort : IPort
        {
            public List<RequestMessage> Sent { get; } = new List<RequestMessage>();

            public string PortName => nameof(CapturingPort);

            public event Action<ResponseMessage> ResponseReceived { add { } remove { } }

            public void Send(RequestMessage message) => Sent.Add(message);

            public void Disconnect()
            {
            }
        }
    }
}
