/*
 * Rejects sampling-rate input that is null, empty, not an integer or below the minimum sampling
 * rate, returning the resource tooltip text as the error; anything else is valid. Parsing uses the
 * current culture rather than the cultureInfo argument.
 */
using System.Globalization;
using System.Windows.Controls;

namespace LanviTix.StoppingDistance.ViewModels
{
    public class SampleTimeValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            int samplingValue;

            if (value == null || string.IsNullOrEmpty(value.ToString()) ||
                !int.TryParse(value.ToString(), out samplingValue) ||
                samplingValue < ActionProperties.StoppingDistanceProperties.SamplingRateMinumum)
            {
                return new ValidationResult(false, Properties.Resources.ValidationErrorTooltip);
            }

            return ValidationResult.ValidResult;
        }
    }
}
