/*
 * Decodes a SENT channel's SPC settings: after the base part, an enabled flag byte and a trigger
 * pulse tick count. ToSENTChannelSPCConfiguration packs them for SENTChannel.SetSPCConfiguration.
 */
using System.IO;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.SENTChannels;

namespace TorvoTo.JallaFen.Api.ResponseMessages.SENTBasicConfiguration
{
    /// <summary>
    /// SPC configuration of a SENT channel read from the device
    /// </summary>
    public class SENTReadSPCCfgResponseMessage : ChannelResponseMessage
    {
        public override MessageId MessageId => MessageId.SENTChannelSPCConfigResponse;

        public bool Enabled { get; private set; }

        public byte TriggerPulseTicks { get; private set; }

        public SENTChannelSPCConfiguration ToSENTChannelSPCConfiguration()
        {
            return new SENTChannelSPCConfiguration { Enabled = Enabled, TriggerPulseTicks = TriggerPulseTicks };
        }

        protected override void Read(BinaryReader reader)
        {
            // The base part comes first in the payload, so it must be read before the two SPC
            // bytes.
            base.Read(reader);
            Enabled = reader.ReadBoolean();
            TriggerPulseTicks = reader.ReadByte();
        }
    }
}
