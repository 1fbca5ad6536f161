namespace LanviTix.Properties.Behaviors
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using LanviTix.Properties.Behaviors.AutoCompletion;

    /// <summary>
    /// Selects the whole text when the text box gets the keyboard focus
    /// </summary>
    internal class SelectAllBehavior : Behavior<TextBox>
    {
        /// <summary>
        /// The mouse selection enabled property
        /// </summary>
        public static readonly DependencyProperty MouseSelectionEnabledProperty = DependencyProperty.Register(
            "MouseSelectionEnabled",
            typeof(bool),
            typeof(SelectAllBehavior),
            new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets a value indicating whether mouse selection is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if mouse selection is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool MouseSelectionEnabled
        {
            get { return (bool)GetValue(MouseSelectionEnabledProperty); }
            set { SetValue(MouseSelectionEnabledProperty, value); }
        }

        /// <summary>
        /// Called after the behavior is attached to an AssociatedObject.
        /// </summary>
        /// <remarks>
        /// Override this to hook up functionality to the AssociatedObject.
        /// </remarks>
        protected override void OnAttached()
        {
            AssociatedObject.PreviewGotKeyboardFocus += OnPreviewGotKeyboardFocus;
            AssociatedObject.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
        }

        /// <summary>
        /// Called when the behavior is being detached from its AssociatedObject, but before it has actually occurred.
        /// </summary>
        /// <remarks>
        /// Override this to unhook functionality from the AssociatedObject.
        /// </remarks>
        protected override void OnDetaching()
        {
            AssociatedObject.PreviewGotKeyboardFocus -= OnPreviewGotKeyboardFocus;
            AssociatedObject.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
        }

        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With mouse selection enabled, the first click on an unfocused box only takes focus.
            // It is swallowed so the select-all done on focus stays.
            if (!AssociatedObject.IsKeyboardFocusWithin && MouseSelectionEnabled)
            {
                AssociatedObject.Focus();
                e.Handled = true;
            }
        }

        private void OnPreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // When MouseSelectionEnabled is false, focus gained by mouse leaves the selection
            // empty; otherwise the whole text is selected.
            if (!MouseSelectionEnabled)
            {
                // Only start re-setting the focus and selecting all after the slide-in when the object does not have a mouse over or input capture
                if (AssociatedObject.IsMouseOver || AssociatedObject.IsMouseCaptureWithin)
                {
                    // Setting focus while slide-in, then selecting all after slide-in causes the elements not to be shifted anymore
                    AssociatedObject.Select(0, 0);
                    return;
                }
            }

            // Runs for keyboard focus, and for mouse focus when MouseSelectionEnabled is true.
            AssociatedObject.SelectAll();
        }
    }
}
