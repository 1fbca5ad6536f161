using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Globalization;

namespace BelneVel.PrintManager
{
    /// <summary>
    /// Converts a BitmapSource to visibility (if BitmapSource is null than Visibility.Collapsed otherwise Visible)
    /// </summary>
    [ValueConversion(typeof(BitmapSource), typeof(Visibility))]
    public class BitmapSourceToVisibilityConverter : IValueConverter
    {
        #region <IValueConverter Members>

        /// <summary>
        /// Converts a BitmapSource to visibility (if BitmapSource is null than Visibility.Collapsed otherwise Visible)
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any non-null value, not only a BitmapSource, yields Visible; null hides the element
            // instead of leaving an empty gap.
            return value == null ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; a TwoWay binding through this converter throws when the target
            // changes.
            throw new NotSupportedException();
        }

        #endregion
    }
}
