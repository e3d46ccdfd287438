/*
 * Handles incoming frames, request timeouts and the command handlers through which the main view
 * model reads, writes, starts, saves and exports device configuration over Port. Each received
 * frame goes through OnFrameReceived, which timestamps it against a shared stopwatch, may swap
 * fast data nibbles, turns it into sensor messages and stores it. When a request times out,
 * OnTimeout maps the message id to a readable text, logs and shows it, then drops the connection.
 * Command handlers receive their parameter as object and cast it to the id or message type they
 * expect, so a wrong parameter type throws. Handlers that write configuration to the device's
 * working settings mostly set EepromDirty, since those writes are not persisted until a separate
 * EEPROM save.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Mvvm.Native;
using TorvoTo.JallaFen.Api;
using TorvoTo.JallaFen.Api.AnalogueChannels;
using TorvoTo.JallaFen.Api.CANChannels;
using TorvoTo.JallaFen.Api.Connection;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.InterfaceConfiguration;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.RequestMessages.SENTMessageControl;
using TorvoTo.JallaFen.Api.SENTChannels;
using TorvoTo.JallaFen.App.Content;
using TorvoTo.JallaFen.App.Misc;
using TorvoTo.JallaFen.App.Models.AnalogueChannels;
using TorvoTo.JallaFen.App.Models.ChannelLoggingPlayback;
using TorvoTo.JallaFen.App.MVVM;
using TorvoTo.JallaFen.App.Utils;
using TorvoTo.JallaFen.App.Views.DataTrace;
using Microsoft.Win32;
using MS.SENT.Models;
using JetBrains.Annotations;

namespace TorvoTo.JallaFen.App.Models
{
    public partial class MainViewModel : CommandModelBase, IDisposable
    {
        #region --Fields
        /// <summary>
        /// Period in milliseconds used for the slow update interval; 1000 gives the message filter
        /// a one-second interval.
        /// </summary>
        private const int SlowUpdatePeriodMs = 1000;

        /// <summary>
        /// Runs once for the type before its first use, so FilterMessagesPeriodInterval is set
        /// before any instance filters messages.
        /// </summary>
        static MainViewModel()
        {
            FilterMessagesPeriodInterval = TimeSpan.FromMilliseconds(SlowUpdatePeriodMs);
        }
        #endregion

        /// <summary>
        /// Common path for every received frame of any message type; the caller supplies the
        /// storage that matches the type, and the steps run in a fixed order so the stored message
        /// already carries its timestamp and any nibble swap.
        /// </summary>
        private void OnFrameReceived<T>(T message, LastMessagesStorage<T> messagesStorage) where T : Message
        {
            // The stopwatch starts lazily on the first frame, so software timestamps count from
            // that frame; after ClearFastMessagesLogCommand resets it, the next frame restarts
            // timing at zero.
            if (!stopwatch.IsRunning)
            {
                stopwatch.Start();
            }

            // Only frames without a timestamp get one, so timestamps already set are kept.
            // Example: a frame arriving 250 ms after the stopwatch started is stamped
            // 00:00:00.250.
            if (!message.Timestamp.HasValue)
            {
                message.Timestamp = TimeSpan.FromMilliseconds(stopwatch.ElapsedMilliseconds);
            }

            // Error frames skip nibble swapping and sensor conversion but still reach the storage
            // below.
            if (!message.IsErrorFrame)
            {
                // The swap is chosen per SENT channel and changes the message itself, so both
                // sensor conversion and the stored copy see the swapped data.
                if (message is FastMessage fastMessage && Channels[fastMessage.ChannelId].SwapFastDataNibbles)
                {
                    fastMessage.SwapDataNibbles();
                }

                // Every sensor definition is offered the message; null results are dropped, so one
                // frame can produce zero, one or several sensor messages.
                foreach (var sensorMessage in SensorDefinitions.Select(sd => sd.ConvertToSensorMessage(message)).Where(sm => sm != null))
                {
                    SensorMessages.Add(sensorMessage);
                }

            }

            // Storing happens last, after timestamping and swapping.
            messagesStorage.AddMessage(message);
        }

        /// <summary>
        /// Timeout handler for requests. In most pairs a ...Response id is reported as a reading
        /// failure and the matching ...Request id as a writing failure. Some response ids get their
        /// own general, start, stop or loading text instead.
        /// </summary>
        private void OnTimeout(object sender, MessageId messageId)
        {
            switch (messageId)
            {
                case MessageId.SerialNumberResponse:
                    ProcessReadingFailed("serial number");
                    break;
                case MessageId.HWInfoResponse:
                    ProcessReadingFailed("HW info");
                    break;
                case MessageId.FWVersionResponse:
                    ProcessReadingFailed("fw version");
                    break;
                case MessageId.EthernetConfigurationResetResponse:
                    ProcessGeneralFailed("Ethernet configuration reset failed");
                    break;
                case MessageId.EthernetStaticIPConfigurationResponse:
                    ProcessReadingFailed("ethernet configuration");
                    break;
                case MessageId.EthernetStaticIPConfigurationRequest:
                    ProcessWritingFailed("ethernet configuration");
                    break;
                case MessageId.EthernetDefaultGatewayIPConfigurationResponse:
                    ProcessReadingFailed("ethernet default gateway");
                    break;
                case MessageId.EthernetDefaultGatewayIPConfigurationRequest:
                    ProcessWritingFailed("ethernet default gateway");
                    break;
                case MessageId.CANInterfaceLockUnlockResponse:
                    ProcessWritingFailed("CAN lock/unlock");
                    break;
                case MessageId.RxIdResponse:
                    // The id is shown in hex from the current CANInterface data; for example an Id
                    // of 416 is shown as "RX id 1A0".
                    ProcessReadingFailed($"RX id {CANInterface.RXIdData.Id:X}");
                    break;
                case MessageId.RxIdRequest:
                    ProcessWritingFailed($"RX id {CANInterface.RXIdData.Id:X}");
                    break;
                case MessageId.TxIdResponse:
                    ProcessReadingFailed($"TX id {CANInterface.TXIdData.Id:X}");
                    break;
                case MessageId.TxIdRequest:
                    ProcessWritingFailed($"TX id {CANInterface.TXIdData.Id:X}");
                    break;
                case MessageId.CANSimpleConfigResponse:
                    ProcessReadingFailed("CAN simple config");
                    break;
                case MessageId.CANSimpleConfigRequest:
                    ProcessWritingFailed("CAN simple config");
                    break;
                case MessageId.CANChannelLoggingConfigResponse:
                    ProcessReadingFailed("CAN channel logging info");
                    break;
                case MessageId.CANChannelLoggingConfigRequest:
                    ProcessWritingFailed("CAN channel logging info");
                    break;
                case MessageId.CANChannelStatusResponse:
                    ProcessReadingFailed("CAN channel status");
                    break;
                case MessageId.CANChannelSaveConfigResponse:
                    ProcessGeneralFailed("Saving CAN config to EEPROM failed");
                    break;
                case MessageId.CANChannelLoadConfigResponse:
                    ProcessGeneralFailed("Loading CAN config from EEPROM failed");
                    break;
                case MessageId.CANChannelDefaultConfigResponse:
                    ProcessGeneralFailed("Applying CAN default config failed");
                    break;
                case MessageId.CANChannelStartResponse:
                    ProcessStartChannelFailed("CAN channel");
                    break;
                case MessageId.CANChannelStopResponse:
                    ProcessStopChannelFailed("CAN channel");
                    break;
                case MessageId.SENTChannelConfigurationResponse:
                    ProcessReadingFailed("channel configuration");
                    break;
                case MessageId.SENTChannelConfigurationRequest:
                    ProcessWritingFailed("channel configuration");
                    break;
                case MessageId.SENTChannelSPCConfigResponse:
                    ProcessReadingFailed("SENT channel SPC configuration");
                    break;
                case MessageId.SENTChannelSPCConfigRequest:
                    ProcessWritingFailed("SENT channel SPC configuration");
                    break;
                case MessageId.SENTChannelStartResponse:
                    ProcessStartChannelFailed("SENT channel");
                    break;
                case MessageId.SENTChannelStopResponse:
                    ProcessStopChannelFailed("SENT channel");
                    break;
                case MessageId.SENTToEEPROMResponse:
                    ProcessLoadingFailed("configuration from EEPROM");
                    break;
                case MessageId.SENTSaveConfigResponse:
                    ProcessGeneralFailed("Saving configuration to EEPROM failed.");
                    break;
                case MessageId.SENTDefaultConfigurationResponse:
                    ProcessLoadingFailed("default configuration");
                    break;
                case MessageId.SENTChannelStatusResponse:
                    ProcessReadingFailed("SENT channel status");
                    break;
                case MessageId.AnalogueOutputChannelConfigResponse:
                    ProcessReadingFailed("analogue output channel config");
                    break;
                case MessageId.AnalogueOutputChannelConfigRequest:
                    ProcessWritingFailed("analogue output channel config");
                    break;
                case MessageId.AnalogueOutputChannelLimitsResponse:
                    ProcessReadingFailed("analogue output channel limits");
                    break;
                case MessageId.AnalogueOutputChannelLimitsRequest:
                    ProcessWritingFailed("analogue output channel limits");
                    break;
                case MessageId.AnalogueInputChannelConfigResponse:
                    ProcessReadingFailed("analogue input channel config");
                    break;
                case MessageId.AnalogueInputChannelConfigRequest:
                    ProcessWritingFailed("analogue input channel config");
                    break;
                case MessageId.RxAltMessageIdResponse:
                    ProcessReadingFailed("alternative CAN id");
                    break;
                case MessageId.RxAltMessageIdRequest:
                    ProcessWritingFailed("alternative CAN id");
                    break;
                case MessageId.SENTChannelLoggingConfigResponse:
                    ProcessReadingFailed("SENT channel logging info");
                    break;
                case MessageId.SENTChannelLoggingConfigRequest:
                    ProcessWritingFailed("SENT channel logging info");
                    break;
                case MessageId.SENTToggleRollingCounterResponse:
                    ProcessGeneralFailed("Toggling rolling counter failed");
                    break;
                case MessageId.SENTSendFastRequest:
                    ProcessTransmitingFailed("fast Message");
                    break;
                case MessageId.SENTSendSlowRequest:
                    ProcessTransmitingFailed("slow Message");
                    break;
                case MessageId.SENTSendSlowMultiplexingRequest:
                    ProcessTransmitingFailed("slow Message with multiplexing");
                    break;
                // Ids without their own case still produce a text naming the enum value, e.g.
                // "Request SomeId timeout.".
                default:
                    ProcessGeneralFailed($"Request {messageId} timeout.");
                    break;
            }

            // After every timeout, listed or not, an open connection is closed.
            if (Connector.IsConnected)
            {
                Connector.Disconnect();
            }
        }

        /// <summary>
        /// Each helper only adds a fixed wording around the description; for example "HW info"
        /// becomes "Reading of HW info failed.".
        /// </summary>
        private void ProcessReadingFailed(string description) => ProcessGeneralFailed($"Reading of {description} failed.");
        private void ProcessWritingFailed(string description) => ProcessGeneralFailed($"Writing of {description} failed.");
        private void ProcessLoadingFailed(string description) => ProcessGeneralFailed($"Loading of {description} failed.");
        private void ProcessStartChannelFailed(string description) => ProcessGeneralFailed($"Starting {description} failed.");
        private void ProcessStopChannelFailed(string description) => ProcessGeneralFailed($"Stopping {description} failed.");
        private void ProcessTransmitingFailed(string description) => ProcessGeneralFailed($"Transmiting failed ({description}).");

        /// <summary>
        /// Every failure text ends here and is passed to both Log and ShowMessage.
        /// </summary>
        private void ProcessGeneralFailed(string description)
        {
            Log(description);
            ShowMessage(description);
        }

        #region --SaveConfigCommand
        /// <summary>
        /// Asks the CAN channel to store its configuration in EEPROM through the current Port.
        /// </summary>
        private void CANChannelSaveToEEPROM(CANChannel channel)
        {
            channel.SaveConfigToEEPROM(Port);
        }
        #endregion
        #region --general command stuff
        /// <summary>
        /// If the analogue channel is bound to the given SENT channel and the directions match, it
        /// is unbound, its configuration is written to the device, and the caller's flag is raised
        /// to say an EEPROM save is needed. The flag is only ever set to true here, never cleared,
        /// so a caller can pass the same variable for many channels and check it once at the end.
        /// </summary>
        private void WriteAnalogueChannelConfigIfBound(AnalogueChannelBase iterativeChannel,
                                                       [NotNull] SENTChannel senderChannel, Direction direction,
                                                       ref bool writeEEPROM)
        {
            // The type pattern fails when BoundChannelId is null, so unbound analogue channels are
            // left untouched.
            if (senderChannel.Direction == direction && iterativeChannel.BoundChannelId is ChannelId channelId &&
                channelId == senderChannel.ChannelId)
            {
                iterativeChannel.BoundChannelId = null;
                iterativeChannel.WriteConfiguration(Port);
                writeEEPROM = true;
            }
        }
        #endregion

        #region --ReadAllChannelConfigsCommand
        /// <summary>
        /// A SENT channel needs three reads: base configuration, SPC configuration and logging
        /// configuration.
        /// </summary>
        private void SENTChannelReadConfigAndLogging(SENTChannelModel channel)
        {
            channel.ReadConfiguration(Port);
            channel.ReadSPCConfiguration(Port);
            channel.ReadLoggingConfiguration(Port);
        }
        /// <summary>
        /// For a CAN channel only the logging configuration is read here.
        /// </summary>
        private void CANChannelReadConfigAndLogging(CANChannel channel)
        {
            channel.ReadLoggingConfiguration(Port);
        }
        private void AnalogueInputChannelReadConfig(AnalogueInputChannelModel channel)
        {
            channel.ReadConfiguration(Port);
        }
        private void AnalogueOutputChannelReadConfig(AnalogueOutputChannelModel channel)
        {
            channel.ReadConfiguration(Port);
        }
        /// <summary>
        /// Issues read requests for every channel group in a fixed order: SENT, CAN, analogue
        /// inputs, analogue outputs.
        /// </summary>
        private void DoReadAllConfiguration()
        {
            Channels.Values.ForEach(SENTChannelReadConfigAndLogging);
            CANChannels.Values.ForEach(CANChannelReadConfigAndLogging);
            AnalogueInputChannels.Values.ForEach(AnalogueInputChannelReadConfig);
            AnalogueOutputChannels.Values.ForEach(AnalogueOutputChannelReadConfig);
        }
        #endregion

        #region --ChannelLoggingPlaybackController
        /// <summary>
        /// The command parameter is ignored; only the playback controller is cleared.
        /// </summary>
        private void ResetChannelLoggingPlayback(object o)
        {
            ChannelLoggingPlaybackController.Clear();
        }
        #endregion

        #region --StartChannelCommand
        /// <summary>
        /// The parameter must be a ChannelId. An id missing from Channels does nothing.
        /// </summary>
        private void StartChannelImpl(object o)
        {
            var channelId = (ChannelId)o;

            if (Channels.TryGetValue(channelId, out var channel))
            {
                // The prompt is shown only for a changed channel that is not running. Yes writes
                // its configuration before the start; No starts it with the configuration already
                // on the device.
                if (channel.IsChanged && !channel.Running)
                {
                    var result =
                        MessageBox.Show(
                            "There are unsaved changes to the channel configuration. Would you like to apply them before starting the channel?",
                            "Warning", MessageBoxButton.YesNo);
                    if (result == MessageBoxResult.Yes)
                    {
                        channel.WriteConfiguration(Port);
                    }
                }

                StartChannelAsync(channel.ChannelId);
            }
        }
        #endregion

        #region --StartAllChannelCommand
        private void StartAllChannelImpl(object o)
        {
            // No prompt is shown when nothing is dirty or when at least one channel is running;
            // the start/stop call then runs right away and its task is discarded.
            if (!ChannelConfigDirty || Channels.Values.Any(channel => channel.Running))
            {
                _ = StartStopChannelsAsync();
                return;
            }

            var result = MessageBox.Show(
                "There are unsaved changes to the channel configuration. Would you like to apply them before starting the channel?",
                "Warning", MessageBoxButton.YesNo);
            // Yes writes the configuration of every SENT channel. Either answer then goes on to
            // the same start/stop call.
            if (result == MessageBoxResult.Yes)
            {
                Channels.Values.ForEach(channel => channel.WriteConfiguration(Port));
            }

            _ = StartStopChannelsAsync();
        }
        #endregion

        #region --StartCANChannelCommand
        /// <summary>
        /// Same flow as StartChannelImpl but for a CAN channel id; Yes writes the logging
        /// configuration instead of the channel configuration.
        /// </summary>
        private void StartCANChannelImpl(object o)
        {
            var canChannelId = (CANChannelId)o;

            if (CANChannels.TryGetValue(canChannelId, out var channel))
            {
                if (channel.IsChanged && !channel.Running)
                {
                    var result =
                        MessageBox.Show(
                            "There are unsaved changes to the channel logging configuration. Would you like to apply them before starting the channel?",
                            "Warning", MessageBoxButton.YesNo);
                    if (result == MessageBoxResult.Yes)
                    {
                        channel.WriteLoggingConfiguration(Port);
                    }
                }

                CANStartStopAsync(channel.Id);
            }
        }
        #endregion
        #region --SaveConfig command
        /// <summary>
        /// Writes base and SPC configuration for one SENT channel and flags EEPROM as dirty,
        /// because these writes do not persist on their own. Unknown ids change nothing.
        /// </summary>
        private void SaveSENTChannelConfig(object o)
        {
            var channelId = (ChannelId)o;

            if (Channels.TryGetValue(channelId, out var channel))
            {
                channel.WriteConfiguration(Port);
                channel.WriteSPCConfiguration(Port);
                EepromDirty = true;
            }
        }

        /// <summary>
        /// EepromDirty is set even when Channels is empty.
        /// </summary>
        private void SaveAllSENTChannelConfig(object o)
        {
            foreach (var channel in Channels.Values)
            {
                channel.WriteConfiguration(Port);
                channel.WriteSPCConfiguration(Port);
            }
            EepromDirty = true;
        }
        #endregion
        #region --ReadConfigFromEEPROM command
        /// <summary>
        /// Asks one CAN channel to reload its configuration from EEPROM through Port.
        /// </summary>
        private void LoadConfigFromEEPROMCANChannel(CANChannel channel)
        {
            channel.LoadConfigFromEEPROM(Port);
        }
        #endregion

        #region --WriteConfigToEEPROMCommand

        /// <summary>
        /// Parameter is ignored; delegates to WriteConfigToEEPROM.
        /// </summary>
        private void WriteConfigToEEPROMCommand(object o)
        {
            WriteConfigToEEPROM();
        }
        #endregion

        #region --LoadConfigFromEEPROMCommand
        /// <summary>
        /// SENT configuration is reloaded by one request message for the whole device, while CAN
        /// channels are reloaded one request per channel.
        /// </summary>
        private void LoadConfigCommand(object o)
        {
            SendRequestMessage(new SENTLoadConfigurationRequestMessage());
            CANChannels.Values.ForEach(LoadConfigFromEEPROMCANChannel);
        }

        /// <summary>
        /// Same split as LoadConfigCommand, but restoring defaults instead of EEPROM contents.
        /// </summary>
        private void LoadDefaultConfigCommand(object o)
        {
            SendRequestMessage(new SENTDefaultConfigurationRequestMessage());
            CANChannels.Values.ForEach(LoadCANDefaultConfig);
        }

        // load default config of a CAN channel
        private void LoadCANDefaultConfig(CANChannel channel)
        {
            channel.LoadDefaultConfig(Port);
        }
        #endregion

        #region --SendFastMessageCommand

        /// <summary>
        /// The parameter must be a FastMessage; it is wrapped in a transmit request.
        /// </summary>
        private void SendFastMessageCommand(object msg)
        {
            SendRequestMessage(new SENTSendFastRequestMessage { Message = (FastMessage)msg });
        }
        #endregion

        #region --SendSlowMessageCommand
        /// <summary>
        /// The parameter must be a SlowMessage; it is wrapped in a transmit request.
        /// </summary>
        private void SendSlowMessageCommand(object msg)
        {
            SendRequestMessage(new SENTSendSlowRequestMessage { Message = (SlowMessage)msg });
        }
        #endregion

        #region --SendSlowMessageMultiplexedCommand
        /// <summary>
        /// The parameter must be a boxed (MultiplexMessage, ChannelId) tuple; any other shape fails
        /// the cast.
        /// </summary>
        private void SendSlowMessageMultiplexedCommand(object message)
        {
            var (msg, channelId) = (ValueTuple<MultiplexMessage, ChannelId>)message;

            // Copies the multiplex message fields into the request, one to one, for the buffer
            // chosen by BufferIndex on the given channel.
            var req = new SENTWriteSlowBufferWithMultiplexingRequestMessage
            {
                ChannelId = channelId,
                EnhancedSerial = msg.EnhancedConfig,
                BufferEnabled = msg.Enabled,
                BufferIndex = msg.BufferIndex,
                SlowFrameMessageId = msg.MessageId,
                SlowFrameData = msg.Data
            };

            SendRequestMessage(req);
        }
        #endregion

        #region ClearMessageLog commands
        private void ClearFastMessagesLogCommand(object o)
        {
            // Resetting the stopwatch stops it and sets it to zero, so the next frame restarts
            // software timestamps from zero; the null check skips this when no stopwatch exists.
            stopwatch?.Reset();
            FastMessagesStorage.Clear();
            ScrollToEnd = true;
        }

        private void ClearSlowMessagesLogCommand(object o)
        {
            // Slow messages are cleared without resetting the stopwatch, so fast and slow
            // timestamps keep sharing one time base.
            SlowMessagesStorage.Clear();
            ScrollToEnd = true;
        }
        #endregion
        #region CSVExport commands
        /// <summary>
        /// Exports the rows in the order and filter the grid currently shows, so the CSV matches
        /// the view. A parameter that is not a DataTraceControl does nothing, and every row is cast
        /// to FastMessage.
        /// </summary>
        private void ExportFastMessagesLogCommand(object o)
        {
            if (o is DataTraceControl dataView)
            {
                var filteredAndSortedMessages = dataView.DataController.GetAllFilteredAndSortedRows()
                    .Cast<FastMessage>();
                CSVSave(filteredAndSortedMessages, new FastMessageMap(true));
            }
        }

        /// <summary>
        /// Same as the fast export, with rows cast to SlowMessage and written with the slow message
        /// map.
        /// </summary>
        private void ExportSlowMessagesLogCommand(object o)
        {
            if (o is DataTraceControl dataView)
            {
                var filteredAndSortedMessages = dataView.DataController.GetAllFilteredAndSortedRows()
                    .Cast<SlowMessage>();
                CSVSave(filteredAndSortedMessages, new SlowMessageMap(true));
            }
        }

        private void ExportSensorMessagesCommand(object o)
        {
            // Exports ShownSensorMessages, the displayed set, rather than all SensorMessages.
            CSVSave(ShownSensorMessages, new SensorMessageMap());
        }

        private void ExportSensorDefinitionsCommand(object obj)
        {
            // Sensor definitions are saved with a null map.
            CSVSave(SensorDefinitions, null);
        }
        #endregion

        #region ReadAllConfiguration commands
        /// <summary>
        /// Parameter is ignored; reads every channel group through DoReadAllConfiguration.
        /// </summary>
        private void ReadAllConfigCommand(object o)
        {
            DoReadAllConfiguration();
        }
        #endregion

        #region SENTConsoleLogging commands
        /// <summary>
        /// Only the console data is cleared; the message stores are left as they are.
        /// </summary>
        private void ClearConsoleCommand(object o)
        {
            ConsoleData.Clear();
        }
        /// <summary>
        /// Despite the name, the base configuration is read as well as the SPC configuration for
        /// each SENT channel.
        /// </summary>
        private void ReadAllSPCConfigCommand(object o)
        {
            foreach (var channel in Channels.Values)
            {
                channel.ReadConfiguration(Port);
                channel.ReadSPCConfiguration(Port);
            }
        }
        #endregion

        #region --Analog ReadConfigCommand
        /// <summary>
        /// The parameter must be an AnalogueOutputChannelId. The write goes to the device's working
        /// configuration, so EEPROM is marked dirty; unknown ids change nothing.
        /// </summary>
        private void WriteConfigCommandOut(object o)
        {
            var channelId = (AnalogueOutputChannelId)o;

            if (AnalogueOutputChannels.TryGetValue(channelId, out var channel))
            {
                channel.WriteConfiguration(Port);
                EepromDirty = true;
            }
        }

        /// <summary>
        /// Writes every output channel and marks EEPROM dirty, even when there are no channels.
        /// </summary>
        private void WriteConfigCommandAllOut(object o)
        {
            AnalogueOutputChannels.Values.ForEach(channel => channel.WriteConfiguration(Port));
            EepromDirty = true;
        }

        /// <summary>
        /// Reads the configuration of every analogue output channel.
        /// </summary>
        private void ReadConfigCommandAllOut(object o)
        {
            AnalogueOutputChannels.Values.ForEach(AnalogueOutputChannelReadConfig);
        }

        /// <summary>
        /// Input channel counterpart of WriteConfigCommandOut, taking an AnalogueInputChannelId.
        /// </summary>
        private void WriteConfigCommandIn(object o)
        {
            var channelId = (AnalogueInputChannelId)o;

            if (AnalogueInputChannels.TryGetValue(channelId, out var channel))
            {
                channel.WriteConfiguration(Port);
                EepromDirty = true;
            }
        }

        /// <summary>
        /// Writes every input channel and marks EEPROM dirty, even when there are no channels.
        /// </summary>
        private void WriteConfigCommandAllIn(object o)
        {
            AnalogueInputChannels.Values.ForEach(channel => channel.WriteConfiguration(Port));
            EepromDirty = true;
        }

        /// <summary>
        /// Reads the configuration of every analogue input channel.
        /// </summary>
        private void ReadConfigCommandAllIn(object o)
        {
            AnalogueInputChannels.Values.ForEach(AnalogueInputChannelReadConfig);
        }
        #endregion
        #region CANInterface commands
        /// <summary>
        /// The confirmation appears only when the port is CAN, since applying the configuration
        /// then ends the connection; No returns before any channel is stopped or anything is
        /// written.
        /// </summary>
        private void WriteCANInterfaceConfig(object o)
        {
            if (Port is CAN can &&
                MessageBox.Show("Device will be disconnected after applying CAN configuration. Continue?",
                    string.Empty, MessageBoxButton.YesNo,
                    MessageBoxImage.Exclamation) == MessageBoxResult.No)
            {
                return;
            }

            // Running SENT channels are stopped before the interface configuration is written.
            foreach (var channel in Channels.Values.Where(channel => channel.Running))
            {
                channel.StopChannel(Port);
            }

            CANInterface.WriteTo(Port);

            // On a CAN port the device is disconnected right after the write and EepromDirty is
            // cleared. If the configuration was not written to EEPROM at once, the user is told to
            // save it after reconnecting.
            if (Port is CAN)
            {
                Connector.Disconnect();
                EepromDirty = false;

                if (!CANInterface.WriteConfigToEEPROMImmediately)
                {
                    MessageBox.Show(Resources.Message_SaveToEEPROMAfterReconnect, string.Empty,
                        MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
            else
            {
                // On other ports the connection stays open, and EEPROM is dirty only when the
                // configuration was not written to EEPROM immediately.
                EepromDirty = !CANInterface.WriteConfigToEEPROMImmediately;
            }
        }
        /// <summary>
        /// Requests the current CAN interface configuration from the device through Port.
        /// </summary>
        private void ReadCANInterfaceConfig(object o)
        {
            CANInterface.ReadFrom(Port);
        }
        /// <summary>
        /// After confirmation, each CAN channel loads its default configuration; the CANInterface
        /// settings are not touched here.
        /// </summary>
        private void ResetCANInterfaceConfig(object o)
        {
            var result = MessageBox.Show("Are you sure you want to reset the CAN configuration?", null,
                MessageBoxButton.YesNo,
                MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
            {
                CANChannels.Values.ForEach(e => e.LoadDefaultConfig(Port));
            }
        }
        #endregion

        /// <summary>
        /// Writes the Ethernet settings and always marks EEPROM dirty, unlike the CAN path, which
        /// checks WriteConfigToEEPROMImmediately.
        /// </summary>
        private void WriteEthernetInterfaceConfig(object e)
        {
            EthernetInterface.WriteTo(Port);
            EepromDirty = true;
        }
    }
}
