/*
 * Routes each response message from the device to the view-model state it describes, by switching
 * on the response's runtime type in OnResponseReceived. Read responses copy device values into the
 * model: identity, Ethernet and CAN interface settings, SENT and analogue channel configuration,
 * and status flags. Most write, save and reset responses only log a confirmation or trigger a
 * fresh read. Channel-specific responses look up their target in the CANChannels, Channels,
 * AnalogueInputChannels or AnalogueOutputChannels dictionaries and do nothing when the id is
 * absent. Some cases hand work to UiContext.Send through a ResponseScope, sometimes wrapped in a
 * ResponseCaseScope carrying the typed response, and a few start background tasks instead.
 */
using System;
using TorvoTo.JallaFen.App.Models;
using TorvoTo.JallaFen.Api.Misc;
using System.IO.Ports;
using TorvoTo.JallaFen.App.Models.AnalogueChannels;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.ComponentModel.DataAnnotations;
using System.Net.NetworkInformation;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using System.Xml.Serialization;
using CsvHelper;
using DevExpress.Xpf.Grid;
using TorvoTo.JallaFen.App.MVVM;
using TorvoTo.JallaFen.Api.Utils;
using System.Timers;
using TorvoTo.JallaFen.App.Utilities;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using TorvoTo.JallaFen.Api.InterfaceConfiguration;
using TorvoTo.JallaFen.Api.CANChannels;
using DevExpress.Data.Filtering;
using TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationETH;
using TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN;
using TorvoTo.JallaFen.Api.ResponseMessages.ProductInformation;
using TorvoTo.JallaFen.Api;
using TorvoTo.JallaFen.Api.ResponseMessages;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTExtendedConfiguration;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTMessageControl;
using TorvoTo.JallaFen.Api.ResponseMessages.Miscellaneous;

using NLog;
using System.Windows.Threading;
using System.ComponentModel.Design;


namespace TorvoTo.JallaFen.App.Models
{ 
    public partial class MainViewModel : CommandModelBase, IDisposable
    {
        private sealed partial class ResponseScope
        {
            /// <summary>
            /// Carries the handler's context into work dispatched through UiContext; viewModel and
            /// response are filled as soon as OnResponseReceived builds the scope.
            /// </summary>
            public MainViewModel viewModel;
            public ResponseMessage response;
            /// <summary>
            /// Set only by the CAN logging-info case, just before dispatch, and left null for every
            /// other response.
            /// </summary>
            public CANChannel canChannel;
            /// <summary>
            /// Set only by the SENT configuration, SPC configuration and logging-info cases before
            /// dispatch; null otherwise, including for the fast and slow message cases that pass
            /// this scope on directly.
            /// </summary>
            public SENTChannelModel sentChannel;
        }

