/*
 * Adds to a ListView by setting the IsVisible attached flag on each generated item, according to
 * whether that item's index falls in the current viewport. The inner ScrollViewer is found on
 * Loaded. Its ScrollChanged events and one initial call all go through a DelayInvoker that runs
 * ComputeVisibleItems after 300 ms. The flags are then available for item templates to bind to.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using BelneVel.CoreUtil.Misc;
using BelneVel.UpdateManager.MainWindow.ViewModel.VisibilityManager;
using BelneVel.UpdateManager.Utils;

namespace BelneVel.UpdateManager.MainWindow.View.Controls
{
    /// <summary>
    /// This Control is a ListView optimized for a large amount of items. Tested with 10000 items and more and with
    /// varying heights of ListViewItems. The benefit is a smooth scrolling experience. A very high amount of unnecessary
    /// GUI elements is avoided.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [SonarSuppression("S1309", "S2931")]
    public class ExpandedListView : ListView
    {
        public ExpandedListView()
        {
            Loaded += OnExpandedListViewLoaded;
            this.invoker = new DelayInvoker(this.ComputeVisibleItems, TimeSpan.FromMilliseconds(300));
        }

        private ScrollViewer ScrollViewer { get; set; }

        private readonly DelayInvoker invoker;

        private void ComputeVisibleItems()
        {
            // The offsets are read as item indices, which matches WPF logical (item-based)
            // scrolling. For example, offset 40 and viewport 12 mark indices 40 through 52
            // inclusive as visible.
            int firstIndexItems = (int)ScrollViewer.VerticalOffset;
            int viewportHeight = (int)ScrollViewer.ViewportHeight;
            int scrollerEnd = firstIndexItems + viewportHeight;

            foreach (var item in Items)
            {
                // Items that have no generated container, for example because they are
                // virtualized, return null here. They are skipped and keep their last flag.
                var dependencyObject = ItemContainerGenerator.ContainerFromItem(item);
                var listViewItem = dependencyObject as ListViewItem;
                if (listViewItem == null)
                {
                    continue;
                }

                var indexFromContainer = ItemContainerGenerator.IndexFromContainer(listViewItem);
                var isVisible = ( indexFromContainer >= firstIndexItems && indexFromContainer <= scrollerEnd );
                // A recycled container whose data context is the disconnected placeholder is set
                // to false, whatever its index.
                if (listViewItem.DataContext == BindingOperations.DisconnectedSource)
                {
                    listViewItem.SetValue(AttachedProperties.IsVisibleProperty, false);
                }
                else
                {
                    listViewItem.SetValue(AttachedProperties.IsVisibleProperty, isVisible);
                }
            }
        }

         private void Delayer()
        {
            this.invoker.CallActionDelayed();
        }

        private void OnExpandedListViewLoaded(object sender, RoutedEventArgs e)
        {
            // The ScrollViewer comes from the control template, which exists only after loading.
            // If none is found, no flags are ever computed.
            ScrollViewer = VisualTreeWalker.FindControl<ScrollViewer>(this);
            if (ScrollViewer == null)
            {
                return;
            }

            ScrollViewer.ScrollChanged += (send, args) => this.Delayer();
            // Schedules a first pass so items shown on load get their flags without waiting for a
            // scroll.
            this.Delayer();
        }      
    }
}
