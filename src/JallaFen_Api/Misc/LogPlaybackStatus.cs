/*
 * The outcome of a log playback, either Ok or Failed, with a byte as the underlying type.
 */
namespace TorvoTo.JallaFen.Api.Misc
{
    public enum LogPlaybackStatus : byte
    {
        Ok,
        Failed
    }
}
