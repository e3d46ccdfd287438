using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Reads the CAN protocol, baud rates and sample points
    /// </summary>
    public class CANReadSimpleConfigRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.CANSimpleConfigResponse;
    }
}
