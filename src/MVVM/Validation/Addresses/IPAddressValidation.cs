/*
 * Rejects a binding value that is not a string or fails the IPv4 address check, with a fixed error
 * message; anything else is valid.
 */
using TorvoTo.JallaFen.Api.Utils;
using System.Globalization;
using System.Windows.Controls;

namespace TorvoTo.JallaFen.App.MVVM.Validation
{
    /// <summary>
    /// Validator class for IP address checking according IPv4 addressing.
    /// </summary>
    public class IPAddressValidation : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (!(value is string ipAddr) || !ipAddr.IsIPAddress())
                return new ValidationResult(false, "Incorrect IP address format");
            
            return ValidationResult.ValidResult;
        }
    }
}
