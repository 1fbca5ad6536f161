/*
 * One-way converter that answers whether a bound Type equals the Type given as the converter
 * parameter.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LanviTix.Utils.Ui.Converter
{
    public class TypeToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Exact match only: a subclass gives false, and so does a value or parameter that is
            // not a Type.
            if ((value is Type objectType) && (parameter is Type targetFramework))
            {
                return objectType == targetFramework;
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
