using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTExtendedConfiguration
{
    /// <summary>
    /// Number of log files stored on the device
    /// </summary>
    public class SENTReadFileCountResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.SENTFileCountResponse;

        public ushort FileCount { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            FileCount = reader.ReadUInt16();
        }
    }
}
