/*
 * Converts a boolean one-column flag into grid placement, chosen by the parameter text. "Row"
 * gives 1 when true and 0 when false, "RowSpan" gives 1 or 2, and any other parameter returns the
 * flag unchanged. A null parameter or non-bool value throws, and ConvertBack is unsupported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BelneVel.MadaConfiguration.WorkVisual
{
    public class HeaderDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string displayType = parameter.ToString();
            bool displayOneColumn = (bool)value;

            if (displayType == "Row")
            {
                return displayOneColumn ? 1 : 0;
            }

            if (displayType == "RowSpan")
            {
                return displayOneColumn ? 1 : 2;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
