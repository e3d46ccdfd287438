using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Acknowledges the written alternative CAN identifier of a SENT channel
    /// </summary>
    public class SENTCANWriteIdResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.RxAltMessageIdRequest;

        public ChannelId RelatedSENTChannelId { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            RelatedSENTChannelId = (ChannelId)reader.ReadByte();
        }
    }
}
