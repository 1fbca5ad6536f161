/*
 * Maps a value whose text parses as a boolean to a visibility: true gives Visible and false gives
 * Collapsed. A null or unparsable value is swallowed by the empty catch and leaves the default
 * Visible. Converting back returns the value unchanged.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace BelneVel.WorkVisual.Trace.Analysis.util
{
    public class BooleanToHiddenVisibility : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var visibility = Visibility.Visible;

            try
            {
                if (Boolean.Parse(value.ToString()))
                {
                    visibility = Visibility.Visible;
                }
                else
                {
                    visibility = Visibility.Collapsed;
                }
            }
            catch (Exception)
            {
            }

            return visibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
