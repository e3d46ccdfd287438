using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.App.Utils
{
    public static class EnumUtils
    {
        /// <summary>
        /// Values the given device firmware version supports (see <see cref="MinFirmwareVersionRequiredAttribute"/>)
        /// </summary>
        public static T[] GetAllowedValues<T>(int fwMajor, int fwMinor) where T : struct, Enum
        {
            return Enum.GetValues<T>()
                .Where(value => value.GetAttributeOfType<MinFirmwareVersionRequiredAttribute>()?.Passed(fwMajor, fwMinor) ?? true)
                .ToArray();
        }

        /// <summary>
        /// The value the <see cref="DefaultValueAttribute"/> of the enum type names
        /// </summary>
        public static T GetDefaultValue<T>() where T : struct, Enum
        {
            return (T)typeof(T).GetCustomAttribute<DefaultValueAttribute>().Value;
        }

        /// <summary>
        /// Display names and values of the enum type, the lists the CAN filter converters take
        /// </summary>
        public static ObservableCollection<KeyValuePair<string, Enum>> GetKeyValuePairs(Type enumType)
        {
            return new ObservableCollection<KeyValuePair<string, Enum>>(Enum.GetValues(enumType).Cast<Enum>()
                .Select(value => new KeyValuePair<string, Enum>(value.GetDisplayName(), value)));
        }
    }
}
