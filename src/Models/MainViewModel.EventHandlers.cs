/*
 * Reacts to connection, timer, channel, sensor and logging events for the main view model, and
 * sends every request message through the current port. A successful port connection stores the
 * port, subscribes to its responses, hands SendRequestMessage to the channel behaviours, sends the
 * initial read requests and starts a connection timer. That timer fires once and disconnects if
 * any SENT channel is still not set. Property-change handlers on SENT, CAN and analogue channels
 * re-raise the aggregate properties and keep playback permission in step with
 * AllSENTChannelsStopped. Message boxes go through UiContext so that handlers running off the UI
 * thread can still report to the user.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Media;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using CsvHelper;
using CsvHelper.Configuration;
using DevExpress.Mvvm.Native;
using TorvoTo.JallaFen.Api.AnalogueChannels;
using TorvoTo.JallaFen.Api.CANChannels;
using TorvoTo.JallaFen.Api.Connection;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.RequestMessages.SENTBasicConfiguration;
using TorvoTo.JallaFen.Api.ResponseMessages;
using TorvoTo.JallaFen.Api.SENTChannels;
using TorvoTo.JallaFen.Api.Utils;
using TorvoTo.JallaFen.App.Models.AnalogueChannels;
using TorvoTo.JallaFen.App.Models.ChannelLoggingPlayback;
using TorvoTo.JallaFen.App.Models.RealTimeFileLogging;
using TorvoTo.JallaFen.App.MVVM;
using TorvoTo.JallaFen.App.Utils;
using Microsoft.Win32;
using MS.SENT.Models;
using Timer = System.Timers.Timer;

namespace TorvoTo.JallaFen.App.Models;

public partial class MainViewModel : CommandModelBase, IDisposable
{
    public void Dispose()
    {
        // Each storage's LogMessage handler is removed before that storage is disposed. The
        // logging controller is disposed only after both storages are detached, so neither storage
        // can forward a message to a disposed controller.
        this.FastMessagesStorage.MessageAdded -= this.RealTimeFileLoggingController.LogMessage;
        this.FastMessagesStorage.Dispose();
        
        this.SlowMessagesStorage.MessageAdded -= this.RealTimeFileLoggingController.LogMessage;
        this.SlowMessagesStorage.Dispose();
        
        this.RealTimeFileLoggingController.LoggingStateChanged -= this.RealTimeFileLoggingController_LoggingStateChanged;
        this.RealTimeFileLoggingController.Dispose();

        // The timer is stopped before its handler is removed, so no new tick is started once
        // disposal has begun.
        this.connectionTimer.Stop();
        this.connectionTimer.Elapsed -= this.ConnectionTimer_Elapsed;
        
        this.StopAnalogueChannelsTimer();
        this.updateValuesOnAnalogueInputsOutputsTimer.Elapsed -= this.AnalogueChannelTimer_Elapsed;
        
        // The dictionary is cleared after each output channel is disposed, so later code that
        // iterates it finds no disposed channels.
        this.AnalogueOutputChannels.Values.ForEach(c => c.Dispose());
        this.AnalogueOutputChannels.Clear();
        
        this.ChannelLoggingPlaybackController.SendMessageRequest -= this.SendRequestMessage;
        this.ChannelLoggingPlaybackController.Dispose();
        
        this.RTCTimeStampProvider.SendMessageRequest -= this.SendRequestMessage;
        
        this.SensorDefinitions.CollectionChanged -= this.SensorDefinitions_CollectionChanged;
        this.SensorDefinitions.ItemPropertyChanged -= this.SensorDefinition_PropertyChanged;
    }

    #region Connection interfaces

    /// <summary>
    /// Reports each requested interface type that the connector lacks in its own message box. When
    /// the connector has no interfaces at all, a single general message replaces the per-type ones.
    /// </summary>
    void CheckInterfaceAvailability(params InterfaceType[] interfaceTypes)
    {
        if (!this.Connector.HasConnectionInterfaces)
        {
            ShowMessage("No connection interfaces available");
            return;
        }

        // Requesting External widens the check to every value that GetExternalUsageValues returns
        // for InterfaceType, instead of the passed list.
        var checkedInterfaceTypes =
            interfaceTypes.Contains(InterfaceType.External)
                ? Extensions.GetExternalUsageValues(typeof(InterfaceType)).OfType<InterfaceType>().ToArray()
                : interfaceTypes;
        
        foreach (var interfaceType in checkedInterfaceTypes.Where(i => !Connector.HasConnectionInterface(i)))
        {
            ShowMessage($"Connection interface {interfaceType} is not available");
        }
    }

    #endregion

    #region RTC

    void UpdateRTCTimeStampProvider()
    {
        // Nothing changes until both version parts have been read, so a partly received hardware
        // info leaves the provider as it was.
        if (this.HwVersionMajor == null || this.HwVersionMinor == null) return;

        // Major version 0 gives false and major version 1 or above gives true, so a device
        // reporting 2.x supports the RTC and one reporting 0.x does not.
        this.RTCTimeStampProvider.AvailableOnDevice = (this.HwVersionMajor ?? 0) >= 1 && this.HwVersionMajor != null;
        
        if(this.RTCTimeStampProvider.AvailableOnDevice) this.RTCTimeStampProvider.RefreshDeviceTimestamp();
    }
    #endregion

    #region CRC modes

    /// <summary>
    /// Raises the change notifications so that bindings re-read the allowed CRC modes and their
    /// description.
    /// </summary>
    void UpdateAllowedCrcModeValues()
    {
        this.InvokePropertyChanged(nameof(AllowedCrcModeValues));
        this.InvokePropertyChanged(nameof(CrcModeDescription));
    }
    #endregion

    #region AnalogueChannelsRequests

    /// <summary>
    /// Does nothing while disconnected. It reads once straight away so that values appear without
    /// waiting for the first timer interval.
    /// </summary>
    void StartAnalogueChannelsTimer()
    {
        if (!Connector.IsConnected)
            return;
        
        UpdateValuesFromAnalogueInputsOutputs();
        updateValuesOnAnalogueInputsOutputsTimer.Start();
    }

    void StopAnalogueChannelsTimer()
    {
        updateValuesOnAnalogueInputsOutputsTimer.Stop();
    }

    /// <summary>
    /// One ADC read request covers the inputs. Every output with forcing enabled has its last
    /// forced voltage sent again on each cycle.
    /// </summary>
    void UpdateValuesFromAnalogueInputsOutputs()
    {
        SendRequestMessage(new ADCReadValueRequestMessage());
        
        foreach (var analogueOutputChannelModel in AnalogueOutputChannels.Values)
        {
            if(analogueOutputChannelModel.ForcingOutputVoltageEnabled)
                SendAnalogueOutputChannelForcedVoltage(analogueOutputChannelModel.Id, analogueOutputChannelModel.LastSetForcedOutputVoltage);
        }
    }

    void SendAnalogueOutputChannelForcedVoltage(AnalogueOutputChannelId analogueChannelId, ushort value)
    {
        SendRequestMessage(
            new DACWriteValueRequestMessage
            {
                AnalogueOutputChannelId = analogueChannelId,
                Value = value
            });
    }
    #endregion

    #region Channel Requests

    /// <summary>
    /// An id that is not in Channels sends no request.
    /// </summary>
    void StopPlayback(ChannelId channelId)
    {
        if (!Channels.ContainsKey(channelId)) return;
        
        var message = new SENTStopPlaybackRequestMessage() {ChannelId = channelId};
        SendRequestMessage(message);
    }
    #endregion

    #region Requests and responses
    /// <summary>
    /// Every request goes to whichever port is current, so behaviours that were given this method
    /// always follow a reconnect.
    /// </summary>
    private void SendRequestMessage(RequestMessage requestMessage)
    {
        requestMessage.SendTo(this.Port);
    }
    #endregion

    #region Platform Specific

    /// <summary>
    /// Shows a save dialog, and when the user cancels nothing is written. FileMode.Create truncates
    /// an existing file. The data is enumerated on a thread-pool task after this method has
    /// returned.
    /// </summary>
    private void CSVSave<T>(IEnumerable<T> data, ClassMap<T>? customCSVClassMap = null)
    {
        var saveDialog = new SaveFileDialog
        {
            Filter = "CSV File (*.csv)|*.csv",
            CheckPathExists = true,
        };
        
        if (saveDialog.ShowDialog() == true)
        {
            Task.Run(() =>
            {
                using (var streamWriter = new StreamWriter(File.Open(saveDialog.FileName,FileMode.Create, FileAccess.Write)))
                using (var writeCSV = new CsvWriter(streamWriter, CultureInfo.InvariantCulture, false))
                {
                    if (customCSVClassMap != null)
                    {
                        writeCSV.Context.RegisterClassMap(customCSVClassMap);
                    }
                    writeCSV.WriteRecords(data);
                }
            }).ContinueWith(task => ShowMessage($"Saving data failed. {task.Exception.InnerException}"), TaskContinuationOptions.OnlyOnFaulted);
        }
    }

    /// <summary>
    /// Synchronous variant for a known path. Any failure while opening or writing is shown as a
    /// message and is not thrown to the caller.
    /// </summary>
    private void CSVSave<T>(string path, IEnumerable<T> data, ClassMap<T>? customCSVClassMap = null)
    {
        try
        {
            using (var streamWriter = new StreamWriter(File.Open(path,FileMode.Create, FileAccess.Write))) 
            using (var writeCSV = new CsvWriter(streamWriter, CultureInfo.InvariantCulture, false))
            {
                if (customCSVClassMap != null)
                {
                    writeCSV.Context.RegisterClassMap(customCSVClassMap);
                }
                writeCSV.WriteRecords(data);
            }
        }
        catch (Exception e)
        {
            ShowMessage($"Saving data failed. {e}");
        }
    }

    /// <summary>
    /// Loaded sensors are appended to the existing definitions and do not replace them. A cancelled
    /// dialog leaves everything unchanged.
    /// </summary>
    private void CSVLoadSensors()
    {
        var openDialog = new OpenFileDialog
        {
            Filter = "CSV File (*.csv)|*.csv",
            CheckPathExists = true,
        };
        
        if (openDialog.ShowDialog() == true)
        {
            IEnumerable<SensorDefinition> records;
            try
            {
                using (var streamReader = new StreamReader(File.OpenRead(openDialog.FileName))) 
                using (var readCSV = new CsvReader(streamReader, CultureInfo.InvariantCulture, false))
                {
                    // GetRecords is lazy, so ToList reads the whole file while the reader is still
                    // open. A parse error is then caught before any sensor is added.
                    records = readCSV.GetRecords<SensorDefinition>().ToList();
                }
            }
            catch (Exception)
            {
                // Data is expected to be invalid CSV type, so this message is a bit more user friendly to user
                ShowMessage("Unable to read this file.");
                return;
            }
            // Sensors are added one by one only after the whole file has been read successfully,
            // so a bad file never leaves a partial import.
            foreach (var sensor in records)
            {
                SensorDefinitions.Add(sensor);
            }
        }
    }
    #endregion

    #region Message Boxes
    /// <summary>
    /// Post queues the box and returns at once, so the calling thread never waits for the user to
    /// close it.
    /// </summary>
    private void ShowMessage(string message)
    {
        // MessageBox must be invoked on dispatcher thread
        this.UiContext.Post( x =>
        {
            MessageBox.Show(message);
        }, null );
    }
    #endregion

    /// <summary>
    /// Only shows a warning about the given channel. Send blocks the caller until the user
    /// dismisses the box.
    /// </summary>
    void SetAvailableSENTChannels(ChannelId channelId)
    {
        this.UiContext.Send( x =>
        {
            System.Windows.MessageBox.Show("Channel " + channelId.GetDisplayName() + " can no longer be selected for binding.", "Warning");
        }, null );
    }

    /// <summary>
    /// Sends the request and returns without waiting for a reply.
    /// </summary>
    private async void GetFW()
    {
        SendRequestMessage(new ReadSoftwareInfoRequestMessage());
    }

    private async void GetHW()
    {
        SendRequestMessage(new ReadHardwareInfoRequestMessage());
    }
    
    /// <summary>
    /// Rebuilds both lists from Channels. Each list starts with a "Disabled" entry whose id is
    /// null, and each channel goes to the TX list when IsTX is true and to the RX list otherwise.
    /// For example, with one TX and two RX channels, the TX list holds 2 entries and the RX list
    /// holds 3.
    /// </summary>
    void UpdateAvailableSENTChannels()
    {
        AvailableRXSENTChannels.Clear();
        AvailableTXSENTChannels.Clear();
        
        var allChannels = new KeyValuePair<string, ChannelId?>("Disabled", null);
        
        AvailableRXSENTChannels.Add(allChannels);
        AvailableTXSENTChannels.Add(allChannels);

        foreach (var (channelId, model) in Channels)
        {
            var displayableChannel = new KeyValuePair<string, ChannelId?>(channelId.GetDisplayName(), channelId);
            var collection = model.IsTX ? AvailableTXSENTChannels : AvailableRXSENTChannels;
            
            collection.Add(displayableChannel);
        }

        InvokePropertyChanged(nameof(AvailableRXSENTChannels));
        InvokePropertyChanged(nameof(AvailableTXSENTChannels));
    }
    #region SENT channels

    /// <summary>
    /// Playback is allowed only while AllSENTChannelsStopped is true.
    /// </summary>
    void UpdatePlaybackAllowed()
    {
        ChannelLoggingPlaybackController.PlaybackAllowed = AllSENTChannelsStopped;
    }

    /// <summary>
    /// Rebuilt from scratch in SensorDefinitions order. Definitions without a last message are
    /// skipped.
    /// </summary>
    void UpdateLastReceivedSensorMessages()
    {
        LastReceivedSensorMessages.Clear();
        foreach (var sensorDefinition in SensorDefinitions)
        {
            if(sensorDefinition.LastReceivedSensorMessage != null)
                LastReceivedSensorMessages.Add(sensorDefinition.LastReceivedSensorMessage);
        }
    }
    private void SensorDefinitions_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        this.UpdateLastReceivedSensorMessages();
    }
    /// <summary>
    /// Property changes other than LastReceivedSensorMessage are ignored, so that ordinary edits do
    /// not rebuild the list.
    /// </summary>
    private void SensorDefinition_PropertyChanged(object? sender, ItemPropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(SensorDefinition.LastReceivedSensorMessage))
            this.UpdateLastReceivedSensorMessages();
    }

    /// <summary>
    /// Property names are matched as literal strings, so renaming a channel property silently stops
    /// its case from running.
    /// </summary>
    private void SENTChannel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            // Analogue inputs are checked against RX and outputs against TX. The flag is passed by
            // ref, so any single call can set it, and the user then gets one warning instead of
            // one per channel.
            case "Direction":
                var sentChannel = sender as SENTChannel;
                var bindingsRemoved = false;

                foreach (var analogueInputChannel in AnalogueInputChannels.Values)
                    WriteAnalogueChannelConfigIfBound(analogueInputChannel, sentChannel, Direction.RX, ref bindingsRemoved);

                foreach (var analogueOutputChannel in AnalogueOutputChannels.Values)
                    WriteAnalogueChannelConfigIfBound(analogueOutputChannel, sentChannel, Direction.TX, ref bindingsRemoved);

                UpdateAvailableSENTChannels();

                if (bindingsRemoved)
                    MessageBox.Show("One or more analogue channels were bound to this SENT channel. These bindings will be removed, because they are incompatible with " + sentChannel.Direction.GetDisplayName() + " mode.", "Warning");
                break;
            case "IsChanged":
                InvokePropertyChanged(nameof(AnySENTChannelChanged));
                break;
            // Running, Logging and Replaying each feed AllSENTChannelsStopped, so each one also
            // refreshes playback permission. Logging does not raise AnySENTChannelActive.
            case "Running":
                InvokePropertyChanged(nameof(AnySENTChannelRunning));
                InvokePropertyChanged(nameof(AnySENTChannelActive));
                InvokePropertyChanged(nameof(AllSENTChannelsStopped));
                UpdatePlaybackAllowed();
                break;
            case "Logging":
                InvokePropertyChanged(nameof(AnySENTChannelLogging));
                InvokePropertyChanged(nameof(AllSENTChannelsStopped));
                UpdatePlaybackAllowed();
                break;
            case "Replaying":
                InvokePropertyChanged(nameof(AnySENTChannelReplaying));
                InvokePropertyChanged(nameof(AnySENTChannelActive));
                InvokePropertyChanged(nameof(AllSENTChannelsStopped));
                UpdatePlaybackAllowed();
                break;
        }
    }

    #endregion

    #region CAN channels

    private void CANChannel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case "Running":
                InvokePropertyChanged(nameof(AnyCANChannelRunning));
                break;
            case "Logging":
                InvokePropertyChanged(nameof(AnyCANChannelLogging));
                break;
        }
    }

    #endregion

    #region Analogue channels

    /// <summary>
    /// Recomputes the binding warning whenever a channel is bound or unbound. An unbound channel
    /// never shows the warning.
    /// </summary>
    private void AnalogueChannel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case "BoundChannelId":
                var analogueChannel = sender as AnalogueChannelBase;
                if (!analogueChannel.BoundChannelId.HasValue)
                {
                    (analogueChannel as IAnalogueChannelModel).WrongSENTChannelBinding = false;
                }
                else
                {
                    // An input bound to a non-TX channel is flagged, and an output bound to a TX
                    // channel is flagged. For example, an output bound to a TX channel gets true,
                    // while an input bound to that same TX channel gets false.
                    var boundToTX = Channels[analogueChannel.BoundChannelId.Value].IsTX;
                    (analogueChannel as IAnalogueChannelModel).WrongSENTChannelBinding = analogueChannel is AnalogueInputChannel ? !boundToTX : boundToTX;
                }
                // The flag is set through the interface, so the notification is raised explicitly
                // on the channel.
                analogueChannel.InvokePropertyChanged(nameof(IAnalogueChannelModel.WrongSENTChannelBinding));
                break;
            // Only the aggregate for the sender's own kind of analogue channel is raised.
            case "IsChanged":
                if (sender is AnalogueInputChannel)
                    InvokePropertyChanged(nameof(AnyAnalogueInputChannelChanged));
                else if (sender is AnalogueOutputChannel)
                    InvokePropertyChanged(nameof(AnyAnalogueOutputChannelChanged));
                break;
        }
    }

    #endregion

    #region PUBLIC EVENTS

    /// <summary>
    /// Stops itself on the first tick, so the check runs once per connection attempt. The
    /// connection is dropped if any SENT channel has still not been set by then.
    /// </summary>
    public void ConnectionTimer_Elapsed(object? sender, System.Timers.ElapsedEventArgs e)
    {
        connectionTimer.Stop();

        if (Channels.Values.Any(channel => !channel.IsSet))
        {
            Connector.Disconnect();
            SystemSounds.Asterisk.Play();
            ShowMessage("Unable to connect to this device.");
        }
    }

    #endregion

    #region CONNECTION EVENTS

    private void Connector_PortConnectSucceeded()
    {
        // Port must be set first, because SendRequestMessage, which the behaviours receive below,
        // sends through it.
        this.Port = Connector.SelectedConnectionInterface.SelectedConnection;

        ((Port)this.Port).ResponseTimeout += OnTimeout;
        this.Port.ResponseReceived += this.OnResponseReceived;

        this.Channels.Values.ForEach(c => c.InitBehavior(this.SendRequestMessage));
        this.CANChannels.Values.ForEach(c => c.InitBehavior(this.SendRequestMessage));

        // Clears messages left from a previous session before new responses can arrive.
        this.FastMessagesStorage.Clear();
        this.SlowMessagesStorage.Clear();
        this.SensorMessages.Clear();
        
        // Read configurations
        this.CANInterface.ReadFrom(this.Port);
        this.EthernetInterface.ReadFrom(this.Port);

        // Set after the CAN configuration has been read, so later CAN configuration changes are
        // not written to EEPROM straight away.
        this.CANInterface.WriteConfigToEEPROMImmediately = false;

        // Informational requests
        new ReadSerialNumberRequestMessage().SendTo(this.Port);
        new ReadHardwareInfoRequestMessage().SendTo(this.Port);
        new ReadSoftwareInfoRequestMessage().SendTo(this.Port);

        // Status of peripherals
        new SENTReadStatusRequestMessage().SendTo(this.Port);
        new CANReadStatusRequestMessage().SendTo(this.Port);

        this.AnalogueInputChannels.Values.ForEach(c => c.InitBehavior(this.SendRequestMessage));
        this.AnalogueOutputChannels.Values.ForEach(c => c.InitBehavior(this.SendRequestMessage));

        // The analogue polling timer starts only when some channel needs periodic values.
        if(UpdateValuesOnAnalogueInputsOutputsNeeded)
            StartAnalogueChannelsTimer();

        // Configuration of the SENT channels: loaded on the device, then read; checked once by the connection timer
        _ = LoadConfigurationAndReadStatusAsync();
        this.connectionTimer.Start();
        
        if (this.Port != null)
        {
            ShowMessage(this.Port.PortName + " Connected");    
        }
    }

    /// <summary>
    /// Drops the port and reports a failed connection with a sound and a message.
    /// </summary>
    void DisposeConnection()
    {
        Port?.Disconnect();
        Port = null;
        
        SystemSounds.Asterisk.Play();
        ShowMessage("Connecting failed!");
    }

    private void Connector_PortDisconnected()
    {
        // A disconnect notification that arrives when no port is set does nothing, so repeated
        // notifications are harmless.
        if (this.Port == null)
            return;
        
        ShowMessage(this.Port?.PortName + " Disconnected.");
        
        ((Port)this.Port).ResponseTimeout -= OnTimeout;
        this.Port.ResponseReceived -= this.OnResponseReceived;

        // Reset all channels
        this.Channels.Values.ForEach(c => c.DisposeBehavior());

        this.Port = null;

        // Real-time file logging is switched off on every disconnect.
        this.RealTimeFileLoggingController.LoggingEnabled = false;
        
        this.StopAnalogueChannelsTimer();
        
        // Reset all analogue input values
        this.AnalogueInputChannels.Values.ForEach(c => c.DisposeBehavior());
        
        #region Disconnect events

        // Device-derived information is reset, so the UI shows nothing from the disconnected
        // device.
        this.EthernetInterface.UpdateMACAddress(string.Empty);
        
        this.RTCTimeStampProvider.AvailableOnDevice = false;
        this.RTCTimeStampProvider.TimestampFromDevice = null;

        this.FwVersionMajor = null;
        this.FwVersionMinor = null;

        this.HwVersionMajor = null;
        this.HwVersionMinor = null;

        this.SerialNumber = string.Empty;
        this.IntSerialNumber = 0;

        this.EepromDirty = false;
        
        #endregion
        UiContext.Send(_ =>
        {
        }, null);
    }
    #endregion
    
    #region Real time logging

    private void RealTimeFileLoggingController_LoggingStateChanged()
    {
        // Both storages are capped only while logging to file.
        this.FastMessagesStorage.MaxCapacityEnabled =
            this.RealTimeFileLoggingController.LoggingState ==
            RealTimeFileLoggingController.RealTimeFileLoggingState.Logging;
        
        this.SlowMessagesStorage.MaxCapacityEnabled =
            this.RealTimeFileLoggingController.LoggingState ==
            RealTimeFileLoggingController.RealTimeFileLoggingState.Logging;
        
        // Each known state produces its own user message. Any other state gives an empty string
        // and no message.
        var str = this.RealTimeFileLoggingController.LoggingState switch
        {
            RealTimeFileLoggingController.RealTimeFileLoggingState.Logging => "Real-time logging to file enabled",
            RealTimeFileLoggingController.RealTimeFileLoggingState.LogFileError => "Error occured during the real-time logging to file",
            RealTimeFileLoggingController.RealTimeFileLoggingState.Disabled => "Real-time logging to file disabled",
            _ => string.Empty
        };
        
        if(!string.IsNullOrEmpty(str)) this.ShowMessage(str);
    }

    #endregion

    /// <summary>
    /// Each timer tick repeats the ADC read and the forced-voltage sends.
    /// </summary>
    private void AnalogueChannelTimer_Elapsed(object? sender, ElapsedEventArgs e)
    {
        UpdateValuesFromAnalogueInputsOutputs();
    }
}
