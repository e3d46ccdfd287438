using System.IO;
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTMessageControl
{
    /// <summary>
    /// Transmits a fast frame on the channel the frame names
    /// </summary>
    public class SENTSendFastRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.SENTSendFastRequest;

        public FastMessage Message { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            Message.Write(writer);
        }
    }
}
