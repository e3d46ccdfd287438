using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Acknowledges the written CAN protocol, baud rates and sample points
    /// </summary>
    public class CANWriteSimpleConfigResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.CANSimpleConfigRequest;
    }
}
