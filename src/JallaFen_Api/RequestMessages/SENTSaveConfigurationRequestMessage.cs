using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    /// <summary>
    /// Saves the SENT configuration into the device EEPROM
    /// </summary>
    public class SENTSaveConfigurationRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.SENTSaveConfigResponse;
    }
}
