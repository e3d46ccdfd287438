using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// Answer concerning one SENT channel; its payload starts with the channel id
    /// </summary>
    public abstract class ChannelResponseMessage : ResponseMessage
    {
        public ChannelId ChannelId { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            ChannelId = (ChannelId)reader.ReadByte();
        }
    }
}
