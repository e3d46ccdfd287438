/*
 * Turns a fast or slow frame into display text. Error frames show the readable name of their error
 * type, and data frames show their bytes in the application's current number format. Only fast
 * frames can add an error code, and fast frames print their nibbles while slow frames print their
 * data bytes.
 */
using TorvoTo.JallaFen.Api.FrameMessages;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

using TorvoTo.JallaFen.App.Models;

namespace TorvoTo.JallaFen.App.MVVM.Converters
{
    class MessageDataConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is FastMessage fast)
            {
                if (fast.IsErrorFrame)
                {
                    string result = fast.ErrorType.GetDisplayName();

                    // NOTE: Might happen
                    if (fast.ErrorCode != null)
                    {
                        // The optional code follows a colon, giving text in the form "Type: Code".
                        result += ": " + fast.ErrorCode.Value.GetDisplayName();
                    }

                    return result;
                }
                else
                {
                    return ToString(fast.DataNibbles);
                }
            }
            else if (value is SlowMessage slow)
            {
                if (slow.IsErrorFrame)
                {
                    return slow.ErrorType.GetDisplayName();
                }
                else
                {
                    return ToString(slow.Data);
                }
            }
            else
            {
                // Any other value, including null, shows as an empty cell.
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();

        private string ToString(byte[] data)
        {
            // Hex uses uppercase digits without padding, so bytes 1, 10 and 255 print as "1 A FF",
            // and in Dec as "1 10 255"; any other format gives an empty string.
            var strings = Enviroment.Current.Format switch
            {
                Format.Dec => data.Select(x => x.ToString()),
                Format.Hex => data.Select(x => x.ToString("X")),
                _ => null
            };

            return strings == null ? "" : string.Join(" ", strings);
        }
    }
}
