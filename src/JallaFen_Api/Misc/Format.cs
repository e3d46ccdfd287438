namespace TorvoTo.JallaFen.Api.Misc
{
    /// <summary>
    /// Number format in which values are shown and entered
    /// </summary>
    public enum Format
    {
        Dec,
        Hex
    }
}
