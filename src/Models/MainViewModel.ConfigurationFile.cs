/*
 * Loads device settings from an XML file and writes them to the connected device, saves the
 * current settings to XML, and starts or stops all SENT channels together. A file is loaded in
 * stages: a file dialog, a choice of sections, an optional warning, the load, and then a write to
 * the device for each selected section. The nested scope classes carry a response or a frame into
 * callbacks that copy its values onto a channel model or into message storage.
 */
using DevExpress.Mvvm;
using TorvoTo.JallaFen.Api;
using TorvoTo.JallaFen.Api.AnalogueChannels;
using TorvoTo.JallaFen.Api.CANChannels;
using TorvoTo.JallaFen.Api.Connection;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN;
using TorvoTo.JallaFen.Api.RequestMessages.SENTExtendedConfiguration;
using TorvoTo.JallaFen.Api.ResponseMessages;
using TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTExtendedConfiguration;
using TorvoTo.JallaFen.Api.ResponseMessages.SENTMessageControl;
using TorvoTo.JallaFen.Api.SENTChannels;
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
        private sealed partial class ResponseScope
        {
            /// <summary>
            /// Passes the view model's current Port, so the read goes over whichever connection is
            /// active when the callback runs.
            /// </summary>
            internal void ReadAnalogueInputConfiguration(AnalogueInputChannelModel analogueChannel)
            {
                analogueChannel.ReadConfiguration(viewModel.Port);

            }

            internal void ReadAnalogueOutputConfiguration(AnalogueOutputChannelModel analogueChannel)
            {
                analogueChannel.ReadConfiguration(viewModel.Port);

            }


            /// <summary>
            /// Writes Fast Messages to FastMessagesStorage 
            /// </summary>
            internal void ReadFastMessages(object e)
            {
                // The captured response must be a SENTReceivedFastResponseMessage, or the cast
                // throws InvalidCastException. The argument e is ignored.
                viewModel.OnFrameReceived<FastMessage>(((SENTReceivedFastResponseMessage)response).Message, viewModel.FastMessagesStorage);
            }

            /// <summary>
            /// Writes Slow Messages to SlowMessagesStorage 
            /// </summary>
            internal void ReadSlowMessages(object e)
            {
                // Same as ReadFastMessages, but the response must be a
                // SENTReceivedSlowResponseMessage and the frame goes to the slow message storage.
                viewModel.OnFrameReceived<SlowMessage>(((SENTReceivedSlowResponseMessage)response).Message, viewModel.SlowMessagesStorage);
            }
        }

        /// <summary>
        /// Each Apply or Read method reads only its own typed response field, plus outerScope for
        /// the target. The caller must set that field and outerScope before the method runs, or it
        /// throws NullReferenceException.
        /// </summary>
        private sealed class ResponseCaseScope
        {
            public CANReadLoggingInfoResponseMessage canLoggingInfoResponse;
            public SENTReadCfgResponseMessage configurationResponse;
            public SENTReadSPCCfgResponseMessage spcConfigurationResponse;
            public SENTReadLoggingInfoResponseMessage loggingInfoResponse;
            public SENTReadFileCountResponseMessage fileCountResponse;
            public SENTReceivedFastErrorResponseMessage fastErrorResponse;
            public SENTReceivedSlowErrorResponseMessage slowErrorResponse;
            public ResponseScope outerScope;
            internal void ApplyCANLoggingInfo(object x)
            {
                outerScope.canChannel.LoggingEnabled = canLoggingInfoResponse.LoggingEnabled;
                // AcceptChanges is called after the assignment, so the value just read from the
                // device is part of what gets committed.
                outerScope.canChannel.AcceptChanges();

            }
            internal void ApplyConfiguration(object x)
            {
                // No AcceptChanges here, unlike ApplySPCConfiguration, ApplyLoggingInfo and
                // ApplyCANLoggingInfo. The channel is committed only when one of those runs.
                outerScope.sentChannel.SetConfiguration(configurationResponse.ToSENTChannelConfiguration());

            }
            internal void ApplySPCConfiguration(object x)
            {
                outerScope.sentChannel.SetSPCConfiguration(spcConfigurationResponse.ToSENTChannelSPCConfiguration());
                outerScope.sentChannel.AcceptChanges();

            }
            internal void ApplyLoggingInfo(object x)
            {
                // The three logging values are all copied before one AcceptChanges call, so they
                // are committed together.
                outerScope.sentChannel.LoggingEnabled = loggingInfoResponse.LoggingEnabled;
                outerScope.sentChannel.ChannelLogMode = loggingInfoResponse.ChannelLogMode;
                outerScope.sentChannel.LogMode = loggingInfoResponse.LogMode;
                outerScope.sentChannel.AcceptChanges();

            }
            internal void ApplyFileCount(object e)
            {
                // The file count goes to the playback controller, not to a channel, so
                // outerScope's channel fields are not used here.
                outerScope.viewModel.ChannelLoggingPlaybackController.LogFilesCount = fileCountResponse.FileCount;

            }

            /// <summary>
            /// Writes Fast Messages to FastMessagesStorage 
            /// </summary>
            internal void ReadFastErrorMessages(object e)
            {
                // Error frames go into the same storage as ordinary fast messages, so they appear
                // in the same list.
                outerScope.viewModel.OnFrameReceived<FastMessage>(fastErrorResponse.Message, outerScope.viewModel.FastMessagesStorage);
            }
            internal void ReadSlowErrorMessages(object e)
            {
                outerScope.viewModel.OnFrameReceived<SlowMessage>(slowErrorResponse.Message, outerScope.viewModel.SlowMessagesStorage);
            }
        }

        /// <summary>
        /// Holds one frame so that ConvertToSensorMessage can be passed as a
        /// SensorDefinition-to-SensorMessage delegate. Each sensor definition decodes the same
        /// captured message.
        /// </summary>
        private sealed class FrameScope<T> where T : Message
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
            // ShowDialog returns bool?, so "!= true" treats both false and null as a cancel.
            if (openFileDialog.ShowDialog() != true)
            {
                return;
            }
            // A null result means the selection dialog was dismissed, and nothing is loaded. The
            // value is a set of flags, and each flag enables one section below.
            ConfigurationType? configurationType = SelectConfigDialog.ShowConfigDialog();
            if (!configurationType.HasValue)
            {
                return;
            }
            // Example: if the selection is SENT|CAN, then "& CAN" equals CAN. If the device is
            // also connected over CAN, this is true, because the new CAN settings would go over
            // the same link they change.
            bool canConnectedAndCANConfigSelected = (configurationType.Value & ConfigurationType.CANInterfaceConfiguration) == ConfigurationType.CANInterfaceConfiguration && Port is CAN;
            // Because of the short-circuit, the warning appears only in the CAN-over-CAN case.
            // Answering No exits before the file is read.
            if (canConnectedAndCANConfigSelected && MessageBox.Show("Device will be disconnected after applying CAN configuration via CAN connection. Continue?", string.Empty, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
            {
                return;
            }
            Log("Config loading started...");
            DeviceConfiguration configuration = await ConfigurationManager.LoadConfigDataContractAsync<DeviceConfiguration>(openFileDialog.FileName);

            // A null result from the load is treated as a read failure, and no section is written.
            if(configuration == null)
            {
                Log("Error reading config file");
                return;
            }
            // Sections are independent and always run in this order: SENT, analogue input,
            // analogue output, Ethernet, CAN. CAN is last, so the other writes are sent before the
            // CAN change that the warning says will disconnect the device.
            if ((configurationType.Value & ConfigurationType.SENTChannelsConfiguration) == ConfigurationType.SENTChannelsConfiguration)
            {
                foreach ((ChannelId id, SENTChannelModel channel) in Channels)
                {
                    // A channel with no entry in the file is skipped, and both the model and the
                    // device keep their current settings.
                    if (configuration.TryGetChannelConfiguration(id, out SENTChannelConfiguration sentChannelConfiguration))
                    {
                        // The model is updated first, because the three writes that follow send
                        // the model's state to the device.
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
                    if (configuration.TryGetChannelConfiguration(id, out AnalogueInputChannelConfiguration analogueInputChannelConfiguration))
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
                    if (configuration.TryGetChannelConfiguration(id,out AnalogueOutputChannelConfiguration analogueOutputChannelConfiguration))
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
            // Per-channel CAN logging settings are written before the interface configuration
            // itself.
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
            // EepromDirty is set only when the connection stays up. In the CAN-over-CAN case it
            // stays unchanged, and the message below tells the user to save to EEPROM after
            // reconnecting.
            EepromDirty = !canConnectedAndCANConfigSelected;
            Log("Config loading finished");
            if (canConnectedAndCANConfigSelected)
            {
                // Disconnects from this side, once all CAN writes have been queued.
                Connector.Disconnect();
                MessageBox.Show(Resources.Message_SaveToEEPROMAfterReconnect, string.Empty, MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }


        async void SaveConfiguration()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog() { Filter = "Xml File (*.xml)|*.xml", CheckPathExists = true };
            // Unlike loading, saving asks for no section choice and always writes every section
            // and every channel.
            if (saveFileDialog.ShowDialog() == true)
            {
                // The interface settings come from the in-memory models, not from a fresh device
                // read.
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
                    // The type arguments are given explicitly so that the entry is stored under
                    // the CAN logging configuration type.
                    configuration.AddChannelConfiguration<CANChannelId, CANChannelLoggingConfiguration>(id, channel.GetLoggingConfiguration());
                }
                foreach ((AnalogueInputChannelId id, AnalogueInputChannelModel channel) in AnalogueInputChannels)
                {
                    configuration.AddChannelConfiguration<AnalogueInputChannelId, AnalogueInputChannelConfiguration>(id, channel.GetConfiguration());
                }
                foreach ((AnalogueOutputChannelId id, AnalogueOutputChannelModel channel) in AnalogueOutputChannels)
                {
                    configuration.AddChannelConfiguration<AnalogueOutputChannelId, AnalogueOutputChannelConfiguration>(id, channel.GetConfiguration());
                }
                Log("Config saving started...");
                // The save returns false on failure, and the only result is a log line.
                if(await ConfigurationManager.SaveConfigDataContractAsync(configuration, saveFileDialog.FileName))
                {
                    Log("Config saving finished");
                }
                else
                {
                    Log("Error writing config file");
                }
            }
        }

        /// <summary>
        /// Works as a toggle. If any SENT channel is active, every running channel is stopped and
        /// every replaying channel has its playback stopped. Otherwise, every channel that is not
        /// running is started.
        /// </summary>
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
                        StopPlayback(sentChannel.ChannelId);
                    }
                }
            }
            else
            {
                //Start all channels, this will reset the message counters on the device.
                foreach (SENTChannelModel sentChannel in Channels.Values)
                {
                    // Skipping channels that are already running avoids sending a second start
                    // command to them.
                    if (!sentChannel.Running)
                    {
                        sentChannel.StartChannel(Port);
                    }
                }
            }
            // The 10 ms delay comes before the status request, so the request is sent after the
            // start or stop messages.
            await Task.Delay(10); //Wait a while for sent messages to finish sending 
            //Send message to check the interface status so we can check the validity of the connection. 
            SendRequestMessage(new SENTReadStatusRequestMessage());
        }
    }
}
