/*
 * CSV map for sensor messages: time, slow flag, channel, sensor name, value and unit in columns
 * 0–5.
 */
namespace TorvoTo.JallaFen.App.Misc
{
    using CsvHelper.Configuration;
    using TorvoTo.JallaFen.App.Models;

    public class SensorMessageMap : ClassMap<SensorMessage>
    {
        public SensorMessageMap()
        {
            // Time is written to microsecond precision, for example 01:02:03.000004.
            this.Map(x => x.Time).Convert(x => x.Value.Time.ToString(@"hh\:mm\:ss\.ffffff")).Index(0);
            this.Map(x => x.Slow).Index(1);
            this.Map(x => x.ChannelId).Index(2);
            this.Map(x => x.SensorName).Index(3);
            this.Map(x => x.SensorValue).Index(4);
            this.Map(x => x.Unit).Index(5);
        }
    }
}
