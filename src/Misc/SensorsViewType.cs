/*
 * View modes for sensors, with Chronological declared as the default.
 */
namespace TorvoTo.JallaFen.App.Misc
{
    using System.ComponentModel;

    [DefaultValue(SensorsViewType.Chronological)]
    public enum SensorsViewType
    {
        Chronological,

        Fixed
    }
}
