using System.Collections.Generic;
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTExtendedConfiguration
{
    /// <summary>
    /// Starts the playback of a log file stored on the device on the given SENT channels
    /// </summary>
    public class SENTStartPlaybackRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.SENTStartPlaybackResponse;

        public ushort FileIndex { get; set; }

        public HashSet<ChannelId> ChannelsWithEnabledPlayback { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            writer.Write(FileIndex);
            writer.Write((byte)ChannelsWithEnabledPlayback.Count);
            foreach (var channelId in ChannelsWithEnabledPlayback)
                writer.Write((byte)channelId);
        }
    }
}
