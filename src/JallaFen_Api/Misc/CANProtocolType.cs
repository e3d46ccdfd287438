/*
 * Classic CAN or CAN FD. Only CANFD adds the data-phase bytes to the simple config write.
 */
namespace TorvoTo.JallaFen.Api.Misc
{
    public enum CANProtocolType : byte
    {
        CAN,
        CANFD
    }
}
