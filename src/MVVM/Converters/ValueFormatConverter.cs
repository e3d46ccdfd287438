/*
 * Turns numeric binding values into decimal or hexadecimal text, based on the shared Enviroment
 * format, and parses user text back into a byte or ushort in the same format. Convert shows an int
 * of -1 as "ERROR", and ConvertBack returns zero for non-string or unparseable input. Because the
 * format is read on every call, a format change takes effect the next time a binding converts.
 */
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.App.Models;
using System;
using System.Globalization;
using System.Windows.Data;

namespace TorvoTo.JallaFen.App.MVVM.Converters
{
    public class ValueFormatConverter : IValueConverter
    {
        // convert existing value into a new value to show it for the Customer
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            // Only a boxed int can match -1; byte and ushort values cannot hold it.
            if(value is int)
            {
                var toCheck = (int)value;

                if (toCheck == -1)
                    return "ERROR";
            }

            switch (Enviroment.Current.Format)
            {
                case Format.Dec:
                    return value.ToString();
                case Format.Hex:
                    if (value is byte)
                    {
                        var toConvert = (byte)value;
                        return toConvert.ToString("X");
                    }
                    else if (value is ushort)
                    {
                        var toConvert = (ushort)value;
                        return toConvert.ToString("X");
                    }
                    // Values that are neither byte nor ushort are unboxed as int here; for example
                    // 255 becomes "FF".
                    return ((int)value).ToString("X");
                default:
                    throw new Exception(string.Format("Format {0} not specified", Enviroment.Current.Format));
            }
        }

        //convert a customer value into an app internal value
        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // Non-string input yields a boxed int 0, not a byte or ushort.
            if (!(value is string))
            {
                return 0;
            }

            // Any target type other than byte is parsed as ushort.
            if(targetType == typeof(byte))
            {
                byte toReturn;
                switch (Enviroment.Current.Format)
                {
                    case Format.Dec:
                        if (byte.TryParse(value.ToString(), out toReturn))
                            return toReturn;
                        else
                            return (byte)0;

                    case Format.Hex:

                        // HexNumber accepts digits without a 0x prefix: "1A" parses to 26, while
                        // "1FF" overflows a byte, so TryParse fails and 0 is returned.
                        if (byte.TryParse(value.ToString(), NumberStyles.HexNumber, culture, out toReturn))
                            return toReturn;
                        else
                            return (byte)0;
                    default:
                        throw new Exception(string.Format("Format {0} not specified", Enviroment.Current.Format));
                }
            }
            else
            {
                ushort toReturn;
                switch (Enviroment.Current.Format)
                {
                    case Format.Dec:
                        if (ushort.TryParse(value.ToString(), out toReturn))
                            return toReturn;
                        else
                            return (ushort)0;
                    case Format.Hex:
                        // For example "FFFF" parses to 65535, and "10000" overflows and returns 0.
                        if (ushort.TryParse(value.ToString(), NumberStyles.HexNumber, culture, out toReturn))
                            return toReturn;
                        else
                            return (ushort)0;
                    default:
                        throw new Exception(string.Format("Format {0} not specified", Enviroment.Current.Format));
                }
            }

        }
    }
}
