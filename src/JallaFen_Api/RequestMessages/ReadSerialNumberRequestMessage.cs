using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages
{
    /// <summary>
    /// Reads the serial number of the device
    /// </summary>
    public class ReadSerialNumberRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.SerialNumberResponse;
    }
}
