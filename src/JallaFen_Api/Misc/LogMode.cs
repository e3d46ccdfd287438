namespace TorvoTo.JallaFen.Api.Misc
{
    /// <summary>
    /// What the device does when its log storage is full
    /// </summary>
    public enum LogMode : byte
    {
        Linear,
        Circular
    }
}
