/*
 * Returns true only when the bound value is an IConnectionInterface whose InterfaceType equals the
 * parameter. A value or parameter of the wrong type gives false rather than Binding.DoNothing, and
 * there is no conversion back.
 */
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
            if (!(value is IConnectionInterface testValue) || !(parameter is InterfaceType interfaceType))
                return false;

            // Interface types marked with InternalUsageAttribute never match, even if the
            // connection reports that type.
            if (interfaceType.HasAttribute<InternalUsageAttribute>())
                return false;

            return testValue?.InterfaceType == interfaceType;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
