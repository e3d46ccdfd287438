/*
 * Names the parts of a date and time value.
 */
namespace TorvoTo.JallaFen.App.Misc
{
    public enum DateTimeComponent
    {
        Year,

        Month,

        Day,

        Hour,

        Minute,

        Second
    }
}
