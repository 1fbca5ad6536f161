/*
 * Validation rule that accepts a null bound value and otherwise requires the value's string form
 * to match RegexPattern. ValidationHelper first extracts the bound value from what WPF passes in.
 * The null check and the match both use that extracted value.
 */
namespace BelneVel.WorkVisual.Trace.Config.View.Validation
{

    using System;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using System.Windows.Controls;

    using BelneVel.Controls.Validation;

    public class ValidateByRegexPatternWithAllowedNullRule : ValidationRule
    {
        private string errorMessage = string.Empty;
        private string regexPattern = string.Empty;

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

        public string RegexPattern
        {
            get
            {
                return this.regexPattern;
            }
            set
            {
                this.regexPattern = value;
            }
        }


        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            object resultValue = ValidationHelper.GetBoundValue(value);
            // Allow null value
            if (resultValue == null)
            {
                return ValidationResult.ValidResult;
            }

            // Regex.IsMatch succeeds on a match anywhere in the text, so only a pattern anchored
            // with ^ and $ constrains the whole value.
            if (!Regex.IsMatch(resultValue.ToString(), this.regexPattern))
            {
                string message = this.ErrorMessage;
                // A message containing {0} is formatted with the value argument as passed in, not
                // the extracted one. For example, "{0} is invalid" with "abc" becomes "abc is
                // invalid"; other messages are returned as they are.
                if (!string.IsNullOrEmpty(this.ErrorMessage) && this.ErrorMessage.Contains("{0}"))
                {
                    message = string.Format(this.ErrorMessage, value);
                }

                return new ValidationResult(false, message);
            }

            return ValidationResult.ValidResult;
        }
    }
}
