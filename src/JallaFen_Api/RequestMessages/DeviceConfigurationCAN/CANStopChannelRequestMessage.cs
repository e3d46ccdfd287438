/*
 * A request whose payload is a single byte, the CAN channel id. Because Ch0 is the only defined
 * channel, that byte is 0. Its MessageId is the stop response id.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Stops a CAN channel
    /// </summary>
    public class CANStopChannelRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.CANChannelStopResponse;

        public CANChannelId CANChannelId { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            writer.Write((byte)CANChannelId);
        }
    }
}
