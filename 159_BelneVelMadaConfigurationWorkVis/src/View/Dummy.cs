using System;
using System.Globalization;
using System.Windows.Data;

namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    /// <summary>
    /// Class for the using as source in binding to prevent the wrong binding of DataContext instead of given source.  
    /// </summary>
    public class Dummy : IValueConverter
    {
        /// <summary>
        /// Convert method to access the value object.
        /// </summary>
        /// <param name="value">The value object</param>
        /// <param name="targetType">is not used</param>
        /// <param name="parameter">is not used</param>
        /// <param name="culture">is not used</param>
        /// <returns>The result.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is returned unchanged, including null.
            return value;
        }

        /// <summary>
        /// Convert back method. Not used.
        /// </summary>
        /// <param name="value">is not used</param>
        /// <param name="targetType">is not used</param>
        /// <param name="parameter">is not used</param>
        /// <param name="culture">is not used</param>
        /// <returns>Throws an exception.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter is one-way only; a TwoWay binding throws here when it writes back.
            throw new NotSupportedException();
        }
    }
}
