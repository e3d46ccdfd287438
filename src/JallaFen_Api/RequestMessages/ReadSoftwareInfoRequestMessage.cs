using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    /// <summary>
    /// Reads the firmware version of the device
    /// </summary>
    public class ReadSoftwareInfoRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.FWVersionResponse;
    }
}
