using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Reports the SENT configuration saved into the device EEPROM
    /// </summary>
    public class SENTSaveConfigurationResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.SENTSaveConfigResponse;
    }
}
