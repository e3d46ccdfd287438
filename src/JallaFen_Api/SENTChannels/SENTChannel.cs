/*
 * Holds one SENT channel's settings and run state as bindable properties and sends them to the
 * device or requests them from it. Configuration setters go through SetConfigurationValue, which
 * raises a change notification and sets the single IsChanged flag, while the run-state setters
 * only notify. Read methods only send requests, and configuration objects come back in through
 * SetConfiguration. Write methods send the current values and then clear IsChanged. InitBehavior
 * and DisposeBehavior bracket a connection: the first asks for the run state and the second clears
 * it.
 */
using System;
using System.Runtime.CompilerServices;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.RequestMessages.SENTBasicConfiguration;
using TorvoTo.JallaFen.Api.RequestMessages.SENTExtendedConfiguration;

namespace TorvoTo.JallaFen.Api.SENTChannels
{
    /// <summary>
    /// SENT channel of the device: its configuration, SPC and logging configuration, and its run state
    /// </summary>
    public class SENTChannel : ModelBase
    {
        private Direction direction;
        /// <summary>
        /// A new channel starts with six nibbles and the Recommended CRC mode; every other field
        /// starts at its type's default.
        /// </summary>
        private byte nibbleCount = 6;
        private SlowChannelMode slowChannelMode;
        private CrcMode crcMode = CrcMode.Recommended;
        private bool swapFastDataNibbles;
        private bool spcEnabled;
        private byte spcTriggerPulseTicks;
        private bool loggingEnabled;
        private ChannelLogMode channelLogMode;
        private LogMode logMode;
        /// <summary>
        /// These three fields hold run state, not configuration, so their setters never touch
        /// IsChanged.
        /// </summary>
        private bool running;
        private bool logging;
        private bool replaying;
        private bool isChanged;

        public SENTChannel(ChannelId channelId)
        {
            ChannelId = channelId;
        }

        public ChannelId ChannelId { get; }

        #region Configuration

        public Direction Direction
        {
            get => direction;
            // Raises the IsTX notification on every set, even when the direction is unchanged,
            // because IsTX is computed and has no setter of its own to raise it.
            set
            {
                SetConfigurationValue(ref direction, value);
                InvokePropertyChanged(nameof(IsTX));
            }
        }

        public bool IsTX => Direction == Direction.TX;

        public byte NibbleCount
        {
            get => nibbleCount;
            set => SetConfigurationValue(ref nibbleCount, value);
        }

        public SlowChannelMode SlowChannelMode
        {
            get => slowChannelMode;
            set => SetConfigurationValue(ref slowChannelMode, value);
        }

        public CrcMode CrcMode
        {
            get => crcMode;
            set => SetConfigurationValue(ref crcMode, value);
        }

        public bool SwapFastDataNibbles
        {
            get => swapFastDataNibbles;
            set => SetConfigurationValue(ref swapFastDataNibbles, value);
        }

        public bool SPCEnabled
        {
            get => spcEnabled;
            set => SetConfigurationValue(ref spcEnabled, value);
        }

        public byte SPCTriggerPulseTicks
        {
            get => spcTriggerPulseTicks;
            set => SetConfigurationValue(ref spcTriggerPulseTicks, value);
        }

        public bool LoggingEnabled
        {
            get => loggingEnabled;
            set => SetConfigurationValue(ref loggingEnabled, value);
        }

        public ChannelLogMode ChannelLogMode
        {
            get => channelLogMode;
            set => SetConfigurationValue(ref channelLogMode, value);
        }

        public LogMode LogMode
        {
            get => logMode;
            set => SetConfigurationValue(ref logMode, value);
        }

        /// <summary>
        /// True when the configuration was changed since it was last read, written or accepted
        /// </summary>
        public bool IsChanged
        {
            get => isChanged;
            // Uses OnPropertyChanged directly, because going through SetConfigurationValue would
            // set IsChanged again from inside its own setter and recurse without end.
            private set => OnPropertyChanged(ref isChanged, value);
        }

        #endregion

        #region State

        public bool Running
        {
            get => running;
            set => OnPropertyChanged(ref running, value);
        }

        public bool Logging
        {
            get => logging;
            set => OnPropertyChanged(ref logging, value);
        }

        public bool Replaying
        {
            get => replaying;
            set => OnPropertyChanged(ref replaying, value);
        }

        #endregion

        /// <summary>
        /// IsChanged covers the base, SPC and logging settings together, so clearing it after a
        /// write of one part also clears it for unsent changes in the other two parts.
        /// </summary>
        public void AcceptChanges()
        {
            IsChanged = false;
        }

        /// <summary>
        /// Applies the configuration; its SPC and logging parts only where it holds them
        /// </summary>
        public virtual void SetConfiguration(SENTChannelConfiguration config)
        {
            // Each assignment goes through the property setters, so values that differ from the
            // current ones notify listeners and set IsChanged. Only AcceptChanges clears the flag.
            Direction = config.Direction;
            NibbleCount = config.NibbleCount;
            SlowChannelMode = config.SlowChannelMode;
            CrcMode = config.CrcMode;
            SwapFastDataNibbles = config.SwapFastDataNibbles;

            // A null part means the source did not carry that part, as with an object built from a
            // read reply that fills only the base fields. The channel then keeps its current
            // values for that part.
            if (config.SPCConfiguration != null)
                SetSPCConfiguration(config.SPCConfiguration);

            if (config.LoggingConfiguration != null)
            {
                LoggingEnabled = config.LoggingConfiguration.LoggingEnabled;
                ChannelLogMode = config.LoggingConfiguration.ChannelLogMode;
                LogMode = config.LoggingConfiguration.LogMode;
            }
        }

