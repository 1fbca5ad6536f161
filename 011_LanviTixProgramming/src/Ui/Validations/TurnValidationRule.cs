using LanviTix.ProgrammingCore.Conversion;
using System.Globalization;
using System.Windows.Controls;

namespace LanviTix.Programming.Ui.Validations
{
    /// <summary>
    /// specifies contract for input fields for turns
    /// </summary>
    public class TurnValidationRule : ValidationRule
    {
        /// <summary>
        /// validates the input value
        /// </summary>
        /// <param name="value">input value to validate</param>
        /// <returns>validation result</returns>
        public static string Validate(object value)
        {
            TurnByte turnByte;
            // Only whether the value parses is checked; the parsed value is discarded.
            if (TurnByte.TryParse(value, out turnByte))
            {
                // Null means valid. This overload can be used without a binding.
                return null;
            }

            return Properties.Resources.InvalidInputFormat;
        }

        /// <summary>
        /// validates the input value
        /// </summary>
        /// <param name="value">input value to validate</param>
        /// <param name="cultureInfo">culture info to use</param>
        /// <returns>validation result</returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var valid = Validate(value);
            // Any non-empty message marks the input invalid. cultureInfo is not used.
            if (!string.IsNullOrEmpty(valid))
            {
                return new ValidationResult(false, valid);
            }

            return ValidationResult.ValidResult;
        }
    }
}
