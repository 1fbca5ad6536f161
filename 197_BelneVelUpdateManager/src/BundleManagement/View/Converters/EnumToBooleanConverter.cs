/*
 * Binds an enum value to a boolean by comparing the value's name with the converter parameter, and
 * converts back by parsing the parameter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace BelneVel.UpdateManager.BundleManagement.View.Converters
{
    public class EnumToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value == DependencyProperty.UnsetValue) return DependencyProperty.UnsetValue;
            if (parameter == null || parameter == DependencyProperty.UnsetValue) return DependencyProperty.UnsetValue;

            // Only boxed enum values pass, since their runtime type derives directly from
            // System.Enum. A value named Install with parameter "install" gives true, because the
            // match ignores case.
            if (typeof(Enum) != value.GetType().BaseType) return DependencyProperty.UnsetValue;

            var checkValue = value.ToString();
            var targetValue = parameter.ToString();
            return checkValue.Equals(targetValue, StringComparison.InvariantCultureIgnoreCase);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null) return null;

            var useValue = (bool) value;
            var targetValue = parameter.ToString();
            // False maps to null. True parses the parameter as the target enum, and Enum.Parse
            // here matches case exactly.
            if (!useValue) return null;

            return Enum.Parse(targetType, targetValue);
        }
    }
}
