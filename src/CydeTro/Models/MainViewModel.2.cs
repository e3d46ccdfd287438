using DevExpress.Mvvm;
using TorvoTo.JallaFen.Api;
using TorvoTo.JallaFen.Api.CANChannels;
using TorvoTo.JallaFen.Api.Connection;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.DeviceConfigurationCAN;
using TorvoTo.JallaFen.Api.DiagnosticFunction;
using TorvoTo.JallaFen.Api.Errors;
using TorvoTo.JallaFen.Api.EthernetCommunicationInterface;
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.LogInfo;
using TorvoTo.JallaFen.Api.Messages;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN;
using TorvoTo.JallaFen.Api.RequestMessages.PlaybackMessages;
using TorvoTo.JallaFen.Api.RequestMessages.SENTExtendedConfiguration;
using TorvoTo.JallaFen.Api.ResponseMessages;
using TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN;
using TorvoTo.JallaFen.Api.ResponseMessages.PlaybackMessages;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTExtendedConfiguration;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTMessageControl;
using TorvoTo.JallaFen.Api.ResponseMessages.SlowMessageField;
using TorvoTo.JallaFen.Api.SENTChannels;
using TorvoTo.JallaFen.Api.Tracing;
using TorvoTo.JallaFen.Api.Utils;
using TorvoTo.JallaFen.App.Configuration;
using TorvoTo.JallaFen.App.Content;
using TorvoTo.JallaFen.App.Misc;
using TorvoTo.JallaFen.App.Models.AnalogueChannels;
using TorvoTo.JallaFen.App.MVVM;
using TorvoTo.JallaFen.App.Views.Dialogs;
using Microsoft.Win32;
using NLog;
using System;
using System.Threading.Tasks;
using System.Windows;


namespace TorvoTo.JallaFen.App.Models
{
    public partial class MainViewModel : CommandModelBase, IDisposable
    {
        private sealed partial class ar
        {
            internal void ReadAnalogueInputConfiguration(AnalogueInputChannelModel analogueChannel)
            {
                analogueChannel.ReadConfiguration(csiw1gvmbI.Port);

            }

            internal void ReadAnalogueOutputConfiguration(AnalogueOutputChannelModel analogueChannel)
            {
                analogueChannel.ReadConfiguration(csiw1gvmbI.Port);

            }


            /// <summary>
            /// Writes Fast Messages to FastMessagesStorage 
            /// </summary>
            internal void ReadFastMessages(object e)
            {
                csiw1gvmbI.ppVXkqGey3<FastMessage>(((SENTReceivedFastResponseMessage)S9MwGolFJc).Message, csiw1gvmbI.FastMessagesStorage);
            }

            /// <summary>
            /// Writes Slow Messages to SlowMessagesStorage 
            /// </summary>
            internal void ReadSlowMessages(object e)
            {
                csiw1gvmbI.ppVXkqGey3<SlowMessage>(((SENTReceivedSlowResponseMessage)S9MwGolFJc).Message, csiw1gvmbI.SlowMessagesStorage);
            }
        }

        private sealed class at
        {
            public JallaFen.Api.ResponseMessages.DeviceConfigurationCAN.CANReadLoggingInfoResponseMessage canLoggingInfoResponse;
            public JallaFen.Api.ResponseMessages.SENTBasicConfiguration.SENTReadCfgResponseMessage configurationResponse;
            public JallaFen.Api.ResponseMessages.SENTBasicConfiguration.SENTReadSPCCfgResponseMessage spcConfigurationResponse;
            public TorvoTo.JallaFen.Api.ResponseMessages.SENTExtendedConfiguration.SENTReadLoggingInfoResponseMessage loggingInfoResponse;
            public JallaFen.Api.ResponseMessages.SENTExtendedConfiguration.SENTReadFileCountResponseMessage fileCountResponse;
            public TorvoTo.JallaFen.Api.ResponseMessages.SENTMessageControl.SENTReceivedFastErrorResponseMessage fastErrorResponse;
            public TorvoTo.JallaFen.Api.ResponseMessages.SENTMessageControl.SENTReceivedSlowErrorResponseMessage slowErrorResponse;
            public ar outerScope;
            internal void ApplyCANLoggingInfo(object x)
            {
                outerScope.gwDwb0kyvF.LoggingEnabled = canLoggingInfoResponse.LoggingEnabled;

            }
            internal void ApplyConfiguration(object x)
            {
                outerScope.c3CwkSpEa8.SetConfiguration(configurationResponse.ToSENTChannelConfiguration());

            }
            internal void ApplySPCConfiguration(object x)
            {
                outerScope.c3CwkSpEa8.SetSPCConfiguration(spcConfigurationResponse.ToSENTChannelSPCConfiguration());
                outerScope.c3CwkSpEa8.AcceptChanges();

            }
            internal void ApplyLoggingInfo(object x)
            {
                outerScope.c3CwkSpEa8.LoggingEnabled = loggingInfoResponse.LoggingEnabled;
                outerScope.c3CwkSpEa8.ChannelLogMode = loggingInfoResponse.ChannelLogMode;
                outerScope.c3CwkSpEa8.LogMode = loggingInfoResponse.LogMode;
                outerScope.c3CwkSpEa8.AcceptChanges();

            }
            internal void ApplyFileCount(object e)
            {
                outerScope.csiw1gvmbI.ChannelLoggingPlaybackController.LogFilesCount = fileCountResponse.FileCount;

            }

