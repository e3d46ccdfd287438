/*
 * The observable model of the device's CAN settings. SetConfiguration copies a CANConfiguration
 * into the existing CANIdData objects, and GetConfiguration returns independent copies for
 * serialisation. ReadFrom and WriteTo send request messages to a port. WriteTo sends the RX id,
 * then the TX id, then the simple config, then one alternative id per SENT channel, and, when
 * enabled, the EEPROM save last.
 */
using System.Collections.Generic;
using System.Linq;
using TorvoTo.JallaFen.Api.Connection.Ports;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN;
using TorvoTo.JallaFen.Api.ThirdParty;

namespace TorvoTo.JallaFen.Api.InterfaceConfiguration
{
    /// <summary>
    /// CAN interface of the device: its RX and TX identifiers, the alternative identifier of each SENT channel,
    /// protocol, baud rates and sample points
    /// </summary>
    public class CANInterface : ModelBase
    {
        private CANProtocolType protocolType;
        private CANDeviceArbitrationBaudRate arbitrationBaudRate;
        private CANSamplePoint arbitrationSamplePoint;
        private CANDeviceDataBaudRate dataBaudRate;
        private CANSamplePoint dataSamplePoint;
        private bool writeConfigToEEPROMImmediately;

        public CANInterface(IEnumerable<ChannelId> sentChannels)
        {
            // The channel keys are fixed here, at construction. A duplicate channel id in
            // sentChannels makes ToDictionary throw, and each channel gets its own empty
            // CANIdData.
            AlternativeCANIds = sentChannels.ToDictionary(channelId => channelId, channelId => new CANIdData());
        }

        /// <summary>
        /// Get-only and created once, so bindings remain valid. Updates arrive through CopyFrom,
        /// not by replacement.
        /// </summary>
        public CANIdData RXIdData { get; } = new CANIdData();

        public CANIdData TXIdData { get; } = new CANIdData();

        /// <summary>
        /// The dictionary's values are updated in place by SetConfiguration. ReadFrom and WriteTo
        /// send one request per key.
        /// </summary>
        public Dictionary<ChannelId, CANIdData> AlternativeCANIds { get; }

        public CANProtocolType ProtocolType
        {
            get => protocolType;
            set => OnPropertyChanged(ref protocolType, value);
        }

        public CANDeviceArbitrationBaudRate ArbitrationBaudRate
        {
            get => arbitrationBaudRate;
            set => OnPropertyChanged(ref arbitrationBaudRate, value);
        }

        public CANSamplePoint ArbitrationSamplePoint
        {
            get => arbitrationSamplePoint;
            set => OnPropertyChanged(ref arbitrationSamplePoint, value);
        }

        public CANDeviceDataBaudRate DataBaudRate
        {
            get => dataBaudRate;
            set => OnPropertyChanged(ref dataBaudRate, value);
        }

        public CANSamplePoint DataSamplePoint
        {
            get => dataSamplePoint;
            set => OnPropertyChanged(ref dataSamplePoint, value);
        }

        /// <summary>
        /// When true, a write is followed by saving the CAN settings into the device EEPROM
        /// </summary>
        public bool WriteConfigToEEPROMImmediately
        {
            get => writeConfigToEEPROMImmediately;
            set => OnPropertyChanged(ref writeConfigToEEPROMImmediately, value);
        }

        public void SetConfiguration(CANConfiguration config)
        {
            RXIdData.CopyFrom(config.RXIdData);
            TXIdData.CopyFrom(config.TXIdData);
            // The indexer throws KeyNotFoundException for a channel the constructor did not list.
            // Channels the config omits keep their current values.
            foreach (var (channelId, idData) in config.AlternativeCANIds)
                AlternativeCANIds[channelId].CopyFrom(idData);
            // Each setter raises PropertyChanged only if the incoming value differs from the
            // current one.
            ProtocolType = config.ProtocolType;
            ArbitrationBaudRate = config.ArbitrationBaudRate;
            ArbitrationSamplePoint = config.ArbitrationSamplePoint;
            DataBaudRate = config.DataBaudRate;
            DataSamplePoint = config.DataSamplePoint;
        }

        public CANConfiguration GetConfiguration()
        {
            // Every CANIdData is copied, so later edits to this model do not alter the returned
            // configuration, and edits to the configuration do not alter this model.
            var alternativeCANIds = new SerializableDictionary<ChannelId, CANIdData>();
            foreach (var (channelId, idData) in AlternativeCANIds)
                alternativeCANIds[channelId] = Copy(idData);

            return new CANConfiguration
            {
                RXIdData = Copy(RXIdData),
                TXIdData = Copy(TXIdData),
                AlternativeCANIds = alternativeCANIds,
                ProtocolType = ProtocolType,
                ArbitrationBaudRate = ArbitrationBaudRate,
                ArbitrationSamplePoint = ArbitrationSamplePoint,
                DataBaudRate = DataBaudRate,
                DataSamplePoint = DataSamplePoint
            };
        }

        #region Device requests

        /// <summary>
        /// Sends read requests for the RX id, the TX id and the simple config, then one request per
        /// SENT channel key. This method itself assigns none of the model's properties.
        /// </summary>
        public void ReadFrom(IPort port)
        {
            new CANReadRXIdRequestMessage().SendTo(port);
            new CANReadTXIdRequestMessage().SendTo(port);
            new CANReadSimpleConfigRequestMessage().SendTo(port);
            foreach (var channelId in AlternativeCANIds.Keys)
                new SENTCANReadIdRequestMessage { RelatedSENTChannelId = channelId }.SendTo(port);
        }

        public void WriteTo(IPort port)
        {
            // The RX request carries no bit-rate-switch flag, so RXIdData.BitRateSwitch is not
            // sent.
            new CANWriteRXIdRequestMessage { CANRXId = RXIdData.Id, IsExtendedId = RXIdData.UseExtendedId, IsCANFD = RXIdData.UseCANFD }.SendTo(port);
            new CANWriteTXIdRequestMessage { CANTXId = TXIdData.Id, IsExtendedId = TXIdData.UseExtendedId, IsCANFD = TXIdData.UseCANFD, BRS = TXIdData.BitRateSwitch }.SendTo(port);
            // This message writes DataBaudRate and DataSamplePoint only when ProtocolType is
            // CANFD. With plain CAN, only three bytes go out.
            new CANWriteSimpleConfigRequestMessage
            {
                ProtocolType = ProtocolType,
                ArbitrationBaudRate = ArbitrationBaudRate,
                ArbitrationSamplePoint = ArbitrationSamplePoint,
                DataBaudRate = DataBaudRate,
                DataSamplePoint = DataSamplePoint
            }.SendTo(port);
            // One write per dictionary entry, each tagged with its SENT channel id so the request
            // names the channel it belongs to.
            foreach (var (channelId, idData) in AlternativeCANIds)
            {
                new SENTCANWriteIdRequestMessage
                {
                    RelatedSENTChannelId = channelId,
                    CANId = idData.Id,
                    IsExtendedId = idData.UseExtendedId,
                    IsCANFD = idData.UseCANFD,
                    BRS = idData.BitRateSwitch
                }.SendTo(port);
            }

            // The save request is queued only after every write request has been sent.
            if (WriteConfigToEEPROMImmediately)
                new CANSaveConfigRequestMessage().SendTo(port);
        }

        #endregion

        /// <summary>
        /// Returns a fresh instance that no observer is subscribed to, used to detach snapshots
        /// from the live model.
        /// </summary>
        private static CANIdData Copy(CANIdData idData)
        {
            var copy = new CANIdData();
            copy.CopyFrom(idData);
            return copy;
        }
    }
}
