/*
 * Multi-value converter that reports whether an index is the last one of a collection, given the
 * index and the count as two ints.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace LanviTix.BrakeTest.Converters
{
    public class IsLastIndexConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if ( values is null ||
                (values.Length != 2) ||
                !values.All(value => value is int))
            {
                return DependencyProperty.UnsetValue;
            }

            var actualIndex = (int)values[0];
            var count = (int)values[1];

            // The index is zero-based: index 2 with count 3 gives 3 == 3, so the result is true.
            return Equals(actualIndex + 1, count);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
