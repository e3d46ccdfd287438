using System;
using System.Collections;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.Utils
{
    public static class Extensions
    {
        /// <summary>
        /// Name of the value given by its Display attribute, else the name of the value
        /// </summary>
        public static string GetDisplayName(this Enum value)
        {
            return value.GetAttributeOfType<DisplayAttribute>()?.GetName() ?? value.ToString();
        }

        public static bool HasAttribute<TAttribute>(this Enum value) where TAttribute : Attribute
        {
            return value.GetAttributeOfType<TAttribute>() != null;
        }

        /// <summary>
        /// Attribute of the given type on the enum value, null when it has none
        /// </summary>
        public static TAttribute GetAttributeOfType<TAttribute>(this Enum value) where TAttribute : Attribute
        {
            return value.GetType().GetField(value.ToString())?.GetCustomAttribute<TAttribute>();
        }

        /// <summary>
        /// Values of the enum type that are not marked for internal usage
        /// </summary>
        public static IEnumerable GetExternalUsageValues(Type enumType)
        {
            return Enum.GetValues(enumType).Cast<Enum>().Where(value => !value.HasAttribute<InternalUsageAttribute>());
        }

        /// <summary>
        /// True for an IPv4 address in dotted form
        /// </summary>
        public static bool IsIPAddress(this string value)
        {
            return value.Split('.').Length == 4
                && IPAddress.TryParse(value, out var address)
                && address.AddressFamily == AddressFamily.InterNetwork;
        }

        public static int Clamp(this int value, int min, int max)
        {
            return Math.Clamp(value, min, max);
        }
    }
}
