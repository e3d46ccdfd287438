using TorvoTo.JallaFen.Api.Misc;
using TorvoTo.JallaFen.App.Models;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace TorvoTo.JallaFen.App.MVVM.Validation
{
    /// <summary>
    /// Multiplex msg sending.
    /// </summary>
    public class ValueFormatValidation : ValidationRule
    {
        public ushort Min { get; set; } = 0;

        /// <summary>
        /// Min and Max apply only to the text path through ValidateRange, not to the BindingGroup
        /// path.
        /// </summary>
        public ushort Max { get; set; } = 255; 
        
        /// <summary>
        /// Determines whether the config is enhanced.
        /// </summary>
        public static bool IsEnhanced;

        /// <summary>
        /// Validates whether the user entered either default or enhanced value to multiplex msg,
        /// which is valid in both:
        /// <list type="number">
        /// <item>user input is in valid format (e.x. <i>hex</i>, <i>dec</i>, ...)</item>
        /// <item>user input is in valid range</item>
        /// </list>
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            //NOTE: This method is only invoked when user modifies EXPLICITLY dependency property
            //within a custom xaml control.
            if (value is BindingGroup bindingGroup)
            {
                MultiplexMessage msg = bindingGroup.Items[0] as MultiplexMessage;
                // Enhanced limits apply only when both the message flag and IsEnhanced are true.
                // Enhanced allows id up to 15 and data up to 0xFFFF (65535). Otherwise id may go
                // up to 0xFF (255) and data up to 0xFFF (4095).
                if (msg.EnhancedConfig && IsEnhanced)
                {
                    if (msg.MessageId > 15 || msg.Data > 0xFFFF)
                        return new ValidationResult(false, "Too long. Enhanced config is on.");
                }
                else
                {
                    if (msg.MessageId > 0xFF || msg.Data > 0xFFF)
                        return new ValidationResult(false, "Too long. Enhanced config is off.");
                }
            }
            else
            {
                //NOTE: Kind of rendundant case (user can assign only BindingGroup derived
                //binding group
                switch (Enviroment.Current.Format)
                {
                    case Format.Dec:
                        // Parsing as ushort rejects negative values and values above 65535 as
                        // invalid before the range check.
                        if (ushort.TryParse(value.ToString(), out ushort decValue))
                            return ValidateRange(decValue);
                        return new ValidationResult(false, "Value " + value + " is not valid.");
                    
                    case Format.Hex:
                        // Hex text has no prefix, so "FF" is 255.
                        if (ushort.TryParse(value.ToString(), NumberStyles.HexNumber, cultureInfo, out ushort hexValue))
                            return ValidateRange(hexValue);
                        return new ValidationResult(false, "Value " + value + " is not valid.");
                    
                    default:
                        return new ValidationResult(false, "Selected Format is not supported.");
                }
            }

            return ValidationResult.ValidResult;
        }

        private ValidationResult ValidateRange(ushort value)
        {
            // Both bounds are inclusive.
            if (value >= Min)
                if (value <= Max)
                    return ValidationResult.ValidResult;
                else
                    return new ValidationResult(false, $"Value must be less then or equal to {Max}.");
            else
                return new ValidationResult(false, $"Value must be more then or equal to {Min}.");
        }
    }
}
