/*
 * Narrows a list of CAN data baud rates to those allowed with the selected arbitration baud rate.
 * The first bound value is the arbitration rate, whose CANArbitrationBaudRatePropertiesAttribute
 * may list forbidden data rates. The second is the full list of name and value pairs, which is
 * either passed through unchanged or copied without the forbidden entries.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;
using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.Api.Utils;

namespace TorvoTo.JallaFen.App.MVVM.Converters
{
    public class DataBaudRateFilterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(values.Length == 2))
                return Binding.DoNothing;
            if (!(values[0] is CANDeviceArbitrationBaudRate inputValue) || !(values[1] is ObservableCollection<KeyValuePair<string, Enum>> dataBaudRates))
                return Binding.DoNothing;

            CANArbitrationBaudRatePropertiesAttribute attribute = inputValue.GetAttributeOfType<CANArbitrationBaudRatePropertiesAttribute>();
            // Without a restriction the same collection instance is returned, not a copy.
            if (attribute == null || attribute.NotAllowedDataBaudRates == null)
                return values[1];

            CANDeviceDataBaudRate[] notAllowedDataBaudRates = attribute.NotAllowedDataBaudRates;
            // A new collection is built on each conversion, so the source list is not altered.
            ObservableCollection<KeyValuePair<string, Enum>> outputValue = new ObservableCollection<KeyValuePair<string, Enum>>();

            foreach (KeyValuePair<string, Enum> item in dataBaudRates)
            {
                // A single entry whose value is not a CANDeviceDataBaudRate abandons the whole
                // result and leaves the target unchanged.
                if (!(item.Value is CANDeviceDataBaudRate dataBaudRate))
                    return Binding.DoNothing;
                if (!notAllowedDataBaudRates.Contains(dataBaudRate))
                    outputValue.Add(item);
            }

            return outputValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
