/*
 * Turns a row's hierarchy level into a left margin, so nested rows indent by 18 units per level.
 * The indent is added on top of an optional base margin given as the converter parameter. Only
 * one-way conversion is supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LanviTix.Programming.Debugging.WatchWindow.Grid.Helper
{
    internal class HierarchyLevelToIndentConverter : IValueConverter
    {
        #region Constants

        private const double IndentSize = 18.0;

        #endregion

        #region Methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double left = 0;
            double top = 0;
            double right = 0;
            double bottom = 0;

            if (parameter != null)
            {
                // The parameter reads as left, top, right, bottom, separated by commas, semicolons
                // or spaces; a missing or unparsable part stays 0. Example: "4,2" with level 2
                // gives Thickness(40, 2, 0, 0). "4, 2" yields an empty part after the comma, so
                // top stays 0 and 2 becomes right.
                var parts = parameter.ToString().Split(new[] { ',', ';', ' ' });
                if (parts.Length >= 1) double.TryParse(parts[0], out left);
                if (parts.Length >= 2) double.TryParse(parts[1], out top);
                if (parts.Length >= 3) double.TryParse(parts[2], out right);
                if (parts.Length >= 4) double.TryParse(parts[3], out bottom);
            }

            // Null becomes level 0; a boxed value that is not an int throws InvalidCastException.
            int number = (int?)value ?? 0;

            return new Thickness(left + number * IndentSize, top, right, bottom);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
