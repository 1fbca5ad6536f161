/*
 * A validation rule that delegates to its Strategy. A non-null string from OnValidation becomes
 * the error message, and null means valid. The value is passed on without resolving a
 * BindingExpression.
 */
namespace BelneVel.Controls.Validation
{
    using System.Globalization;
    using System.Windows.Controls;

    public class ValidationRuleGeneric : ValidationRule
    {
        public ValidationStrategyBase Strategy { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var result = Strategy.OnValidation(value);
            if (result != null)
            {
                return new ValidationResult(false, result);
            }
            else
            {
                return new ValidationResult(true, null);
            }
        }
    }
}
