using System;
using System.Globalization;
using System.Windows.Data;

namespace BelneVel.Debugging
{
    /// <summary>
    /// Maps a bool to an opacity so that elements can fade instead of collapsing; the defaults are
    /// fully visible for true and transparent for false.
    /// </summary>
    public class BoolToOpacityConverter : IValueConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BoolToOpacityConverter"/> class.
        /// </summary>
        public BoolToOpacityConverter()
        {
            TrueValue = 1.0;
            FalseValue = 0.0;
        }

        /// <summary>
        /// Gets or sets the value returned when the value parameter is true.
        /// </summary>
        public double TrueValue
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the value that is set when the value parameter is <c>false</c>.
        /// </summary>
        public double FalseValue
        {
            get;
            set;
        }

        /// <summary>
        /// Converts a bool value to a double value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">
        /// The type of the binding target property.
        /// </param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or a non-bool value counts as false and yields FalseValue.
            return value is bool && (bool)value ? TrueValue : FalseValue;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">
        /// The type to convert to.
        /// </param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is passed back unchanged and is never turned back into a bool.
            return value;
        }
    }
}
