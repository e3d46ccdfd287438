/*
 * Central view model for a device front end: it owns the connection, the fixed sets of SENT, CAN
 * and analogue channel models, the message storages and the logging and playback controllers, and
 * exposes aggregate state for binding. The constructor builds every channel model from fixed id
 * arrays, hooks each model's PropertyChanged to a shared handler per channel kind, routes playback
 * and timestamp requests into SendRequestMessage, and forwards each message added to either
 * storage to the real-time file logger. Setting firmware or hardware version numbers recomputes
 * CRC options or refreshes the timestamp provider, and the numeric serial number decides whether
 * analogue configuration is enabled. Unsaved EEPROM changes are tracked by a flag that the
 * prompt-and-save path clears.
 */
using DevExpress.Mvvm.Native;
using TorvoTo.JallaFen.Api.CANChannels;
using TorvoTo.JallaFen.Api.Connection;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.InterfaceConfiguration;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.ResponseMessages;
using TorvoTo.JallaFen.Api.Utils;
using TorvoTo.JallaFen.App.Content;
using TorvoTo.JallaFen.App.Misc;
using TorvoTo.JallaFen.App.Models.AnalogueChannels;
using TorvoTo.JallaFen.App.Models.ChannelLoggingPlayback;
using TorvoTo.JallaFen.App.Models.RealTimeFileLogging;
using TorvoTo.JallaFen.App.MVVM;
using TorvoTo.JallaFen.App.Utils;
using MS.SENT.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows;

namespace TorvoTo.JallaFen.App.Models
{
    public partial class MainViewModel :CommandModelBase , IDisposable
    {
        #region Data Members

        /// <summary>
        /// Refers to the most recently constructed instance; it is assigned partway through the
        /// constructor, before Connector exists and before the channel dictionaries are filled or
        /// commands initialized.
        /// </summary>
        public static MainViewModel Instance { get; private set; }

        private static readonly TimeSpan FilterMessagesPeriodInterval;

        private IPort port;
        private Stopwatch stopwatch;
        private string serialNumber;
        private uint intSerialNumber;
        private int? fwVersionMajor;
        private int? fwVersionMinor;
        private int? hwVersionMajor;
        private int? hwVersionMinor;
        private bool scrollToEnd;
        private System.Timers.Timer updateValuesOnAnalogueInputsOutputsTimer;
        private System.Timers.Timer connectionTimer;
        private SensorsViewType sensorsViewType;
        private bool updateValuesOnAnalogueInputsOutputsNeeded;
        private DateTime lastTimeOutputMessages;
        #endregion
        public bool ShowOldDeviceFirmwareNotification { get; set; } = true;

        #region Properties

        /// <summary>
        /// Captured from SynchronizationContext.Current on the constructing thread and null if that
        /// thread has none; it can be used to post back from timer Elapsed handlers, which
        /// System.Timers.Timer raises on thread-pool threads when no SynchronizingObject is set, as
        /// here.
        /// </summary>
        public SynchronizationContext UiContext { get; }

        public Connector Connector { get; }

        public ObservableCollection<string> ConsoleData { get; }

        public Dictionary<ChannelId , SENTChannelModel> Channels { get; }

        public Dictionary<CANChannelId , CANChannel> CANChannels { get; }

        public Dictionary<AnalogueInputChannelId , AnalogueInputChannelModel> AnalogueInputChannels { get; }

        public Dictionary<AnalogueOutputChannelId , AnalogueOutputChannelModel> AnalogueOutputChannels { get; }

        public ChannelLoggingPlaybackController ChannelLoggingPlaybackController { get; }

        public RTCTimeStampProvider RTCTimeStampProvider { get; }

        public ObservableCollection<KeyValuePair<string , ChannelId?>> AvailableRXSENTChannels { get; }

        public ObservableCollection<KeyValuePair<string , ChannelId?>> AvailableTXSENTChannels { get; }

        public CANInterface CANInterface { get; private set; }

        public EthernetInterface EthernetInterface { get; }

        public LastMessagesStorage<FastMessage> FastMessagesStorage { get; }

        public LastMessagesStorage<SlowMessage> SlowMessagesStorage { get; }

        public RealTimeFileLoggingController RealTimeFileLoggingController { get; }

        public FullyObservableCollection<SensorDefinition> SensorDefinitions { get; set; }

        public OptionallyObservableCollection<SensorMessage> SensorMessages { get; set; }

