/*
 * Decodes the device clock reply into a DateTime through the ReadTimestamp helper. Decode picks
 * this class by the RTCTimestampResponse id and supplies a reader over the payload.
 */
using System;
using System.IO;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationETH
{
    /// <summary>
    /// Time of the device clock
    /// </summary>
    public class RTCReadTimestampResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.RTCTimestampResponse;

        public DateTime Timestamp { get; private set; }

        protected override void Read(BinaryReader reader)
        {
            Timestamp = reader.ReadTimestamp();
        }
    }
}
