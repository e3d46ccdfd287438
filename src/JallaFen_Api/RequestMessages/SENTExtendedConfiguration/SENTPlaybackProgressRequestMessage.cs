using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTExtendedConfiguration
{
    /// <summary>
    /// Reads the progress of the running playback
    /// </summary>
    public class SENTPlaybackProgressRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.SENTPlaybackProgressResponse;
    }
}
