/*
 * Makes a password box select its whole content when it gains keyboard focus, including when focus
 * comes from a mouse click.
 */
namespace LanviTix.Properties.Behaviors
{
    using System.Windows.Controls;
    using System.Windows.Input;

    internal class PasswordSelectAllBehavior : Behavior<PasswordBox>
    {
        protected override void OnAttached()
        {
            this.AssociatedObject.PreviewGotKeyboardFocus += this.OnPreviewGotKeyboardFocus;
            this.AssociatedObject.PreviewMouseLeftButtonDown += this.OnPreviewMouseLeftButtonDown;
        }

        protected override void OnDetaching()
        {
            this.AssociatedObject.PreviewGotKeyboardFocus -= this.OnPreviewGotKeyboardFocus;
            this.AssociatedObject.PreviewMouseLeftButtonDown -= this.OnPreviewMouseLeftButtonDown;
        }

        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // On the first click into an unfocused box, focus is set here and the press is marked
            // handled, so the box's own click handling does not replace the selection made on
            // focus.
            if (!this.AssociatedObject.IsKeyboardFocusWithin)
            {
                this.AssociatedObject.Focus();
                e.Handled = true;
            }
        }

        private void OnPreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            this.AssociatedObject.SelectAll();
        }
    }
}
