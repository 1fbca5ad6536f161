/*
 * Maps a bound value to one of two cursors set from markup, for one-way WPF bindings. TrueCursor
 * is returned only for a boxed bool that is true. Null, false or any value that is not a bool
 * yields FalseCursor, which is null when that property was never set. ConvertBack always throws
 * NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Input;

namespace BelneVel.CellConfiguration.View.Converters
{
    public class BooleanCursorConverter : IValueConverter
    {
        public Cursor FalseCursor
        {
            get;
            set;
        }

        public Cursor TrueCursor
        {
            get;
            set;
        }

        public object Convert(object value,
                              Type targetType,
                              object parameter,
                              System.Globalization.CultureInfo culture)
        {
            Cursor returnValue = FalseCursor;
            if (value != null && value is bool && ((bool)value) == true)
                returnValue = TrueCursor;

            return returnValue;
        }

        public object ConvertBack(object value,
                                  Type targetType,
                                  object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