        public OptionallyObservableCollection<SensorMessage> LastReceivedSensorMessages { get; set; }

        /// <summary>
        /// With the Fixed view the last-received list is shown; every other view type shows the
        /// full SensorMessages list.
        /// </summary>
        public OptionallyObservableCollection<SensorMessage> ShownSensorMessages {
            get {
                if (SensorsViewType != SensorsViewType.Fixed)
                    return SensorMessages;
                return LastReceivedSensorMessages;
            }
        }

        public SensorsViewType SensorsViewType {
            get => sensorsViewType;
            set {
                // After storing the new view type, a change for ShownSensorMessages is raised as
                // well, because that computed property depends on it and bindings would otherwise
                // keep showing the old list.
                OnPropertyChanged(ref sensorsViewType , value , nameof(SensorsViewType));
                InvokePropertyChanged(nameof(ShownSensorMessages));
            }
        }

        public IPort Port {
            get => port;
            set => OnPropertyChanged(ref port , value , nameof(Port));
        }

        public string SerialNumber {
            get => serialNumber;
            set => OnPropertyChanged(ref serialNumber , value , nameof(SerialNumber));
        }

        public uint IntSerialNumber {
            get => intSerialNumber;
            set {
                OnPropertyChanged(ref intSerialNumber , value , nameof(IntSerialNumber));
                // EnableAnalogueConfiguration is derived from this value through ProductVariant,
                // so its change is raised here too.
                InvokePropertyChanged(nameof(EnableAnalogueConfiguration));
            }
        }

        public int? FwVersionMajor {
            get => fwVersionMajor;
            set {
                OnPropertyChanged(ref fwVersionMajor , value , nameof(FwVersionMajor));
                // The major and minor setters each recompute CRC options on their own, so after
                // setting only one of them the options reflect a mixed version pair until the
                // other is set.
                UpdateAllowedCrcModeValues();
            }
        }

        public int? FwVersionMinor {
            get => fwVersionMinor;
            set {
                OnPropertyChanged(ref fwVersionMinor , value , nameof(FwVersionMinor));
                UpdateAllowedCrcModeValues();
            }
        }

        public int? HwVersionMajor {
            get => hwVersionMajor;
            set {
                OnPropertyChanged(ref hwVersionMajor , value , nameof(HwVersionMajor));
                // Both hardware version setters refresh the RTC timestamp provider after storing
                // their value.
                UpdateRTCTimeStampProvider();
            }
        }

        public int? HwVersionMinor {
            get => hwVersionMinor;
            set {
                OnPropertyChanged(ref hwVersionMinor , value , nameof(HwVersionMinor));
                UpdateRTCTimeStampProvider();
            }
        }

        public bool ScrollToEnd {
            get => scrollToEnd;
            set => OnPropertyChanged(ref scrollToEnd , value , nameof(ScrollToEnd));
        }

        public bool UpdateValuesOnAnalogueInputsOutputsNeeded {
            get => updateValuesOnAnalogueInputsOutputsNeeded;
            set {
                OnPropertyChanged(ref updateValuesOnAnalogueInputsOutputsNeeded , value , nameof(UpdateValuesOnAnalogueInputsOutputsNeeded));
                // The timer is started or stopped on every set, including when the new value
                // equals the old one.
                if (value) {
                    StartAnalogueChannelsTimer();
                    return;
                }
                StopAnalogueChannelsTimer();
            }
        }

        public CrcMode[] AllowedCrcModeValues {
            get {
                // Until both firmware numbers are known, every CrcMode value is offered; once both
                // are set the list is filtered by EnumUtils against that version.
                if (!FwVersionMajor.HasValue || !FwVersionMinor.HasValue)
                    return (CrcMode[])Enum.GetValues(typeof(CrcMode));
                return EnumUtils.GetAllowedValues<CrcMode>(FwVersionMajor.Value , FwVersionMinor.Value);
            }
        }

        public string CrcModeDescription {
            get {
                string description = Resources.Description_CrcModeDefaultDesc;
                // The Faulty addition is appended only when CrcMode.Faulty carries a
                // MinFirmwareVersionRequiredAttribute whose Passed check succeeds for the current
                // firmware; a missing attribute yields null and the ?? falls back to false,
                // leaving just the default text.
                if (Api.Utils.Extensions.GetAttributeOfType<MinFirmwareVersionRequiredAttribute>(CrcMode.Faulty)?.Passed(FwVersionMajor , FwVersionMinor) ?? false)
                    description += Resources.Description_CrcModeFaultyDescAddition;
                return description;
            }
        }

