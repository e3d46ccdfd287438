/*
 * Parses the CAN status report, which is two boolean bytes for CAN channel 1: running first, then
 * logging.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Run state of the CAN channel
    /// </summary>
    public class CANReadStatusResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.CANChannelStatusResponse;

        public bool CANChannel1Running { get; private set; }

        public bool CANChannel1Logging { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            // Order matters here, and ReadBoolean maps any nonzero byte to true.
            CANChannel1Running = reader.ReadBoolean();
            CANChannel1Logging = reader.ReadBoolean();
        }
    }
}