            /// <summary>
            /// Writes Fast Messages to FastMessagesStorage 
            /// </summary>
            internal void ReadFastErrorMessages(object e)
            {
                outerScope.csiw1gvmbI.ppVXkqGey3<FastMessage>(fastErrorResponse.Message, outerScope.csiw1gvmbI.FastMessagesStorage);
            }
            internal void ReadSlowErrorMessages(object e)
            {
                outerScope.csiw1gvmbI.ppVXkqGey3<SlowMessage>(slowErrorResponse.Message, outerScope.csiw1gvmbI.SlowMessagesStorage);
            }
        }

        private sealed class au<T> where T : TorvoTo.JallaFen.Api.FrameMessages.Message
        {
            public T message;
            public Func<SensorDefinition, SensorMessage> converter;
            internal SensorMessage ConvertToSensorMessage(SensorDefinition x)
            {
                return x.ConvertToSensorMessage(message);
            }
        }

        async void LoadConfiguration()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog() { Filter = "Xml File (*.xml)|*.xml", CheckPathExists = true };
            if (openFileDialog.ShowDialog() != true)
            {
                return;
            }
            ConfigurationType? configurationType = SelectConfigDialog.ShowConfigDialog();
            if (!configurationType.HasValue)
            {
                return;
            }
            bool canConnectedAndCANConfigSelected = (configurationType.Value & ConfigurationType.CANInterfaceConfiguration) == ConfigurationType.CANInterfaceConfiguration && Port is CAN;
            if (canConnectedAndCANConfigSelected && MessageBox.Show("Device will be disconnected after applying CAN configuration via CAN connection. Continue?", string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
            {
                return;
            }
            TGtePBhZlB("Config loading started...");
            DeviceConfiguration configuration = await ConfigurationManager.LoadConfigDataContractAsync<DeviceConfiguration>(openFileDialog.FileName);

            if(configuration == null)
            {
                TGtePBhZlB("Error reading config file");
                return;
            }
            if ((configurationType.Value & ConfigurationType.SENTChannelsConfiguration) == ConfigurationType.SENTChannelsConfiguration)
            {
                foreach ((ChannelId id, SENTChannelModel channel) in Channels)
                {
                    if (configuration.TryGetChannelConfiguration(id, out JallaFen.Api.SENTChannels.SENTChannelConfiguration sentChannelConfiguration))
                    {
                        channel.SetConfiguration(sentChannelConfiguration);
                        channel.WriteConfiguration(Port);
                        channel.WriteSPCConfiguration(Port);
                        channel.WriteLoggingConfiguration(Port);
                    }


                }
            }
            if ((configurationType.Value & ConfigurationType.AnalogueInputChannelsConfiguration) == ConfigurationType.AnalogueInputChannelsConfiguration)
            {
                foreach ((AnalogueInputChannelId id, AnalogueInputChannelModel channel) in AnalogueInputChannels)
                {
                    if (configuration.TryGetChannelConfiguration(id, out JallaFen.Api.AnalogueChannels.AnalogueInputChannelConfiguration analogueInputChannelConfiguration))
                    {
                        channel.SetConfiguration(analogueInputChannelConfiguration);
                        channel.WriteConfiguration(Port);
                    }
                }
            }
            if ((configurationType.Value & ConfigurationType.AnalogueOutputChannelsConfiguration) == ConfigurationType.AnalogueOutputChannelsConfiguration)
            {
                foreach ((AnalogueOutputChannelId id, AnalogueOutputChannelModel channel) in AnalogueOutputChannels)
                {
                    if (configuration.TryGetChannelConfiguration(id,out JallaFen.Api.AnalogueChannels.AnalogueOutputChannelConfiguration analogueOutputChannelConfiguration))
                    {
                        channel.SetConfiguration(analogueOutputChannelConfiguration);
                        channel.WriteConfiguration(Port);
                    }

                }
            }
            if ((configurationType.Value & ConfigurationType.EthernetInterfaceConfiguration) == ConfigurationType.EthernetInterfaceConfiguration)
            {
                EthernetInterface.SetConfiguration(configuration.EthernetConfiguration);
                EthernetInterface.WriteTo(Port);
            }
            if ((configurationType.Value & ConfigurationType.CANInterfaceConfiguration) == ConfigurationType.CANInterfaceConfiguration)
            {
                foreach ((CANChannelId id, CANChannel channel) in CANChannels)
                {
                    if (configuration.TryGetChannelConfiguration(id, out CANChannelLoggingConfiguration analogueOutputChannelConfiguration))
                    {
                        channel.SetLoggingConfiguration(analogueOutputChannelConfiguration);
                        channel.WriteLoggingConfiguration(Port);
                    }

                }
                CANInterface.SetConfiguration(configuration.CANConfiguration);
                CANInterface.WriteTo(Port);
            }
            EepromDirty = !canConnectedAndCANConfigSelected;
            TGtePBhZlB("Config loading finished");
            if (canConnectedAndCANConfigSelected)
            {
                Connector.Disconnect();
                MessageBox.Show(Resources.Message_SaveToEEPROMAfterReconnect, string.Empty, MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }


        async void SaveConfiguration()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog() { Filter = "Xml File (*.xml)|*.xml", CheckPathExists = true };
            if (saveFileDialog.ShowDialog() == true)
            {
                DeviceConfiguration configuration = new DeviceConfiguration()
                {
                    CANConfiguration = CANInterface.GetConfiguration(),
                    EthernetConfiguration = EthernetInterface.GetConfiguration()
                };


                foreach ((ChannelId id, SENTChannelModel channel) in Channels)
                {
                    configuration.AddChannelConfiguration(id, channel.GetConfiguration());
                }
                foreach ((CANChannelId id, CANChannel channel) in CANChannels)
                {
                    configuration.AddChannelConfiguration<CANChannelId, CANChannelLoggingConfiguration>(id, channel.GetLoggingConfiguration());
                }
                foreach ((AnalogueInputChannelId id, AnalogueInputChannelModel channel) in AnalogueInputChannels)
                {
                    configuration.AddChannelConfiguration<AnalogueInputChannelId, JallaFen.Api.AnalogueChannels.AnalogueInputChannelConfiguration>(id, channel.GetConfiguration());
                }
                foreach ((AnalogueOutputChannelId id, AnalogueOutputChannelModel channel) in AnalogueOutputChannels)
                {
                    configuration.AddChannelConfiguration<AnalogueOutputChannelId, JallaFen.Api.AnalogueChannels.AnalogueOutputChannelConfiguration>(id, channel.GetConfiguration());
                }
                TGtePBhZlB("Config saving started...");
                if(await ConfigurationManager.SaveConfigDataContractAsync(configuration, saveFileDialog.FileName))
                {
                    TGtePBhZlB("Config saving finished");
                }
                else
                {
                    TGtePBhZlB("Error writing config file");
                }
            }
        }

        async Task StartStopChannelsAsync()
        {
            if (AnySENTChannelActive) //Check active sentChannels and stop it
            {
                foreach (SENTChannelModel sentChannel in Channels.Values)
                {
                    //Send device to stop any transmission to reset any counters
                    if (sentChannel.Running)
                    {
                        sentChannel.StopChannel(Port);
                    }
                    else if (sentChannel.Replaying)
                    {
                        aPdeVKH2v0(sentChannel.ChannelId);
                    }
                }
            }
            else
            {
                //Start all channels, this will reset the message counters on the device.
                foreach (SENTChannelModel sentChannel in Channels.Values)
                {
                    if (!sentChannel.Running)
                    {
                        sentChannel.StartChannel(Port);
                    }
                }
            }
            await Task.Delay(10); //Wait a while for sent messages to finish sending 
            //Send message to check the interface status so we can check the validity of the connection. 
            aMQexwZMGl(new SENTReadStatusRequestMessage());
        }
    }
}
