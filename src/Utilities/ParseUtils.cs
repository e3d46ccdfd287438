using System.Linq;

namespace TorvoTo.JallaFen.App.Utilities
{
    public static class ParseUtils
    {
        /// <summary>
        /// Upper 16 bits in hex, lower 16 bits in decimal, e.g. "0008-01234"
        /// </summary>
        public static string ParseSerialNumber(uint serialNumber)
        {
            return $"{serialNumber >> 16:X4}-{serialNumber & 0xFFFF:D5}";
        }

        /// <summary>
        /// Bytes in hex separated by colons, e.g. "AA:BB:CC:DD:EE:FF"
        /// </summary>
        public static string ParseMACAddress(byte[] macAddress)
        {
            return string.Join(":", macAddress.Select(b => b.ToString("X2")));
        }
    }
}