        /// <summary>
        /// Always fills the SPC and logging parts. Passing the result to another channel's
        /// SetConfiguration therefore copies all three parts; for example, nibble count 8 with SPC
        /// enabled gives a target with nibble count 8 and SPC enabled.
        /// </summary>
        public SENTChannelConfiguration GetConfiguration()
        {
            return new SENTChannelConfiguration
            {
                Direction = Direction,
                NibbleCount = NibbleCount,
                SlowChannelMode = SlowChannelMode,
                CrcMode = CrcMode,
                SwapFastDataNibbles = SwapFastDataNibbles,
                SPCConfiguration = new SENTChannelSPCConfiguration { Enabled = SPCEnabled, TriggerPulseTicks = SPCTriggerPulseTicks },
                LoggingConfiguration = new SENTChannelLoggingConfiguration { LoggingEnabled = LoggingEnabled, ChannelLogMode = ChannelLogMode, LogMode = LogMode }
            };
        }

        public void SetSPCConfiguration(SENTChannelSPCConfiguration config)
        {
            SPCEnabled = config.Enabled;
            SPCTriggerPulseTicks = config.TriggerPulseTicks;
        }

        #region Device requests

        /// <summary>
        /// Only sends the request; no property of this channel changes in this call.
        /// </summary>
        public void ReadConfiguration(IPort port)
        {
            new SENTReadCfgRequestMessage { ChannelId = ChannelId }.SendTo(port);
        }

        /// <summary>
        /// Sends only the base settings for this channel id; the SPC and logging settings are sent
        /// by their own write methods.
        /// </summary>
        public void WriteConfiguration(IPort port)
        {
            new SENTWriteCfgRequestMessage
            {
                ChannelId = ChannelId,
                Direction = Direction,
                NibbleCount = NibbleCount,
                SlowChannelMode = SlowChannelMode,
                CrcMode = CrcMode,
                SwapFastDataNibbles = SwapFastDataNibbles
            }.SendTo(port);
            // Runs only after SendTo returns, so an exception from SendTo leaves IsChanged set.
            AcceptChanges();
        }

        public void ReadSPCConfiguration(IPort port)
        {
            new SENTReadSPCCfgRequestMessage { ChannelId = ChannelId }.SendTo(port);
        }

        public void WriteSPCConfiguration(IPort port)
        {
            new SENTWriteSPCCfgRequestMessage { ChannelId = ChannelId, Enabled = SPCEnabled, TriggerPulseTicks = SPCTriggerPulseTicks }.SendTo(port);
            AcceptChanges();
        }

        public void ReadLoggingConfiguration(IPort port)
        {
            new SENTReadLoggingInfoRequestMessage { ChannelId = ChannelId }.SendTo(port);
        }

        public void WriteLoggingConfiguration(IPort port)
        {
            new SENTWriteLoggingInfoRequestMessage { ChannelId = ChannelId, LoggingEnabled = LoggingEnabled, ChannelLogMode = ChannelLogMode, LogMode = LogMode }.SendTo(port);
            AcceptChanges();
        }

        public void StartChannel(IPort port)
        {
            new SENTStartRequestMessage { ChannelId = ChannelId }.SendTo(port);
        }

        public void StopChannel(IPort port)
        {
            new SENTStopRequestMessage { ChannelId = ChannelId }.SendTo(port);
        }

        /// <summary>
        /// The status request carries no channel id, so it does not ask about this channel alone.
        /// </summary>
        public void ReadStatus(IPort port)
        {
            new SENTReadStatusRequestMessage().SendTo(port);
        }

        #endregion

        /// <summary>
        /// Starts the channel's work on a new connection: it asks the device for its run state
        /// </summary>
        public void InitBehavior(Action<RequestMessage> sendRequest)
        {
            // Hands the request to the supplied delegate instead of a port, so the caller decides
            // how and when it is sent.
            sendRequest(new SENTReadStatusRequestMessage());
        }

        /// <summary>
        /// Ends the channel's work on a connection: the channel is no longer running, logging or replaying
        /// </summary>
        public void DisposeBehavior()
        {
            // Only the run-state flags are reset; the configuration values and IsChanged stay as
            // they are after the connection ends.
            Running = false;
            Logging = false;
            Replaying = false;
        }

        /// <summary>
        /// CallerMemberName fills propertyName with the calling property's name, so the setters
        /// pass none. The flag is only ever set here, never cleared. When OnPropertyChanged reports
        /// a change, for example NibbleCount going from its start value 6 to 8, IsChanged becomes
        /// true.
        /// </summary>
        private void SetConfigurationValue<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (OnPropertyChanged(ref field, value, propertyName))
                IsChanged = true;
        }
    }
}
