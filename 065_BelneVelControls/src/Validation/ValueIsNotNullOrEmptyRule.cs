/*
 * A rule that fails with ErrorMessage when the bound value, after a BindingExpression is resolved,
 * is null, an empty string or not a string.
 */
namespace BelneVel.Controls.Validation
{
    using System.Globalization;
    using System.Windows.Controls;

    public class ValueIsNotNullOrEmptyRule : ValidationRule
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

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // A non-string fails too: a bound int 5 gives null from the as-cast.
            if (string.IsNullOrEmpty(ValidationHelper.GetBoundValue(value) as string))
            {
                return new ValidationResult(false, this.ErrorMessage);
            }

            return ValidationResult.ValidResult;
        }
    }
}
