namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.Views.Converter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.CoreUtil.Logging;

    /// <summary>
    /// <see cref="IValueConverter"/> implementation for converting a boolean value to true if it matches the expected value.
    /// </summary>
    public class ConditionalBooleanToTrueConverter : IValueConverter
    {
        /// <summary>
        /// Converts the given value only if it is parseable to boolean and if the input value matches to the given expected value in <paramref name="parameter"/>.
        /// </summary>
        /// <returns>
        /// A converted value if the conversion was successful; otherwise <see cref="Binding.DoNothing"/>.
        /// </returns>
        /// <param name="value">The value produced by the binding source.</param><param name="targetType">The type of the binding target property.</param><param name="parameter">The converter parameter to use.</param><param name="culture">The culture to use in the converter.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed bool. A null or any other type throws here before the
            // parameter is checked.
            var actualValue = (bool)value;

            bool expectedValue;
            // The parameter is read as text, so both the bool false and the string "False" work. A
            // null parameter throws.
            if (!bool.TryParse(parameter.ToString(), out expectedValue))
            {
                // The warning names the value's type, but the parameter is what failed to parse.
                DebugLogger.WriteWarning(
                    "General",
                    "Invalid value type '{0}' for {1}'s Convert() invocation.".FormatInvariant(
                        value.GetType().FullName,
                        typeof(ConditionalBooleanToTrueConverter).FullName));
                return Binding.DoNothing;
            }

            // A match yields true. A mismatch yields DoNothing rather than false, so the target
            // keeps its current value. This suits radio buttons where only the checked one should
            // write.
            if (actualValue == expectedValue)
            {
                return true;
            }

            return Binding.DoNothing;
        }

        /// <summary>
        /// Does nothing and returns <see cref="Binding.DoNothing"/>.
        /// </summary>
        /// <returns>
        /// <see cref="Binding.DoNothing"/>
        /// </returns>
        /// <param name="value">The value that is produced by the binding target.</param><param name="targetType">The type to convert to.</param><param name="parameter">The converter parameter to use.</param><param name="culture">The culture to use in the converter.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DebugLogger.WriteWarning(
                "General",
                "Unexpected call of {0}'s ConvertBack().".FormatInvariant(
                    typeof(ConditionalBooleanToTrueConverter).FullName));
            return Binding.DoNothing;
        }
    }
}
