/*
 * Parses the report of a stopped CAN channel. Its payload is a single byte, cast to CANChannelId
 * without any range check.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Reports a stopped CAN channel
    /// </summary>
    public class CANStopChannelResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.CANChannelStopResponse;

        public CANChannelId CANChannelId { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            CANChannelId = (CANChannelId)reader.ReadByte();
        }
    }
}
