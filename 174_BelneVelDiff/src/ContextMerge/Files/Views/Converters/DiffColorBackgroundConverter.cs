/*
 * Maps a single DiffDescription to a row background brush. Identical lines get white and any other
 * diff type gets goldenrod. Pink is returned when the bound value is not a DiffDescription at all.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using BelneVel.Diff.ContextMerge.Files.Comparer;

namespace BelneVel.Diff.ContextMerge.Files.Views.Converters
{
    public class DiffColorBackgroundConverter : IValueConverter
    {
        /// <summary>
        /// A single static brush shared by every instance. It is used for every non-identical diff
        /// type.
        /// </summary>
        private static Brush differencesBackgroundBrush = Brushes.Goldenrod;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var diffDescription = value as DiffDescription;
            if (diffDescription == null)
            {
                return Brushes.Pink;
            }
            if (diffDescription.DiffType == TextLineDiffType.Identical)
            {
                return Brushes.White;
            }
            return differencesBackgroundBrush;
        }

        /// <summary>
        /// UnsetValue tells the binding that no value can be sent back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
