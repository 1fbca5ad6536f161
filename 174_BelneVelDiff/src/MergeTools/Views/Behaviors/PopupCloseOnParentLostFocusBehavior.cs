/*
 * Closes the associated Popup when keyboard focus leaves its enclosing UserControl and no new
 * element receives focus. When attached, the behavior walks up the logical tree from the popup to
 * the nearest UserControl and subscribes to that control's LostKeyboardFocus. When detaching, it
 * repeats the walk to unsubscribe. If focus moves to another element, the event is marked handled
 * and the popup stays open.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using BelneVel.CoreUtil.Windows.Interactivity.Behavior;

namespace BelneVel.Diff.MergeTools.Views.Behaviors
{
    public class PopupCloseOnParentLostFocusBehavior : Behavior<UIElement>
    {
        private Popup control;

        protected override void OnAttached()
        {
            // A non-Popup object gives null here, the walk then finds no parent, and nothing is
            // subscribed.
            this.control = this.AssociatedObject as Popup;

            var parentUserControl = this.GetLogicalParent<UserControl>(control) as UserControl;

            if (parentUserControl != null)
            {
                parentUserControl.LostKeyboardFocus += this.ParentOnLostKeyboardFocus;
            }

            base.OnAttached();
        }

        protected override void OnDetaching()
        {
            var parentUserControl = this.GetLogicalParent<UserControl>(control) as UserControl;

            if (parentUserControl != null)
            {
                parentUserControl.LostKeyboardFocus -= this.ParentOnLostKeyboardFocus;
            }

            base.OnDetaching();
        }

        /// <summary>
        /// Recursively returns the node itself if it is a T, otherwise its nearest logical ancestor
        /// that is a T, or null when the top of the tree is reached.
        /// </summary>
        private DependencyObject GetLogicalParent<T>(DependencyObject dp) where T : FrameworkElement
        {
            if (dp == null)
            {
                return null;
            }

            if (dp is T)
            {
                return dp;
            }

            return this.GetLogicalParent<T>(LogicalTreeHelper.GetParent(dp));
        }

        private void ParentOnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs keyboardFocusChangedEventArgs)
        {
            // A non-null NewFocus means focus went to some other element, so the popup is left
            // open.
            if (keyboardFocusChangedEventArgs.NewFocus != null)
            {
                keyboardFocusChangedEventArgs.Handled = true;
                return;
            }

            this.control.IsOpen = false;
        }
    }
}
