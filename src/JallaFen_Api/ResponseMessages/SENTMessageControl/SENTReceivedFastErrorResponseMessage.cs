/*
 * Decodes a report of a faulty fast frame. The frame layout is left to FastMessage.Read, which the
 * plain received-frame reply also uses, so only the SENTReceivedFastErrorResponse id tells the two
 * apart.
 */
using System.IO;
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTMessageControl
{
    /// <summary>
    /// Faulty fast frame received on a SENT channel
    /// </summary>
    public class SENTReceivedFastErrorResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.SENTReceivedFastErrorResponse;

        public FastMessage Message { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            Message = FastMessage.Read(reader);
        }
    }
}
