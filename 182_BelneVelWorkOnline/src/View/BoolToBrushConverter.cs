/*
 * Converts a value to a brush for WPF bindings: TrueValue when it reads as true, FalseValue
 * otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace BelneVel.WorkOnline.View
{
    public class BoolToBrushConverter : IValueConverter
    {
        #region Properties

        public Brush FalseValue { get; set; }

        public Brush TrueValue { get; set; }

        #endregion Properties

        #region Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Convert.ToBoolean treats null as false, so an unset value shows FalseValue; a value
            // it cannot convert throws.
            if (!System.Convert.ToBoolean(value))
            {
                return FalseValue;
            }
            return TrueValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Yields true only for TrueValue; FalseValue or any other brush gives false.
            return Equals(TrueValue, value);
        }

        #endregion Methods
    }
}
