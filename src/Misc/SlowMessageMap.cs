/*
 * CSV map for slow messages. Standalone, its four columns follow the common ones at 7–10.
 * Otherwise they sit at 9–12 and columns 7–8 are left empty for fast messages, so both message
 * types share one column layout.
 */
namespace TorvoTo.JallaFen.App.Misc
{
    using TorvoTo.JallaFen.Api.FrameMessages;

    using System.Linq;

    public class SlowMessageMap : ReceivedMessageMap<SlowMessage>
    {
        public static readonly int[] cSlowReservedIndices = new int[] { 9, 10, 11, 12 };

        public SlowMessageMap(bool standalone)
        {
            // For example, standalone puts FrameMessageId at 7 and combined puts it at 9, and each
            // later column shifts by the same two.
            var framesIdIndex = standalone ? 7 : 9;
            this.Map(x => x.FrameMessageId).Name("SlowFrameMessageId").Index(framesIdIndex);
            var modeIndex = standalone ? 8 : 10;
            this.Map(x => x.SlowChannelMode).Name("SlowChannelMode").Index(modeIndex);
            var formatIndex = standalone ? 9 : 11;
            this.Map(x => x.EnhancedFormat).Name("SlowEnhancedFormat").Index(formatIndex);
            var dataIndex = standalone ? 10 : 12;
            this.Map(x => x.Data).Convert(x => x.Value.Data == null ? string.Empty : "0x" + string.Join(string.Empty, x.Value.Data.Select(b => b.ToString("X2")))).Name("SlowData").Index(dataIndex);

            if (!standalone)
            {
                this.MapReservedColumns(FastMessageMap.cFastReservedIndices);
            }
        }
    }
}
