using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTMessageControl
{
    /// <summary>
    /// Echo of a slow message the device transmitted
    /// </summary>
    public class SENTSlowTXEchoResponseMessage : SENTReceivedSlowResponseMessage
    {
        public override MessageId MessageId => MessageId.SENTSlowTXEchoResponse;
    }
}
