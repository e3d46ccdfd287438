using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Reads the alternative CAN identifier of a SENT channel
    /// </summary>
    public class SENTCANReadIdRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.RxAltMessageIdResponse;

        public ChannelId RelatedSENTChannelId { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            writer.Write((byte)RelatedSENTChannelId);
        }
    }
}
