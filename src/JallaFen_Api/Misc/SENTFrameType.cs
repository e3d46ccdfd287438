/*
 * Fast or slow SENT frame. SlowMessage always passes Slow to its base constructor.
 */
namespace TorvoTo.JallaFen.Api.Misc
{
    public enum SENTFrameType : byte
    {
        Fast,
        Slow
    }
}
