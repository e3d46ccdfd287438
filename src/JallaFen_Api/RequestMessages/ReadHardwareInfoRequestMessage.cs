using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    /// <summary>
    /// Reads the hardware version of the device
    /// </summary>
    public class ReadHardwareInfoRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.HWInfoResponse;
    }
}
