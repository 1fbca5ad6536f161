/*
 * WPF one-way converter that returns MissingValue when the bound merge action equals ActionToCheck
 * and its negation otherwise. With the defaults, an Add item yields false and any other action
 * yields true. The bound value must be a MergeAction, because it is cast directly.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.View.Converter
{
    internal class ItemMissingToBoolConverter : IValueConverter
    {
        public ItemMissingToBoolConverter()
        {
            MissingValue = false;
            ActionToCheck = MergeAction.Add;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((MergeAction) value) == ActionToCheck ? MissingValue : !MissingValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public MergeAction ActionToCheck { get; set; }

        public bool MissingValue { get; set;  }
    }
}
