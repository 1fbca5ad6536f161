/*
 * Checks that the bound text is a version such as 1.2, v1.2.3 or V1.2.3.4. Empty input and the
 * LocalizedAllString text pass without matching. Other values go to a ValidateByRegexPattern that
 * is built for each call.
 */
namespace BelneVel.Controls.Validation
{
    using System.Windows.Controls;

    public class VersionValidationRule : ValidationRule
    {
        /// <summary>
        /// Anchored at both ends: an optional v or V, then Major and Minor, then optional Build and
        /// Revision, so "1" and "1.2 beta" fail and two to four numbers pass.
        /// </summary>
        private const string VersionRegex = "^(?<Prefix>[vV])?(?<Major>\\d+)(\\.(?<Minor>\\d+))(\\.(?<Build>\\d+))?(\\.(?<Revision>\\d+))?$";

        private string errorMessage = string.Empty;
        private string localizedAllString = string.Empty;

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

        public string LocalizedAllString
        {
            get
            {
                return this.localizedAllString;
            }

            set
            {
                this.localizedAllString = value;
            }
        }

        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            var stringValue = ValidationHelper.GetBoundValue(value) as string;
            // A non-string value becomes null here and is accepted.
            if (string.IsNullOrEmpty(stringValue) || stringValue.Equals(this.LocalizedAllString))
            {
                return ValidationResult.ValidResult;
            }

            // The original value is passed on, so the inner rule resolves a BindingExpression
            // again and formats ErrorMessage with that value.
            var validationRule = new ValidateByRegexPattern { ErrorMessage = this.ErrorMessage, Properties = new ValidationProperties { RegexPattern = VersionRegex } };
            return validationRule.Validate(value, cultureInfo);
        }
    }
}