        /// <summary>
        /// Always Collapsed, so anything bound to it stays hidden.
        /// </summary>
        public static Visibility IsDebug => Visibility.Collapsed;

        /// <summary>
        /// Plain auto-property: setting it raises no property-change notification.
        /// </summary>
        public bool EepromDirty { get; set; } = false;

        public bool ChannelConfigDirty => Channels.Values.Any(channel => channel.IsChanged);

        /// <summary>
        /// Takes bits 16 to 23 of the serial number; for example 0x00080123 shifted right by 16
        /// gives 0x0008, and masking with 0xFF gives 8.
        /// </summary>
        public byte ProductVariant => (byte)((IntSerialNumber >> 16) & 0xFF);

        /// <summary>
        /// With the example serial above the variant is 8, so analogue configuration is disabled;
        /// any other variant enables it.
        /// </summary>
        public bool EnableAnalogueConfiguration => ProductVariant != 8;

        public bool AnySENTChannelChanged => Channels.Values.Any(channel => channel.IsChanged);

        public bool AnySENTChannelRunning => Channels.Values.Any(channel => channel.Running);

        public bool AnySENTChannelLogging => Channels.Values.Any(channel => channel.Logging);

        public bool AnySENTChannelReplaying => Channels.Values.Any(channel => channel.Replaying);

        /// <summary>
        /// Counts running or replaying channels but ignores logging, unlike AllSENTChannelsStopped,
        /// which also requires logging to be off; a channel that is only logging makes
        /// AllSENTChannelsStopped false without making this true.
        /// </summary>
        public bool AnySENTChannelActive => Channels.Values.Any(channel => channel.Running || channel.Replaying);

        public bool AllSENTChannelsStopped => Channels.Values.All(channel => !channel.Running && !channel.Logging && !channel.Replaying);

        public bool AnyCANChannelRunning => CANChannels.Values.Any(channel => channel.Running);

        public bool AnyCANChannelLogging => CANChannels.Values.Any(channel => channel.Logging);

        public bool AnyAnalogueInputChannelChanged => AnalogueInputChannels.Values.Any(channel => channel.IsChanged);

        public bool AnyAnalogueOutputChannelChanged => AnalogueOutputChannels.Values.Any(channel => channel.IsChanged);
        #endregion

        #region Constructor

