// Stands in for the SENT/CAN interface device, since no device is attached: plain, no timing fidelity, no physics.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TorvoTo.JallaFen.Api.Connection;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.DeviceStandIn
{
    /// <summary>
    /// State of the device and its answer to each request. A setting is kept as the payload written for it, keyed by
    /// the message id of its read and by the channel bytes leading the payload; the read answers that payload.
    /// </summary>
    internal class Device
    {
        private const int ChannelCount = 4;
        private const uint SerialNumber = 0x00010123;
        private static readonly byte[] MacAddress = { 0x02, 0x4A, 0x46, 0x00, 0x01, 0x23 };

        /// <summary>
        /// Per setting write: the id of its read and the length of the leading key, with which the write is acknowledged
        /// </summary>
        private static readonly Dictionary<MessageId, (MessageId ReadId, int KeyLength)> Writes = new Dictionary<MessageId, (MessageId, int)>
        {
            [MessageId.EthernetStaticIPConfigurationRequest] = (MessageId.EthernetStaticIPConfigurationResponse, 0),
            [MessageId.EthernetDefaultGatewayIPConfigurationRequest] = (MessageId.EthernetDefaultGatewayIPConfigurationResponse, 0),
            [MessageId.RxIdRequest] = (MessageId.RxIdResponse, 0),
            [MessageId.TxIdRequest] = (MessageId.TxIdResponse, 0),
            [MessageId.CANSimpleConfigRequest] = (MessageId.CANSimpleConfigResponse, 0),
            [MessageId.CANChannelLoggingConfigRequest] = (MessageId.CANChannelLoggingConfigResponse, 1),
            [MessageId.RxAltMessageIdRequest] = (MessageId.RxAltMessageIdResponse, 1),
            [MessageId.SENTChannelConfigurationRequest] = (MessageId.SENTChannelConfigurationResponse, 1),
            [MessageId.SENTChannelSPCConfigRequest] = (MessageId.SENTChannelSPCConfigResponse, 1),
            [MessageId.SENTChannelLoggingConfigRequest] = (MessageId.SENTChannelLoggingConfigResponse, 1),
            [MessageId.AnalogueOutputChannelConfigRequest] = (MessageId.AnalogueOutputChannelConfigResponse, 1),
            [MessageId.AnalogueOutputChannelLimitsRequest] = (MessageId.AnalogueOutputChannelLimitsResponse, 1),
            [MessageId.AnalogueInputChannelConfigRequest] = (MessageId.AnalogueInputChannelConfigResponse, 2)
        };

        private static readonly MessageId[] SentSettings =
        {
            MessageId.SENTChannelConfigurationResponse, MessageId.SENTChannelSPCConfigResponse, MessageId.SENTChannelLoggingConfigResponse,
            MessageId.AnalogueOutputChannelConfigResponse, MessageId.AnalogueOutputChannelLimitsResponse, MessageId.AnalogueInputChannelConfigResponse
        };

        private static readonly MessageId[] CanSettings =
        {
            MessageId.RxIdResponse, MessageId.TxIdResponse, MessageId.CANSimpleConfigResponse, MessageId.RxAltMessageIdResponse
        };

        private static readonly MessageId[] EthernetSettings =
        {
            MessageId.EthernetStaticIPConfigurationResponse, MessageId.EthernetDefaultGatewayIPConfigurationResponse
        };

        private static readonly Dictionary<(MessageId, int), byte[]> Defaults = CreateDefaults();

        private readonly object stateLock = new object();
        private readonly Action<MessageId, byte[]> send;
        private readonly Dictionary<(MessageId, int), byte[]> settings = new Dictionary<(MessageId, int), byte[]>(Defaults);
        private readonly Dictionary<(MessageId, int), byte[]> eeprom = new Dictionary<(MessageId, int), byte[]>(Defaults);
        private readonly bool[] running = new bool[ChannelCount];
        private readonly bool[] replaying = new bool[ChannelCount];
        private bool canRunning;
        private ushort fileCount = 2;
        private byte playbackPercentage;
        private TimeSpan clockOffset;
        private int frameCounter;

        public Device(Action<MessageId, byte[]> send)
        {
            this.send = send;
        }

        /// <summary>
        /// Answers a request with one frame of its id; a transmitted SENT frame is echoed after the answer
        /// </summary>
        public void Handle(MessageId messageId, byte[] request)
        {
            lock (stateLock)
            {
                send(messageId, Answer(messageId, request));
                if (messageId == MessageId.SENTSendFastRequest)
                    send(MessageId.SENTFastTXEchoResponse, AsTransmitted(request));
                else if (messageId == MessageId.SENTSendSlowRequest)
                    send(MessageId.SENTSlowTXEchoResponse, AsTransmitted(request));
            }
        }

        /// <summary>
        /// Sends a received fast frame for each running RX channel, and every eighth time a slow frame when the channel has a slow channel;
        /// every tenth time these are error frames, received with a wrong CRC
        /// </summary>
        public void SendReceivedFrames()
        {
            lock (stateLock)
            {
                frameCounter++;
                for (byte channel = 0; channel < ChannelCount; channel++)
                {
                    var configuration = settings[(MessageId.SENTChannelConfigurationResponse, channel)];
                    if (!running[channel] || configuration[1] != (byte)Direction.RX)
                        continue;

                    var error = frameCounter % 10 == 0;
                    var nibbles = Enumerable.Range(0, configuration[2]).Select(i => (byte)((frameCounter + channel) >> (i * 4) & 0xF)).ToArray();
                    send(error ? MessageId.SENTReceivedFastErrorResponse : MessageId.SENTReceivedFastResponse, Payload(writer =>
                    {
                        WriteFrameStart(writer, channel, Crc4(nibbles), error);
                        writer.Write((byte)(frameCounter & 0x3));
                        writer.Write((byte)0xFF);
                        writer.Write((byte)nibbles.Length);
                        writer.Write(nibbles);
                    }));

                    var slowChannelMode = (SlowChannelMode)configuration[3];
                    if (frameCounter % 8 != 0 || slowChannelMode == SlowChannelMode.None)
                        continue;

                    var data = new[] { (byte)(frameCounter / 8), (byte)channel };
                    send(error ? MessageId.SENTReceivedSlowErrorResponse : MessageId.SENTReceivedSlowResponse, Payload(writer =>
                    {
                        WriteFrameStart(writer, channel, Crc4(data), error);
                        writer.Write((byte)slowChannelMode);
                        writer.Write(slowChannelMode != SlowChannelMode.Short);
                        writer.Write((byte)(frameCounter / 8 % 16));
                        writer.Write((byte)data.Length);
                        writer.Write(data);
                    }));
                }
            }
        }

        private byte[] Answer(MessageId messageId, byte[] request)
        {
            if (Writes.TryGetValue(messageId, out var write))
            {
                settings[(write.ReadId, Key(request, write.KeyLength))] = request;
                return request[..write.KeyLength];
            }

            if (settings.TryGetValue((messageId, Key(request, request.Length)), out var stored))
                return messageId == MessageId.EthernetStaticIPConfigurationResponse ? [.. stored, .. MacAddress] : stored;

            switch (messageId)
            {
                case MessageId.SerialNumberResponse:
                    return Payload(writer => writer.Write(SerialNumber));
                case MessageId.HWInfoResponse:
                    return new byte[] { 1, 0 };
                case MessageId.FWVersionResponse:
                    return new byte[] { 1, 3 };
                case MessageId.EthernetConfigurationResetResponse:
                    Copy(Defaults, settings, EthernetSettings);
                    break;
                case MessageId.RTCTimestampResponse:
                    return Payload(writer => WriteTimestamp(writer, DateTime.Now + clockOffset));
                case MessageId.RTCTimestampRequest:
                    clockOffset = ReadTimestamp(request) - DateTime.Now;
                    break;
                case MessageId.CANChannelStatusResponse:
                    return Payload(writer =>
                    {
                        writer.Write(canRunning);
                        writer.Write(canRunning && settings[(MessageId.CANChannelLoggingConfigResponse, (byte)CANChannelId.Ch0)][1] != 0);
                    });
                case MessageId.CANChannelSaveConfigResponse:
                    Copy(settings, eeprom, CanSettings);
                    break;
                case MessageId.CANChannelLoadConfigResponse:
                    Copy(eeprom, settings, CanSettings);
                    break;
                case MessageId.CANChannelDefaultConfigResponse:
                    Copy(Defaults, settings, CanSettings);
                    break;
                case MessageId.CANChannelStartResponse:
                case MessageId.CANChannelStopResponse:
                    canRunning = messageId == MessageId.CANChannelStartResponse;
                    return request;
                case MessageId.SENTChannelStartResponse:
                    running[request[0]] = true;
                    return request;
                case MessageId.SENTChannelStopResponse:
                    if (Logging(request[0]))
                        fileCount++;
                    running[request[0]] = false;
                    return request;
                case MessageId.SENTChannelStatusResponse:
                    return Payload(writer =>
                    {
                        writer.Write((byte)ChannelCount);
                        for (byte channel = 0; channel < ChannelCount; channel++)
                        {
                            writer.Write(channel);
                            writer.Write(running[channel]);
                            writer.Write(Logging(channel));
                            writer.Write(replaying[channel]);
                        }
                    });
                case MessageId.SENTToEEPROMResponse:
                    Copy(eeprom, settings, SentSettings);
                    break;
                case MessageId.SENTSaveConfigResponse:
                    Copy(settings, eeprom, SentSettings);
                    break;
                case MessageId.SENTDefaultConfigurationResponse:
                    Copy(Defaults, settings, SentSettings);
                    break;
                case MessageId.AnalogueInputChannelValueResponse:
                    return Payload(writer =>
                    {
                        writer.Write((byte)ChannelCount);
                        for (byte input = 0; input < ChannelCount; input++)
                        {
                            writer.Write(input);
                            writer.Write((ushort)(1000 * (input + 1) + frameCounter % 100));
                        }
                    });
                case MessageId.AnalogueOutputChannelValueRequest:
                    return request[..1];
                case MessageId.SENTFileCountResponse:
                    return Payload(writer => writer.Write(fileCount));
                case MessageId.SENTStartPlaybackResponse:
                    playbackPercentage = 0;
                    foreach (var channel in request[3..])
                        replaying[channel] = true;
                    break;
                case MessageId.SENTPlaybackProgressResponse:
                    playbackPercentage = replaying.Contains(true) ? (byte)(playbackPercentage + 25) : (byte)100;
                    if (playbackPercentage == 100)
                        Array.Clear(replaying);
                    return new[] { playbackPercentage, (byte)LogPlaybackStatus.Ok };
                case MessageId.SENTStopPlaybackResponse:
                    replaying[request[0]] = false;
                    return request;
            }

            return Array.Empty<byte>();
        }

        /// <summary>
        /// A channel logs while it runs with logging enabled
        /// </summary>
        private bool Logging(byte channel)
        {
            return running[channel] && settings[(MessageId.SENTChannelLoggingConfigResponse, channel)][1] != 0;
        }

        private static byte[] AsTransmitted(byte[] frame)
        {
            var echo = (byte[])frame.Clone();
            echo[1] = (byte)Direction.TX;
            return echo;
        }

        private static void WriteFrameStart(BinaryWriter writer, byte channel, byte crc, bool error)
        {
            writer.Write(error);
            writer.Write((byte)Direction.RX);
            writer.Write(channel);
            writer.Write(error ? (byte)(crc ^ 0xF) : crc);
            writer.Write(crc);
            writer.Write((byte)(error ? FrameErrorType.Crc : FrameErrorType.None));
        }

        /// <summary>
        /// CRC over the low nibbles of the values: seed 5, polynomial x^4 + x^3 + x^2 + 1
        /// </summary>
        private static byte Crc4(byte[] values)
        {
            var crc = 5;
            foreach (var value in values.Append((byte)0))
            {
                for (var bit = 3; bit >= 0; bit--)
                {
                    crc = (crc << 1) | ((value >> bit) & 1);
                    if ((crc & 0x10) != 0)
                        crc ^= 0x1D;
                }
            }

            return (byte)crc;
        }

        private static int Key(byte[] payload, int length)
        {
            var key = 0;
            for (var i = 0; i < length; i++)
                key |= payload[i] << (8 * i);
            return key;
        }

        private static void Copy(Dictionary<(MessageId, int), byte[]> from, Dictionary<(MessageId, int), byte[]> to, MessageId[] group)
        {
            foreach (var setting in from.Where(setting => group.Contains(setting.Key.Item1)))
                to[setting.Key] = setting.Value;
        }

        private static byte[] Payload(Action<BinaryWriter> write)
        {
            var stream = new MemoryStream();
            write(new BinaryWriter(stream));
            return stream.ToArray();
        }

        private static void WriteTimestamp(BinaryWriter writer, DateTime time)
        {
            writer.Write((ushort)time.Year);
            writer.Write(new[] { (byte)time.Month, (byte)time.Day, (byte)time.Hour, (byte)time.Minute, (byte)time.Second });
        }

        private static DateTime ReadTimestamp(byte[] payload)
        {
            var reader = new BinaryReader(new MemoryStream(payload));
            return new DateTime(reader.ReadUInt16(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte());
        }

        private static Dictionary<(MessageId, int), byte[]> CreateDefaults()
        {
            var defaults = new Dictionary<(MessageId, int), byte[]>();
            void Add(MessageId readId, int key, Action<BinaryWriter> write) => defaults[(readId, key)] = Payload(write);

            for (byte channel = 0; channel < ChannelCount; channel++)
            {
                Add(MessageId.SENTChannelConfigurationResponse, channel, writer =>
                {
                    writer.Write(channel);
                    writer.Write((byte)(channel < 2 ? Direction.RX : Direction.TX));
                    writer.Write((byte)6);
                    writer.Write((byte)SlowChannelMode.Enhanced12Bit);
                    writer.Write((byte)CrcMode.Recommended);
                    writer.Write(false);
                });
                Add(MessageId.SENTChannelSPCConfigResponse, channel, writer => writer.Write(new byte[] { channel, 0, 56 }));
                Add(MessageId.SENTChannelLoggingConfigResponse, channel,
                    writer => writer.Write(new[] { channel, (byte)0, (byte)ChannelLogMode.All, (byte)LogMode.Linear }));
                Add(MessageId.AnalogueOutputChannelConfigResponse, channel, writer =>
                {
                    writer.Write(new[] { channel, (byte)0xFF, (byte)NibbleOrder.Normal, (byte)0, (byte)12 });
                    writer.Write(0f);
                    writer.Write(1f);
                });
                Add(MessageId.AnalogueOutputChannelLimitsResponse, channel, writer =>
                {
                    writer.Write(channel);
                    writer.Write((ushort)0);
                    writer.Write((ushort)5000);
                });
                Add(MessageId.AnalogueInputChannelConfigResponse, channel | (byte)ADCConfigOperation.BindSENTChannel << 8, writer =>
                {
                    writer.Write(new[] { channel, (byte)ADCConfigOperation.BindSENTChannel, (byte)0xFF, (byte)NibbleOrder.Normal, (byte)0, (byte)12 });
                    writer.Write(0f);
                });
                Add(MessageId.AnalogueInputChannelConfigResponse, channel | (byte)ADCConfigOperation.Multiplier << 8, writer =>
                {
                    writer.Write(new[] { channel, (byte)ADCConfigOperation.Multiplier });
                    writer.Write(1f);
                });
                Add(MessageId.RxAltMessageIdResponse, channel, writer =>
                {
                    writer.Write(channel);
                    writer.Write(0x100u + channel);
                    writer.Write(new byte[3]);
                });
            }

            Add(MessageId.RxIdResponse, 0, writer =>
            {
                writer.Write(0x700u);
                writer.Write(new byte[2]);
            });
            Add(MessageId.TxIdResponse, 0, writer =>
            {
                writer.Write(0x701u);
                writer.Write(new byte[3]);
            });
            Add(MessageId.CANSimpleConfigResponse, 0,
                writer => writer.Write(new[] { (byte)CANProtocolType.CAN, (byte)CANDeviceArbitrationBaudRate.Rate500k, (byte)CANSamplePoint.Percent80 }));
            Add(MessageId.CANChannelLoggingConfigResponse, (byte)CANChannelId.Ch0, writer => writer.Write(new[] { (byte)CANChannelId.Ch0, (byte)0 }));
            Add(MessageId.EthernetStaticIPConfigurationResponse, 0, writer =>
            {
                writer.Write(new byte[] { 192, 168, 0, 10, 255, 255, 255, 0 });
                writer.Write((ushort)EthernetConnectionInterface.DefaultTcpPort);
            });
            Add(MessageId.EthernetDefaultGatewayIPConfigurationResponse, 0, writer => writer.Write(new byte[] { 192, 168, 0, 1 }));
            return defaults;
        }
    }
}
