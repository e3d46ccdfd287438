using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    /// <summary>
    /// Reads the run state of all SENT channels
    /// </summary>
    public class SENTReadStatusRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.SENTChannelStatusResponse;
    }
}
