/*
 * Returns true when the bound SlowChannelMode is anything but None. The value is unboxed directly,
 * so it must arrive as a boxed SlowChannelMode, and there is no conversion back.
 */
using TorvoTo.JallaFen.Api.Misc;
using System;
using System.Globalization;
using System.Windows.Data;

namespace TorvoTo.JallaFen.App.MVVM.Converters
{
    class MultiplexMessageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((SlowChannelMode)value != SlowChannelMode.None)
                return true;

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
