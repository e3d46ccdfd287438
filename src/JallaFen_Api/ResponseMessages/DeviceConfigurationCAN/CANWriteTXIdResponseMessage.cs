using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Acknowledges the written CAN TX identifier
    /// </summary>
    public class CANWriteTXIdResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.TxIdRequest;
    }
}
