/*
 * Maps a MergeAction to an opacity so that an item missing on this side is drawn faded. The source
 * side fades on TargetRestored, and the target side fades on SourceRestored. Every other action
 * gives full opacity 1. The fade level defaults to 0.2.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using BelneVel.Merge;

namespace BelneVel.Diff.ContextMerge.Files.Views.Converters
{
    internal class ItemMissingToOpacityConverter : IValueConverter
    {
        public ItemMissingToOpacityConverter()
        {
            Opacity = 0.2;
            this.IsSourceSide = false;
        }

        public bool IsSourceSide { get; set; }

        public double Opacity { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxes directly, so a null or non-MergeAction value throws instead of falling
            // through to 1.
            var action = (MergeAction) value;
            if (this.IsSourceSide)
            {
                if (action == MergeAction.TargetRestored)
                {
                    return this.Opacity;
                }
            }
            else
            {
                if (action == MergeAction.SourceRestored)
                {
                    return this.Opacity;
                }
            }
            return 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
