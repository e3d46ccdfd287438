/*
 * Exercises two app models without a view: SensorDefinition, which turns fast or slow SENT frames
 * into sensor values, and RealTimeFileLoggingController, which writes filtered frames to a CSV
 * file. The logger test switches logging on and waits for the logging state. It then feeds three
 * frames, of which the channel and frame-type filters let only one through, switches logging off
 * and reads the file.
 */
using System;
using System.IO;
using System.Threading;
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.App.Models;
using TorvoTo.JallaFen.App.Models.RealTimeFileLogging;
using Xunit;

namespace TorvoTo.JallaFen.Tests
{
    /// <summary>
    /// The app's models under the views that show them
    /// </summary>
    public class ModelTests
    {
        private static readonly FastMessage Fast = new FastMessage(false, Direction.RX, ChannelId.Ch1) { DataNibbles = new byte[] { 1, 2, 3, 4, 5, 6 } };

        [Fact]
        public void SensorDefinitionDecodesItsValueFromMatchingFrames()
        {
            var sensor = new SensorDefinition { StartBit = 0, Length = 8, Multiplier = 0.5, Offset = 1 };
            Assert.Equal(17.5, sensor.ConvertToSensorMessage(Fast).SensorValue);
            Assert.Equal(ChannelId.Ch1, sensor.LastReceivedSensorMessage.ChannelId);

            sensor.Encoding = Encoding.Reversed;
            // The same frame gives another value once Encoding is Reversed, so the encoding
            // changes how the nibbles are read.
            Assert.Equal(44, sensor.ConvertToSensorMessage(Fast).SensorValue);

            sensor.ChannelId = ChannelId.Ch2;
            // A frame from another channel, or an error frame, gives no sensor message.
            Assert.Null(sensor.ConvertToSensorMessage(Fast));
            Assert.Null(new SensorDefinition().ConvertToSensorMessage(new FastMessage(true, Direction.RX, ChannelId.Ch1)));

            var slowSensor = new SensorDefinition { SlowChannel = true, SlowId = 5, Length = 16 };
            var slow = new SlowMessage(false, Direction.RX, ChannelId.Ch0) { FrameMessageId = 5, Data = new byte[] { 0x12, 0x34 } };
            // Bytes 0x12 then 0x34 read as 0x3412, so the first data byte is taken as the low
            // byte.
            Assert.Equal(0x3412, slowSensor.ConvertToSensorMessage(slow).SensorValue);
            // A slow-channel sensor ignores fast frames and, below, slow frames whose id differs
            // from SlowId.
            Assert.Null(slowSensor.ConvertToSensorMessage(Fast));
            slow.FrameMessageId = 6;
            Assert.Null(slowSensor.ConvertToSensorMessage(slow));
            Assert.Null(new SensorDefinition().ConvertToSensorMessage(slow));
        }

        [Fact]
        public void RealTimeLogFileHoldsTheFramesOfTheSelectedTypesAndChannels()
        {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            var controller = new RealTimeFileLoggingController();
            controller.Settings.OutputFilePath = path;
            controller.Settings.FrameTypesForLogging[SENTFrameType.Slow] = false;
            controller.Settings.ChannelsForLogging[ChannelId.Ch2] = false;
            controller.LoggingEnabled = true;
            SpinWait.SpinUntil(() => controller.LoggingStateLogging, 5000);

            controller.LogMessage(Fast);
            controller.LogMessage(new FastMessage(false, Direction.RX, ChannelId.Ch2));
            controller.LogMessage(new SlowMessage(false, Direction.RX, ChannelId.Ch1));
            // Waits 300 ms unconditionally so the logger can write the frame before logging stops.
            SpinWait.SpinUntil(() => false, 300);
            controller.LoggingEnabled = false;
            string[] lines = null;
            // Reading is retried while the file still raises IOException, as it may still be held
            // open.
            SpinWait.SpinUntil(() => { try { lines = File.ReadAllLines(path); return true; } catch (IOException) { return false; } }, 5000);

            // Two lines are expected: a header line plus one line for the Ch1 fast frame, ending
            // with its nibbles in hex followed by empty trailing columns.
            Assert.Equal(2, lines.Length);
            Assert.Contains("FastDataNibbles", lines[0]);
            Assert.EndsWith("0x010203040506,,,,", lines[1]);
            File.Delete(path);
        }
    }
}
