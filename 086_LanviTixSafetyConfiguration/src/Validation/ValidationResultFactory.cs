using BelneVel.Interfaces.Safety;
using System.Globalization;
using LanviTix.SafetyConfiguration.Contracts.Validation;

namespace LanviTix.SafetyConfiguration.Validation
{
    internal static class ValidationResultFactory
    {
        /// <summary>
        /// ValidatedValue comes from parsing the entered text, while the fallback is the stored
        /// Value. For example, entering "12" over a stored 10 gives ValidatedValue 12 and
        /// FallbackValue 10.
        /// </summary>
        internal static IValidationResultWithUnit<uint> Create(IUIntValueData valueData)
        {
            // uint.Parse throws on null, on empty or non-numeric text, and on negative or
            // out-of-range input such as "-1".
            return new ValidationResultWithUnit<uint>(
                uint.Parse(valueData.CurrentValue, CultureInfo.InvariantCulture),
                !valueData.HasError,
                valueData.Error, 
                valueData.Unit,
                valueData.Value);
        }

        internal static IValidationResultWithUnit<double> Create(IDoubleValueData valueData)
        {
            // Parsing uses the invariant culture, so "1.5" parses but "1,5" does not; text that
            // does not parse throws instead of becoming an invalid result.
            return new ValidationResultWithUnit<double>(
                double.Parse(valueData.CurrentValue, CultureInfo.InvariantCulture),
                !valueData.HasError,
                valueData.Error,
                valueData.Unit,
                valueData.Value);
        }

        /// <summary>
        /// Strings are taken without parsing, so this overload never throws on the content of the
        /// entered value.
        /// </summary>
        internal static IValidationResult<string> Create(ITypedValueData<string> valueData)
        {
            return new ValidationResult<string>(
                valueData.CurrentValue,
                !valueData.HasError,
                valueData.Error,
                valueData.Value);
        }
    }
}
