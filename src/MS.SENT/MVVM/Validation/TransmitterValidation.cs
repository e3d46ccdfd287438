/*
 * Checks a whole edited frame at once. The binding group's first item is taken as a FrameTemplate,
 * and its status and every nibble must parse, in the current environment format, to a value from 0
 * to 15.
 */
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using TorvoTo.JallaFen.App.Models;
using static TorvoTo.JallaFen.App.Views.Transmit.FastFrameTransmitter;
using TorvoTo.JallaFen.Api.Misc;

namespace MS.SENT.MVVM.Validation
{
    public class TransmitterValidation : ValidationRule
    {
        #region Overrides of ValidationRule

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // One shared failure result; the message does not say which field failed.
            var error = new ValidationResult(false, "Invalid");
            try
            {
                // If the value is not a BindingGroup, the group is empty or its first item is
                // another type, the code throws here or below. The catch turns that into the error
                // result.
                var frame = (value as BindingGroup).Items[0] as FrameTemplate;

                if (!IsWithinBounds(Transform(frame.Status)))
                {
                    return error;
                }

                // Checking stops at the first nibble out of range.
                foreach (var nibble in frame.Nibbles)
                {
                    if (!IsWithinBounds(Transform(nibble)))
                    {
                        return error;
                    }
                }

                return ValidationResult.ValidResult;
            }
            catch
            {
                return error;
            }
        }
        
        public bool IsWithinBounds(int number)
        {
            // Hex "F" gives 15 and passes, hex "10" gives 16 and fails, and decimal "10" passes.
            return number >= 0 && number < 16;
        }

        public int Transform(string input)
        {
            // Any format other than Hex is parsed as decimal. Bad or null text throws, and
            // Validate catches it.
            if (Enviroment.Current.Format == Format.Hex)
            {
                return int.Parse(input, NumberStyles.HexNumber);
            }

            return int.Parse(input);
        }
        #endregion
    }
}
