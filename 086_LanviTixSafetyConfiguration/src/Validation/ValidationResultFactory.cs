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
            // Null, empty or non-numeric text, and negative or out-of-range input such as "-1",
            // do not parse and give an invalid result holding the stored value.
            var parsed = uint.TryParse(valueData.CurrentValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out var currentValue);
            return new ValidationResultWithUnit<uint>(
                parsed ? currentValue : valueData.Value,
                parsed && !valueData.HasError,
                valueData.Error, 
                valueData.Unit,
                valueData.Value);
        }

        internal static IValidationResultWithUnit<double> Create(IDoubleValueData valueData)
        {
            // Parsing uses the invariant culture, so "1.5" parses but "1,5" does not; text that
            // does not parse becomes an invalid result holding the stored value.
            var parsed = double.TryParse(valueData.CurrentValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var currentValue);
            return new ValidationResultWithUnit<double>(
                parsed ? currentValue : valueData.Value,
                parsed && !valueData.HasError,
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
