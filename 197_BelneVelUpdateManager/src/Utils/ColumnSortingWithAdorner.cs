/*
 * Keeps sort state for a grid view's column headers across clicks and draws the direction arrow as
 * an adorner on the current header. Each Sort call first removes the previous arrow. It then
 * chooses the next state from the header clicked, the current arrow's direction and the Sorted
 * flag. NewDirection and Sorted expose the outcome of the most recent call.
 */
using System.ComponentModel;
using System.Windows.Controls;
using BelneVel.Controls.Adorners;


namespace BelneVel.UpdateManager.Utils
{
    /// <summary>
    /// Tracks the header sorted last and its direction arrow, and cycles ascending, descending,
    /// unsorted on repeated clicks.
    /// </summary>
    public class ColumnSortingWithAdorner
    {
        public SortAdorner ColumnSortAdorner { get; private set; }

        public GridViewColumnHeader ColumnToSort { get; private set; }

        public ListSortDirection NewDirection { get; private set; }

        public SortColumn Sorted { get; private set; }

        public void Sort(GridViewColumnHeader columnHeader)
        {
            if (ColumnToSort != null)
            {
                // Removes the arrow from the previous header before any new one is placed; when
                // GetAdornerLayer returns null, nothing is removed.
                System.Windows.Documents.AdornerLayer.GetAdornerLayer(ColumnToSort)?.Remove(ColumnSortAdorner);
            }

            // A second click on the same header while it is sorted ascending switches it to
            // descending and adds a descending arrow.
            if (ColumnToSort == columnHeader && ColumnSortAdorner.Direction == ListSortDirection.Ascending &&
                Sorted == SortColumn.Sorted)
            {
                NewDirection = ListSortDirection.Descending;
                ColumnToSort = columnHeader;
                ColumnSortAdorner = new SortAdorner(ColumnToSort, ListSortDirection.Descending, "");
                System.Windows.Documents.AdornerLayer.GetAdornerLayer(ColumnToSort)?.Add(ColumnSortAdorner);
                Sorted = SortColumn.Sorted;
            }
            else if (ColumnToSort == columnHeader && ColumnSortAdorner.Direction == ListSortDirection.Descending)
            {
                NewDirection = ListSortDirection.Ascending;
                ColumnSortAdorner = new SortAdorner(ColumnToSort, ListSortDirection.Ascending, "");
                Sorted = SortColumn.NoSorted;
            }
            else
            {
                // This branch covers a different header or the first call. It also covers a fourth
                // click on the same header, because the state is then ascending with NoSorted.
                // Sorting starts again ascending with a visible arrow.
                NewDirection = ListSortDirection.Ascending;
                ColumnToSort = columnHeader;
                ColumnSortAdorner = new SortAdorner(ColumnToSort, ListSortDirection.Ascending, "");
                System.Windows.Documents.AdornerLayer.GetAdornerLayer(ColumnToSort)?.Add(ColumnSortAdorner);
                Sorted = SortColumn.Sorted;
            }
        }
    }
}
