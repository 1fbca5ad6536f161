/*
 * Takes a search text and a display string and returns a list of TextBlocks. The list splits the
 * display string around case-insensitive matches of the search text, and each matching piece gets
 * a YellowGreen background. With no match or an empty search, the list holds a single TextBlock
 * with the whole string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace BelneVel.UpdateManager.MainWindow.View.Converters
{
    public class DisplayNameToTextBlockCollectionMultiValueConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Exactly two values are expected: the search text first and the display text second.
            // Any other count gives UnsetValue.
            if (values == null || values.Length != 2)
            {
                return DependencyProperty.UnsetValue;
            }

            string searchBox = values[0] as string;
            string searchResult = values[1] as string;
            if (searchBox == null)
            {
                searchBox = string.Empty;
            }

            if (searchResult == null)
            {
                return DependencyProperty.UnsetValue;
            }

            List<TextBlock> textBlocks = new List<TextBlock>();

            // Contains is true for an empty search. The explicit empty test therefore keeps the
            // split below from running with an empty pattern, which would cut between every
            // character.
            if (!searchResult.ToUpperInvariant().Contains(searchBox.ToUpperInvariant()) || searchBox == string.Empty)
            {
                textBlocks.Add(new TextBlock(new Run(searchResult)) { Focusable = false });
                return textBlocks;
            }

            // The capturing group keeps the matched pieces in the result, and Escape makes
            // characters such as "." match literally. For example, "Setup.exe" with search "UP"
            // gives "Set", "up" and ".exe".
            string[] searches = Regex.Split(searchResult, "(" + Regex.Escape(searchBox) + ")", RegexOptions.IgnoreCase);

            // A piece is highlighted when it equals the search text ignoring case. A match at the
            // very start or end also yields an empty, unhighlighted piece.
            List<Run> runs = searches.Select(x =>
                                  x.ToUpperInvariant() == searchBox.ToUpperInvariant() ?
                                  new Run(x) { Background = Brushes.YellowGreen, Focusable = false } :
                                  new Run(x) { Focusable = false }).ToList();

            textBlocks.AddRange(runs.Select(run => new TextBlock(run)));
            return textBlocks;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
