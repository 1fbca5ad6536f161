/*
 * Forwards events from the files tab to the FilesTabViewModel in DataContext. When the view loads,
 * it reapplies the view model's selected trace result. Opening the trace file drop-down refreshes
 * the file list. Clicks on a list entry add or remove trace channels. Selection changes in the two
 * channel lists are copied, item by item, into the view model's two selection collections.
 */
using BelneVel.Common.ViewModel;
using BelneVel.WorkVisual.Trace.Analysis.util.DataSets;
using BelneVel.WorkVisual.Trace.Analysis.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BelneVel.WorkVisual.Trace.Analysis.View
{

    /// <summary>
    /// Interface logic for FilesTabView.xaml
    /// </summary>
    public partial class FilesTabView : WPFViewBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FilesTabView"/> class
        /// </summary>
        public FilesTabView()
        {
            InitializeComponent();
            // Loaded can fire more than once for the same view in WPF, so the handler reruns on
            // each load.
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            var vm = DataContext as FilesTabViewModel;
            if (vm != null)
            {
                // The view model's own current selection is passed back in, so what the view shows
                // matches the stored selection each time it loads.
                vm.SetSelectedTraceResult(vm.SelectedAvailableTraceResult);
            }
        }

        private void OnAddClicked(object sender, MouseButtonEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so a click on a list with no selection
            // does nothing.
            if (DataContext is FilesTabViewModel && sender is ListBox && ((ListBox)sender).SelectedIndex >= 0)
            {
                // The type check is exact, so subclasses of TextBlock or Border do not count, and
                // clicks that start on other element types are ignored.
                if (e.OriginalSource.GetType() == typeof(TextBlock) ||
                    e.OriginalSource.GetType() == typeof(System.Windows.Controls.Border))
                {
                    ((FilesTabViewModel)DataContext).AddTraceChannel();
                }
            }
        }

        private void OnRemoveClicked(object sender, MouseButtonEventArgs e)
        {
            if (DataContext is FilesTabViewModel && sender is ListBox && ((ListBox)sender).SelectedIndex >= 0)
            {
                if (e.OriginalSource.GetType() == typeof(TextBlock) ||
                    e.OriginalSource.GetType() == typeof(System.Windows.Controls.Border))
                {
                    ((FilesTabViewModel)DataContext).RemoveTraceChannel(false);
                }
            }
        }

        private void OnTraceFilesDropDown(object sender, EventArgs e)
        {
            var vm = DataContext as FilesTabViewModel;
            if (vm != null)
            {
                vm.RefreshTraceFileList();
            }
        }

        /// <summary>
        /// AddedItems and RemovedItems hold only this event's changes, so the view model collection
        /// is updated step by step rather than rebuilt. Each item is cast to FullChannelHeader, so
        /// the list must hold only that type.
        /// </summary>
        private void OnAvailableSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (var item in e.AddedItems)
            {
                ((FilesTabViewModel)DataContext).SelectedAvailableChannels.Add((FullChannelHeader)item);
            }

            foreach (var item in e.RemovedItems)
            {
                ((FilesTabViewModel)DataContext)?.SelectedAvailableChannels.Remove((FullChannelHeader)item);
            }
        }

        private void OnSelectedSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            foreach (var item in e.AddedItems)
            {
                ((FilesTabViewModel)DataContext).SelectedSelectedChannels.Add((FullChannelHeader)item);
            }

            foreach (var item in e.RemovedItems)
            {
                ((FilesTabViewModel)DataContext)?.SelectedSelectedChannels.Remove((FullChannelHeader)item);
            }
        }
    }
}
