/*
 * Sets the device clock, and the payload holds only Timestamp.
 */
using System;
using System.IO;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationETH
{
    /// <summary>
    /// Sets the device clock
    /// </summary>
    public class RTCWriteTimestampRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.RTCTimestampRequest;

        public DateTime Timestamp { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            // The byte layout comes entirely from the WriteTimestamp extension, and no other field
            // is written before or after it.
            writer.WriteTimestamp(Timestamp);
        }
    }
}
