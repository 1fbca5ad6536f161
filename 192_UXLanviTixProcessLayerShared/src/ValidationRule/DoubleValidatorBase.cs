/*
 * Parses bound input as a double and stores the number in ParsedValue, so derived validators can
 * check it after calling this Validate.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace UX.LanviTix.ProcessLayer.Shared.ValidationRule
{
    public abstract class DoubleValidatorBase : System.Windows.Controls.ValidationRule
    {
        #region properties

        protected double? ParsedValue { get; private set; }

        #endregion

        #region implementation

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var styles = NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint;
            var culture = CultureInfo.InvariantCulture;

            // Every comma becomes a point before invariant parsing, so "1,5" reads as 1.5 and
            // "1,000" as 1.0; the cultureInfo argument is not used.
            if (value == null || string.IsNullOrEmpty(value.ToString()) || !double.TryParse(
                    value.ToString()
                        .Replace(",", "."), // workaround, because the used magi Culture still uses comma as decimal separator, even if show a point to the user
                    styles, culture, out double parsedValue))
            {
                return new ValidationResult(false,
                    Properties.Resources.ValueInvalidErrorTooltip);
            }

            // ParsedValue is set only on success; after a failed call it keeps the previous value.
            ParsedValue = parsedValue;
            return ValidationResult.ValidResult;
        }

        #endregion
    }
}
