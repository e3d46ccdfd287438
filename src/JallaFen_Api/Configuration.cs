/*
 * Holds a device's CAN and Ethernet settings plus four per-channel dictionaries, all serialized as
 * data contract members. The generic add and try-get methods pick a dictionary by reflection. They
 * scan this type's private instance fields for a dictionary whose two generic arguments exactly
 * equal the requested id and configuration types. A type pair with no matching field makes adds do
 * nothing and lookups return false.
 */
using TorvoTo.JallaFen.Api.AnalogueChannels;
using TorvoTo.JallaFen.Api.CANChannels;
using TorvoTo.JallaFen.Api.InterfaceConfiguration;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.ThirdParty;
using TorvoTo.JallaFen.Api.SENTChannels;
using TorvoTo.JallaFen.App.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;


namespace TorvoTo.JallaFen.Api
{
    [DataContract]
    public class DeviceConfiguration : ConfigurationBase
    {
        /// <summary>
        /// Data contract deserialization skips constructors, so these dictionaries are created here
        /// only for instances built with new; deserialized instances get them from the serialized
        /// members.
        /// </summary>
        public DeviceConfiguration()
        {
            _sentChannelConfigs = new SerializableDictionary<ChannelId, SENTChannelConfiguration>();
            _canChannelLoggingConfigs = new SerializableDictionary<CANChannelId, CANChannelLoggingConfiguration>();
            _analogueInputChannelConfigs = new SerializableDictionary<AnalogueInputChannelId, AnalogueInputChannelConfiguration>();
            _analogueOutputChannelConfigs = new SerializableDictionary<AnalogueOutputChannelId, AnalogueOutputChannelConfiguration>();
        }

        private CANConfiguration _canConfiguration;
        private EthernetConfiguration _ethernetConfiguration;
        [DataMember]
        private SerializableDictionary<ChannelId, SENTChannelConfiguration> _sentChannelConfigs;
        [DataMember]
        private SerializableDictionary<CANChannelId, CANChannelLoggingConfiguration> _canChannelLoggingConfigs;
        [DataMember]
        private SerializableDictionary<AnalogueInputChannelId, AnalogueInputChannelConfiguration> _analogueInputChannelConfigs;
        [DataMember]
        private SerializableDictionary<AnalogueOutputChannelId, AnalogueOutputChannelConfiguration> _analogueOutputChannelConfigs;


        [DataMember]
        public CANConfiguration CANConfiguration { get => _canConfiguration; set { _canConfiguration = value; } }

        [DataMember]
        public EthernetConfiguration EthernetConfiguration { get => _ethernetConfiguration; set { _ethernetConfiguration = value; } }

        /// <summary>
        /// An id already present has its configuration overwritten. A type pair with no matching
        /// dictionary field, such as ChannelId with a configuration type other than
        /// SENTChannelConfiguration, is silently ignored.
        /// </summary>
        public void AddChannelConfiguration<TChannelId, TConfiguration>(TChannelId id, TConfiguration config)
            where TChannelId : struct
        {
            if (GetDictPropertyInfo(out SerializableDictionary<TChannelId, TConfiguration> configs))
                configs[id] = config;
        }

        public bool TryGetChannelConfiguration<TChannelId, TConfiguration>(TChannelId id, out TConfiguration config)
            where TChannelId : struct
        {
            // Both a matching field and a present key are needed; otherwise config is reset to its
            // default, which is null for class types, and false is returned.
            if (GetDictPropertyInfo(out SerializableDictionary<TChannelId, TConfiguration> configs)
                && configs.TryGetValue(id, out config))
                return true;

            config = default(TConfiguration);
            return false;
        }

        private bool GetDictPropertyInfo<TChannelId, TConfiguration>(out SerializableDictionary<TChannelId, TConfiguration> dict)
            where TChannelId : struct
        {
            // DeclaredOnly limits the scan to fields declared by the runtime type itself, so
            // fields inherited from a base class are never found.
            var fieldInfos =
                GetType().GetFields(
                    BindingFlags.Instance
                    | BindingFlags.NonPublic
                    | BindingFlags.DeclaredOnly
                ).Where(
                    fieldInfo => IsTargetChannelDictInfo<TChannelId, TConfiguration>(fieldInfo)
                    );

            // The first matching field is used; the cast holds because the match required
            // identical generic arguments.
            if (fieldInfos.Count()>0)
            {
                dict = (SerializableDictionary<TChannelId, TConfiguration>)(fieldInfos.First().GetValue(this));
                return true;
            }
            else
            {
                dict = null;
                return false;
            }
        }

        private static bool IsTargetChannelDictInfo<TChannelId, TConfiguration>(FieldInfo fieldInfo)
        {
            var type = fieldInfo.FieldType;

            // Non-dictionary fields such as _canConfiguration are rejected before their generic
            // arguments are read. Exact equality means a configuration subclass does not match its
            // base type's dictionary.
            if (typeof(System.Collections.IDictionary).IsAssignableFrom(fieldInfo.FieldType))
            {
                var channelIdType = type.GetGenericArguments()[0];
                var configType = type.GetGenericArguments()[1];
                return channelIdType == typeof(TChannelId) && configType == typeof(TConfiguration);
            }
            else
                return false;
        }
    }
}
