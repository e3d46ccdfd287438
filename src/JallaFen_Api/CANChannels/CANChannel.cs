/*
 * Models one CAN channel. Its logging flag counts as configuration and is tracked by IsChanged,
 * while its run and logging states are plain notified values. The flag moves to and from a
 * serializable CANChannelLoggingConfiguration and is read and written with requests that carry the
 * channel Id. The EEPROM save, load and default requests and the status request carry no channel
 * id, so every CANChannel instance sends the same request for them.
 */
using System;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN;

namespace TorvoTo.JallaFen.Api.CANChannels
{
    /// <summary>
    /// CAN channel of the device: its logging configuration and its run state
    /// </summary>
    public class CANChannel : ModelBase
    {
        private bool loggingEnabled;
        private bool running;
        private bool logging;
        private bool isChanged;

        public CANChannel(CANChannelId id)
        {
            Id = id;
        }

        public CANChannelId Id { get; }

        public bool LoggingEnabled
        {
            get => loggingEnabled;
            set
            {
                // Only an actual change marks the channel as changed; setting the same value
                // leaves IsChanged as it is.
                if (OnPropertyChanged(ref loggingEnabled, value))
                    IsChanged = true;
            }
        }

        /// <summary>
        /// True when the configuration was changed since it was last read, written or accepted
        /// </summary>
        public bool IsChanged
        {
            get => isChanged;
            private set => OnPropertyChanged(ref isChanged, value);
        }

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

        /// <summary>
        /// Clears IsChanged without sending anything, so the current flag becomes the baseline.
        /// </summary>
        public void AcceptChanges()
        {
            IsChanged = false;
        }

        public void SetLoggingConfiguration(CANChannelLoggingConfiguration config)
        {
            // Unlike SetConfiguration on the analogue channels, this method leaves IsChanged set
            // when the value differs. Callers clear it with AcceptChanges.
            LoggingEnabled = config.LoggingEnabled;
        }

        public CANChannelLoggingConfiguration GetLoggingConfiguration()
        {
            return new CANChannelLoggingConfiguration { LoggingEnabled = LoggingEnabled };
        }

        #region Device requests

        public void SaveConfigToEEPROM(IPort port)
        {
            new CANSaveConfigRequestMessage().SendTo(port);
        }

        public void LoadConfigFromEEPROM(IPort port)
        {
            new CANLoadConfigRequestMessage().SendTo(port);
        }

        public void LoadDefaultConfig(IPort port)
        {
            new CANDefaultConfigRequestMessage().SendTo(port);
        }

        public void ReadLoggingConfiguration(IPort port)
        {
            new CANReadLoggingInfoRequestMessage { CANChannelId = Id }.SendTo(port);
        }

        public void WriteLoggingConfiguration(IPort port)
        {
            new CANWriteLoggingInfoRequestMessage { CANChannelId = Id, LoggingEnabled = LoggingEnabled }.SendTo(port);
            // IsChanged is cleared right after sending, not when the device answers.
            AcceptChanges();
        }

        public void StartChannel(IPort port)
        {
            new CANStartChannelRequestMessage { CANChannelId = Id }.SendTo(port);
        }

        public void StopChannel(IPort port)
        {
            new CANStopChannelRequestMessage { CANChannelId = Id }.SendTo(port);
        }

        public void ReadStatus(IPort port)
        {
            new CANReadStatusRequestMessage().SendTo(port);
        }

        #endregion

        /// <summary>
        /// Starts the channel's work on a new connection: it asks the device for its run state
        /// </summary>
        public void InitBehavior(Action<RequestMessage> sendRequest)
        {
            sendRequest(new CANReadStatusRequestMessage());
        }
    }
}
