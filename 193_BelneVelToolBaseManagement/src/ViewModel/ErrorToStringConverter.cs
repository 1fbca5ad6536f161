using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace BelneVel.ToolBaseManagement.ViewModel
{
    /// <summary>
    /// Converter for ValidationErrors to strings
    /// </summary>
    public class ErrorToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converts.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not a ValidationError, including null, becomes an empty string, so
            // the binding never shows an error text for it.
            var error = value as ValidationError;

            return error != null ? error.ErrorContent : string.Empty;
        }

        /// <summary>
        /// Converts back,
        /// Method is not implemented.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This converter works one way only, from error to text.
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
