using System;
using System.Windows;
using System.Windows.Data;

namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    /// <summary>
    /// This class is used in the link template to choose the template link detail template.
    /// It returns the Visible or Hidden object dependant on the parameter given to it.
    /// If the parameter is not set, the data set is beeing returned.
    /// </summary>
    public class LinkDataConverter : IValueConverter
    {
        /// <summary>
        /// Converter class. What shall happen when the value is getting to this converter.
        /// </summary>
        /// <param name="value">The value to convert. Might be a bool or a string.</param>
        /// <param name="targetType">Neither used nor specified.</param>
        /// <param name="parameter">The parameter could be Visibility or something else.</param>
        /// <param name="culture">The used culture.</param>
        /// <returns>The desired object or value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Without a parameter the value passes through unchanged.
            if (parameter == null)
            {
                return value;
            }
            else if (parameter.ToString() == "Visibility")
            {
                // The comparison is exact and case-sensitive. For "Visibility", value must be a
                // bool; any other parameter returns the value unchanged.
                return this.ConvertVisibility((bool)value);
            }

            return value;
        }
        
        /// <summary>
        /// Not used. Throws no exception.
        /// </summary>
        /// <param name="value">Not used.</param>
        /// <param name="targetType">Not used.</param>
        /// <param name="parameter">Not used.</param>
        /// <param name="culture">Not used.</param>
        /// <returns>Returns input as presented.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is passed back as is, so two-way bindings receive the UI value unaltered.
            return value;
        }

        /// <summary>
        /// Returns the visibility depending on the value.
        /// </summary>
        /// <param name="value">The boolean value to be converted.</param>
        /// <returns>The visibility as object.</returns>
        private object ConvertVisibility(bool value)
        {
            if (value)
            {
                return Visibility.Visible;
            }

            // False gives Collapsed, so the element also gives up its layout space.
            return Visibility.Collapsed;
        }
    }
}
