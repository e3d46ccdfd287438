/*
 * Base CSV map that writes the seven columns shared by all received messages at indices 0–6.
 * Subclasses add their own columns after these and may blank out reserved ones.
 */
namespace TorvoTo.JallaFen.App.Misc
{
    using CsvHelper.Configuration;
    using TorvoTo.JallaFen.Api.FrameMessages;
    using TorvoTo.JallaFen.Api.Utils;

    using System;

    public class ReceivedMessageMap<T> : ClassMap<T> where T : Message
    {
        public const int cMaxUsedCommonIndex = 6;

        public ReceivedMessageMap()
        {
            // A missing timestamp is written as zero, 00:00:00.000000. Days are not written, only
            // hours through microseconds.
            this.Map(x => x.Timestamp).Convert(x => (x.Value.Timestamp ?? TimeSpan.Zero).ToString(@"hh\:mm\:ss\.ffffff")).Index(0);
            this.Map(x => x.FrameType).Index(1);
            this.Map(x => x.IsErrorFrame).Index(2);
            this.Map(x => x.ChannelId).Index(3);
            this.Map(x => x.Direction).Convert(x => x.Value.Direction.GetDisplayName()).Index(4);
            this.Map(x => x.CrcReceived).Index(5);
            this.Map(x => x.CrcCalculated).Index(6);
        }

        /// <summary>
        /// Each index gets a constant empty column, which keeps positions aligned when two maps
        /// share one layout.
        /// </summary>
        protected void MapReservedColumns(int[] reservedColumnIndices)
        {
            foreach (var reservedColumnIndex in reservedColumnIndices)
            {
                this.Map().Constant(string.Empty).Index(reservedColumnIndex);
            }
        }
    }
}
