using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.RequestMessages.DeviceConfigurationCAN
{
    /// <summary>
    /// Restores the default CAN settings
    /// </summary>
    public class CANDefaultConfigRequestMessage : RequestMessage
    {
        public override MessageId MessageId => MessageId.CANChannelDefaultConfigResponse;
    }
}
