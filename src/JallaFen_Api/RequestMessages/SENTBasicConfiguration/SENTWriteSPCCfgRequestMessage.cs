using System.IO;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Writes the SPC configuration of a SENT channel; laid out like the answer to its read
    /// </summary>
    public class SENTWriteSPCCfgRequestMessage : ChannelRequestMessage
    {
        public override MessageId MessageId => MessageId.SENTChannelSPCConfigRequest;

        public bool Enabled { get; set; }

        public byte TriggerPulseTicks { get; set; }

        protected override void Write(BinaryWriter writer)
        {
            base.Write(writer);
            writer.Write(Enabled);
            writer.Write(TriggerPulseTicks);
        }
    }
}
