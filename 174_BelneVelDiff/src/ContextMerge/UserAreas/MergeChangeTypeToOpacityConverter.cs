/*
 * Turns a MergeChangeType from a WPF binding into an opacity. The two dimmed change types give
 * 0.3; every other value, including null or input that is not a MergeChangeType, gives full
 * opacity 1.0.
 */
using System;
using System.Globalization;
using BelneVel.Merge;

namespace BelneVel.Diff.ContextMerge.UserAreas
{
    public class MergeChangeTypeToOpacityConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is MergeChangeType changeType))
            {
                return 1.0;
            }

            switch (changeType)
            {
                case MergeChangeType.Equal:
                case MergeChangeType.EqualNotDraggable:
                case MergeChangeType.Changed:
                case MergeChangeType.UserAreaState:
                    return 1.0;
                case MergeChangeType.SpecialMMData:
                case MergeChangeType.Offline:
                    return 0.3;
                default:
                    return 1.0;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding is one-way, and returning Binding.DoNothing tells WPF to leave the
            // source value as it is.
            return System.Windows.Data.Binding.DoNothing;
        }
    }
}
