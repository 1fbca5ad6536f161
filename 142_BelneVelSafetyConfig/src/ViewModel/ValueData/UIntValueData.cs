/*
 * Adds uint range checking to the value base. The limits come from the parameter description when
 * it is an unsigned range and otherwise span all of uint, so no value can then fail.
 */
using System;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using BelneVel.SafetyConfig.ViewModel.Model;

namespace BelneVel.SafetyConfig.ViewModel.ValueData
{
    /// <summary>
    /// An unsigned integer parameter value, limited to the range of its parameter description.
    /// </summary>
    public class UIntValueData : ValueDataBase<uint>, IUIntValueData
    {
        public UIntValueData(ParameterDataObject owner, string id)
            : this(owner, id, false, null)
        {
        }

        public UIntValueData(ParameterDataObject owner, string id, bool readOnly, EventHandler<EventArgs> valueChanged)
            : base(owner, id, readOnly, valueChanged)
        {
        }

        public uint Max => (this.Parameter as ParameterURange)?.MaxValue ?? uint.MaxValue;

        /// <summary>
        /// The fallback uint.MinValue is 0, so without a range the lower check never fails.
        /// </summary>
        public uint Min => (this.Parameter as ParameterURange)?.MinValue ?? uint.MinValue;

        protected override string Validate()
        {
            if (this.Value > this.Max)
            {
                // The maximum is checked before the minimum, so only one limit error is returned.
                return ValidationResult.MaxValueLimit.ToString();
            }

            return this.Value < this.Min ? ValidationResult.MinValueLimit.ToString() : null;
        }
    }
}
