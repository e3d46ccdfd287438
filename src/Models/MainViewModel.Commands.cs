/*
 * Builds the view model's table of named commands, binding each string key to a handler method of
 * this class wrapped in a DelegateCommand. The keys are the names under which the commands are
 * registered in Commands. They cover device connection, channel start, configuration transfer,
 * message transmission, logs, file import and export, and DAC, ADC, CAN and Ethernet settings.
 * Each handler receives the command parameter, except the lambdas that discard it.
 */
using System;
using System.Windows;
using System.Windows.Threading;

using TorvoTo.JallaFen.Api;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.App.MVVM;
using Microsoft.Win32;
using NLog;

namespace TorvoTo.JallaFen.App.Models
{
    public partial class MainViewModel : CommandModelBase, IDisposable
    {
        #region Command Definitions

        /// <summary>
        /// Each key is paired with exactly one handler here, and the key text often differs from
        /// the handler name, so look up the key when tracing a command.
        /// </summary>
        private void InitializeCommands()
        {
            // The connection toggle uses an asynchronous handler; every other entry registers a
            // handler or lambda directly.
            Commands.Add("ToggleConnectionCmd", new DelegateCommand(OnConnectStartCommandExecuteAsync));
            Commands.Add("ToggleChannelCmd", new DelegateCommand(StartChannelImpl));
            Commands.Add("ToggleAllChannelsCmd", new DelegateCommand(StartAllChannelImpl));
            Commands.Add("ToggleCANChannelCmd", new DelegateCommand(StartCANChannelImpl));
            // SENT configuration is written either for the single channel the parameter identifies
            // or for all channels at once.
            Commands.Add("WriteSingleChannelConfigCmd", new DelegateCommand(SaveSENTChannelConfig));
            Commands.Add("WriteAllChannelsConfigCmd", new DelegateCommand(SaveAllSENTChannelConfig));
            Commands.Add("LoadConfigCmd", new DelegateCommand(LoadConfigCommand));
            // "SaveConfigCmd" runs the EEPROM write handler, while saving configurations to a file
            // is the separate key registered below.
            Commands.Add("SaveConfigCmd", new DelegateCommand(WriteConfigToEEPROMCommand));
            Commands.Add("LoadDefConfigCmd", new DelegateCommand(LoadDefaultConfigCommand));
            Commands.Add("SENTChannelTransmitCmd", new DelegateCommand(SendFastMessageCommand));
            Commands.Add("SENTChannelTransmitSlowCmd", new DelegateCommand(SendSlowMessageCommand));
            Commands.Add("SENTChannelTransmitMultiplexCmd", new DelegateCommand(SendSlowMessageMultiplexedCommand));
            Commands.Add("ClearCommunicationCmd", new DelegateCommand(ClearFastMessagesLogCommand));
            Commands.Add("ClearSlowCommunicationCmd", new DelegateCommand(ClearSlowMessagesLogCommand));
            Commands.Add("SaveFastCmd", new DelegateCommand(ExportFastMessagesLogCommand));
            Commands.Add("SaveSlowCmd", new DelegateCommand(ExportSlowMessagesLogCommand));
            Commands.Add("SaveSensorMessages", new DelegateCommand(ExportSensorMessagesCommand));
            Commands.Add("SaveSensorDefinitions", new DelegateCommand(ExportSensorDefinitionsCommand));
            // These three lambdas ignore the command parameter and call parameterless methods.
            Commands.Add("LoadSensorDefinitions", new DelegateCommand(_ => CSVLoadSensors()));
            Commands.Add("SaveConfigurationsToFileCmd", new DelegateCommand(_ => SaveConfiguration()));
            Commands.Add("LoadConfigurationsFromFileCmd", new DelegateCommand(_ => LoadConfiguration()));
            Commands.Add("ClearConsoleCmd", new DelegateCommand(ClearConsoleCommand));
            // "ReadSENTConfig" is served by ReadAllSPCConfigCommand.
            Commands.Add("ReadSENTConfig", new DelegateCommand(ReadAllSPCConfigCommand));
            // DAC keys map to the handlers ending in "Out", and the ADC keys below map to those
            // ending in "In".
            Commands.Add("WriteDACConfig", new DelegateCommand(WriteConfigCommandOut));
            Commands.Add("WriteAllDACConfigs", new DelegateCommand(WriteConfigCommandAllOut));
            Commands.Add("ReadAllDACConfigs", new DelegateCommand(ReadConfigCommandAllOut));
            Commands.Add("WriteADCConfig", new DelegateCommand(WriteConfigCommandIn));
            Commands.Add("WriteAllADCConfigs", new DelegateCommand(WriteConfigCommandAllIn));
            Commands.Add("ReadAllADCConfigs", new DelegateCommand(ReadConfigCommandAllIn));
            Commands.Add("ApplyCANConfiguration", new DelegateCommand(WriteCANInterfaceConfig));
            Commands.Add("RestoreCANConfiguration", new DelegateCommand(ReadCANInterfaceConfig));
            Commands.Add("ResetCANConfiguration", new DelegateCommand(ResetCANInterfaceConfig));
            Commands.Add("ApplyEthernetConfiguration", new DelegateCommand(WriteEthernetInterfaceConfig));
            // Ethernet restore and reset use the "On...Execute" handlers, unlike the CAN
            // equivalents above.
            Commands.Add("RestoreEthernetConfiguration", new DelegateCommand(OnReadEthernetSettingsCommandExecute));
            Commands.Add("ResetEthernetConfiguration", new DelegateCommand(OnResetEthernetSettingsCommandExecute));
            Commands.Add("WriteSingleChannelLoggingConfigCmd", new DelegateCommand(OnWriteSENTLoggingConfigCommandExecute));
            Commands.Add("WriteAllChannelsLoggingConfigCmd", new DelegateCommand(OnWriteAllSENTLoggingConfigCommandExecute));
            Commands.Add("ReadAllChannelsLoggingConfig", new DelegateCommand(OnReadAllSENTLoggingConfigCommandExecute));
            Commands.Add("WriteSingleCANChannelLoggingConfigCmd", new DelegateCommand(OnWriteCANLoggingConfigCommandExecute));
            Commands.Add("ReadAllCANChannelsLoggingConfig", new DelegateCommand(OnReadAllCANLoggingConfigCommandExecute));
            Commands.Add("ForceSetDACOutput", new DelegateCommand(OnForceSetDACOutputExecute));
            Commands.Add("ToggleForceDACOutput", new DelegateCommand(OnToggleForceSetDACOutputExecute));
            // The parameter is cast straight to ChannelId, so a parameter of any other type makes
            // the cast throw InvalidCastException before StopPlayback runs.
            Commands.Add("StopChannelPlaybackCmd", new DelegateCommand(o => StopPlayback((ChannelId)o)));
            Commands.Add("RefreshConnectionsCmd", new DelegateCommand(OnRefreshConnectionsCommandExecute));
            Commands.Add("ResetChannelLoggingPlaybackCmd", new DelegateCommand(ResetChannelLoggingPlayback));
            // This single key reads back all configuration, alongside the per-area read commands
            // registered above.
            Commands.Add("ReadAllConfigCmd", new DelegateCommand(ReadAllConfigCommand));
        }
        #endregion
    }
}
