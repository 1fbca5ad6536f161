using System;
using System.Globalization;
using System.Windows.Data;

namespace BelneVel.BrisaLio.CatalogExchange.View.Converter
{
    [ValueConversion(typeof(Version), typeof(string))]
    public class VersionToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Converts the Version value to a String.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The target type.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Returns null if value is null, otherwise a String.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null Version yields null rather than an empty string, so the bound text stays
            // unset.
            if (value == null)
            {
                return null;
            }

            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; binding this converter TwoWay throws when the target value changes.
            throw new NotSupportedException();
        }

        #endregion
    }
}
