/*
 * A binding validation rule that fails when the bound value, turned into text, does not match the
 * pattern in Properties. The pattern sits on a ValidationProperties object so that it is a
 * dependency property.
 */
namespace BelneVel.Controls.Validation
{
    using System.Globalization;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;

    public class ValidateByRegexPattern : ValidationRule
    {
        private string errorMessage = string.Empty;

        public string ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }

            set
            {
                this.errorMessage = value;
            }
        }

        public ValidationProperties Properties { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // A BindingExpression is first resolved to its source value, and the interpolation
            // turns null into "". The match can be anywhere in the text unless the pattern is
            // anchored.
            if (!Regex.IsMatch($"{ValidationHelper.GetBoundValue(value)}", this.Properties.RegexPattern))
            {
                var errorMessage = this.ErrorMessage;
                // A message containing {0} has the value passed in formatted into it; any other
                // message is used as is.
                if (!string.IsNullOrEmpty(this.ErrorMessage) && this.ErrorMessage.Contains("{0}"))
                {
                    errorMessage = string.Format(this.ErrorMessage, value);
                }

                return new ValidationResult(false, errorMessage);
            }

            return ValidationResult.ValidResult;
        }
    }
}
