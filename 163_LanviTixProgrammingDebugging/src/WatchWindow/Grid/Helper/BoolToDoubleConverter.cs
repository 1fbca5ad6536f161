/*
 * Converts a bound bool to one of two configurable doubles, 1.0 and 0.0 by default, for one-way
 * WPF bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LanviTix.Programming.Debugging.WatchWindow.Grid.Helper
{
    internal class BoolToDoubleConverter : IValueConverter
    {
        #region Constructors

        public BoolToDoubleConverter()
        {
            TrueValue = 1.0;
            FalseValue = 0.0;
        }

        #endregion

        #region Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool v = false;
            int count = 0;
            if (value is bool)
            {
                v = (bool)value;
                count = 1;
            }
            // count is 1 only for boxed bool input, so the mask yields TrueValue only for true;
            // null or any other type gives FalseValue.
            return ((count & (v ? 1 : 0)) != 0) ? TrueValue : FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Passes the target value back unchanged, without mapping it to a bool.
            return value;
        }

        #endregion

        #region Properties

        public double TrueValue { get; set; }

        public double FalseValue { get; set; }

        #endregion
    }
}
