/*
 * Checks that bound input is a number lying on the allowed side of a single threshold. Parsing is
 * left to the base validator. Only when parsing succeeds does CheckThreshold compare ParsedValue
 * with ThresholdWrapper.Value, taking the direction from ThresholdType and the strictness from
 * IsThresholdIncluded. A failing value yields the minimum or maximum tooltip with the threshold
 * value formatted into it.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using LanviTix.Properties;

namespace UX.LanviTix.ProcessLayer.Shared.ValidationRule
{
    public class ThresholdValueValidator : DoubleValidatorBase, IPropertyValidation
    {
        private IValidatorDependencyWrapper thresholdWrapper = new ValidatorDependencyWrapper();

        /// <inheritdoc />
        public string Validate(object value)
        {
            // The culture passed here is ignored by the base parse, which always uses the
            // invariant culture.
            ValidationResult result = Validate(value, CultureInfo.DefaultThreadCurrentUICulture);

            return result.IsValid ? null : result.ErrorContent.ToString();
        }

        #region properties

        public bool IsThresholdIncluded { get; set; }

        public ThresholdType ThresholdType { get; set; }

        public virtual IValidatorDependencyWrapper ThresholdWrapper
        {
            get => this.thresholdWrapper;
            set => this.thresholdWrapper = value ?? throw new ArgumentNullException(nameof(this.ThresholdWrapper));
        }

        #endregion

        #region implementation

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ValidationResult baseResult = base.Validate(value, cultureInfo);

            if (baseResult != ValidationResult.ValidResult)
            {
                return baseResult;
            }

            return this.CheckThreshold()
                ? new ValidationResult(false, string.Format(this.GetValueErrorTooltip(), this.ThresholdWrapper.Value))
                : ValidationResult.ValidResult;
        }

        /// <summary>
        /// Returns true when the value breaks the limit. For Minimum 5 with the threshold excluded,
        /// 5 gives 5 &lt;= 5, which is true, so it fails; with it included, 5 &lt; 5 is false and
        /// it passes. Any type other than Minimum is treated as a maximum.
        /// </summary>
        private bool CheckThreshold()
        {
            switch (this.ThresholdType)
            {
                case ThresholdType.Minimum:
                    return !this.IsThresholdIncluded
                        ? this.ParsedValue <= this.ThresholdWrapper.Value
                        : this.ParsedValue < this.ThresholdWrapper.Value;

                default:
                    return !this.IsThresholdIncluded
                        ? this.ParsedValue >= this.ThresholdWrapper.Value
                        : this.ParsedValue > this.ThresholdWrapper.Value;
            }
        }

        private string GetValueErrorTooltip()
        {
            switch (this.ThresholdType)
            {
                case ThresholdType.Minimum:
                    return Properties.Resources.ValueMinimumErrorTooltip2;
                default:
                    return Properties.Resources.ValueMaximumErrorTooltip2;
            }
        }

        #endregion
    }
}
