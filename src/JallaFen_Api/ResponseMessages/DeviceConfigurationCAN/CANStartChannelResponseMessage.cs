/*
 * Parses the report of a started CAN channel. Its payload is a single byte, cast to CANChannelId
 * without any range check.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Reports a started CAN channel
    /// </summary>
    public class CANStartChannelResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.CANChannelStartResponse;

        public CANChannelId CANChannelId { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            CANChannelId = (CANChannelId)reader.ReadByte();
        }
    }
}
