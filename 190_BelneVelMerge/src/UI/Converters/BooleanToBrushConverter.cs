using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace BelneVel.Merge.UI.Converters
{
    /// <summary>
    /// Maps a bool to one of two brushes. A null or non-bool value throws on the cast.
    /// </summary>
    public class BooleanToBrushConverter : IValueConverter
    {
        /// <summary>
        /// Get or set true brush.
        /// </summary>
        public Brush TrueBrush { get; set; }

        /// <summary>
        /// Get or set false brush.
        /// </summary>
        public Brush FalseBrush { get; set; }

        /// <summary>
        /// Converts boolean value into brush based.
        /// </summary>
        /// <param name="value">Input value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter for conversion.</param>
        /// <param name="culture">Culture info.</param>
        /// <returns>Brush based on target value.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An unset brush property returns null, which leaves the bound property without a
            // brush.
            if (!(bool)value)
            {
                return FalseBrush;
            }

            return TrueBrush;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        /// <param name="value">Input value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter for conversion.</param>
        /// <param name="culture">Culture info.</param>
        /// <returns>Nothing.</returns>
        /// <exception cref="NotSupportedException">Throw always because not supported.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
