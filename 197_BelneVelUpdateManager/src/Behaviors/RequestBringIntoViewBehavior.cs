/*
 * Setting the attached flag to true on a Selector subscribes a static handler to its
 * SelectionChanged event, and setting it to false removes that handler. For list boxes, each new
 * selection, whether made by the user or by the bound view model, is then scrolled into view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BelneVel.UpdateManager.Behaviors
{
    /// <summary>
    /// Attached to a list: the item selected in it (by the user or by its view model) is scrolled into view.
    /// </summary>
    public static class RequestBringIntoViewBehavior
    {
        public static readonly DependencyProperty BringRequestedItemsIntoViewProperty =
            DependencyProperty.RegisterAttached("BringRequestedItemsIntoView", typeof(bool), typeof(RequestBringIntoViewBehavior),
                new PropertyMetadata(false, OnBringRequestedItemsIntoViewChanged));

        public static bool GetBringRequestedItemsIntoView(DependencyObject element) => (bool)element.GetValue(BringRequestedItemsIntoViewProperty);

        public static void SetBringRequestedItemsIntoView(DependencyObject element, bool value) => element.SetValue(BringRequestedItemsIntoViewProperty, value);

        private static void OnBringRequestedItemsIntoViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // On elements that are not a Selector the flag has no effect.
            if (!(d is Selector selector))
            {
                return;
            }

            // Removing the handler first means that setting true twice still subscribes only once.
            selector.SelectionChanged -= OnSelectionChanged;
            if ((bool)e.NewValue)
            {
                selector.SelectionChanged += OnSelectionChanged;
            }
        }

        private static void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Other Selector types are subscribed but ignored here. A cleared selection (null) is
            // not scrolled to.
            if (sender is ListBox list && list.SelectedItem != null)
            {
                list.ScrollIntoView(list.SelectedItem);
            }
        }
    }
}
