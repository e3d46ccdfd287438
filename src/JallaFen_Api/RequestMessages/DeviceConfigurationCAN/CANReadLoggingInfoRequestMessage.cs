/*
 * A request whose payload is a single byte, the CAN channel id. Like the read requests in this
 * folder, its MessageId is the matching response id, here the logging config one.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Reads the logging configuration of a CAN channel
    /// </summary>
    public class CANReadLoggingInfoRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.CANChannelLoggingConfigResponse;

        public CANChannelId CANChannelId { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            writer.Write((byte)CANChannelId);
        }
    }
}
