/*
 * Models one analogue input of the device. It holds the binding and scaling inherited from
 * AnalogueChannelBase, a voltage multiplier and the last measured voltage. GetConfiguration and
 * SetConfiguration copy configuration between the properties and a serializable
 * AnalogueInputChannelConfiguration. ReadConfiguration and WriteConfiguration each send two
 * requests to the device, one for the SENT binding and one for the multiplier. Voltage is a plain
 * notified value rather than configuration, so changing it leaves IsChanged alone. InitBehavior
 * asks for a reading and DisposeBehavior clears it.
 */
using System;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages;
using TorvoTo.JallaFen.Api.RequestMessages.SENTBasicConfiguration;

namespace TorvoTo.JallaFen.Api.AnalogueChannels
{
    /// <summary>
    /// Analogue input of the device: its voltage is sent on a TX SENT channel
    /// </summary>
    public class AnalogueInputChannel : AnalogueChannelBase
    {
        private float voltageInputMultiplier;
        private ushort voltage;

        public AnalogueInputChannel(AnalogueInputChannelId id)
        {
            Id = id;
        }

        public AnalogueInputChannelId Id { get; }

        public float VoltageInputMultiplier
        {
            get => voltageInputMultiplier;
            // Routed through SetConfigurationValue, so only an actual change of the value marks
            // the channel as changed.
            set => SetConfigurationValue(ref voltageInputMultiplier, value);
        }

        /// <summary>
        /// Measured voltage in millivolts
        /// </summary>
        public ushort Voltage
        {
            get => voltage;
            set => OnPropertyChanged(ref voltage, value);
        }

        public AnalogueInputChannelConfiguration GetConfiguration()
        {
            return new AnalogueInputChannelConfiguration
            {
                BoundChannelId = BoundChannelId,
                NibbleOrder = NibbleOrder,
                StartBit = StartBit,
                BitLength = BitLength,
                VoltageOffset = VoltageOffset,
                VoltageInputMultiplier = VoltageInputMultiplier
            };
        }

        /// <summary>
        /// Applies the configuration; it becomes the unchanged state
        /// </summary>
        public void SetConfiguration(AnalogueInputChannelConfiguration config)
        {
            // Each of these assignments goes through SetConfigurationValue and may set IsChanged
            // to true. For that reason the reset must stay at the end, after all values are
            // copied.
            BoundChannelId = config.BoundChannelId;
            NibbleOrder = config.NibbleOrder;
            StartBit = config.StartBit;
            BitLength = config.BitLength;
            VoltageOffset = config.VoltageOffset;
            VoltageInputMultiplier = config.VoltageInputMultiplier;
            IsChanged = false;
        }

        #region Device requests

        public override void ReadConfiguration(IPort port)
        {
            // Two separate read requests go out, one for the binding data and one for the
            // multiplier. Their answers arrive later as responses on the port; they are not
            // returned here.
            new SENTADCReadConfigRequestMessage { AnalogueInputChannelId = Id, Operation = ADCConfigOperation.BindSENTChannel }.SendTo(port);
            new SENTADCReadConfigRequestMessage { AnalogueInputChannelId = Id, Operation = ADCConfigOperation.Multiplier }.SendTo(port);
        }

        public override void WriteConfiguration(IPort port)
        {
            new SENTADCWriteConfigRequestMessage
            {
                AnalogueInputChannelId = Id,
                Operation = ADCConfigOperation.BindSENTChannel,
                BoundSENTChannelId = BoundChannelId,
                NibbleOrder = NibbleOrder,
                StartBit = StartBit,
                BitLength = BitLength,
                Offset = VoltageOffset
            }.SendTo(port);
            new SENTADCWriteConfigRequestMessage { AnalogueInputChannelId = Id, Operation = ADCConfigOperation.Multiplier, Multiplier = VoltageInputMultiplier }.SendTo(port);
            // IsChanged is cleared once both requests are handed to the port, not when the device
            // confirms them.
            IsChanged = false;
        }

        public void ReadStatus(IPort port)
        {
            // Unlike the configuration requests, this request is built without the channel's Id.
            new ADCReadValueRequestMessage().SendTo(port);
        }

        #endregion

        /// <summary>
        /// Starts the channel's work on a new connection: it asks the device for the input voltages
        /// </summary>
        public override void InitBehavior(Action<RequestMessage> sendRequest)
        {
            sendRequest(new ADCReadValueRequestMessage());
        }

        /// <summary>
        /// Ends the channel's work on a connection: no voltage is measured any more
        /// </summary>
        public void DisposeBehavior()
        {
            // Resetting to 0 raises a property change, so a displayed voltage drops to zero when
            // the connection ends.
            Voltage = 0;
        }
    }
}
