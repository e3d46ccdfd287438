using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Reports the SENT configuration loaded from the device EEPROM
    /// </summary>
    public class SENTLoadConfigurationResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.SENTToEEPROMResponse;
    }
}
