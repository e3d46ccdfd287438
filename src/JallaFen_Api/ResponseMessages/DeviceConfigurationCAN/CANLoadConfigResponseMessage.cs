using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Reports the CAN settings restored from the device EEPROM
    /// </summary>
    public class CANLoadConfigResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.CANChannelLoadConfigResponse;
    }
}
