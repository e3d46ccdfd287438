using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.SENTExtendedConfiguration
{
    /// <summary>
    /// Reads the number of log files stored on the device
    /// </summary>
    public class SENTReadFileCountRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.SENTFileCountResponse;
    }
}
