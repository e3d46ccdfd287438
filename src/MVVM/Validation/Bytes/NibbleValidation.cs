/*
 * Accepts text only when it parses as a byte in the shared number format and lies within the
 * inclusive Min to Max range.
 */
using TorvoTo.JallaFen.Api.Misc;
using System.Globalization;
using System.Windows.Controls;

namespace TorvoTo.JallaFen.App.MVVM.Validation
{
    /// <summary>
    /// Very basic validator class for tridding unsupported format and range <b>[0; 16]</b> for
    /// dvices handling <b><i>nibbles</i></b>.
    /// </summary>
    public class NibbleValidation : ValidationRule
    {
        /// <summary>
        /// Static, so a single setting is shared by every instance of this rule.
        /// </summary>
        public static Format Format { get; set; }

        /// <summary>
        /// Defaults to 0, so unless it is set only an input of 0 passes.
        /// </summary>
        public byte Max { get; set; }

        public byte Min { get; set; } = 0;

        public override ValidationResult Validate(object value, CultureInfo cultureInfo) 
        {
            switch (Format)
            {
                case Format.Dec:
                    if (byte.TryParse((string)value, out byte dVal) && dVal >= Min && dVal <= Max) 
                        return new ValidationResult(true, null);
                    break;

                case Format.Hex:
                    // Hex input is read without a prefix, so with Max 15 "F" passes and "10",
                    // which is 16, fails.
                    if (byte.TryParse((string)value, NumberStyles.HexNumber, cultureInfo, out byte hVal) && hVal >= Min && hVal <= Max) 
                        return new ValidationResult(true, null);
                    break;
            }
           
            // A failed parse, an out-of-range value and any other format all end here, with no
            // message.
            return new ValidationResult(false, null);
        }
    }
}
