using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;

    /// <summary>
    /// Maps the highlighted state to a brush and/or a visibility.
    /// </summary>
    public class HighlightedBrushConverter : IValueConverter
    {
        /// <summary>
        /// Converts the value to a brush.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The brush.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Target types are compared exactly, so a target typed as SolidColorBrush or object
            // takes the pass-through branch. For the three known targets, value must be a bool.
            if (targetType == typeof(Brush))
            {
                return ((bool)value) ? Brushes.LightBlue : Brushes.Transparent;
            }
            else if (targetType == typeof(Visibility))
            {
                return ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (targetType == typeof(Thickness))
            {
                // Highlighted gives a uniform border of 2, otherwise 0.
                return ((bool)value) ? new Thickness(2) : new Thickness(0);
            }
            else
            {
                return value;
            }
        }
        
        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is passed back unchanged, with no reverse mapping.
            return value;
        }
    }
}
