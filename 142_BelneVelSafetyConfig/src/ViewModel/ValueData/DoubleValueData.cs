/*
 * Supplies the double version of the value base. Range and accuracy come from the parameter
 * description when it is a double range. Formatting and parsing use the owner's number format, and
 * Validate reports whichever limit the value crosses.
 */
using System;
using System.Globalization;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using BelneVel.SafetyConfig.ViewModel.Model;

namespace BelneVel.SafetyConfig.ViewModel.ValueData
{
    /// <summary>
    /// A floating point parameter value, limited to the range and shown with the accuracy of its
    /// parameter description.
    /// </summary>
    public class DoubleValueData : ValueDataBase<double>, IDoubleValueData
    {
        public DoubleValueData(ParameterDataObject owner, string id)
            : this(owner, id, false, null)
        {
        }

        public DoubleValueData(ParameterDataObject owner, string id, bool readOnly, EventHandler<EventArgs> valueChanged)
            : base(owner, id, readOnly, valueChanged)
        {
        }

        /// <summary>
        /// Without a double range description the accuracy is 0, so values are shown without
        /// decimals.
        /// </summary>
        public int Accuracy => (this.Parameter as ParameterDoubleRange)?.Accuracy ?? 0;

        /// <summary>
        /// Without a range the limits fall back to the full double range, so every finite value
        /// then passes validation.
        /// </summary>
        public double Max => (this.Parameter as ParameterDoubleRange)?.MaxValue ?? double.MaxValue;

        public double Min => (this.Parameter as ParameterDoubleRange)?.MinValue ?? double.MinValue;

        public override string FormatValue(double formatValue)
        {
            // Example: accuracy 2 gives the format string "F2", so 3.14159 is shown as 3.14 with
            // the owner's decimal separator.
            return formatValue.ToString("F" + this.Accuracy.ToString(CultureInfo.InvariantCulture), this.Owner.ParamNumberFormat);
        }

        protected override bool TryParse(string text, out double parsed)
        {
            return double.TryParse(text, NumberStyles.Float, this.Owner.ParamNumberFormat, out parsed);
        }

        protected override string Validate()
        {
            // The maximum is checked before the minimum, so only one limit error is returned.
            if (this.Value > this.Max)
            {
                return ValidationResult.MaxValueLimit.ToString();
            }

            return this.Value < this.Min ? ValidationResult.MinValueLimit.ToString() : null;
        }
    }
}
