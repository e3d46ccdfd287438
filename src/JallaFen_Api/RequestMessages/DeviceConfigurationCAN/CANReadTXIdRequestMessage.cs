using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Reads the CAN TX identifier
    /// </summary>
    public class CANReadTXIdRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.TxIdResponse;
    }
}
