/*
 * One-way converter from bool to Visibility, where the parameter picks which of two opposite
 * states is shown.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;

namespace BelneVel.Editors.Common
{
    public class SpecialVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string p = parameter as string;
            // The value is unboxed directly, so it must be a bool.
            if ((bool)value)
            {
                // "block" hides when true and shows when false; "box" does the reverse; any other
                // parameter falls through to Visible.
                if (p == "block")
                {
                    return Visibility.Hidden;
                }
                if (p == "box")
                {
                    return Visibility.Visible;
                }
            }
            else
            {
                if (p == "block")
                {
                    return Visibility.Visible;
                }
                if (p == "box")
                {
                    return Visibility.Hidden;
                }
            }
            return Visibility.Visible;
        }

        /// <summary>
        /// Only forward conversion is supported; this throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
