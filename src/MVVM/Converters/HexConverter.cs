/*
 * Shows byte and uint values as hexadecimal text and parses such text back to a uint.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace TorvoTo.JallaFen.App.MVVM.Converters
{
    public class HexConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is byte inputByte)
            {
                // Format X gives uppercase digits with no prefix or padding, so 10 becomes A and
                // 255 becomes FF. Any other type shows as empty text.
                return inputByte.ToString("X");
            }
            else if (value is uint inputUInt32)
            {
                return inputUInt32.ToString("X");
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // HexNumber accepts hex digits with surrounding white space but not a 0x prefix.
            // Unparsable text gives 0, and the result is a uint even when the source was a byte.
            if (uint.TryParse((string)value, NumberStyles.HexNumber, culture, out uint result))
            {
                return result;
            }

            return (uint)0;
        }
    }
}
