using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    /// <summary>
    /// Loads the SENT configuration stored in the device EEPROM
    /// </summary>
    public class SENTLoadConfigurationRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.SENTToEEPROMResponse;
    }
}
