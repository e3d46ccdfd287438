using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTMessageControl
{
    /// <summary>
    /// Echo of a fast frame the device transmitted
    /// </summary>
    public class SENTFastTXEchoResponseMessage : SENTReceivedFastResponseMessage
    {
        public override MessageId MessageId => MessageId.SENTFastTXEchoResponse;
    }
}
