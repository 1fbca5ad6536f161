/*
 * Sorts the change log view by the column whose header Tag names a property. One handler serves
 * both header clicks and header Loaded events, told apart by the routed event. On Loaded it only
 * restores the arrow template on the header of the column already sorted, keeping its direction.
 * On a click it toggles the direction for the same column or starts ascending for a new one. The
 * view's first SortDescription is the only record of the current sort.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.WorkVisualView
{
    public partial class ChangeLogPage : UserControl
    {
        public ChangeLogPage()
        {
            InitializeComponent();
        }

        private void Sort(object sender, RoutedEventArgs e)
        {
            var column = sender as GridViewColumnHeader;
            if (column == null)
            {
                return;
            }

            var model = DataContext as ISafetyConfigBaseVM;
            if (model == null)
            {
                return;
            }

            // The header Tag holds the property name to sort by; an empty Tag clears all sorting
            // instead.
            var sortBy = column.Tag.ToString();
            if (string.IsNullOrEmpty(sortBy)) //remove sort
            {
                model.ChangeLogEntriesView.SortDescriptions.Clear();
                return;
            }

            // On Loaded only the header of the current sort column is updated.
            if (e.RoutedEvent == FrameworkElement.LoadedEvent
                && (model.ChangeLogEntriesView.SortDescriptions.Count == 0
                    || model.ChangeLogEntriesView.SortDescriptions[0].PropertyName != sortBy))
            {
                return;
            }

            // Example: with the view sorted by X ascending, a click on X gives descending and a
            // click on Y gives ascending.
            var newSortDirection = ListSortDirection.Ascending;
            if (model.ChangeLogEntriesView.SortDescriptions.Count > 0)
            {
                var sortDescription = model.ChangeLogEntriesView.SortDescriptions[0];
                if (sortDescription.PropertyName == sortBy)
                {
                    if (e.RoutedEvent == FrameworkElement.LoadedEvent)
                    {
                        newSortDirection = sortDescription.Direction;
                    }
                    else
                    {
                        newSortDirection = sortDescription.Direction == ListSortDirection.Ascending
                                                ? ListSortDirection.Descending
                                                : ListSortDirection.Ascending;
                    }
                }
            }
            // Only this header's template is set; other headers keep whatever template they had.
            column.Column.HeaderTemplate = SetHeaderTemplate(newSortDirection);
            Sort(model.ChangeLogEntriesView, sortBy, newSortDirection);
        }

        /// <summary>
        /// Returns null if the named resource is missing or is not a DataTemplate.
        /// </summary>
        private DataTemplate SetHeaderTemplate(ListSortDirection newSortDirection)
        {
            if (newSortDirection == ListSortDirection.Ascending)
            {
                return Resources["arrowUpHeaderTemplate"] as DataTemplate;
            }
            return Resources["arrowDownHeaderTemplate"] as DataTemplate;
        }

        /// <summary>
        /// Clearing first leaves exactly one sort key, so the next click reads it back as
        /// SortDescriptions[0].
        /// </summary>
        private void Sort(ICollectionView dataView, string sortBy, ListSortDirection direction)
        {
            dataView.SortDescriptions.Clear();
            dataView.SortDescriptions.Add(new SortDescription(sortBy, direction));
            dataView.Refresh();
        }

    }
}
