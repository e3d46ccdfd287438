/*
 * Command handlers of the main view model that drive the connected device through the shared Port:
 * connecting and disconnecting, reading and resetting Ethernet settings, writing and reading SENT
 * and CAN logging configuration, forcing analogue output voltages, and starting or stopping
 * channels. Handlers that write channel configuration set EepromDirty, and the disconnect path
 * calls TryWriteConfigToEEPROM before Connector.Disconnect. The start/stop handlers wait briefly
 * and then request fresh status so the view reflects the change.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Grid;
using TorvoTo.JallaFen.Api;
using TorvoTo.JallaFen.Api.CANChannels;
using TorvoTo.JallaFen.Api.Connection;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.InterfaceConfiguration;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.ResponseMessages;
using TorvoTo.JallaFen.Api.Utils;
using TorvoTo.JallaFen.App.Models.AnalogueChannels;
using TorvoTo.JallaFen.App.MVVM;
using TorvoTo.JallaFen.App.Views.Dialogs;
using TorvoTo.JallaFen.App.Views.Windows;
using Microsoft.Win32;
using NLog;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace TorvoTo.JallaFen.App.Models
{
    public partial class MainViewModel : CommandModelBase, IDisposable
    {
        private async void OnConnectStartCommandExecuteAsync(object e)
        {
            // A null Port stands for "not connected", so this one command toggles between
            // connecting and disconnecting.
            if (Port is null)
            {
                // Both message stores are emptied before connecting, so a new session starts with
                // empty logs.
                FastMessagesStorage.Clear();
                SlowMessagesStorage.Clear();
                ScrollToEnd = true;

                if (await Connector.Connect())
                {
                    Connector_PortConnectSucceeded();
                }
                else
                {
                    // A failed connect tears the connection down instead of running the success
                    // handler.
                    DisposeConnection();
                }
            }
            else
            {
                // The EEPROM write is tried while the port is still open, which is why it comes
                // before Disconnect.
                TryWriteConfigToEEPROM();
                Connector.Disconnect();
            }
        }

        private void OnReadEthernetSettingsCommandExecute(object e)
        {
            // Update UI
            EthernetInterface.ReadFrom(Port);
        }

        private void OnResetEthernetSettingsCommandExecute(object e)
        {
            if (MessageBox.Show("Are you sure you want to reset the ethernet configuration?", default, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // Update UI
                EthernetInterface.Reset(Port);
            }
        }

        private void OnWriteSENTLoggingConfigCommandExecute(object e)
        {
            // The parameter must be a ChannelId, or the cast throws; an id missing from Channels
            // is ignored and leaves EepromDirty unchanged.
            var channelId = (ChannelId)e;

            if (Channels.TryGetValue(channelId, out var channel))
            {
                channel.WriteLoggingConfiguration(Port);
                EepromDirty = true;
            }
        }

        private void OnWriteAllSENTLoggingConfigCommandExecute(object e)
        {
            Channels.Values.ForEach(_ => _.WriteLoggingConfiguration(Port));
            // Set even when Channels is empty and nothing was written.
            EepromDirty = true;
        }

        private void OnReadAllSENTLoggingConfigCommandExecute(object e)
        {
            Channels.Values.ForEach(_ => _.ReadLoggingConfiguration(Port));
        }        
        
        private void OnWriteCANLoggingConfigCommandExecute(object e)
        {
            var canChannelId = (CANChannelId)e;

            if (CANChannels.TryGetValue(canChannelId, out var canChannel))
            {
                canChannel.WriteLoggingConfiguration(Port);
                EepromDirty = true;
            }
        }

        private void OnReadAllCANLoggingConfigCommandExecute(object e)
        {
            CANChannels.Values.ForEach(_ => _.ReadLoggingConfiguration(Port));
        }

        private void OnForceSetDACOutputExecute(object e)
        {
            // The parameter must be an AnalogueOutputChannelModel, or the cast throws.
            var analogueOutputChannel = (AnalogueOutputChannelModel)e;

            SendAnalogueOutputChannelForcedVoltage(analogueOutputChannel.Id, analogueOutputChannel.CurrentForcedOutputVoltage);

            // Records the value just sent as the last forced voltage.
            analogueOutputChannel.LastSetForcedOutputVoltage = analogueOutputChannel.CurrentForcedOutputVoltage;
            analogueOutputChannel.ForceOutputWrittenMessageShown = true;
        }

        private void OnToggleForceSetDACOutputExecute(object e)
        {
            var analogueOutputChannel = (AnalogueOutputChannelModel)e;

            // If forcing is on, this turns it off: both model voltages go to 0 and 0xFFFF is sent
            // to the device rather than a voltage.
            if (analogueOutputChannel.ForcingOutputVoltageEnabled)
            {
                analogueOutputChannel.CurrentForcedOutputVoltage = 0x0000;
                analogueOutputChannel.LastSetForcedOutputVoltage = 0x0000;
                analogueOutputChannel.ForcingOutputVoltageEnabled = false;

                SendAnalogueOutputChannelForcedVoltage(analogueOutputChannel.Id, 0xFFFF);

                analogueOutputChannel.ForceOutputWrittenMessageShown = true;
            }
            else
            {
                analogueOutputChannel.ForcingOutputVoltageEnabled = true;

                // Turning forcing on reuses the ForceSetDACOutput command, so the current forced
                // voltage is sent with the flag already set.
                Commands["ForceSetDACOutput"].Execute(e);
            }
        }

        private async void StartChannelAsync(object e)
        {
            var channelId = (ChannelId)e;

            if (Channels.TryGetValue(channelId, out var channel))
            {
                // Running picks the action, so the command starts a stopped channel and stops a
                // running one.
                if (channel.Running)
                    channel.StopChannel(Port);
                else
                    channel.StartChannel(Port);
            }

            // The 10 ms delay and the status request run even when the id was not found.
            await Task.Delay(10);

            // Update UI
            SendRequestMessage(new SENTReadStatusRequestMessage());
        }

        private async void CANStartStopAsync(object e)
        {
            var canChannelId = (CANChannelId)e;

            if (CANChannels.TryGetValue(canChannelId, out var canChannel))
            {
                if (canChannel.Running)
                    canChannel.StopChannel(Port);
                else
                    canChannel.StartChannel(Port);
            }

            // As for SENT channels, the status request follows the delay; it is sent with
            // SendTo(Port) rather than SendRequestMessage.
            await Task.Delay(10);

            // Update UI
            new CANReadStatusRequestMessage().SendTo(Port);
        }

        private async Task LoadConfigurationAndReadStatusAsync()
        {
            SendRequestMessage(new SENTLoadConfigurationRequestMessage());

            // Waits 500 ms after the load request before status is read for each SENT, CAN and
            // analogue input channel, in that order.
            await Task.Delay(500);

            //Load Device status

            Channels.Values.ForEach(_ => _.ReadStatus(Port));

            CANChannels.Values.ForEach(_ => _.ReadStatus(Port));

            AnalogueInputChannels.Values.ForEach(_ => _.ReadStatus(Port));
        }

        private void OnRefreshConnectionsCommandExecute(object e)
        {
            // Does nothing when no connection interface is selected.
            Connector.SelectedConnectionInterface?.RefreshAvailableConnections();
        }
    }
}
