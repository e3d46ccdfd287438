using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Reports the CAN settings saved into the device EEPROM
    /// </summary>
    public class CANSaveConfigResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.CANChannelSaveConfigResponse;
    }
}
