using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Reports the default CAN settings restored
    /// </summary>
    public class CANDefaultConfigResponseMessage : ResponseMessage
    {
        public override MessageId MessageId => MessageId.CANChannelDefaultConfigResponse;
    }
}
