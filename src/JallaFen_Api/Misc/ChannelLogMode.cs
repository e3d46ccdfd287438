namespace TorvoTo.JallaFen.Api.Misc
{
    /// <summary>
    /// Frames of a SENT channel that the device logs
    /// </summary>
    public enum ChannelLogMode : byte
    {
        All,
        FastOnly,
        SlowOnly
    }
}
