namespace TorvoTo.JallaFen.Api.Misc
{
    /// <summary>
    /// Identifier of a frame exchanged with the device. A read request and its answer carry the id of the
    /// read answer (...Response), a write request and its acknowledgement the id of the write (...Request).
    /// </summary>
    public enum MessageId : ushort
    {
        // Product information
        SerialNumberResponse = 0x0001,
        /// <summary>
        /// Members count up from the last explicit value: HWInfoResponse is 0x0002. Inserting a
        /// member shifts every later id in its group.
        /// </summary>
        HWInfoResponse,
        FWVersionResponse,

        // Ethernet interface and device clock
        EthernetConfigurationResetResponse = 0x0100,
        /// <summary>
        /// Each group starts at a multiple of 0x0100; here RTCTimestampRequest is 0x0107.
        /// </summary>
        EthernetStaticIPConfigurationResponse,
        EthernetStaticIPConfigurationRequest,
        EthernetDefaultGatewayIPConfigurationResponse,
        EthernetDefaultGatewayIPConfigurationRequest,
        EthernetMACAddressResponse,
        RTCTimestampResponse,
        RTCTimestampRequest,

        // CAN interface and CAN channel
        CANInterfaceLockUnlockResponse = 0x0200,
        RxIdResponse,
        RxIdRequest,
        TxIdResponse,
        TxIdRequest,
        CANSimpleConfigResponse,
        CANSimpleConfigRequest,
        CANChannelLoggingConfigResponse,
        CANChannelLoggingConfigRequest,
        CANChannelStatusResponse,
        CANChannelSaveConfigResponse,
        CANChannelLoadConfigResponse,
        CANChannelDefaultConfigResponse,
        CANChannelStartResponse,
        CANChannelStopResponse,
        RxAltMessageIdResponse,
        /// <summary>
        /// Last CAN id is 0x0210; a group must stay below the next group's start.
        /// </summary>
        RxAltMessageIdRequest,

        // SENT channel configuration
        SENTChannelConfigurationResponse = 0x0300,
        SENTChannelConfigurationRequest,
        SENTChannelSPCConfigResponse,
        SENTChannelSPCConfigRequest,
        SENTChannelStartResponse,
        SENTChannelStopResponse,
        SENTToEEPROMResponse,
        SENTSaveConfigResponse,
        SENTDefaultConfigurationResponse,
        SENTChannelStatusResponse,
        SENTChannelLoggingConfigResponse,
        SENTChannelLoggingConfigRequest,
        SENTToggleRollingCounterResponse,

        // Analogue inputs and outputs
        AnalogueOutputChannelConfigResponse = 0x0400,
        AnalogueOutputChannelConfigRequest,
        AnalogueOutputChannelLimitsResponse,
        AnalogueOutputChannelLimitsRequest,
        AnalogueOutputChannelValueRequest,
        AnalogueInputChannelConfigResponse,
        AnalogueInputChannelConfigRequest,
        AnalogueInputChannelValueResponse,

        // Logs stored on the device
        SENTFileCountResponse = 0x0500,
        SENTStartPlaybackResponse,
        SENTStopPlaybackResponse,
        SENTPlaybackProgressResponse,

        // Transmission
        SENTSendFastRequest = 0x0600,
        SENTSendSlowRequest,
        SENTSendSlowMultiplexingRequest,
        SENTSPCReceiveModeRequest,

        // Frames the device sends on its own
        SENTReceivedFastResponse = 0x0700,
        SENTReceivedSlowResponse,
        SENTReceivedFastErrorResponse,
        SENTReceivedSlowErrorResponse,
        SENTFastTXEchoResponse,
        SENTSlowTXEchoResponse,
        /// <summary>
        /// GeneralErrorResponse is 0x0706.
        /// </summary>
        GeneralErrorResponse
    }
}
