/*
 * Lets separate editors each show and change one part of a DateTime, chosen by a DateTimeComponent
 * parameter, and Convert just reads that part. ConvertBack receives only the edited number, so it
 * rebuilds a full DateTime from TargetDateTime, which must hold the current value. It replaces the
 * one component and clamps the day so the result is a real date.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.Editors.Helpers;
using TorvoTo.JallaFen.App.Misc;

namespace TorvoTo.JallaFen.App.MVVM.Converters
{
    public class DateTimeToComponentConverter : DependencyObject, IValueConverter
    {
        public static readonly DependencyProperty TargetDateTimeProperty;
        /// <summary>
        /// Supplies every component that ConvertBack does not replace; as a dependency property it
        /// can be bound.
        /// </summary>
        public DateTime TargetDateTime
        {
            get { return ObjectToDateTimeConverter.TryConvertToDateTime(GetValue(TargetDateTimeProperty)); }
            set { SetValue(TargetDateTimeProperty, value); }
        }

        static DateTimeToComponentConverter()
        {
            TargetDateTimeProperty = DependencyProperty.Register("TargetDateTime", 
                typeof(DateTime), typeof(DateTimeToComponentConverter), new PropertyMetadata((PropertyChangedCallback)null));
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DateTime dateTime))
                return Binding.DoNothing;
            if (!(parameter is DateTimeComponent component))
                return Binding.DoNothing;

            switch (component)
            {
                case DateTimeComponent.Year:
                    return dateTime.Year;
                case DateTimeComponent.Month:
                    return dateTime.Month;
                case DateTimeComponent.Day:
                    return dateTime.Day;
                case DateTimeComponent.Hour:
                    return dateTime.Hour;
                case DateTimeComponent.Minute:
                    return dateTime.Minute;
                case DateTimeComponent.Second:
                    return dateTime.Second;
                default:
                    return Binding.DoNothing;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(parameter is DateTimeComponent component))
                return Binding.DoNothing;

            int newValue;

            try
            {
                // The cast unboxes, so the edited value must arrive as a boxed decimal. Null, any
                // other boxed type, or a number outside the int range throws here and turns into
                // DoNothing. decimal.ToInt32 drops the fraction, so 5.9 becomes 5.
                newValue = decimal.ToInt32((decimal)value);
            }
            catch (Exception)
            {
                return Binding.DoNothing;
            }

            // Only a Day edit changes the day; every other edit keeps the current day, which may
            // still need clamping.
            int targetDayValue = (component == DateTimeComponent.Day) ? newValue : TargetDateTime.Day;
            int maxValidDay;

            // The month length comes from the year and month the result will have, so a year or
            // month edit uses the new value.
            switch (component)
            {
                case DateTimeComponent.Year:
                    maxValidDay = DateTime.DaysInMonth(newValue, TargetDateTime.Month);
                    break;
                case DateTimeComponent.Month:
                    maxValidDay = DateTime.DaysInMonth(TargetDateTime.Year, newValue);
                    break;
                default:
                    maxValidDay = DateTime.DaysInMonth(TargetDateTime.Year, TargetDateTime.Month);
                    break;
            }

            // TargetDateTime 31 Jan 2023 with Month set to 2 gives maxValidDay 28, so the result
            // is 28 Feb 2023. Likewise 29 Feb 2024 with Year set to 2023 becomes 28 Feb 2023. The
            // day is clamped only from above.
            if (targetDayValue > maxValidDay)
                targetDayValue = maxValidDay;

            // A year outside 1–9999, month outside 1–12, day below 1, or hour, minute or second
            // out of range makes DaysInMonth or the constructor throw. Milliseconds and Kind of
            // TargetDateTime are not carried into the new value.
            switch (component)
            {
                case DateTimeComponent.Year:
                    return new DateTime(newValue, TargetDateTime.Month, targetDayValue,
                        TargetDateTime.Hour, TargetDateTime.Minute, TargetDateTime.Second);
                case DateTimeComponent.Month:
                    return new DateTime(TargetDateTime.Year, newValue, targetDayValue,
                        TargetDateTime.Hour, TargetDateTime.Minute, TargetDateTime.Second);
                case DateTimeComponent.Day:
                    return new DateTime(TargetDateTime.Year, TargetDateTime.Month, targetDayValue,
                        TargetDateTime.Hour, TargetDateTime.Minute, TargetDateTime.Second);
                case DateTimeComponent.Hour:
                    return new DateTime(TargetDateTime.Year, TargetDateTime.Month, targetDayValue,
                        newValue, TargetDateTime.Minute, TargetDateTime.Second);
                case DateTimeComponent.Minute:
                    return new DateTime(TargetDateTime.Year, TargetDateTime.Month, targetDayValue,
                        TargetDateTime.Hour, newValue, TargetDateTime.Second);
                case DateTimeComponent.Second:
                    return new DateTime(TargetDateTime.Year, TargetDateTime.Month, targetDayValue,
                        TargetDateTime.Hour, TargetDateTime.Minute, newValue);
                default:
                    return Binding.DoNothing;
            }
        }
    }
}
