using System;
using System.Globalization;
using System.Windows.Controls;

namespace UX.LanviTix.ProcessLayer.Shared.ValidationRule
{
    /// <summary>
    /// Accepts values between MinWrapper.Value and MaxWrapper.Value; both bounds default to 0, so
    /// with defaults only 0 passes, and only if both bounds are included.
    /// </summary>
    public class ValueRangeValidator : DoubleValidatorBase
    {
        private IValidatorDependencyWrapper maxWrapper = new ValidatorDependencyWrapper();
        private IValidatorDependencyWrapper minWrapper = new ValidatorDependencyWrapper();

        #region properties

        /// <summary>
        ///     Setting to <code>true</code> includes maximum value to valid range.
        /// </summary>
        public bool IsMaxIncluded { get; set; }

        /// <summary>
        ///     Setting to <code>true</code> includes minimum value to valid range.
        /// </summary>
        public bool IsMinIncluded { get; set; }

        /// <summary>
        ///     Gets or Sets Maximum value of wrapper.
        /// </summary>
        public virtual IValidatorDependencyWrapper MaxWrapper
        {
            get => this.maxWrapper;
            set => this.maxWrapper = value ?? throw new ArgumentNullException(nameof(this.MaxWrapper));
        }

        /// <summary>
        ///     Gets or Sets Minimum value of wrapper.
        /// </summary>
        public virtual IValidatorDependencyWrapper MinWrapper
        {
            get => this.minWrapper;
            set => this.minWrapper = value ?? throw new ArgumentNullException(nameof(this.MinWrapper));
        }

        #endregion

        #region implementation

        /// <summary>
        ///     Checks the validity of value in context of minimal and maximal limits.
        /// </summary>
        /// <param name="value">Value to check.</param>
        /// <param name="cultureInfo">CultureInfo.</param>
        /// <returns>Validation result.</returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ValidationResult baseResult = base.Validate(value, cultureInfo);

            // Parse failures return the base error before any range check.
            if (baseResult != ValidationResult.ValidResult)
            {
                return baseResult;
            }

            // Included bounds accept equality: min 0 and max 10 both included accept 0 and 10;
            // excluded reject them.
            var minOutOfRange = this.IsMinIncluded
                ? this.ParsedValue < this.MinWrapper.Value
                : this.ParsedValue <= this.MinWrapper.Value;
            var maxOutOfRange = this.IsMaxIncluded
                ? this.ParsedValue > this.MaxWrapper.Value
                : this.ParsedValue >= this.MaxWrapper.Value;

            // The message shows both bounds whichever one was violated.
            return minOutOfRange || maxOutOfRange ? new ValidationResult(false,
                    string.Format(Properties.Resources.ValueOutOfRangeErrorTooltip2, this.MinWrapper.Value,
                        this.MaxWrapper.Value)) :
                ValidationResult.ValidResult;
        }

        #endregion
    }
}
