using System.Collections.Generic;
using System.IO;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.SENTChannels;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Run state of the SENT channels: a count, then channel id, running, logging and replaying of each channel
    /// </summary>
    public class SENTReadStatusResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.SENTChannelStatusResponse;

        public Dictionary<ChannelId, SENTChannelStatus> ChannelStatuses { get; } = new Dictionary<ChannelId, SENTChannelStatus>();

        protected override void Read(BinaryReader reader)
        {
            for (int count = reader.ReadByte(); count > 0; count--)
            {
                ChannelStatuses[(ChannelId)reader.ReadByte()] = new SENTChannelStatus
                {
                    Running = reader.ReadBoolean(),
                    Logging = reader.ReadBoolean(),
                    Replaying = reader.ReadBoolean()
                };
            }
        }
    }
}
