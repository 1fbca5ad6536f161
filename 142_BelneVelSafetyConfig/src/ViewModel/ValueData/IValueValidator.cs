using System;
using BelneVel.Interfaces.Safety;

namespace BelneVel.SafetyConfig.ViewModel.ValueData
{
    /// <summary>
    ///     Determines whether the specified value is valid in the context of a specific rule.
    /// </summary>
    /// <typeparam name="T">Generic type to be validated.</typeparam>
    public interface IValueValidator<in T>
    {
        /// <summary>
        ///     Validates the specified value.
        /// </summary>
        /// <param name="value">The instance to validate.</param>
        /// <returns>The result of the validation.</returns>
        ValidationResult Validate(T value);
    }

    /// <summary>
    /// Error is the first member, so default(ValidationResult) is Error, not Ok, and an unset
    /// result reads as a failure. Ok is 1, so test for Ok by name and never for zero.
    /// </summary>
    public enum ValidationResult
    {
        /// <summary>
        /// General error
        /// </summary>
        Error,
        /// <summary>
        /// Value is valid
        /// </summary>
        Ok,
        /// <summary>
        /// Value is above maximum limit
        /// </summary>
        MaxValueLimit,
        /// <summary>
        /// Value is below minimum limit
        /// </summary>
        MinValueLimit,
        /// <summary>
        /// Value is not a number
        /// </summary>
        InvalidNumberValue,
        /// <summary>
        /// Value is no valid Enum value
        /// </summary>
        InvalidEnumValue,
        /// <summary>
        /// Value is to short/long for length check
        /// </summary>
        InvalidStringLength,
        /// <summary>
        /// Value is empty/null
        /// </summary>
        NullOrEmpty
    }
       
}
