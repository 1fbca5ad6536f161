/*
 * Enables a menu or button when the bound item count is positive. A count of 0 gives false.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace BelneVel.Diff.ContextMerge.Files.Views.Converters
{
    public class MenuItemsCountToEnabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var number = (int?) value;
            if (number == null)
            {
                // DoNothing leaves the target's current value in place when no count is available.
                return Binding.DoNothing;
            }
            return number > 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
