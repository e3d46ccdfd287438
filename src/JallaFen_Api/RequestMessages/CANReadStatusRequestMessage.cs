using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    /// <summary>
    /// Reads the run state of the CAN channel
    /// </summary>
    public class CANReadStatusRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.CANChannelStatusResponse;
    }
}
