/*
 * WPF one-way converter that dims items whose bound merge action equals ActionToCheck. With the
 * defaults, an Add item gets opacity 0.2 and every other action gets full opacity 1.0. The bound
 * value is cast directly to MergeAction.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using BelneVel.Merge;

namespace BelneVel.FieldbusMerge.View.Converter
{
    internal class ItemMissingToOpacityConverter : IValueConverter
    {
        public ItemMissingToOpacityConverter()
        {
            Opacity = 0.2;
            ActionToCheck = MergeAction.Add;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ActionToCheck == (MergeAction) value ? Opacity : 1.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public MergeAction ActionToCheck { get; set; }

        public double Opacity { get; set; }
    }
}
