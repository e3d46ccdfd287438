using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Reports the default SENT configuration restored
    /// </summary>
    public class SENTDefaultConfigurationResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.SENTDefaultConfigurationResponse;
    }
}
