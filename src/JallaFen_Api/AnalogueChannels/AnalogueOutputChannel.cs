/*
 * Models one analogue output of the device. Its configuration is the inherited binding and scaling
 * plus an output multiplier and millivolt limits. It also holds a forced-voltage state, which is
 * not configuration. GetConfiguration and SetConfiguration copy configuration to and from the
 * serializable configuration object. ReadConfiguration and WriteConfiguration each send one config
 * request and one limit request. On a new connection, InitBehavior restores a forced voltage from
 * the last-set value, not from the entered one.
 */
using System;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.RequestMessages.SENTBasicConfiguration;

namespace TorvoTo.JallaFen.Api.AnalogueChannels
{
    /// <summary>
    /// Analogue output of the device: it outputs the data of an RX SENT channel as a voltage, or a forced voltage
    /// </summary>
    public class AnalogueOutputChannel : AnalogueChannelBase
    {
        private float voltageOutputMultiplier;
        private ushort minOut;
        private ushort maxOut;
        /// <summary>
        /// These three fields are runtime forcing state. Their setters use OnPropertyChanged rather
        /// than SetConfigurationValue, so they never set IsChanged, and they are left out of
        /// AnalogueOutputChannelConfiguration.
        /// </summary>
        private bool forcingOutputVoltageEnabled;
        private ushort lastSetForcedOutputVoltage;
        private ushort currentForcedOutputVoltage;

        public AnalogueOutputChannel(AnalogueOutputChannelId id)
        {
            Id = id;
        }

        public AnalogueOutputChannelId Id { get; }

        public float VoltageOutputMultiplier
        {
            get => voltageOutputMultiplier;
            set => SetConfigurationValue(ref voltageOutputMultiplier, value);
        }

        /// <summary>
        /// Lowest output voltage in millivolts
        /// </summary>
        public ushort MinOut
        {
            get => minOut;
            set => SetConfigurationValue(ref minOut, value);
        }

        /// <summary>
        /// Highest output voltage in millivolts
        /// </summary>
        public ushort MaxOut
        {
            get => maxOut;
            set => SetConfigurationValue(ref maxOut, value);
        }

        public bool ForcingOutputVoltageEnabled
        {
            get => forcingOutputVoltageEnabled;
            set => OnPropertyChanged(ref forcingOutputVoltageEnabled, value);
        }

        /// <summary>
        /// Forced voltage in millivolts last written to the device
        /// </summary>
        public ushort LastSetForcedOutputVoltage
        {
            get => lastSetForcedOutputVoltage;
            set => OnPropertyChanged(ref lastSetForcedOutputVoltage, value);
        }

        /// <summary>
        /// Forced voltage in millivolts as entered
        /// </summary>
        public ushort CurrentForcedOutputVoltage
        {
            get => currentForcedOutputVoltage;
            set => OnPropertyChanged(ref currentForcedOutputVoltage, value);
        }

        public AnalogueOutputChannelConfiguration GetConfiguration()
        {
            return new AnalogueOutputChannelConfiguration
            {
                BoundChannelId = BoundChannelId,
                NibbleOrder = NibbleOrder,
                StartBit = StartBit,
                BitLength = BitLength,
                VoltageOffset = VoltageOffset,
                VoltageOutputMultiplier = VoltageOutputMultiplier,
                MinOut = MinOut,
                MaxOut = MaxOut
            };
        }

        /// <summary>
        /// Applies the configuration; it becomes the unchanged state
        /// </summary>
        public void SetConfiguration(AnalogueOutputChannelConfiguration config)
        {
            // Each assignment may set IsChanged through SetConfigurationValue, so the closing
            // reset is what makes the loaded values the unchanged baseline.
            BoundChannelId = config.BoundChannelId;
            NibbleOrder = config.NibbleOrder;
            StartBit = config.StartBit;
            BitLength = config.BitLength;
            VoltageOffset = config.VoltageOffset;
            VoltageOutputMultiplier = config.VoltageOutputMultiplier;
            MinOut = config.MinOut;
            MaxOut = config.MaxOut;
            IsChanged = false;
        }

        #region Device requests

        public override void ReadConfiguration(IPort port)
        {
            // Two requests go out, one for binding and scaling and one for MinOut and MaxOut.
            // Nothing here applies their answers to the properties.
            new SENTDACReadConfigRequestMessage { AnalogueOutputChannelId = Id }.SendTo(port);
            new SENTDACReadLimitRequestMessage { AnalogueOutputChannelId = Id }.SendTo(port);
        }

        public override void WriteConfiguration(IPort port)
        {
            new SENTDACWriteConfigRequestMessage
            {
                AnalogueOutputChannelId = Id,
                BoundSENTChannelId = BoundChannelId,
                NibbleOrder = NibbleOrder,
                StartBit = StartBit,
                BitLength = BitLength,
                Offset = VoltageOffset,
                Multiplier = VoltageOutputMultiplier
            }.SendTo(port);
            // The limits travel in a request of their own, sent after the config request, and both
            // requests address the same output Id.
            new SENTDACWriteLimitRequestMessage { AnalogueOutputChannelId = Id, MinVoltage = MinOut, MaxVoltage = MaxOut }.SendTo(port);
            // IsChanged is cleared once the requests are handed to the port, whether or not the
            // device accepts them.
            IsChanged = false;
        }

        #endregion

        /// <summary>
        /// Starts the channel's work on a new connection: a forced output voltage is restored
        /// </summary>
        public override void InitBehavior(Action<RequestMessage> sendRequest)
        {
            // When forcing is off, no request is sent. The value sent is
            // LastSetForcedOutputVoltage, so a voltage that was entered in
            // CurrentForcedOutputVoltage but never written is not restored.
            if (ForcingOutputVoltageEnabled)
                sendRequest(new DACWriteValueRequestMessage { AnalogueOutputChannelId = Id, Value = LastSetForcedOutputVoltage });
        }
    }
}
