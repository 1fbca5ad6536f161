using System;
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.MadaConfiguration.WorkVisual.View
{
    /// <summary>
    /// Extensions class to replace the the Grid row array in xaml.
    /// </summary>
    public static class GridExtensions
    {
        /// <summary>
        /// Property to set the rows of the grid.
        /// </summary>
        public static readonly DependencyProperty RowsCountProperty =
            DependencyProperty.RegisterAttached("RowsCount", typeof(int), typeof(GridExtensions),
                new FrameworkPropertyMetadata(0,
                    new PropertyChangedCallback(OnRowsCountChanged)));

        /// <summary>
        /// Gets the rows count.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <returns>The row count.</returns>
        public static int GetRowsCount(DependencyObject d)
        {
            // Unboxing assumes the stored value is an int, which the registration's int type and 0
            // default ensure.
            return (int)d.GetValue(RowsCountProperty);
        }

        /// <summary>
        /// Sets the rows count.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="value">The new row count.</param>
        public static void SetRowsCount(DependencyObject d, int value)
        {
            d.SetValue(RowsCountProperty, value);
        }

        /// <summary>
        /// Event handler to handle a change of the rows count.
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">Event arguments.</param>
        private static void OnRowsCountChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            if (d == null)
            {
                throw new ArgumentNullException("d");
            }
            // The property is only meaningful on a Grid; attaching it to any other element throws
            // as soon as the value changes.
            Grid grid = d as Grid;
            if (grid == null)
            {
                throw new ArgumentException("d should be of type Grid.", "d");
            }
            int rowsCount = (int)d.GetValue(RowsCountProperty);
            if (grid.RowDefinitions.Count > rowsCount)
            {
                // Rows are removed at index rowsCount, which trims the tail and keeps the leading
                // rows. Shrinking from 5 to 3 removes index 3 twice.
                while (grid.RowDefinitions.Count > rowsCount)
                {
                    grid.RowDefinitions.RemoveAt(rowsCount);
                }
            }
            GridLengthConverter gridLengthConverter = new GridLengthConverter();
            GridLength gl = (GridLength)gridLengthConverter.ConvertFromString("*");
            // Every row up to the count gets star height, so existing heights are overwritten and
            // all rows share the grid height equally.
            for (int i = 0; i < rowsCount; i++)
            {
                if (grid.RowDefinitions.Count > i)
                {
                    grid.RowDefinitions[i].Height = gl;
                }
                else
                {
                    grid.RowDefinitions.Add(new RowDefinition() { Height = gl });
                }
            }
        }
    }
}
