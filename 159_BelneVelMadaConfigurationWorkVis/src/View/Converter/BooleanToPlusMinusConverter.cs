/*
 * Maps a boolean to "+" or "-" for bindings and back. A null value shows "-", and any string other
 * than "+", including null, converts back to false.
 */
#region $REV_GUARD$
using System;
using System.Windows.Data;

#endregion $REV_GUARD$

namespace BelneVel.MadaConfiguration.WorkVisual.View.Converter
{
    #region $REV_AUTO_FIELDS$

    #endregion $REV_AUTO_FIELDS$

    public class BooleanToPlusMinusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value != null && (bool)value ? "+" : "-";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (string)value == "+";
        }
    }
}
