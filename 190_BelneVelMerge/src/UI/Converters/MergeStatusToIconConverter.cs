/*
 * Maps a notification type to the resource path of its icon; None gets no icon.
 */
using System;

using System.Windows.Data;

namespace BelneVel.Merge.UI.Converters
{
    public class MergeStatusToIconConverter : IValueConverter
    {
        public string InformationIcon { get; } = @"/BelneVel.Controls;component/Resources/Information.ico";
        public string WarningIcon { get; } = @"/BelneVel.Controls;component/Resources/Warning.ico";
        public string ErrorIcon { get; } = @"/BelneVel.Controls;component/Resources/Error.ico";

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch ((NotificationType)value)
            {
                case NotificationType.None:
                    return null;
                // Info and Hint are aliases of Information, so they also get the information icon.
                case NotificationType.Information:
                    return InformationIcon;
                case NotificationType.Warning:
                    return WarningIcon;
                case NotificationType.Error:
                    return ErrorIcon;
                // A number outside the four defined values, such as a cast 7, throws instead of
                // returning no icon.
                default:
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
