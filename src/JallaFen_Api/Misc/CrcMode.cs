/*
 * CRC modes. Faulty is marked as needing firmware 1.3 or later, and the check fails when the
 * version is unknown.
 */
namespace TorvoTo.JallaFen.Api.Misc
{
    public enum CrcMode : byte
    {
        Legacy,
        Recommended,
        [MinFirmwareVersionRequired(1, 3)]
        Faulty
    }
}
