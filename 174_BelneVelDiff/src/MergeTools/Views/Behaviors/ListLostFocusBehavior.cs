/*
 * Keeps a ListBox free of any lasting selection. Each selection change is undone at once, and
 * losing keyboard focus clears the selected item and index. When it is attached to any element
 * other than a ListBox, it subscribes to nothing.
 */
using System.Windows;
using System.Windows.Controls;
using BelneVel.CoreUtil.Windows.Interactivity.Behavior;

namespace BelneVel.Diff.MergeTools.Views.Behaviors
{
    public class ListLostFocusBehavior : Behavior<UIElement>
    {
        private ListBox control;

        protected override void OnAttached()
        {
            control = AssociatedObject as ListBox;

            if (control != null)
            {
                control.LostFocus += ControlOnLostFocus;
                control.SelectionChanged += ControlOnSelectionChanged;
            }

            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            if (control != null)
            {
                control.LostFocus -= ControlOnLostFocus;
                control.SelectionChanged -= ControlOnSelectionChanged;
            }
            
            base.OnDetaching();
        }

        private void ControlOnSelectionChanged(object sender, SelectionChangedEventArgs selectionChangedEventArgs)
        {
            // Any selection the user makes is removed as soon as it happens, so the list behaves
            // as display only.
            control.UnselectAll();
        }

        private void ControlOnLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            // Focus on an item inside the list still counts as within it. The selection is
            // therefore cleared only after keyboard focus has left the list entirely.
            if (control != null && !control.IsKeyboardFocusWithin && control.SelectedItems != null)
            {
                control.SelectedItem = null;
                control.SelectedIndex = -1;
            }
        }
    }
}
