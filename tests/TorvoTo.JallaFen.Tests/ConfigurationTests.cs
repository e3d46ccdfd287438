/*
 * Round-trips a whole device configuration through an XML file. Models for a SENT channel, the CAN
 * and Ethernet interfaces, a CAN channel's logging and two analogue channels each produce a
 * configuration object. These are gathered in one DeviceConfiguration and saved with the
 * data-contract serializer. The loaded copy is then pushed back into fresh models and compared
 * field by field. Channel configurations are stored under ids of four different id types and
 * looked up by both id and configuration type, and loading from a missing file yields null.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using TorvoTo.JallaFen.Api;
using TorvoTo.JallaFen.Api.AnalogueChannels;
using TorvoTo.JallaFen.Api.CANChannels;
using TorvoTo.JallaFen.Api.InterfaceConfiguration;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.App.Configuration;
using TorvoTo.JallaFen.App.Models;
using Xunit;

namespace TorvoTo.JallaFen.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public async Task DeviceConfigurationFileKeepsEveryPart()
        {
            var sent = new SENTChannelModel(ChannelId.Ch2) { Direction = Direction.TX, NibbleCount = 4, SPCTriggerPulseTicks = 12, LogMode = LogMode.Circular };
            // The nested initializers set Id on the existing RXIdData and on the existing Ch2
            // entry of AlternativeCANIds instead of adding new ones, so that entry must already
            // exist when the object is built.
            var can = new CANInterface(new[] { ChannelId.Ch2 }) { ProtocolType = CANProtocolType.CANFD, RXIdData = { Id = 0x1AB, UseExtendedId = true }, AlternativeCANIds = { [ChannelId.Ch2] = { Id = 0x42 } } };
            var configuration = new DeviceConfiguration
            {
                CANConfiguration = can.GetConfiguration(),
                EthernetConfiguration = new EthernetInterface { IPAddress = "10.0.0.7", EthernetPort = 502 }.GetConfiguration()
            };
            configuration.AddChannelConfiguration(ChannelId.Ch2, sent.GetConfiguration());
            configuration.AddChannelConfiguration(CANChannelId.Ch0, new CANChannel(CANChannelId.Ch0) { LoggingEnabled = true }.GetLoggingConfiguration());
            configuration.AddChannelConfiguration(AnalogueInputChannelId.AIN1, new AnalogueInputChannel(AnalogueInputChannelId.AIN1) { BoundChannelId = ChannelId.Ch3, VoltageInputMultiplier = 2.5f }.GetConfiguration());
            configuration.AddChannelConfiguration(AnalogueOutputChannelId.AOUT3, new AnalogueOutputChannel(AnalogueOutputChannelId.AOUT3) { MaxOut = 4800 }.GetConfiguration());
            // A fresh GUID name keeps runs from sharing or overwriting one file.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");

            Assert.True(await ConfigurationManager.SaveConfigDataContractAsync(configuration, path));
            var loaded = await ConfigurationManager.LoadConfigDataContractAsync<DeviceConfiguration>(path);
            // The file is removed before any read-back assert, so a failing assert leaves nothing
            // behind, and the last assert relies on it being gone.
            File.Delete(path);

            var loadedSent = new SENTChannelModel(ChannelId.Ch2);
            Assert.True(loaded.TryGetChannelConfiguration(ChannelId.Ch2, out Api.SENTChannels.SENTChannelConfiguration sentConfiguration));
            loadedSent.SetConfiguration(sentConfiguration);
            // The casts here and the u suffixes below give both sides the same tuple type, so the
            // comparison is by value; IsSet is expected true once SetConfiguration has run.
            Assert.Equal((Direction.TX, 4, 12, LogMode.Circular, true), (loadedSent.Direction, (int)loadedSent.NibbleCount, (int)loadedSent.SPCTriggerPulseTicks, loadedSent.LogMode, loadedSent.IsSet));
            // Ch0 was never added, so its lookup returns false.
            Assert.False(loaded.TryGetChannelConfiguration(ChannelId.Ch0, out Api.SENTChannels.SENTChannelConfiguration _));
            Assert.True(loaded.TryGetChannelConfiguration(CANChannelId.Ch0, out CANChannelLoggingConfiguration canLogging));
            Assert.True(canLogging.LoggingEnabled);
            var input = new AnalogueInputChannel(AnalogueInputChannelId.AIN1);
            Assert.True(loaded.TryGetChannelConfiguration(AnalogueInputChannelId.AIN1, out AnalogueInputChannelConfiguration inputConfiguration));
            input.SetConfiguration(inputConfiguration);
            // A model filled from a loaded configuration counts as unchanged.
            Assert.Equal((ChannelId.Ch3, 2.5f, false), (input.BoundChannelId.Value, input.VoltageInputMultiplier, input.IsChanged));
            Assert.True(loaded.TryGetChannelConfiguration(AnalogueOutputChannelId.AOUT3, out AnalogueOutputChannelConfiguration outputConfiguration));
            Assert.Equal(4800, outputConfiguration.MaxOut);
            var loadedCan = new CANInterface(new[] { ChannelId.Ch2 });
            loadedCan.SetConfiguration(loaded.CANConfiguration);
            Assert.Equal((CANProtocolType.CANFD, 0x1ABu, true, 0x42u), (loadedCan.ProtocolType, loadedCan.RXIdData.Id, loadedCan.RXIdData.UseExtendedId, loadedCan.AlternativeCANIds[ChannelId.Ch2].Id));
            Assert.Equal(("10.0.0.7", (ushort)502), (loaded.EthernetConfiguration.IPAddress, loaded.EthernetConfiguration.EthernetPort));
            Assert.Null(await ConfigurationManager.LoadConfigDataContractAsync<DeviceConfiguration>(path));
        }
    }
}
