using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationETH
{
    /// <summary>
    /// Acknowledges the written device clock
    /// </summary>
    public class RTCWriteTimestampResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.RTCTimestampRequest;
    }
}
