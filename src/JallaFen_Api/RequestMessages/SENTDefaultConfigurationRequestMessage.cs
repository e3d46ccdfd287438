using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    /// <summary>
    /// Restores the default SENT configuration
    /// </summary>
    public class SENTDefaultConfigurationRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.SENTDefaultConfigurationResponse;
    }
}
