using System;
using System.Windows;
using System.Windows.Threading;

using TorvoTo.JallaFen.Api;
using TorvoTo.JallaFen.App.Library;
using TorvoTo.JallaFen.App.MVVM;
using Microsoft.Win32;
using NLog;

namespace TorvoTo.JallaFen.App.Models
{
    public partial class MainViewModel : CommandModelBase, IDisposable
    {
        #region Command Definitions

        private void InitializeCommands()
        {
            Commands.Add("ToggleConnectionCmd", new DelegateCommand(ToggleConnection));
            Commands.Add("ToggleChannelCmd", new DelegateCommand(ToggleChannel));
            Commands.Add("ToggleAllChannelsCmd", new DelegateCommand(ToggleAllChannels));
            Commands.Add("ToggleCANChannelCmd", new DelegateCommand(ToggleCANChannel));
            Commands.Add("WriteSingleChannelConfigCmd", new DelegateCommand(WriteSingleChannelConfig));
            Commands.Add("WriteAllChannelsConfigCmd", new DelegateCommand(WriteAllChannelsConfig));
            Commands.Add("LoadConfigCmd", new DelegateCommand(LoadConfig));
            Commands.Add("SaveConfigCmd", new DelegateCommand(SaveConfig));
            Commands.Add("LoadDefConfigCmd", new DelegateCommand(LoadDefConfig));
            Commands.Add("SENTChannelTransmitCmd", new DelegateCommand(SENTChannelTransmit));
            Commands.Add("SENTChannelTransmitSlowCmd", new DelegateCommand(SENTChannelTransmitSlow));
            Commands.Add("SENTChannelTransmitMultiplexCmd", new DelegateCommand(SENTChannelTransmitMultiplex));
            Commands.Add("ClearCommunicationCmd", new DelegateCommand(ClearCommunication));
            Commands.Add("ClearSlowCommunicationCmd", new DelegateCommand(ClearSlowCommunication));
            Commands.Add("SaveFastCmd", new DelegateCommand(SaveFast));
            Commands.Add("SaveSlowCmd", new DelegateCommand(SaveSlow));
            Commands.Add("SaveSensorMessages", new DelegateCommand(SaveSensorMessages));
            Commands.Add("SaveSensorDefinitions", new DelegateCommand(SaveSensorDefinitions));
            Commands.Add("LoadSensorDefinitions", new DelegateCommand(LoadSensorDefinitions));
            Commands.Add("SaveConfigurationsToFileCmd", new DelegateCommand(SaveConfigurationsToFile));
            Commands.Add("LoadConfigurationsFromFileCmd", new DelegateCommand(LoadConfigurationsFromFile));
            Commands.Add("ClearConsoleCmd", new DelegateCommand(ClearConsole));
            Commands.Add("ReadSENTConfig", new DelegateCommand(ReadSENTConfig));
            Commands.Add("WriteDACConfig", new DelegateCommand(WriteDACConfig));
            Commands.Add("WriteAllDACConfigs", new DelegateCommand(WriteAllDACConfigs));
            Commands.Add("ReadAllDACConfigs", new DelegateCommand(ReadAllDACConfigs));
            Commands.Add("WriteADCConfig", new DelegateCommand(WriteADCConfig));
            Commands.Add("WriteAllADCConfigs", new DelegateCommand(WriteAllADCConfigs));
            Commands.Add("ReadAllADCConfigs", new DelegateCommand(ReadAllADCConfigs));
            Commands.Add("ApplyCANConfiguration", new DelegateCommand(ApplyCANConfiguration));
            Commands.Add("RestoreCANConfiguration", new DelegateCommand(RestoreCANConfiguration));
            Commands.Add("ResetCANConfiguration", new DelegateCommand(ResetCANConfiguration));
            Commands.Add("ApplyEthernetConfiguration", new DelegateCommand(ApplyEthernetConfiguration));
            Commands.Add("RestoreEthernetConfiguration", new DelegateCommand(RestoreEthernetConfiguration));
            Commands.Add("ResetEthernetConfiguration", new DelegateCommand(ResetEthernetConfiguration));
            Commands.Add("WriteSingleChannelLoggingConfigCmd", new DelegateCommand(WriteSingleChannelLoggingConfig));
            Commands.Add("WriteAllChannelsLoggingConfigCmd", new DelegateCommand(WriteAllChannelsLoggingConfig));
            Commands.Add("ReadAllChannelsLoggingConfig", new DelegateCommand(ReadAllChannelsLoggingConfig));
            Commands.Add("WriteSingleCANChannelLoggingConfigCmd", new DelegateCommand(WriteSingleCANChannelLoggingConfig));
            Commands.Add("ReadAllCANChannelsLoggingConfig", new DelegateCommand(ReadAllCANChannelsLoggingConfig));
            Commands.Add("ForceSetDACOutput", new DelegateCommand(ForceSetDACOutput));
            Commands.Add("ToggleForceDACOutput", new DelegateCommand(ToggleForceDACOutput));
            Commands.Add("StopChannelPlaybackCmd", new DelegateCommand(StopChannelPlayback));
            Commands.Add("RefreshConnectionsCmd", new DelegateCommand(RefreshConnections));
        }
        #endregion
    }
}
