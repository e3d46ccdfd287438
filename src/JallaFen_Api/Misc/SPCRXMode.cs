namespace TorvoTo.JallaFen.Api.Misc
{
    /// <summary>
    /// Short PWM code mode in which a channel receives
    /// </summary>
    public enum SPCRXMode : byte
    {
        Disabled,
        Synchronous,
        RangeSelection,
        Bidirectional
    }
}
