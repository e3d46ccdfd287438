using System.IO;
using System.Runtime.Serialization;
using TorvoTo.JallaFen.Api;
using TorvoTo.JallaFen.Api.AnalogueChannels;
using TorvoTo.JallaFen.Api.CANChannels;
using TorvoTo.JallaFen.Api.InterfaceConfiguration;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.SENTChannels;
using Xunit;

namespace TorvoTo.JallaFen.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void DeviceConfigurationKeepsEachKindOfChannelConfiguration()
        {
            var configuration = new DeviceConfiguration
            {
                CANConfiguration = new CANConfiguration { RXIdData = new CANIdData { Id = 0x1AB, UseExtendedId = true }, ProtocolType = CANProtocolType.CANFD },
                EthernetConfiguration = new EthernetConfiguration { IPAddress = "10.0.0.7", EthernetPort = 502 }
            };
            configuration.AddChannelConfiguration(ChannelId.Ch2, new SENTChannelConfiguration { Direction = Direction.TX, NibbleCount = 4, SPCConfiguration = new SENTChannelSPCConfiguration { TriggerPulseTicks = 12 } });
            configuration.AddChannelConfiguration(CANChannelId.Ch0, new CANChannelLoggingConfiguration { LoggingEnabled = true });
            configuration.AddChannelConfiguration(AnalogueInputChannelId.AIN1, new AnalogueInputChannelConfiguration { BoundChannelId = ChannelId.Ch3, VoltageInputMultiplier = 2.5f });
            configuration.AddChannelConfiguration(AnalogueOutputChannelId.AOUT3, new AnalogueOutputChannelConfiguration { MaxOut = 4800 });

            var serializer = new DataContractSerializer(typeof(DeviceConfiguration));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, configuration);
            stream.Position = 0;
            var loaded = (DeviceConfiguration)serializer.ReadObject(stream);

            Assert.True(loaded.TryGetChannelConfiguration(ChannelId.Ch2, out SENTChannelConfiguration sent));
            Assert.Equal((Direction.TX, 4, 12), (sent.Direction, (int)sent.NibbleCount, (int)sent.SPCConfiguration.TriggerPulseTicks));
            Assert.True(loaded.TryGetChannelConfiguration(CANChannelId.Ch0, out CANChannelLoggingConfiguration can));
            Assert.True(can.LoggingEnabled);
            Assert.True(loaded.TryGetChannelConfiguration(AnalogueInputChannelId.AIN1, out AnalogueInputChannelConfiguration input));
            Assert.Equal((ChannelId.Ch3, 2.5f), (input.BoundChannelId.Value, input.VoltageInputMultiplier));
            Assert.True(loaded.TryGetChannelConfiguration(AnalogueOutputChannelId.AOUT3, out AnalogueOutputChannelConfiguration output));
            Assert.Equal(4800, output.MaxOut);
            Assert.False(loaded.TryGetChannelConfiguration(ChannelId.Ch0, out SENTChannelConfiguration _));
            Assert.Equal((0x1ABu, true, CANProtocolType.CANFD), (loaded.CANConfiguration.RXIdData.Id, loaded.CANConfiguration.RXIdData.UseExtendedId, loaded.CANConfiguration.ProtocolType));
            Assert.Equal(("10.0.0.7", (ushort)502), (loaded.EthernetConfiguration.IPAddress, loaded.EthernetConfiguration.EthernetPort));
        }
    }
}
