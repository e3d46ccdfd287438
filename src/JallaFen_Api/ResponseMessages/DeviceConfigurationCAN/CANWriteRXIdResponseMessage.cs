using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Acknowledges the written CAN RX identifier
    /// </summary>
    public class CANWriteRXIdResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.RxIdRequest;
    }
}
