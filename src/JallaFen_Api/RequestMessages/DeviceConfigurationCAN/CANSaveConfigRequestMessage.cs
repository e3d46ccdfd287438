using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Saves the CAN settings into the device EEPROM
    /// </summary>
    public class CANSaveConfigRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.CANChannelSaveConfigResponse;
    }
}
