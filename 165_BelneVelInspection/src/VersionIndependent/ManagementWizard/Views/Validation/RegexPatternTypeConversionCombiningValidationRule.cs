using System;
using System.Globalization;
using System.Windows.Controls;
using BelneVel.CoreUtil.Logging;
using BelneVel.Controls.Validation;
using BelneVel.Inspection.Properties;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Views.Validation
{
    /// <summary>
    /// A combining class which checks the input value
    /// against validation constraints and tries to convert it to
    /// the DataType which is defined.
    /// </summary>
    public class RegexPatternTypeConversionCombiningValidationRule : ValidateByRegexPattern
    {
        /// <summary>
        /// Gets or sets the type of the conversion target.
        /// </summary>
        /// <value>The type of the conversion target.</value>
        public Type ConversionTargetType { get; set; }

        /// <summary>
        /// Gets or sets the parameter binding container.
        /// </summary>
        /// <value>The parameter binding container.</value>
        public ParameterBindingContainer ParameterBindingContainer { get; set; }

        /// <summary>
        /// Performs validation checks on a value.
        /// </summary>
        /// <param name="value">The value from the binding target to check.</param>
        /// <param name="cultureInfo">The culture to use in this rule.</param>
        /// <returns>
        /// A <see cref="T:System.Windows.Controls.ValidationResult"/> object.
        /// </returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // A missing container or an unset bound parameter throws here, before any validation
            // runs.
            var parameterAdapter = ParameterBindingContainer.BoundParameter;

            // First validate with regex
            var regexValidationResult = base.Validate(value, cultureInfo);
            if (!regexValidationResult.IsValid)
            {
                parameterAdapter.IsValid = false;
                return regexValidationResult;
            }

            // Without a target type only the regex check applies and the value is accepted.
            if (ConversionTargetType == null)
            {
                DebugLogger.WriteWarning("General", "No conversion target type has been defined.", -1);
                parameterAdapter.IsValid = true;
                return ValidationResult.ValidResult;
            }

            try
            {
                // i need to explitly check for double, since type double should be more specific than float, but its not
                // because parsing double numbers as floats is inaccurate some times
                if (ConversionTargetType == typeof(double))
                {
                    // Only the matching conversion runs; the result is discarded, the call serves
                    // only to see whether it throws. Types other than double, float and int pass
                    // unconverted.
                    Convert.ToDouble(value);
                }

                if (ConversionTargetType == typeof(float))
                {
                    Convert.ToSingle(value);
                }

                if (ConversionTargetType == typeof(int))
                {
                    Convert.ToInt32(value);
                }
            }
            catch (FormatException)
            {
                parameterAdapter.IsValid = false;
                return new ValidationResult(false, ErrorMessage);
            }
            catch (InvalidCastException)
            {
                parameterAdapter.IsValid = false;
                return new ValidationResult(false, ErrorMessage);
            }
            catch (OverflowException)
            {
                parameterAdapter.IsValid = false;
                return new ValidationResult(false, Resources.OverflowExceptionMessage);
            }
            catch (Exception)
            {
                parameterAdapter.IsValid = false;
                return new ValidationResult(false, Resources.UnkownValidationErrorMessage);
            }

            // Every outcome sets the adapter's IsValid, so the plan's IsValid reflects the last
            // validation of each parameter.
            parameterAdapter.IsValid = true;
            return ValidationResult.ValidResult;
        }
    }
}
