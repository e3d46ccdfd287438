/*
 * Checks that a value, expected to already be a double, lies within the inclusive Min to Max
 * range.
 */
using System.Globalization;
using System.Windows.Controls;

namespace TorvoTo.JallaFen.App.MVVM.Validation
{
    /// <summary>
    /// Basic <see cref="double"/> range validation.
    /// </summary>
    public class NumberValidation : ValidationRule
    {
        public double Min { get; set; }
        public double Max { get; set; }
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Min is tested first, so with Min 0 and Max 10, -1 reports the lower bound, 11 the
            // upper, and 0 and 10 pass.
            if ((double)value < Min) 
                return new ValidationResult(false, $"Value must be higher than: {Min}");
            
            else if ((double)value > Max) 
                return new ValidationResult(false, $"Value must be lower than: {Max}");

            return new ValidationResult(true, null);
        }
    }
}
