using System;
using System.Windows.Data;

namespace BelneVel.WorkOnline
{
    /// <summary>
    /// Converts a boolean value to a new opacity value.
    /// </summary>
    public class BoolToOpacityConverter : IValueConverter
    {
        /// <summary>
        /// Ctor.
        /// </summary>
        public BoolToOpacityConverter()
        {
            // True yields half opacity, for example for dimmed items. Both values can be
            // overridden from XAML.
            TrueValue = 0.5;
            FalseValue = 1;
        }

        /// <summary>
        /// Gets or sets the new value to assign when the boolean value is true.
        /// </summary>
        public double TrueValue { get; set; }

        /// <summary>
        /// Gets or sets the new value to assign when the boolean value is false.
        /// </summary>
        public double FalseValue { get; set; }

        /// <summary>
        /// Converts a specified value into a new opacity value. If value is not a boolean value, this
        /// method will always evaluate false. To change the values to assign use the <see cref="TrueValue"/>
        /// and the <see cref="FalseValue"/> property.
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">A parameter.</param>
        /// <param name="culture">A culture.</param>
        /// <returns>The opacity as double.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value or a value that is not a bool gives FalseValue.
            return value is bool && (bool)value ? TrueValue : FalseValue;
        }

        /// <summary>
        /// Converting back is not supported and will at any time throw an exception.
        /// </summary>
        /// <param name="value">The value to check.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">A parameter.</param>
        /// <param name="culture">A culture.</param>
        /// <returns>bool</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
