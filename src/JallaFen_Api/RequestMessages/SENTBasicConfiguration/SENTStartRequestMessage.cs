/*
 * Starts one SENT channel, and its payload is only what the inherited ChannelRequestMessage Write
 * produces.
 */
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTBasicConfiguration
{
    /// <summary>
    /// Starts a SENT channel
    /// </summary>
    public class SENTStartRequestMessage : ChannelRequestMessage
    {
        public override MessageId MessageId => MessageId.SENTChannelStartResponse;
    }
}
