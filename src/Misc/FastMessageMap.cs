/*
 * CSV column map for fast messages that adds status and data nibbles after the common columns.
 */
namespace TorvoTo.JallaFen.App.Misc
{
    using TorvoTo.JallaFen.Api.FrameMessages;

    using System.Linq;

    public class FastMessageMap : ReceivedMessageMap<FastMessage>
    {
        public static readonly int[] cFastReservedIndices = new int[] { 7, 8 };

        public FastMessageMap(bool standalone)
        {
            this.Map(x => x.Status).Name("FastStatus").Index(7);
            // Each nibble becomes an uppercase hex pair after 0x, so {0x1, 0xA} gives 0x010A, and
            // null gives an empty string.
            this.Map(x => x.DataNibbles).Convert(x => x.Value.DataNibbles == null ? string.Empty : "0x" + string.Join(string.Empty, x.Value.DataNibbles.Select(b => b.ToString("X2")))).Name("FastDataNibbles").Index(8);

            // In the combined layout, columns 9–12 are left empty for slow messages.
            if (!standalone)
            {
                this.MapReservedColumns(SlowMessageMap.cSlowReservedIndices);
            }
        }
    }
}
