/*
 * Attaches an autocompletion popup to a WPF text box. Typing, Ctrl+Space or a change of provider
 * opens a popup below the box that lists the provider's variables and selects the entry matching
 * the current text. The popup and its CompletionList are built on first show and kept until the
 * provider changes or the behavior detaches. While the popup is open, key presses go to the list
 * first. An insertion request from the list, Escape, loss of keyboard focus, a resize or a move of
 * the set window closes it, and only the first three raise Closed, with the chosen item or null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using LanviTix.Programming.Debugging.VariableCompletion.Ui;
using LanviTix.Programming.Debugging.VariableCompletion.Items;
using System.Windows.Interactivity;

namespace LanviTix.Programming.Debugging.VariableCompletion
{
    public class VariableCompletionBehavior : Behavior<TextBox>
    {
        /// <summary>
        /// Read only in OnAttached and OnDetaching, so it has to be set before attaching for window
        /// moves to close the popup.
        /// </summary>
        public static readonly DependencyProperty WindowProperty = DependencyProperty.Register(nameof(Window), typeof(Window), typeof(VariableCompletionBehavior), new PropertyMetadata(null));

        /// <summary>
        /// Setting a new provider after attachment rebuilds the popup from that provider's items
        /// through OnCompletionSourceChanged.
        /// </summary>
        public static readonly DependencyProperty CompletionProviderProperty = DependencyProperty.Register(nameof(CompletionProvider), typeof(IVariableCompletionProvider), typeof(VariableCompletionBehavior), new PropertyMetadata(null, OnCompletionSourceChanged));
        
        private Popup popup;

        private CompletionList completionList;

        /// <summary>
        /// True only while CloseCompletionWindow runs. ShowPopup checks it, so a Closed handler
        /// that changes the text cannot reopen the popup through TextChanged.
        /// </summary>
        private bool isClosingCompletionWindow;

        public VariableCompletionBehavior()
        {
            // Default height limit given to the CompletionList when it is created. A later change
            // applies only after the popup is rebuilt.
            MaxHeight = 150;
        }

        /// <summary>
        /// Raised only when CloseCompletionWindow closes a popup that was open. A resize or a
        /// window move closes it without raising this.
        /// </summary>
        public event EventHandler<VariableCompletionClosedEventArgs> Closed;
        
        public IVariableCompletionProvider CompletionProvider
        {
            get
            {
                return (IVariableCompletionProvider)GetValue(CompletionProviderProperty);
            }
            set
            {
                SetValue(CompletionProviderProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the window containing the <see cref="TextBox"/> to which this behavior is attached to.
        /// When the window where this behavior is attached to moves, the autocompletion window will be closed.
        /// <para>If the window is not set, then the autocompletion will not be closed when the window moves.</para>
        /// </summary>
        public Window Window
        {
            get
            {
                return (Window)GetValue(WindowProperty);
            }
            set
            {
                SetValue(WindowProperty, value);
            }
        }

        public double MaxHeight { get; set; }

        /// <summary>
        /// Applied to the popup only when set. Otherwise the popup width follows only the text
        /// box's ActualWidth.
        /// </summary>
        public double? MinWidth { get; set; }
        
        protected override void OnAttached()
        {
            base.AssociatedObject.TextChanged += OnTextChanged;
            base.AssociatedObject.PreviewKeyDown += OnPreviewKeyDown;
            base.AssociatedObject.LostKeyboardFocus += OnLostKeyboardFocus;
            base.AssociatedObject.SizeChanged += OnSizeChanged;

            if (Window != null)
            {
                Window.LocationChanged += OnWindowLocationChanged;
            }
        }

        /// <summary>
        /// Undoes every subscription made in OnAttached and drops the popup and list, so a later
        /// attach builds them again on first show.
        /// </summary>
        protected override void OnDetaching()
        {
            base.AssociatedObject.TextChanged -= OnTextChanged;
            base.AssociatedObject.PreviewKeyDown -= OnPreviewKeyDown;
            base.AssociatedObject.LostKeyboardFocus -= OnLostKeyboardFocus;
            base.AssociatedObject.SizeChanged -= OnSizeChanged;

            if (popup != null)
            {
                popup.Child = null;
            }

            popup = null;

            if (completionList != null)
            {
                completionList.InsertionRequested -= OnInsertionRequested;
                completionList.SelectionChanged -= OnCompletionListSelectionChanged;
                completionList = null;
            }

            if (Window != null)
            {
                Window.LocationChanged -= OnWindowLocationChanged;
            }
        }
        
        private static void OnCompletionSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (VariableCompletionBehavior)d;
            // Dispatcher.Invoke runs Refresh at once on the text box's UI thread. Before
            // attachment AssociatedObject is null and nothing happens here, and the first
            // ShowPopup builds from the current provider anyway.
            behavior.AssociatedObject?.Dispatcher?.Invoke(behavior.Refresh);
        }

        /// <summary>
        /// Discards the popup and list so that GetOrCreatePopup builds them again from the current
        /// provider's CompletionVariables. ShowPopup then opens them only if the text box has
        /// focus.
        /// </summary>
        private void Refresh()
        {
            if (popup != null && popup.IsOpen)
            {
                popup.IsOpen = false;
            }

            if (popup != null)
            {
                popup.Child = null;
            }

            popup = null;

            if (completionList != null)
            {
                completionList.InsertionRequested -= OnInsertionRequested;
                completionList.SelectionChanged -= OnCompletionListSelectionChanged;
                completionList = null;
            }

            ShowPopup();
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Closes the popup and matches its width to the resized box. It reopens on the next
            // text change or Ctrl+Space.
            if (popup == null) return;
            popup.IsOpen = false;
            popup.Width = AssociatedObject.ActualWidth;
        }

        /// <summary>
        /// Returns true only if an open popup was closed, which lets Escape be marked handled only
        /// when it had an effect. The finally block resets the flag even if a Closed handler
        /// throws.
        /// </summary>
        private bool CloseCompletionWindow(IVariableCompletionItem selectedItem)
        {
            try
            {
                isClosingCompletionWindow = true;

                if (popup != null && popup.IsOpen)
                {
                    popup.IsOpen = false;
                    Closed?.Invoke(this, new VariableCompletionClosedEventArgs(selectedItem));
                    return true;
                }

                return false;
            }
            finally
            {
                isClosingCompletionWindow = false;
            }
        }

        private Popup GetOrCreatePopup()
        {
            if (CompletionProvider == null)
            {
                return null;
            }

            // Lets the provider refresh its items before every show, not just the first one.
            CompletionProvider.Update();

            if (popup == null)
            {
                CreatePopup();
            }

            return popup;
        }

        private void CreatePopup()
        {
            var keyFilter = new[] {Key.Return, Key.Tab};
            completionList = new CompletionList(CompletionProvider.CompletionVariables, keyFilter)
            {
                MaxHeight = MaxHeight
            };
            completionList.InsertionRequested += OnInsertionRequested;
            completionList.SelectionChanged += OnCompletionListSelectionChanged;

            // With the text box as target and Bottom placement, the list appears directly under
            // the box and as wide as the box is at creation.
            popup = new Popup
            {
                PlacementTarget = AssociatedObject,
                Width = AssociatedObject.ActualWidth,
                Child = completionList
            };
            popup.AllowsTransparency = true;

            if (MinWidth.HasValue)
            {
                popup.MinWidth = MinWidth.Value;
            }
            
            popup.Placement = PlacementMode.Bottom;
        }

        private void OnCompletionListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void OnInsertionRequested(object sender, RoutedEventArgs e)
        {
            // The selected item is read before closing so that Closed can report it. Marking the
            // routed event handled stops it from going further.
            var model = sender as CompletionList;
            if (model == null) return;

            IVariableCompletionItem selectedItem = model.SelectedItem;
            CloseCompletionWindow(selectedItem);
            e.Handled = true;
        }

        private void OnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            CloseCompletionWindow(null);
        }
        
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The list gets each key first while the popup is open, before the special-key checks
            // below.
            if (popup != null && popup.IsOpen)
            {
                completionList.HandleKey(e);
            }

            // special keys
            switch (e.Key)
            {
                case Key.Escape:
                    // Escape is consumed only if it closed the popup; otherwise it still reaches
                    // the text box and its parents.
                    e.Handled = CloseCompletionWindow(null);
                    break;
                case Key.Space:
                    // The exact comparison means Ctrl+Space opens the popup but Ctrl+Shift+Space
                    // does not.
                    if (Keyboard.Modifiers == ModifierKeys.Control)
                    {
                        ShowPopup();
                        e.Handled = true;
                    }

                    break;
            }
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Invoke on the UI thread runs ShowPopup at once, so each edit updates the query and
            // the selection.
            AssociatedObject.Dispatcher?.Invoke(ShowPopup);
        }

        private void OnWindowLocationChanged(object sender, EventArgs e)
        {
            // A Popup keeps its screen position when the owner window moves, so it is closed
            // rather than left apart from the text box.
            if (popup != null && popup.IsOpen)
            {
                popup.IsOpen = false;
            }
        }

        /// <summary>
        /// Passes the current text to the provider, makes sure the popup exists and is open, then
        /// selects the list entry for that text. For example, typing into a focused box with a
        /// provider set opens the popup. Without focus, without a provider or during a close it
        /// does nothing.
        /// </summary>
        private void ShowPopup()
        {
            if (!AssociatedObject.IsKeyboardFocusWithin
                || CompletionProvider == null
                || isClosingCompletionWindow)
            {
                return;
            }

            var text = AssociatedObject.Text;
            
            CompletionProvider.NotifiyQueryChanges(text);

            popup = GetOrCreatePopup();

            popup.IsOpen = true;

            completionList.SelectItem(text);
        }
    }
}