        public MainViewModel()
        {
            // The backing field is set directly, bypassing the setter, so no change notifications
            // fire during construction.
            sensorsViewType = EnumUtils.GetDefaultValue<SensorsViewType>();
            ConsoleData = new(new List<string>());
            Channels = new Dictionary<ChannelId , SENTChannelModel>();
            CANChannels = new Dictionary<CANChannelId , CANChannel>();
            AnalogueInputChannels = new Dictionary<AnalogueInputChannelId , AnalogueInputChannelModel>();
            AnalogueOutputChannels = new Dictionary<AnalogueOutputChannelId , AnalogueOutputChannelModel>();
            RTCTimeStampProvider = new RTCTimeStampProvider();
            AvailableRXSENTChannels = new();
            AvailableTXSENTChannels = new();
            EthernetInterface = new EthernetInterface();
            FastMessagesStorage = new();
            SlowMessagesStorage = new();
            RealTimeFileLoggingController = new();
            SensorDefinitions = new();
            SensorMessages = new();
            LastReceivedSensorMessages = new();
            lastTimeOutputMessages = DateTime.MinValue;

            Instance = this;

            this.UiContext = SynchronizationContext.Current;

            var acceptedInterfaces = new InterfaceType[] { InterfaceType.Ethernet };

            // Only Ethernet is accepted, and the same array is passed to the availability check
            // below.
            this.Connector = new Connector(acceptedInterfaces);
            this.Connector.Disconnected += Connector_PortDisconnected;

            CheckInterfaceAvailability(acceptedInterfaces);

            // These four ids key Channels and are also passed to the playback controller and the
            // CAN interface, so all three cover the same SENT channels.
            var channels = new ChannelId[] { ChannelId.Ch0 , ChannelId.Ch1 , ChannelId.Ch2 , ChannelId.Ch3 };

            foreach (var channel in channels) {
                var channelModel = new SENTChannelModel(channel);
                // Every SENT model reports changes through one shared handler; the analogue input
                // and output models below likewise share AnalogueChannel_PropertyChanged.
                channelModel.PropertyChanged += SENTChannel_PropertyChanged;
                this.Channels[channel] = channelModel;
            }

            this.ChannelLoggingPlaybackController = new ChannelLoggingPlaybackController(channels);
            // Requests from the playback controller and the timestamp provider both go through
            // SendRequestMessage, the same path WriteConfigToEEPROM uses.
            this.ChannelLoggingPlaybackController.SendMessageRequest += SendRequestMessage;
            this.RTCTimeStampProvider.SendMessageRequest += SendRequestMessage;

            this.CANInterface = new CANInterface(channels);
            // A single CAN channel is created.
            var canChannels = new CANChannelId[] { CANChannelId.Ch0 };

            foreach (var channel in canChannels) {
                var channelModel = new CANChannel(channel);
                channelModel.PropertyChanged += CANChannel_PropertyChanged;
                this.CANChannels[channel] = channelModel;
            }

            var analogueInputChannels = new AnalogueInputChannelId[] { AnalogueInputChannelId.AIN0 , AnalogueInputChannelId.AIN1 , AnalogueInputChannelId.AIN2 , AnalogueInputChannelId.AIN3 };
            foreach (var channel in analogueInputChannels) {
                var channelModel = new AnalogueInputChannelModel(channel);
                channelModel.PropertyChanged += AnalogueChannel_PropertyChanged;
                this.AnalogueInputChannels[channel] = channelModel;
            }

            var analogueOutputChannels = new AnalogueOutputChannelId[] { AnalogueOutputChannelId.AOUT0 , AnalogueOutputChannelId.AOUT1 , AnalogueOutputChannelId.AOUT2 , AnalogueOutputChannelId.AOUT3 };
            foreach (var channel in analogueOutputChannels) {
                var channelModel = new AnalogueOutputChannelModel(channel);
                channelModel.PropertyChanged += AnalogueChannel_PropertyChanged;
                this.AnalogueOutputChannels[channel] = channelModel;
            }

            // One-second timer; System.Timers.Timer auto-resets by default, and it is created here
            // without being started.
            this.connectionTimer = new System.Timers.Timer(1000);
            this.connectionTimer.Elapsed += ConnectionTimer_Elapsed;

            // 250 ms polling timer, also left stopped here; the setter of
            // UpdateValuesOnAnalogueInputsOutputsNeeded starts or stops it.
            this.updateValuesOnAnalogueInputsOutputsTimer = new System.Timers.Timer(250) { AutoReset = true };
            this.updateValuesOnAnalogueInputsOutputsTimer.Elapsed += AnalogueChannelTimer_Elapsed;

            this.stopwatch = new Stopwatch();

            this.RealTimeFileLoggingController.LoggingStateChanged += RealTimeFileLoggingController_LoggingStateChanged;
            // Every message added to either storage is passed straight to the real-time file
            // logger, so logging sees the same stream the storages keep.
            this.FastMessagesStorage.MessageAdded += this.RealTimeFileLoggingController.LogMessage;
            this.SlowMessagesStorage.MessageAdded += this.RealTimeFileLoggingController.LogMessage;

            // Called once Channels already holds all four SENT models.
            UpdateAvailableSENTChannels();

            this.SensorDefinitions.CollectionChanged += SensorDefinitions_CollectionChanged;
            this.SensorDefinitions.ItemPropertyChanged += SensorDefinition_PropertyChanged;

            // Commands are initialized last, after every model, timer and handler above exists.
            InitializeCommands();
        }
        #endregion

        #region Methods

        public void TryWriteConfigToEEPROM() {
            // When nothing is marked unsaved the user is not prompted at all.
            if (!this.EepromDirty)
                return;

            var result = MessageBox.Show("You have made changes that have not been saved to the device EEPROM. Do you want to save them now?" ,
                "Warning" , MessageBoxButton.YesNo);
            // Answering No returns without saving and leaves EepromDirty set, so the next call
            // prompts again.
            if (result == MessageBoxResult.Yes)
                this.WriteConfigToEEPROM();
        }

        public void WriteConfigToEEPROM() {
            // The SENT configuration save goes out as one request, then each CAN channel is saved
            // in dictionary order through CANChannelSaveToEEPROM.
            this.SendRequestMessage(new SENTSaveConfigurationRequestMessage());
            this.CANChannels.Values.ForEach(this.CANChannelSaveToEEPROM);
            // The flag is cleared once the requests have been issued; nothing here waits for a
            // device reply.
            this.EepromDirty = false;
        }
        #endregion
    }
}
