/*
 * Maps the four basic merge actions to their shared merge brushes. A brush can be faded by an
 * opacity given as the converter parameter, and everything else gets light gray.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace BelneVel.Merge.UI.Converters
{
    public class MergeActionToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null fails this test and ends with light gray, as does any action beyond the four
            // basic ones.
            if (value is MergeAction?)
            {
                switch ((MergeAction)value)
                {
                    case MergeAction.None:
                        return GetBrush(MergeBrushes.NoneBrush, parameter);
                    case MergeAction.Change:
                        return GetBrush(MergeBrushes.ChangeBrush, parameter);
                    case MergeAction.Add:
                        return GetBrush(MergeBrushes.AddBrush, parameter);
                    case MergeAction.Delete:
                        return GetBrush(MergeBrushes.DeleteBrush, parameter);
                }
            }

            return Brushes.LightGray;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Without a parameter, the shared brush is returned as it is.
        /// </summary>
        private static Brush GetBrush(Brush brush, object parameter)
        {
            if (parameter == null)
            {
                return brush;
            }

            // Change the opacity of brush based on parameter (double from 0.0 to 1.0)
            double opacity;
            var text = parameter as string;
            // Only a string in invariant format with an optional decimal point parses, such as
            // "0.5". "0,5", a sign or a parameter that isn't a string leaves the brush unchanged.
            if (text != null
                && double.TryParse(text, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out opacity))
            {
                var solidBrush = brush as SolidColorBrush;
                if (solidBrush == null)
                {
                    return brush;
                }

                // A new frozen copy carries the opacity, so the shared brush itself is not
                // modified. Brushes that aren't solid are returned unfaded.
                var newBrush = new SolidColorBrush(solidBrush.Color) { Opacity = opacity };
                newBrush.Freeze();
                return newBrush;
            }

            return brush;
        }
    }
}
