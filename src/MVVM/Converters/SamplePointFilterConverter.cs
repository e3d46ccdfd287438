/*
 * Narrows a list of sample points to those usable with the selected CAN baud rate, which may be an
 * arbitration or a data rate. The rate's CANBaudRatePropertiesAttribute gives its time quanta
 * count, and each sample point's SamplePointPropertiesAttribute gives the smallest count it needs.
 * A new collection holding the fitting entries is returned.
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
    public class SamplePointFilterConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(values.Length == 2))
                return Binding.DoNothing;
            if (!(values[0] is Enum inputValue) || !(values[1] is ObservableCollection<KeyValuePair<string, Enum>> samplePoints))
                return Binding.DoNothing;

            CANBaudRatePropertiesAttribute attribute = inputValue.GetAttributeOfType<CANBaudRatePropertiesAttribute>();
            // Unlike the data rate filter, a rate without the attribute yields DoNothing instead
            // of the unfiltered list.
            if (attribute == null)
                return Binding.DoNothing;

            ObservableCollection<KeyValuePair<string, Enum>> outputValue = new ObservableCollection<KeyValuePair<string, Enum>>();
            
            foreach (KeyValuePair<string, Enum> item in samplePoints)
            {
                SamplePointPropertiesAttribute samplePointProps = item.Value.GetAttributeOfType<SamplePointPropertiesAttribute>();
                // Sample points with no properties attribute are dropped. With TimeQuantaCount 8,
                // a point needing 10 is dropped and one needing 8 is kept.
                if (samplePointProps == null || samplePointProps.MinTimeQuantaCount > attribute.TimeQuantaCount)
                    continue;
                
                // Only data rates get this extra check: a sample point whose
                // ExcludeForDataBaudRatesAttribute lists the selected data rate is skipped.
                if (inputValue is CANDeviceDataBaudRate dataBaudRate)
                {
                    ExcludeForDataBaudRatesAttribute addition = item.Value.GetAttributeOfType<ExcludeForDataBaudRatesAttribute>();
                    if (addition != null && addition.DataBaudRates.Contains(dataBaudRate))                    
                        continue;                    
                }

                outputValue.Add(item);
            }

            return outputValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
