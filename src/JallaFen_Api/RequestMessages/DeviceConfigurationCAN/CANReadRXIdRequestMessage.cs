using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Reads the CAN RX identifier
    /// </summary>
    public class CANReadRXIdRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.RxIdResponse;
    }
}
