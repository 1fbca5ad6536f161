/*
 * Chooses between two brushes set from markup according to a boolean bound value. Binding back is
 * not supported.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace BelneVel.CellConfiguration.View.Converters
{
    public class BooleanToBrushConverter : IValueConverter
    {
        #region Publics

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is cast directly, so null or a value that is not a bool throws instead of
            // falling back to FalseBrush.
            return ((bool)value) ? TrueBrush : FalseBrush;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Properties

        public Brush FalseBrush { get; set; }

        public Brush TrueBrush { get; set; }

        #endregion
    }
}
