/*
 * Negates a boolean in both binding directions. Null stays null, and both nullable and plain
 * boolean targets are supported.
 */
using System;
using System.Windows.Data;

namespace BelneVel.Merge.UI.Converters
{
    internal class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return InvertBool(value, targetType);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return InvertBool(value, targetType);
        }

        private static object InvertBool(object value, Type targetType)
        {
            if (value == null)
            {
                return null;
            }

            // The value always has a value here, because null returned above. A boxed bool is
            // negated and returned as a nullable for the nullable target.
            if ((targetType == typeof(bool?) && value is bool?)
                || (targetType == typeof(bool?) && value is bool))
            {
                var val = (bool?)value;
                return val.HasValue ? !val.GetValueOrDefault() : (bool?)null;
            }

            if (targetType == typeof(bool) && value is bool)
            {
                return !(bool)value;
            }

            // Any other pairing throws, for example a bool bound to an object or string target, or
            // a value that isn't boolean.
            throw new InvalidOperationException($"The value ({value.GetType()}) is not convertible to target type {targetType}");
        }
    }
}
