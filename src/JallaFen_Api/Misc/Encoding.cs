namespace TorvoTo.JallaFen.Api.Misc
{
    /// <summary>
    /// Order in which the data of a frame is decoded
    /// </summary>
    public enum Encoding
    {
        Normal,
        Reversed
    }
}
