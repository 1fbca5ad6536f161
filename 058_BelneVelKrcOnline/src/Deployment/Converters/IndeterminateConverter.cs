/*
 * Turns a progress value into a flag telling whether the progress is indeterminate.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BelneVel.KrcOnline.Deployment.Converters
{
    public class IndeterminateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
           // For example, 42.0 gives false, while -1.0, 150.0, null or a boxed int give true.
           return value is double progress ? progress < 0 || progress > 100 : true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
