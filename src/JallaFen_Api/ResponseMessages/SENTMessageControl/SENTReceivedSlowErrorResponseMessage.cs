/*
 * Decodes a report of a faulty slow message by handing the payload reader to SlowMessage.Read. The
 * SENTReceivedSlowErrorResponse id alone marks the message as faulty.
 */
using System.IO;
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTMessageControl
{
    /// <summary>
    /// Faulty slow message received on a SENT channel
    /// </summary>
    public class SENTReceivedSlowErrorResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.SENTReceivedSlowErrorResponse;

        public SlowMessage Message { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            Message = SlowMessage.Read(reader);
        }
    }
}
