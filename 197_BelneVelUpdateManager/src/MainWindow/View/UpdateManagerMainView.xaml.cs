/*
 * Code-behind for the main update manager view. It takes the view model as DataContext, an
 * optional context menu loader and a column sorter. Clicking a column header first updates the
 * sorter, then passes the sort direction, the column's Tag and the sorted flag to the view model.
 * Unloading the view disposes the view model.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using JetBrains.Annotations;
using BelneVel.UpdateManager.MainWindow.ViewModel;
using BelneVel.UpdateManager.Utils;

namespace BelneVel.UpdateManager.MainWindow.View
{
    [ExcludeFromCodeCoverage]
    public partial class UpdateManagerMainView
    {
        private readonly IContextMenuLoader contextMenuLoader;

        private readonly ColumnSortingWithAdorner sorting;


        public UpdateManagerMainView([NotNull] UpdateManagerViewModel viewModel, [CanBeNull] IContextMenuLoader contextMenuLoader)
        {
            // A null view model throws before InitializeComponent runs, so bindings never start
            // against a missing DataContext.
            DataContext = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            this.contextMenuLoader = contextMenuLoader;

            sorting = new ColumnSortingWithAdorner();

            InitializeComponent();
        }

        internal UpdateManagerViewModel ViewModel => DataContext as UpdateManagerViewModel;

        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            // Without a loader the event stays unhandled and passes to the base, so the default
            // menu handling applies.
            if (contextMenuLoader != null)
            {
                contextMenuLoader.ShowContextMenu("BelneVel.UpdateManager");

                e.Handled = true;
            }

            base.OnContextMenuOpening(e);
        }

        private void OnListViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var targetsListView = sender as ListView;
            if (targetsListView != null)
            {
                // Forces an immediate layout pass of the list after every selection change.
                targetsListView.UpdateLayout();
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // ViewModel is null when DataContext holds another type, hence the null-conditional
            // call.
            ViewModel?.Dispose();
        }

        [SuppressMessage("ReSharper", "StyleCop.SA1405", Justification = "Readibility first.")]
        private void Sort(object sender, RoutedEventArgs e)
        {
            if (!(sender is GridViewColumnHeader column))
            {
                return;
            }

            // The sorter must run first, so that NewDirection and Sorted reflect this click when
            // they are read on the next line.
            sorting.Sort(column);

            ViewModel.SortTargets(sorting.NewDirection, column.Tag, sorting.Sorted);
        }
    }
}
