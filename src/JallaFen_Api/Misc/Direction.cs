/*
 * Whether a frame was received or transmitted. Message.Write stores it as a single byte.
 */
namespace TorvoTo.JallaFen.Api.Misc
{
    public enum Direction : byte
    {
        RX,
        TX
    }
}
