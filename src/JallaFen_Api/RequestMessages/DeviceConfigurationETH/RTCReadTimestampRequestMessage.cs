using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationETH
{
    /// <summary>
    /// Reads the device clock
    /// </summary>
    public class RTCReadTimestampRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.RTCTimestampResponse;
    }
}
