/*
 * Reports whether the bound value equals Value by static object.Equals, so two nulls match but a
 * boxed int 1 does not equal a boxed long 1.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace TorvoTo.JallaFen.App.MVVM.Converters
{
    public class EqualsConverter : IValueConverter
    {
        public object Value { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Equals(value, Value);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
