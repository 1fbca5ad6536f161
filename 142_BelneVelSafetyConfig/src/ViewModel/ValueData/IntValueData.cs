/*
 * Adds int range checking to the value base. The limits come from the parameter description when
 * it is a signed range and otherwise span all of int, so Validate then never reports an error.
 */
using System;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories.DevUserSettings;
using BelneVel.SafetyConfig.ViewModel.Model;

namespace BelneVel.SafetyConfig.ViewModel.ValueData
{
    /// <summary>
    /// A signed integer parameter value, limited to the range of its parameter description.
    /// </summary>
    public class IntValueData : ValueDataBase<int>, IIntValueData
    {
        public IntValueData(ParameterDataObject owner, string id)
            : base(owner, id, false, null)
        {
        }

        public int Max => (this.Parameter as ParameterSRange)?.MaxValue ?? int.MaxValue;

        public int Min => (this.Parameter as ParameterSRange)?.MinValue ?? int.MinValue;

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
