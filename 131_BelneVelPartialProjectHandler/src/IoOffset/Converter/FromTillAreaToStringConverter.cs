/*
 * Joins exactly two bound values into one range text, so a start of 3 and an end of 7 display as
 * "3 - 7".
 */
namespace BelneVel.PartialProjectHandler.IoOffset.Converter
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;

    public class FromTillAreaToStringConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other count of values gives null, so nothing is shown.
            if (values.Any() && values.Length == 2)
            {
                return string.Format("{0} - {1}", values[0], values[1]);
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
