using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTExtendedConfiguration
{
    /// <summary>
    /// Reports the playback of a device log started
    /// </summary>
    public class SENTStartPlaybackResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.SENTStartPlaybackResponse;
    }
}
