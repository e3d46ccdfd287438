using TorvoTo.JallaFen.Api.Connection;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;
using System;
using System.Globalization;
using System.Windows.Data;

namespace TorvoTo.JallaFen.App.MVVM.Converters
{
    public class ConnectionInterfaceTypeComparerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) 
        {
            object comparerVale = parameter;

            if (!(value is IConnectionInterface testValue) || !(comparerVale is InterfaceType comparerVale1))
                return false;

            if (comparerVale1.HasAttribute<InternalUsageAttribute>())
                return false;

            return testValue?.InterfaceType == comparerVale1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
