/*
 * Slow channel formats, None, Short or one of two enhanced ones. SlowMessage writes the format as
 * one byte.
 */
namespace TorvoTo.JallaFen.Api.Misc
{
    public enum SlowChannelMode : byte
    {
        None,
        Short,
        Enhanced12Bit,
        Enhanced8Bit
    }
}
