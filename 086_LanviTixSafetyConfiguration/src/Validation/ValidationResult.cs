/*
 * Immutable validation result types: the value that was checked, whether it is valid, an error
 * message, an optional fallback value, and in the derived type a unit.
 */
namespace LanviTix.SafetyConfiguration.Validation
{
    public class ValidationResult<T> : Contracts.Validation.IValidationResult<T>
    {
        /// <summary>
        /// This constructor chains to the three-argument one, then sets FallbackValue.
        /// </summary>
        public ValidationResult(T validatedValue, bool isValid, string errorMessage, T fallbackValue) : this(validatedValue, isValid, errorMessage)
        {
            FallbackValue = fallbackValue;
        }

        /// <summary>
        /// When this constructor is used, FallbackValue keeps default(T), for example 0 for double
        /// and null for string.
        /// </summary>
        public ValidationResult(T validatedValue, bool isValid, string errorMessage)
        {
            ErrorMessage = errorMessage;
            ValidatedValue = validatedValue;
            IsValid = isValid;
        }

        public T FallbackValue { get; }
        public string ErrorMessage { get; }

        public bool IsValid { get; }
        public T ValidatedValue { get; }
    }

    /// <summary>
    /// Adds a unit string to the result; each constructor mirrors a base constructor.
    /// </summary>
    public class ValidationResultWithUnit<T> : ValidationResult<T>, Contracts.Validation.IValidationResultWithUnit<T>
    {
        public ValidationResultWithUnit(T validatedValue, bool isValid, string errorMessage, string unit, T fallbackValue) : base(validatedValue, isValid, errorMessage, fallbackValue)
        {
            Unit = unit;
        }

        public ValidationResultWithUnit(T validatedValue, bool isValid, string errorMessage, string unit) : base(validatedValue, isValid, errorMessage)
        {
            Unit = unit;
        }

        public string Unit { get; }
    }
}
