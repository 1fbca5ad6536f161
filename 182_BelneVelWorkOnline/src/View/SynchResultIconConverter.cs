/*
 * Turns a SyncResultType into an image for WPF bindings. SynchSucceeded gets the Accept icon from
 * the application's pack resources, and null or any other result gets noIcon. A new BitmapImage is
 * created on every successful conversion rather than cached. The converter works one way only.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.View
{
    [System.Windows.Data.ValueConversion(
        typeof(SyncResultType),
        typeof(System.Drawing.Icon))]
    public class SynchResultIconConverter : System.Windows.Data.IValueConverter
    {
        private readonly BitmapImage noIcon;
        #region IValueConverter

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Checked before the cast because unboxing null into the enum would throw.
            if (value == null)
                return noIcon;
            switch ((SyncResultType) value)
            {
                case SyncResultType.SynchSucceeded:
                    return new BitmapImage(
                        new Uri("pack://application:,,,/BelneVel.WorkOnline;component/Resources/Accept.ico"));
                default:
                    return noIcon;
            }
        }

        public object ConvertBack(
            object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Throws for any input, so bindings using this converter must not write back.
            throw new NotSupportedException("Conversion of the icon is not supported!");
        }

        #endregion
    }
}
