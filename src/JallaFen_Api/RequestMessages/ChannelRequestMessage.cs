using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    /// <summary>
    /// Request concerning one SENT channel; its payload starts with the channel id
    /// </summary>
    public abstract class ChannelRequestMessage : RequestMessage
    {
        public ChannelId ChannelId { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            writer.Write((byte)ChannelId);
        }
    }
}
