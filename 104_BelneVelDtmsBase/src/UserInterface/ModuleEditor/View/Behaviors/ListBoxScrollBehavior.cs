/*
 * Attached properties that, once set to true on a ListBox, hook its events so that a newly
 * selected item is scrolled into view and focused, and dragging near the top or bottom edge
 * scrolls the list. Each property's change callback adds or removes one static handler, so the
 * behavior is switched off again by setting the property back to false.
 */
using System.Windows;
using System.Windows.Controls;
using BelneVel.Dtms.Base.UserInterface.ModuleEditor.View.Helpers;

namespace BelneVel.Dtms.Base.UserInterface.ModuleEditor.View.Behaviors
{
    public class ListBoxScrollBehavior
    {
        /// <summary>
        /// Defaults to false. On any object other than a ListBox, setting it has no effect beyond
        /// storing the value.
        /// </summary>
        public static readonly DependencyProperty BringIntoViewWhenSelectedProperty =
            DependencyProperty.RegisterAttached("BringIntoViewWhenSelected",
                typeof(bool), typeof(ListBoxScrollBehavior),
                new UIPropertyMetadata(false, OnBringIntoViewWhenSelectedPropertyChanged));

        public static readonly DependencyProperty ScrollItemsWhenDragginObjectProperty =
            DependencyProperty.RegisterAttached("ScrollItemsWhenDragginObject",
                typeof(bool), typeof(ListBoxScrollBehavior),
                new UIPropertyMetadata(false, OnScrollItemsWhenDragginObjectChanged));

        public static bool GetScrollItemsWhenDragginObject(DependencyObject obj)
        {
            return (bool)(obj.GetValue(ScrollItemsWhenDragginObjectProperty));
        }

        public static bool GetBringIntoViewWhenSelected(DependencyObject obj)
        {
            return (bool)(obj.GetValue(BringIntoViewWhenSelectedProperty));
        }

        public static void SetScrollItemsWhenDragginObject(DependencyObject obj, bool value)
        {
            obj.SetValue(ScrollItemsWhenDragginObjectProperty, value);
        }

        public static void SetBringIntoViewWhenSelected(DependencyObject obj, bool value)
        {
            obj.SetValue(BringIntoViewWhenSelectedProperty, value);
        }

        /// <summary>
        /// Runs on every PreviewDragOver. If no ScrollViewer is found through GetFirstVisualChild,
        /// nothing happens. Otherwise a pointer within 25 units of either edge scrolls 12 units
        /// toward that edge. For example, with ActualHeight 300, y = 290 exceeds 275, so the offset
        /// grows by 12.
        /// </summary>
        private static void ItemsControlOnPreviewDragOver(object sender, DragEventArgs e)
        {
            var fe = sender as FrameworkElement;
            if (fe == null)
            {
                return;
            }

            var scrollViewer = fe.GetFirstVisualChild<ScrollViewer>();
            if (scrollViewer == null)
            {
                return;
            }

            // The position is measured relative to the list box itself, so it can be compared
            // directly with its ActualHeight.
            var y = e.GetPosition(fe).Y;

            if (y < 25)
            {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - 12);
            }
            else if (y > fe.ActualHeight - 25)
            {
                scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset + 12);
            }
        }

        /// <summary>
        /// The list is scrolled first so the selected item has a chance to get a generated
        /// container. When ContainerFromItem returns no FrameworkElement, focusing is skipped.
        /// </summary>
        private static void ListBoxOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listBox = sender as ListBox;
            if (listBox == null)
            {
                return;
            }

            listBox.ScrollIntoView(listBox.SelectedItem);
            if (listBox.ItemContainerGenerator.ContainerFromItem(listBox.SelectedItem) is FrameworkElement item)
            {
                item.Focus();
            }
        }

        /// <summary>
        /// WPF raises this callback only when the value actually changes, so repeated true
        /// assignments don't subscribe the handler twice.
        /// </summary>
        private static void OnBringIntoViewWhenSelectedPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var listBox = d as ListBox;
            if (listBox == null)
            {
                return;
            }

            if ((bool)e.NewValue)
            {
                listBox.SelectionChanged += ListBoxOnSelectionChanged;
            }
            else
            {
                listBox.SelectionChanged -= ListBoxOnSelectionChanged;
            }
        }

        private static void OnScrollItemsWhenDragginObjectChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var listBox = d as ListBox;
            if (listBox == null)
            {
                return;
            }

            if ((bool)e.NewValue)
            {
                listBox.PreviewDragOver += ItemsControlOnPreviewDragOver;
            }
            else
            {
                listBox.PreviewDragOver -= ItemsControlOnPreviewDragOver;
            }
        }
    }
}