        /// <summary>
        /// Handles one response at a time; message types that match no case are ignored, since the
        /// switch has no default branch.
        /// </summary>
        public void OnResponseReceived(ResponseMessage response)
        {
            // A fresh scope is built on each call, so a channel stored for one response cannot
            // leak into the dispatch of another.
            var scope = new ResponseScope { viewModel = this, response = response };
            switch (response)
            {
                case ReadSerialNumberResponseMessage responseMessage:
                    IntSerialNumber = responseMessage.SerialNumber;
                    // The raw integer is kept next to the display string that
                    // ParseUtils.ParseSerialNumber produces from it.
                    SerialNumber = ParseUtils.ParseSerialNumber(IntSerialNumber);
                    break;
                case ReadHardwareInfoResponseMessage responseMessage:
                    HwVersionMajor = responseMessage.HwVersionMajor;
                    HwVersionMinor = responseMessage.HwVersionMinor;
                    break;
                case ReadSoftwareInfoResponseMessage responseMessage:
                    FwVersionMajor = responseMessage.FwVersionMajor;
                    FwVersionMinor = responseMessage.FwVersionMinor;
                    // && binds tighter than ||, so the test reads (major below 1, or major 1 with
                    // minor below 3) and the notification enabled; for example 1.2 or 0.9 triggers
                    // the message, while 1.3 or 2.0 does not. Task.Run lets the handler continue
                    // without waiting for ShowMessage.
                    if ((FwVersionMajor < 1 || FwVersionMajor == 1 && FwVersionMinor < 3) && ShowOldDeviceFirmwareNotification)
                        Task.Run(() => ShowMessage("The connected device is running outdated firmware.\nPlease reconnect the device to update."));
                    break;
                case ETHResetConfigurationResponseMessage:
                    Log("Ethernet config has been reset.");
                    // After a reset the model's Ethernet values may no longer match the device, so
                    // they are read again through Port.
                    EthernetInterface.ReadFrom(Port);
                    break;
                case ETHReadConfigurationResponseMessage responseMessage:
                    EthernetInterface.IPAddress = responseMessage.IPAddress;
                    EthernetInterface.SubnetMask = responseMessage.SubnetMask;
                    EthernetInterface.EthernetPort = responseMessage.EthernetPort;
                    // The MAC address arrives raw and goes through ParseUtils.ParseMACAddress
                    // before UpdateMACAddress stores it, the same path the dedicated MAC-address
                    // response uses below.
                    EthernetInterface.UpdateMACAddress(ParseUtils.ParseMACAddress(responseMessage.MACAddress));
                    break;
                case ETHWriteConfigurationResponseMessage:
                    Log("Ethernet config has been changed.");
                    break;
                case ETHReadMACAddressResponseMessage responseMessage:
                    var macAddress = ParseUtils.ParseMACAddress(responseMessage.MACAddress);
                    EthernetInterface.UpdateMACAddress(macAddress);
                    break;
                case ETHReadDefaultGatewayResponseMessage responseMessage:
                    EthernetInterface.DefaultGateway = responseMessage.DefaultGateway;
                    break;
                case ETHWriteDefaultGatewayResponseMessage:
                    Log("Ethernet default gateway has been changed.");
                    break;
                case RTCReadTimestampResponseMessage responseMessage:
                    // The device clock value is handed to RTCTimeStampProvider rather than kept on
                    // the view model.
                    RTCTimeStampProvider.TimestampFromDevice = responseMessage.Timestamp;
                    break;
                case RTCWriteTimestampResponseMessage:
                    Log("RTC timestamp written successfully.");
                    break;
                case CANReadRXIdResponseMessage responseMessage:
                    CANInterface.RXIdData.Id = responseMessage.CANRXId;
                    CANInterface.RXIdData.UseExtendedId = responseMessage.IsExtendedId;
                    CANInterface.RXIdData.UseCANFD = responseMessage.IsCANFD;
                    break;
                case CANWriteRXIdResponseMessage:
                    // The logged id is the one already held in RXIdData, not a value taken from
                    // the response, printed as uppercase hexadecimal: an id of 291 prints as 123.
                    Log($"CAN RX identifier has been changed to {CANInterface.RXIdData.Id:X}.");
                    break;
                case CANReadTXIdResponseMessage responseMessage:
                    CANInterface.TXIdData.Id = responseMessage.CANTXId;
                    CANInterface.TXIdData.UseExtendedId = responseMessage.IsExtendedId;
                    CANInterface.TXIdData.UseCANFD = responseMessage.IsCANFD;
                    CANInterface.TXIdData.BitRateSwitch = responseMessage.BRS;
                    break;
                case CANWriteTXIdResponseMessage:
                    Log($"CAN TX identifier has been changed to {CANInterface.TXIdData.Id:X}.");
                    break;
                case CANReadSimpleConfigResponseMessage responseMessage:
                    CANInterface.ArbitrationSamplePoint = responseMessage.ArbitrationSamplePoint;
                    CANInterface.ArbitrationBaudRate = responseMessage.ArbitrationBaudRate;
                    // The data-phase sample point and baud rate are nullable and are read only for
                    // CAN FD, so for other protocol types the previous data-phase values stay in
                    // the model. ProtocolType is assigned last, after the rates.
                    if (responseMessage.ProtocolType == CANProtocolType.CANFD)
                    {
                        CANInterface.DataSamplePoint = responseMessage.DataSamplePoint.Value;
                        CANInterface.DataBaudRate = responseMessage.DataBaudRate.Value;
                    }
                    CANInterface.ProtocolType = responseMessage.ProtocolType;
                    break;
                case CANWriteSimpleConfigResponseMessage:
                    Log("CAN simple config has been changed.");
                    break;
                case CANReadLoggingInfoResponseMessage responseMessage:
                    // Unknown channel ids are skipped. For a known channel, the channel goes into
                    // the shared scope and the typed response into a ResponseCaseScope, whose
                    // ApplyCANLoggingInfo is passed to UiContext.Send.
                    if (CANChannels.TryGetValue(responseMessage.CANChannelId, out CANChannel channel))
                    {
                        scope.canChannel = channel;
                        UiContext.Send(new ResponseCaseScope { outerScope = scope, canLoggingInfoResponse = responseMessage }.ApplyCANLoggingInfo, default);
                    }
                    break;
                case CANWriteLoggingInfoResponseMessage responseMessage:
                    if (CANChannels.TryGetValue(responseMessage.CANChannelId, out channel))
                    {
                        // Only the acknowledgement is logged; the channel's model is not changed
                        // here.
                        Log($"Logging configuration for channel {channel.Id.GetDisplayName()} was changed.");
                    }
                    break;
                case CANReadStatusResponseMessage responseMessage:
                    // Only the Ch0 entry is updated, taking its values from the response's
                    // CANChannel1Running and CANChannel1Logging flags; nothing happens if Ch0 is
                    // absent from CANChannels.
                    if (CANChannels.TryGetValue(CANChannelId.Ch0, out channel))
                    {
                        channel.Running = responseMessage.CANChannel1Running;
                        channel.Logging = responseMessage.CANChannel1Logging;
                    }
                    break;
                case CANSaveConfigResponseMessage:
                    Log("CAN configuration saved to EEPROM.");
                    break;
                case CANLoadConfigResponseMessage:
                    // Unlike the reset case below, nothing is logged; the CAN interface is just
                    // read back through Port to pick up the loaded values.
                    CANInterface.ReadFrom(Port);
                    break;
                case CANDefaultConfigResponseMessage:
                    Log("CAN config has been reset.");
                    CANInterface.ReadFrom(Port);
                    break;
                case CANStartChannelResponseMessage responseMessage:
                    if (CANChannels.TryGetValue(responseMessage.CANChannelId, out channel))
                    {
                        // Running is set from the start acknowledgement itself rather than from a
                        // later status read; the stop case below mirrors this with false.
                        channel.Running = true;
                        Log($"Channel {channel.Id.GetDisplayName()} started.");
                    }
                    break;
                case CANStopChannelResponseMessage responseMessage:
                    if (CANChannels.TryGetValue(responseMessage.CANChannelId, out channel))
                    {
                        channel.Running = false;
                        Log($"Channel {channel.Id.GetDisplayName()} stopped.");
                    }
                    break;
                case SENTReadCfgResponseMessage responseMessage:
                    // Same pattern as the CAN logging case: look the channel up, store it in the
                    // scope, and dispatch ApplyConfiguration with the typed response through
                    // UiContext.
                    if (Channels.TryGetValue(responseMessage.ChannelId, out SENTChannelModel sentChannel))
                    {
                        scope.sentChannel = sentChannel;
                        UiContext.Send(new ResponseCaseScope { outerScope = scope, configurationResponse = responseMessage }.ApplyConfiguration, default);
                    }
                    break;
                case SENTWriteCfgResponseMessage responseMessage:
                    // SENT write acknowledgements take the channel id straight from the response
                    // and never consult Channels, so they are logged even for ids the model does
                    // not hold.
                    Log($"Channel {responseMessage.ChannelId.GetDisplayName()} was reconfigured.");
                    break;
                case SENTReadSPCCfgResponseMessage responseMessage:
                    if (Channels.TryGetValue(responseMessage.ChannelId, out sentChannel))
                    {
                        scope.sentChannel = sentChannel;
                        // The SPC configuration follows the same lookup-then-dispatch pattern,
                        // with ApplySPCConfiguration as the callback.
                        UiContext.Send(new ResponseCaseScope { outerScope = scope, spcConfigurationResponse = responseMessage }.ApplySPCConfiguration, default);
                    }
                    break;
                case SENTWriteSPCCfgResponseMessage responseMessage:
                    Log($"SPC configuration for channel {responseMessage.ChannelId.GetDisplayName()} was applied.");
                    break;
                case SENTStartResponseMessage responseMessage:
                    if (Channels.TryGetValue(responseMessage.ChannelId, out sentChannel))
                    {
                        sentChannel.Running = true;
                        Log($"Channel {responseMessage.ChannelId.GetDisplayName()} started.");
                    }
                    break;
                case SENTStopResponseMessage responseMessage:
                    if (Channels.TryGetValue(responseMessage.ChannelId, out sentChannel))
                    {
                        sentChannel.Running = false;
                        Log($"Channel {responseMessage.ChannelId.GetDisplayName()} stopped.");
                    }
                    break;
                case SENTLoadConfigurationResponseMessage:
                    // After a load, the whole configuration is fetched again through
                    // DoReadAllConfiguration on a background task, so this handler returns without
                    // waiting for it; the default-configuration case below does the same.
                    Task.Run(() => DoReadAllConfiguration());
                    break;
                case SENTSaveConfigurationResponseMessage:
                    Log("SENT configuration saved to EEPROM.");
                    break;
                case SENTDefaultConfigurationResponseMessage:
                    Task.Run(() => DoReadAllConfiguration());
                    break;
                case SENTReadStatusResponseMessage responseMessage:
                    // Statuses for several channels arrive in one message. Each pair is applied
                    // only when its id is present in Channels; the other ids are ignored.
                    foreach (var (id, sentChannelStatus) in responseMessage.ChannelStatuses)
                    {
                        if (Channels.TryGetValue(id, out SENTChannelModel channelModel))
                        {
                            channelModel.Running = sentChannelStatus.Running;
                            channelModel.Logging = sentChannelStatus.Logging;
                            channelModel.Replaying = sentChannelStatus.Replaying;
                        }
                    }
                    break;
                case ADCReadValueResponseMessage responseMessage:
                    // Voltages are matched to input channels by id in the same way, and ids
                    // without a model are dropped.
                    foreach (var (channelId, value) in responseMessage.AnalogueInputChannelVoltageValues)
                    {
                        if (AnalogueInputChannels.TryGetValue(channelId, out AnalogueInputChannelModel analogueChannel))
                        {
                            analogueChannel.Voltage = value;
                        }
                    }
                    break;
                case SENTDACReadConfigResponseMessage responseMessage:
                    if (AnalogueOutputChannels.TryGetValue(responseMessage.AnalogueOutputChannelId, out AnalogueOutputChannelModel outputChannel))
                    {
                        try
                        {
                            // The configuration is fetched, edited and written back through
                            // SetConfiguration, so fields this response does not carry keep their
                            // current values. Any exception in this sequence is caught and turned
                            // into a log line instead of leaving the handler.
                            var configuration = outputChannel.GetConfiguration();
                            configuration.BoundChannelId = responseMessage.BoundSENTChannelId;
                            configuration.NibbleOrder = responseMessage.NibbleOrder;
                            configuration.StartBit = responseMessage.StartBit;
                            configuration.BitLength = responseMessage.BitLength;
                            configuration.VoltageOffset = responseMessage.Offset;
                            configuration.VoltageOutputMultiplier = responseMessage.Multiplier;
                            outputChannel.SetConfiguration(configuration);
                        }
                        catch
                        {
                            Log($"Failed to read {outputChannel.Id.GetDisplayName()} config.");
                        }
                    }
                    break;
                case SENTDACWriteConfigResponseMessage responseMessage:
                    Log($"{responseMessage.AnalogueOutputChannelId.GetDisplayName()} configuration written successfully.");
                    break;
                case SENTDACReadLimitResponseMessage responseMessage:
                    if (AnalogueOutputChannels.TryGetValue(responseMessage.AnalogueOutputChannelId, out outputChannel))
                    {
                        try
                        {
                            // Only MinOut and MaxOut change here; the rest of the output
                            // configuration is kept as GetConfiguration returned it.
                            var configuration = outputChannel.GetConfiguration();
                            configuration.MinOut = responseMessage.MinVoltage;
                            configuration.MaxOut = responseMessage.MaxVoltage;
                            outputChannel.SetConfiguration(configuration);
                        }
                        catch
                        {
                            Log($"Failed to read {outputChannel.Id.GetDisplayName()} config.");
                        }
                    }
                    break;
                case SENTDACWriteLimitResponseMessage responseMessage:
                    Log($"{responseMessage.AnalogueOutputChannelId.GetDisplayName()} limits written successfully.");
                    break;
                case SENTADCReadConfigResponseMessage responseMessage:
                    if (AnalogueInputChannels.TryGetValue(responseMessage.AnalogueInputChannelId, out AnalogueInputChannelModel inputChannel))
                    {
                        try
                        {
                            var configuration = inputChannel.GetConfiguration();
                            // Operation decides which response fields are meaningful:
                            // BindSENTChannel reads the nullable binding fields, and Multiplier
                            // reads only the multiplier. A missing value makes .Value throw
                            // InvalidOperationException, which the catch below logs. Any other
                            // operation writes the configuration back unchanged.
                            switch (responseMessage.Operation)
                            {
                                case ADCConfigOperation.BindSENTChannel:
                                    configuration.BoundChannelId = responseMessage.BoundSENTChannelId;
                                    configuration.NibbleOrder = responseMessage.NibbleOrder.Value;
                                    configuration.StartBit = responseMessage.StartBit.Value;
                                    configuration.BitLength = responseMessage.BitLength.Value;
                                    configuration.VoltageOffset = responseMessage.Offset.Value;
                                    break;
                                case ADCConfigOperation.Multiplier:
                                    configuration.VoltageInputMultiplier = responseMessage.Multiplier.Value;
                                    break;
                            }
                            inputChannel.SetConfiguration(configuration);
                        }
                        catch
                        {
                            Log($"Failed to read {inputChannel.Id.GetDisplayName()} config");
                        }
                    }
                    break;
                case SENTADCWriteConfigResponseMessage responseMessage:
                    Log($"{responseMessage.Operation.GetDisplayName()} for {responseMessage.AnalogueInputChannelId.GetDisplayName()} written successfully.");
                    break;
                case SENTCANReadIdResponseMessage responseMessage:
                    // The entry for the related SENT channel is taken from AlternativeCANIds by
                    // indexer, and its id, extended-id, CAN FD and bit-rate-switch values are set
                    // from the response.
                    var idData = CANInterface.AlternativeCANIds[responseMessage.RelatedSENTChannelId];
                    idData.Id = responseMessage.CANId;
                    idData.UseExtendedId = responseMessage.IsExtendedId;
                    idData.UseCANFD = responseMessage.IsCANFD;
                    idData.BitRateSwitch = responseMessage.BRS;
                    break;
                case SENTCANWriteIdResponseMessage responseMessage:
                    // As in the RX and TX cases, the logged id is the one already held in the
                    // model, printed in decimal here because no format is given.
                    Log($"Channel {responseMessage.RelatedSENTChannelId.GetDisplayName()}: alternative CAN id has been changed to " +
                        $"{CANInterface.AlternativeCANIds[responseMessage.RelatedSENTChannelId].Id}.");
                    break;
                case SENTReadLoggingInfoResponseMessage responseMessage:
                    if (Channels.TryGetValue(responseMessage.ChannelId, out SENTChannelModel loggingChannel))
                    {
                        scope.sentChannel = loggingChannel;
                        // SENT logging info uses the same lookup, scope and UiContext dispatch as
                        // the other channel cases, with ApplyLoggingInfo as the callback.
                        UiContext.Send(new ResponseCaseScope { outerScope = scope, loggingInfoResponse = responseMessage }.ApplyLoggingInfo, default);
                    }
                    break;
                case SENTWriteLoggingInfoResponseMessage responseMessage:
                    Log($"Logging configuration for channel {responseMessage.ChannelId.GetDisplayName()} was changed.");
                    break;
                case SENTRollingCounterConfigResponseMessage responseMessage:
                    Log($"Rolling counter configuration for channel {responseMessage.ChannelId.GetDisplayName()} has been applied successfully");
                    break;
                case SENTStartPlaybackResponseMessage:
                    Log("SENT channel playback started successfully");
                    break;
                case SENTReadFileCountResponseMessage responseMessage:
                    // No channel lookup happens here; the file-count response is dispatched with
                    // only viewModel and response set in the outer scope.
                    UiContext.Send(new ResponseCaseScope { outerScope = scope, fileCountResponse = responseMessage }.ApplyFileCount, default);
                    break;
                case SENTPlaybackProgressResponseMessage responseMessage:
                    // The percentage is stored before the status is checked, so even a failing
                    // report updates the progress value.
                    ChannelLoggingPlaybackController.PlaybackPercent = responseMessage.Percentage;

                    // A non-Ok status ends playback as failed and breaks out at once, which skips
                    // the completion check below.
                    if (responseMessage.Status != LogPlaybackStatus.Ok)
                    {
                        ChannelLoggingPlaybackController.FinishPlayback(false);
                        Log("Error occured during SENT channel playback");
                        break;
                    }

                    // Completion is detected from the value rather than from a separate message. A
                    // report of 100 with Ok status finishes playback as successful and clears
                    // Replaying on every SENT channel model, while a report of 99 only updates the
                    // percentage.
                    if (responseMessage.Percentage >= 100)
                    {
                        ChannelLoggingPlaybackController.FinishPlayback(true);
                        Channels.Values.ForEach(a => a.Replaying = false);
                        Log("SENT channel playback finished successfully");
                    }
                    break;
                case SENTFastTXEchoResponseMessage:
                case SENTReceivedFastResponseMessage:
                    // Echoes of transmitted frames and received frames share one path; the scope
                    // is passed directly, so ReadFastMessages sees the message only through
                    // scope.response.
                    UiContext.Send(scope.ReadFastMessages, default);
                    break;
                case SENTSlowTXEchoResponseMessage:
                case SENTReceivedSlowResponseMessage:
                    // Slow messages use the same shared path as fast ones, through
                    // ReadSlowMessages.
                    UiContext.Send(scope.ReadSlowMessages, default);
                    break;
                case SENTReceivedFastErrorResponseMessage responseMessage:
                    // Error reports get their own ResponseCaseScope carrying the typed message, as
                    // the configuration cases do; the slow-error case below repeats this.
                    UiContext.Send(new ResponseCaseScope { outerScope = scope, fastErrorResponse = responseMessage }.ReadFastErrorMessages, default);
                    break;
                case SENTReceivedSlowErrorResponseMessage responseMessage:
                    UiContext.Send(new ResponseCaseScope { outerScope = scope, slowErrorResponse = responseMessage }.ReadSlowErrorMessages, default);
                    break;
                case GeneralErrorResponseMessage responseMessage:
                    // Errors reported by the device are only logged; no model state changes.
                    Log(responseMessage.ErrorDescription);
                    break;
            }
        }
    }

}
