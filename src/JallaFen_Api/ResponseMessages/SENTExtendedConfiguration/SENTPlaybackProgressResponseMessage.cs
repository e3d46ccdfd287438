/*
 * Decodes a playback progress report of two bytes: the percent done, then a status byte cast to
 * LogPlaybackStatus. Example: a first byte of hex 32 gives 50 percent.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTExtendedConfiguration
{
    /// <summary>
    /// Progress of the running playback in percent and its state
    /// </summary>
    public class SENTPlaybackProgressResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.SENTPlaybackProgressResponse;

        public byte Percentage { get; private set; }

        public LogPlaybackStatus Status { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            Percentage = reader.ReadByte();
            Status = (LogPlaybackStatus)reader.ReadByte();
        }
    }
}
