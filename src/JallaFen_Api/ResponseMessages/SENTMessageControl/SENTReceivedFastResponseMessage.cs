/*
 * Decodes a fast frame received on a SENT channel by handing the payload reader to
 * FastMessage.Read. SENTFastTXEchoResponseMessage derives from this class and reuses the same
 * decoding under its own id.
 */
using System.IO;
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTMessageControl
{
    /// <summary>
    /// Fast frame received on a SENT channel
    /// </summary>
    public class SENTReceivedFastResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.SENTReceivedFastResponse;

        public FastMessage Message { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            Message = FastMessage.Read(reader);
        }
    }
}
