using System;
using System.IO;
using System.Net;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.Utils
{
    /// <summary>
    /// Payload fields that several messages share: IP addresses, timestamps and nullable channel ids
    /// </summary>
    internal static class BinaryExtensions
    {
        private const byte NoChannelId = 0xFF;

        /// <summary>
        /// Reads 4 address bytes as a dotted string
        /// </summary>
        public static string ReadIPAddress(this BinaryReader reader)
        {
            return new IPAddress(reader.ReadBytes(4)).ToString();
        }

        public static void WriteIPAddress(this BinaryWriter writer, string address)
        {
            writer.Write(IPAddress.Parse(address).GetAddressBytes());
        }

        /// <summary>
        /// Reads ushort year, byte month, day, hour, minute, second
        /// </summary>
        public static DateTime ReadTimestamp(this BinaryReader reader)
        {
            return new DateTime(reader.ReadUInt16(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte(), reader.ReadByte());
        }

        public static void WriteTimestamp(this BinaryWriter writer, DateTime timestamp)
        {
            writer.Write((ushort)timestamp.Year);
            writer.Write((byte)timestamp.Month);
            writer.Write((byte)timestamp.Day);
            writer.Write((byte)timestamp.Hour);
            writer.Write((byte)timestamp.Minute);
            writer.Write((byte)timestamp.Second);
        }

        /// <summary>
        /// Reads a channel id byte; 0xFF stands for none
        /// </summary>
        public static ChannelId? ReadNullableChannelId(this BinaryReader reader)
        {
            var value = reader.ReadByte();
            return value == NoChannelId ? null : (ChannelId)value;
        }

        public static void WriteNullableChannelId(this BinaryWriter writer, ChannelId? channelId)
        {
            writer.Write(channelId.HasValue ? (byte)channelId.Value : NoChannelId);
        }
    }
}
