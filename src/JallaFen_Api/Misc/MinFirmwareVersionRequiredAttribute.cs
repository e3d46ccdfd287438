using System;

namespace TorvoTo.JallaFen.Api.Misc
{
    /// <summary>
    /// Marks an enum value that needs at least the given device firmware version
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class MinFirmwareVersionRequiredAttribute : Attribute
    {
        public int Major { get; }

        public int Minor { get; }

        public MinFirmwareVersionRequiredAttribute(int major, int minor)
        {
            Major = major;
            Minor = minor;
        }

        public bool Passed(int? fwMajor, int? fwMinor)
        {
            if (!fwMajor.HasValue || !fwMinor.HasValue)
                return false;

            return fwMajor > Major || (fwMajor == Major && fwMinor >= Minor);
        }
    }
}
