/*
 * Turns a tree item into a margin that grows with nesting depth. The depth is the number of tree
 * item ancestors in the visual tree, counted up to the enclosing tree view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace BelneVel.Merge.UI.Converters
{
    internal class IndentConverter : IValueConverter
    {
        private const double Space = 8;
        private const double Indent = 16;

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var depth = GetDepth(value as TreeViewItem);
            // Each level adds 16 to an 8-wide base on the left, and the right margin stays 8.
            // Example: depth 2 gives a left margin of 8 + 2 × 16 = 40.
            return new Thickness(Space + depth * Indent, 0, Space, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static int GetDepth(TreeViewItem item)
        {
            // Any value that isn't a tree item, null included, counts as depth 0 and so gets a
            // left margin of 8.
            if (item == null)
            {
                return 0;
            }

            var result = 0;
            for (var parent = VisualTreeHelper.GetParent(item);
                parent != null;
                parent = VisualTreeHelper.GetParent(parent))
            {
                if (parent is TreeViewItem)
                {
                    result++;
                }

                // Stopping here keeps tree items above the enclosing tree view out of the count.
                if (parent is TreeView)
                {
                    break;
                }
            }

            return result;
        }
    }
}
