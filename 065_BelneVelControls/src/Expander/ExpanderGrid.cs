/*
 * Makes grid rows or columns that hold an Expander shrink to their content when it closes, and get
 * back their earlier size when it opens again. Expanders with ExpandDirection Left or Right act on
 * their column width; all others act on their row height. OnChildDesiredSizeChanged does the
 * switch when an expander's desired size changes. ArrangeOverride, on each arrange pass, sets Auto
 * again for closed or hidden expanders and records the current size of open ones in elementSizes,
 * which both methods share.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BelneVel.Controls.Expander
{
    public class ExpanderGrid : Grid
    {
        /// <summary>
        /// Last known row height or column width for each expander, keyed by the expander itself;
        /// it is read back when that expander opens again.
        /// </summary>
        private readonly Dictionary<UIElement, GridLength> elementSizes;

        public ExpanderGrid()
        {
            elementSizes = new Dictionary<UIElement, GridLength>();
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            // Only direct children that are Expanders are handled. An expander whose row or column
            // index has no matching definition is skipped.
            foreach (var expander in Children.OfType<System.Windows.Controls.Expander>())
            {
                bool horizontal = (expander.ExpandDirection == System.Windows.Controls.ExpandDirection.Right ||
                                   expander.ExpandDirection == System.Windows.Controls.ExpandDirection.Left);

                // A hidden expander counts as closed, so its row or column also shrinks to its
                // content.
                if (!expander.IsExpanded || expander.Visibility != Visibility.Visible)
                {
                    if (!horizontal)
                    {
                        if (GetRow(expander) < RowDefinitions.Count)
                        {
                            int rowIdx = GetRow(expander);
                            // Auto sizes the row to its content, here the collapsed header; the 0
                            // plays no part in Auto sizing.
                            RowDefinitions[rowIdx].Height = new GridLength( 0, GridUnitType.Auto);
                        }

                    }
                    else
                    {
                        if (GetColumn(expander) < ColumnDefinitions.Count)
                        {
                            int colIdx = GetColumn(expander);
                            ColumnDefinitions[colIdx].Width = new GridLength( 0, GridUnitType.Auto);
                        }
                    }
                }
                else
                {
                    if (!horizontal)
                    {
                        if (GetRow(expander) < RowDefinitions.Count)
                        {
                            int rowIdx = GetRow(expander);
                            // Refreshed on every arrange while the expander is open, so a size set
                            // on the definition meanwhile is the one restored later.
                            elementSizes[expander] = RowDefinitions[rowIdx].Height;
                        }
                    }
                    else
                    {
                        if (GetColumn(expander) < ColumnDefinitions.Count)
                        {
                            int colIdx = GetColumn(expander);
                            elementSizes[expander] = ColumnDefinitions[colIdx].Width;
                        }
                    }
                }
            }
            return base.ArrangeOverride(arrangeSize);
        }


        protected override void OnChildDesiredSizeChanged(UIElement child)
        {
            var expander = child as System.Windows.Controls.Expander;

            if (expander != null)
            {
                bool horizontal = (expander.ExpandDirection == System.Windows.Controls.ExpandDirection.Right ||
                                   expander.ExpandDirection == System.Windows.Controls.ExpandDirection.Left);

                int rowIdx = GetRow(expander);
                int colIdx = GetColumn(expander);

                bool hasDefinition = !horizontal
                    ? rowIdx < RowDefinitions.Count
                    : colIdx < ColumnDefinitions.Count;

                if (!hasDefinition)
                {
                    // no matching row or column definition to resize
                }
                else if (expander.IsExpanded)
                {
                    GridLength oldSize;
                    // An expander that starts closed never gets an entry here, so on its first
                    // opening its row or column gets 1*.
                    if (!elementSizes.TryGetValue(child, out oldSize))
                    {
                        oldSize = new GridLength(1, GridUnitType.Star);
                    }

                    if (!horizontal)
                    {
                        RowDefinitions[rowIdx].Height = oldSize;
                    }
                    else
                    {
                        ColumnDefinitions[colIdx].Width = oldSize;
                    }
                }
                else
                {
                    GridLength zeroHeight = new GridLength(0, GridUnitType.Auto);
                    if (!horizontal)
                    {
                        // The size is saved before Auto overwrites it, so a 200-pixel row
                        // collapses and later comes back as 200 pixels, not as 1*.
                        elementSizes[child] = RowDefinitions[rowIdx].Height;
                        RowDefinitions[rowIdx].Height = zeroHeight;
                    }
                    else
                    {
                        elementSizes[child] = ColumnDefinitions[colIdx].Width;
                        ColumnDefinitions[colIdx].Width = zeroHeight;
                    }
                }
            }
            // Runs for every child, Expander or not, so the grid still handles the size change in
            // its normal way.
            base.OnChildDesiredSizeChanged(child);
        }
    }
}
