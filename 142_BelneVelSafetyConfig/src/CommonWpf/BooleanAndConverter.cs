using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.CommonWpf
{
    /// <summary>
    /// Multi binding converter that evaluates multiple binding states in AND operator manner.
    /// </summary>
    public class BooleanAndConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts the values.
        /// </summary>
        /// <param name="values">The values, which are bound to the source objects.</param>
        /// <param name="targetType">Type of the target dependency property.</param>
        /// <param name="parameter">The converter parameter to use. If this parameter equals string "NOR" a NOR operation is performed; any other value than "AND" performs an OR operation.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// Returns the a converted value. If the method returns null, the valid null value is used.
        /// A return value of <see cref="DependencyProperty.UnsetValue" /> indicates that the converter did not produce a value, and that the binding will use the <see cref="System.Windows.Data.BindingBase.FallbackValue" />
        /// if it is available, or else will use the default value. A return value of <see cref="Binding.DoNothing" /> indicates that the binding does not transfer the value or use the <see cref="System.Windows.Data.BindingBase.FallbackValue" />
        /// or the default value.
        /// </returns>
        [ExcludeFromAutomaticTest]
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // NOR is only recognised when a parameter is given. Because "NOR" is not "AND", the
            // loop then runs as OR and the result is negated at the end. A null parameter or "and"
            // in any case gives AND. Any other text, such as "OR" or "xyz", gives OR.
            bool nor = parameter != null && string.Equals(parameter.ToString(), "NOR", StringComparison.InvariantCultureIgnoreCase);
            bool and = parameter == null || string.Equals(parameter.ToString(), "AND", StringComparison.InvariantCultureIgnoreCase);

            // The seed is true for AND and false for OR. With no values, AND returns true, OR
            // false and NOR true.
            bool result = and;
            for (int i = 0; i < values.Length; i++)
            {
                // An unset value returns false at once, even in NOR mode, because this return
                // skips the final negation.
                if (values[i] == DependencyProperty.UnsetValue)
                {
                    return false;
                }

                // The loop never stops early once the result is settled, so a later UnsetValue
                // still forces false. For example, OR over (true, UnsetValue) gives false.
                if (values[i] is bool)
                {
                    if (and)
                    {
                        result = result && (bool)values[i];
                    }
                    else
                    {
                        result = result || (bool)values[i];
                    }
                }
                else
                {
                    // A non-bool value counts as true when it is non-null. AND over (true, "x")
                    // gives true, while AND over (true, null) gives false.
                    if (and)
                    {
                        result = result && values[i] != null;
                    }
                    else
                    {
                        result = result || values[i] != null;
                    }
                }
            }

            // Negation applies only in NOR mode. For example, NOR over (false, null) gives true.
            return nor ? !result : result;
        }

        /// <summary>
        /// Converts a binding target value to the source binding values.
        /// </summary>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetTypes">The types of the sources to convert back.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// Returns an array of System.Object values.
        /// </returns>
        /// <remarks>
        /// Operation not supported
        /// </remarks>
        [Throws(typeof(NotSupportedException))]
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The converter is one-way only, so any binding that writes back to its sources throws
            // here.
            throw new NotSupportedException();
        }
    }
}
