/*
 * Lets a set of check boxes edit a ConfigurationType flags value, one box per flag passed as the
 * converter parameter. Convert reports whether the bound value contains that flag. ConvertBack
 * turns the box's bool back into a whole value by setting or clearing the flag in
 * TargetConfigurationType, so TargetConfigurationType must hold the current full value when
 * ConvertBack runs. All and None are matched exactly rather than tested as single bits.
 */
using TorvoTo.JallaFen.App.Misc;
using System;
using System.Windows;
using System.Windows.Data;

namespace TorvoTo.JallaFen.App.MVVM.Converters
{
    public class ConfigurationTypeComparerConverter : DependencyObject, IValueConverter
    {
        public static readonly DependencyProperty TargetConfigurationTypeProperty;

        /// <summary>
        /// ConvertBack receives only a bool, so this property is its only source for the flags that
        /// are not being edited. Because it is a dependency property on a DependencyObject, a
        /// binding can set it.
        /// </summary>
        public ConfigurationType TargetConfigurationType
        {
            get { return (ConfigurationType)GetValue(TargetConfigurationTypeProperty); }
            set { SetValue(TargetConfigurationTypeProperty, value); }
        }

        static ConfigurationTypeComparerConverter()
        {
            TargetConfigurationTypeProperty = DependencyProperty.Register("TargetConfigurationType", 
                typeof(ConfigurationType), typeof(ConfigurationTypeComparerConverter), new PropertyMetadata((PropertyChangedCallback)null));
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is ConfigurationType flags))
                return Binding.DoNothing;
            if (!(parameter is ConfigurationType check))
                return Binding.DoNothing;

            // None would pass the bit test for any value, since x & 0 == 0, so All and None need
            // exact equality. Otherwise every bit of check must be set: if flags holds bits 1 and
            // 2, check 2 gives true and check 4 gives false.
            return (check == ConfigurationType.All || check == ConfigurationType.None) ? (flags == check) : ((flags & check) == check);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is bool check))
                return Binding.DoNothing;
            if (!(parameter is ConfigurationType flag))
                return Binding.DoNothing;

            // Checking All gives All and unchecking it gives None; for None the mapping is
            // reversed, so unchecking None selects All.
            if (flag == ConfigurationType.All)
                return check ? ConfigurationType.All : ConfigurationType.None;
            if (flag == ConfigurationType.None)
                return check ? ConfigurationType.None : ConfigurationType.All;

            // With TargetConfigurationType holding bits 1 and 4, checking bit 2 gives 1|2|4 and
            // unchecking bit 4 gives 1.
            return check ? TargetConfigurationType | flag : TargetConfigurationType & ~flag;
        }
    }
}
