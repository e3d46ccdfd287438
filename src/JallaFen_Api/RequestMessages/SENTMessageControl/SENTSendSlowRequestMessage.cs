using System.IO;
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTMessageControl
{
    /// <summary>
    /// Transmits a slow message on the channel the message names
    /// </summary>
    public class SENTSendSlowRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.SENTSendSlowRequest;

        public SlowMessage Message { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            Message.Write(writer);
        }
    }
}
