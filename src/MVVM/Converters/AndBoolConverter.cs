/*
 * Combines several bound values into one boolean that is true only when each value is a true
 * boolean.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace TorvoTo.JallaFen.App.MVVM.Converters
{
    public class AndBoolConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One unresolved source makes the whole result unset, so the target uses its fallback
            // rather than a partial answer.
            if (Array.Exists(values, x => x == DependencyProperty.UnsetValue))
                return DependencyProperty.UnsetValue;

            bool result = true;

            foreach (object o in values)
            {
                // A null value counts as false; with no values the loop never runs and the result
                // is true.
                result = result && (o != null ? (bool)o : false);
            }
        
            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            => throw new NotSupportedException();
    }
}
