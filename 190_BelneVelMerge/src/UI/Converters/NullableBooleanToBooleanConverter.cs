/*
 * Replaces a null boolean with a default taken from the converter parameter, in both binding
 * directions.
 */
using System;
using System.Windows.Data;

namespace BelneVel.Merge.UI.Converters
{
    public class NullableBooleanToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return GetValue(value, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return GetValue(value, parameter);
        }

        private static object GetValue(object value, object parameter)
        {
            // Handles null and bool values; any other type, such as a string, yields false.
            if ((value == null) || (value is bool?))
            {
                bool defaultValue;
                // The parameter must be a real bool, and a XAML string such as "True" does not
                // count. Without one, the value is passed through unchanged, null included.
                if (!TryGetParameter(parameter, out defaultValue))
                {
                    return value;
                }

                // Example: null with parameter true gives true, while false stays false whatever
                // the parameter.
                return ((bool?)value).GetValueOrDefault(defaultValue);
            }

            return false;
        }

        private static bool TryGetParameter(object parameter, out bool defaultValue)
        {
            defaultValue = false;
            if (!(parameter is bool))
            {
                return false;
            }

            defaultValue = (bool)parameter;
            return true;
        }
    }
}
