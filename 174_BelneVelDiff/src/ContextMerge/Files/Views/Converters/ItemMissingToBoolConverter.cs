/*
 * Converts a MergeAction to a bool that says whether the item counts as missing on the side this
 * converter is configured for. The source side treats TargetRestored as missing, and the target
 * side treats SourceRestored as missing. The bound value must be a MergeAction, because the cast
 * throws otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using BelneVel.Merge;

namespace BelneVel.Diff.ContextMerge.Files.Views.Converters
{
    internal class ItemMissingToBoolConverter : IValueConverter
    {
        public ItemMissingToBoolConverter()
        {
            this.MissingValue = false;
            this.IsSourceSide = false;
        }

        public bool IsSourceSide { get; set; }

        public bool MissingValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var action = (MergeAction) value;
            if (this.IsSourceSide && action == MergeAction.TargetRestored)
            {
                // With the defaults, only SourceRestored yields false and every other action
                // yields true.
                return this.MissingValue;
            }
            if (!this.IsSourceSide && action == MergeAction.SourceRestored)
            {
                return this.MissingValue;
            }
            // Every action that does not match the configured side gets the opposite of
            // MissingValue.
            return !this.MissingValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
