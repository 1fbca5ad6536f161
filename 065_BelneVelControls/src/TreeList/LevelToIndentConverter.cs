/*
 * Maps a tree level to a left margin of 19 units per level, so level 2 becomes Thickness(38, 0, 0,
 * 0); the other three sides stay zero.
 */
namespace BelneVel.Controls.TreeList
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Data;

    public class LevelToIndentConverter : IValueConverter
    {
        private const double IndentSize = 19.0;

        public object Convert(object value, Type type, object parameter, CultureInfo culture)
        {
            // The unboxing cast needs a boxed int; null or any other type throws.
            return new Thickness((int)value * IndentSize, 0, 0, 0);
        }

        public object ConvertBack(object o, Type type, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
