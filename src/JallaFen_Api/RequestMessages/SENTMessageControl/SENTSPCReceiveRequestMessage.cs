using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTMessageControl
{
    /// <summary>
    /// Sets the SPC mode in which a SENT channel receives
    /// </summary>
    public class SENTSPCReceiveRequestMessage : ChannelRequestMessage
    {
        public override MessageId MessageId => MessageId.SENTSPCReceiveModeRequest;

        public SPCRXMode SPCRXMode { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            base.Write(writer);
            writer.Write((byte)SPCRXMode);
        }
    }
}
