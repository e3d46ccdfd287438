/*
 * Inverts a bound boolean in both directions, so writing back negates again; a null input is
 * treated as false and yields true.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace TorvoTo.JallaFen.App.MVVM.Converters
{
    class BoolNegationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value == null ? true : !(bool)value;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value == null ? true : !(bool)value;
    }
}
