/*
 * Gives false for the None action and true for any other action.
 */
using System;
using System.Windows.Data;

namespace BelneVel.Merge.UI.Converters
{
    public class MergeActionNoneToFalseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value becomes an empty nullable, which is not equal to None, so it yields
            // true.
            var mergeAction = (MergeAction?)value;
            return mergeAction != MergeAction.None;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
