/*
 * Code-behind for the rollout manager list. It takes the view model as DataContext and hands
 * context-menu requests to an optional loader. Clicks on column headers first update the sorting
 * adorner and then ask the view model to sort using the adorner's new state. The view model is
 * disposed when the view unloads.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using JetBrains.Annotations;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;
using BelneVel.UpdateManager.Utils;

namespace BelneVel.UpdateManager.RolloutManagement.View
{
    [ExcludeFromCodeCoverage]
    public partial class RolloutManagerView
    {
        [NotNull]
        private readonly ColumnSortingWithAdorner sorting;

        [CanBeNull]
        private readonly IContextMenuLoader contextMenuLoader;

        /// <summary>
        /// When contextMenuLoader is null, WPF's normal context-menu handling is left in place.
        /// </summary>
        public RolloutManagerView(
            [NotNull] RolloutManagerViewModel viewModel,
            [CanBeNull] IContextMenuLoader contextMenuLoader)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }

            DataContext = viewModel;
            this.contextMenuLoader = contextMenuLoader;
            sorting = new ColumnSortingWithAdorner();

            InitializeComponent();
        }

        internal RolloutManagerViewModel ViewModel => DataContext as RolloutManagerViewModel;

        /// <summary>
        /// Marking the event handled stops WPF from also opening the element's own menu. The loader
        /// is asked for the menu by the fixed key "BelneVel.RolloutManager".
        /// </summary>
        protected override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            if (contextMenuLoader != null)
            {
                contextMenuLoader.ShowContextMenu("BelneVel.RolloutManager");
                e.Handled = true;
            }

            base.OnContextMenuOpening(e);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// ViewModel reads DataContext with `as`, so nothing is disposed if the DataContext has
        /// been replaced by another type.
        /// </summary>
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            ViewModel?.Dispose();
        }

        /// <summary>
        /// sorting.Sort must run first, because NewDirection and Sorted are read from it
        /// afterwards. header.Tag carries the sort key. Clicks from anything other than a column
        /// header are ignored.
        /// </summary>
        private void Sort(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader header = sender as GridViewColumnHeader;
            if (header == null)
            {
                return;
            }

            sorting.Sort(header);
            ViewModel.SortRollouts(sorting.NewDirection, header.Tag, sorting.Sorted);
        }
    }
}
