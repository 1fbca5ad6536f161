/*
 * Defines an attached bool property that moves keyboard focus onto a button when the property
 * changes from false to true. It first focuses the button's parent element, then the button
 * itself. Nothing happens when the property goes back to false.
 */
namespace BelneVel.BrisaLio.OptionPackages.Views
{
    using System.Windows;
    using System.Windows.Controls;


    /// <summary>
    ///     Attached Dependency Property can be evaluated in the XAML DataTemplates, but not directly in the button control. Needs a container.
    /// </summary>
    public static class ButtonAttachedProperty
    {
        /// <summary>
        /// The default is false, and WPF calls OnIsFocusedChanged only when the stored value
        /// actually changes. To focus the button again, the value must first be set back to false
        /// and then to true.
        /// </summary>
        public static readonly DependencyProperty IsFocusedProperty = DependencyProperty.RegisterAttached(
            "IsFocused",
            typeof(bool),
            typeof(ButtonAttachedProperty),
            new UIPropertyMetadata(false, OnIsFocusedChanged));

        public static bool GetIsFocused(DependencyObject dependencyObject)
        {
            return (bool)dependencyObject.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(DependencyObject dependencyObject, bool value)
        {
            dependencyObject.SetValue(IsFocusedProperty, value);
        }

        private static void OnIsFocusedChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var button = dependencyObject as Button;
            var newValue = (bool)dependencyPropertyChangedEventArgs.NewValue;
            var oldValue = (bool)dependencyPropertyChangedEventArgs.OldValue;

            // Only a false-to-true change on a button that is not already focused goes on.
            // Clearing the flag, or a button that already has focus, leaves focus where it is.
            if (!newValue || oldValue || button.IsFocused)
            {
                return;
            }

            (button.Parent as UIElement)?.Focus();
            button.Focus();
        }
    }
}
