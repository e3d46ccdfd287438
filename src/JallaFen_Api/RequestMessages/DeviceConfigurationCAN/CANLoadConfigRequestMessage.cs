using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Restores the CAN settings from the device EEPROM
    /// </summary>
    public class CANLoadConfigRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.CANChannelLoadConfigResponse;
    }
}
