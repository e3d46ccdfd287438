/*
 * Formats a byte as hex or decimal text for display, parses edited text back to a byte, and also
 * serves as a ValidationRule for that text. Convert, ConvertBack and Validate each read
 * Enviroment.Current.Format on every call, so switching the format changes how existing values are
 * shown and parsed. The value 255 marks an error in both directions: ConvertBack returns it for
 * text that fails to parse, and Convert displays it as "!!". One shared instance is exposed
 * through Instance.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using TorvoTo.JallaFen.App.Models;
using TorvoTo.JallaFen.Api.Misc;

namespace MS.SENT.MVVM.Converters
{
    public class TransmitterBytesConverter : ValidationRule, IValueConverter
    {
        private static readonly TransmitterBytesConverter _instance = new TransmitterBytesConverter();

        public static TransmitterBytesConverter Instance => _instance;

        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only boxed bytes are accepted; any other type, including null, throws.
            if (!(value is byte))
            {
                throw new Exception("Invalid value.");
            }

            var val = (byte)value;

            if (val == 255)
            {
                return "!!";
            }

            if (Enviroment.Current.Format == Format.Hex)
            {
                // Hex output has no padding or prefix, so 10 becomes "A" and 5 becomes "5".
                return val.ToString("X");
            }
            else if (Enviroment.Current.Format == Format.Dec)
            {
                return val.ToString();
            }

            // Reached only when the format is neither Hex nor Dec.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var str = value.ToString();

            // A parse failure lands in the catch and yields 255, which Convert then shows as "!!".
            // Decimal "300" overflows a byte and fails this way, as does hex "G1".
            try
            {
                if (Enviroment.Current.Format == Format.Hex)
                {
                    return byte.Parse(str, NumberStyles.HexNumber);
                }
                else if (Enviroment.Current.Format == Format.Dec)
                {
                    return byte.Parse(str);
                }
            }
            catch
            {
                return (byte)255;
            }

            // Formats other than Hex and Dec also map to the 255 marker.
            return (byte)255;
        }

        #endregion

        #region Overrides of ValidationRule

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var str = value.ToString();

            // Uses the same parse rules as ConvertBack, so text accepted here converts without
            // reaching the 255 fallback. Text that parses to 255 still passes and is then
            // displayed as "!!".
            if (Enviroment.Current.Format == Format.Hex)
            {
                if (!byte.TryParse(str, NumberStyles.HexNumber, null, out _))
                {
                    return new ValidationResult(false, "Invalid hex number");
                }

                return ValidationResult.ValidResult;
            }
            else if (Enviroment.Current.Format == Format.Dec)
            {
                if (!byte.TryParse(str, out _))
                {
                    return new ValidationResult(false, "Invalid number");
                }

                return ValidationResult.ValidResult;
            }

            // Any other format is reported as invalid.
            return new ValidationResult(false, "Unknown error.");
        }
        #endregion
    }
}
