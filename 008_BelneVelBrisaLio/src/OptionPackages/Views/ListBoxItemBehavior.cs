/*
 * Defines an attached bool property that, while true on a ListBoxItem, scrolls that item into view
 * each time it becomes selected. Setting the property hooks the item's Selected event and clearing
 * it unhooks it. Because WPF raises the change callback only on a real value change, the handler
 * is attached at most once per item.
 */
namespace BelneVel.BrisaLio.OptionPackages.Views
{
    using System.Windows;
    using System.Windows.Controls;


    public static class ListBoxItemBehavior
    {
        public static readonly DependencyProperty IsBroughtIntoViewWhenSelectedProperty =
            DependencyProperty.RegisterAttached(
                "IsBroughtIntoViewWhenSelected", typeof(bool), typeof(ListBoxItemBehavior),
                new UIPropertyMetadata(false, OnIsBroughtIntoViewWhenSelectedChanged));


        public static bool GetIsBroughtIntoViewWhenSelected(ListBox listBoxItem)
        {
            return (bool)listBoxItem.GetValue(IsBroughtIntoViewWhenSelectedProperty);
        }

        public static void SetIsBroughtIntoViewWhenSelected(ListBoxItem listBoxItem, bool value)
        {
            listBoxItem.SetValue(IsBroughtIntoViewWhenSelectedProperty, value);
        }

        /// <summary>
        /// Targets that are not ListBoxItems are ignored, so setting the property on another
        /// element has no effect.
        /// </summary>
        static void OnIsBroughtIntoViewWhenSelectedChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            var item = depObj as ListBoxItem;
            if (item == null)
            {
                return;
            }

            // This guards the unboxing below, so that a non-bool new value returns instead of
            // throwing.
            if (!(e.NewValue is bool))
            {
                return;
            }

            // true adds the Selected handler and false removes it. Setting true then false leaves
            // the item with no handler.
            if ((bool)e.NewValue)
            {
                item.Selected += OnTreeViewItemSelected;
            }
            else
            {
                item.Selected -= OnTreeViewItemSelected;
            }
        }

        static void OnTreeViewItemSelected(object sender, RoutedEventArgs e)
        {
            // Selected is a routed event. Handling it only when the item itself raised it keeps
            // items nested inside it from scrolling this item.
            if (sender != e.OriginalSource)
            {
                return;
            }

            (e.OriginalSource as ListBoxItem)?.BringIntoView();
        }
    }
}
