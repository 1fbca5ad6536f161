namespace LanviTix.Properties.Behaviors
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using LanviTix.Properties.Behaviors.AutoCompletion;

    /// <summary>
    /// The auto completion behavior
    /// </summary>
    internal class AutoCompletionBehavior : Behavior<TextBox>
    {
        /// <summary>
        /// The completion source property
        /// </summary>
        public static readonly DependencyProperty CompletionSourceProperty = DependencyProperty.Register(
            "CompletionSource",
            typeof(IEnumerable<AutoCompletionItem>),
            typeof(AutoCompletionBehavior),
            new PropertyMetadata(null, OnCompletionSourceChanged));

        /// <summary>
        /// The window property
        /// </summary>
        public static readonly DependencyProperty WindowProperty = DependencyProperty.Register(
            "Window",
            typeof(Window),
            typeof(AutoCompletionBehavior),
            new PropertyMetadata(null));

        /// <summary>
        /// The popup instance
        /// </summary>
        private Popup popup;

        /// <summary>
        /// The completion list
        /// </summary>
        private CompletionList completionList;

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCompletionBehavior" /> class.
        /// </summary>
        public AutoCompletionBehavior()
        {
            // These defaults are copied into each new CompletionList. Changes made after the popup
            // exists take effect only once Refresh or a detach discards it and a new one is built.
            MaxHeight = 150;
            IsFiltering = true;
        }

        /// <summary>
        /// Raised only when an open popup is closed by Escape, by losing focus or by an insertion.
        /// Refresh, size changes and window moves close the popup without raising it.
        /// </summary>
        public event EventHandler<AutoCompletionClosedEventArgs> Closed;

        /// <summary>
        /// Gets or sets the completion source.
        /// </summary>
        /// <value>
        /// The completion source.
        /// </value>
        public IEnumerable<AutoCompletionItem> CompletionSource
        {
            get
            {
                return (IEnumerable<AutoCompletionItem>)GetValue(CompletionSourceProperty);
            }

            set
            {
                SetValue(CompletionSourceProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is filtering.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is filtering; otherwise, <c>false</c>.
        /// </value>
        public bool IsFiltering { get; set; }

        /// <summary>
        /// Gets or sets the maximum height.
        /// </summary>
        /// <value>
        /// The maximum height.
        /// </value>
        public double MaxHeight { get; set; }

        /// <summary>
        /// Gets or sets the popup minimum width.
        /// </summary>
        /// <value>
        /// The minwidth.
        /// </value>
        public double? MinWidth { get; set; }

        /// <summary>
        /// Gets or sets the mode.
        /// </summary>
        /// <value>
        /// The mode.
        /// </value>
        public CompletionMode Mode { get; set; }

        /// <summary>
        /// Gets or sets the window.
        /// </summary>
        /// <value>
        /// The window.
        /// </value>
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

        /// <summary>
        /// Called after the behavior is attached to an AssociatedObject.
        /// </summary>
        /// <remarks>
        /// Override this to hook up functionality to the AssociatedObject.
        /// </remarks>
        protected override void OnAttached()
        {
            AssociatedObject.TextChanged += OnTextChanged;
            AssociatedObject.PreviewKeyDown += OnPreviewKeyDown;
            AssociatedObject.LostKeyboardFocus += OnLostKeyboardFocus;
            AssociatedObject.SizeChanged += OnSizeChanged;

            // Window is read only here. It must be set before attaching, or moving the window will
            // not close the popup.
            if (Window != null)
            {
                Window.LocationChanged += OnWindowLocationChanged;
            }
        }

        /// <summary>
        /// Called when the behavior is being detached from its AssociatedObject, but before it has actually occurred.
        /// </summary>
        /// <remarks>
        /// Override this to unhook functionality from the AssociatedObject.
        /// </remarks>
        protected override void OnDetaching()
        {
            AssociatedObject.TextChanged -= OnTextChanged;
            AssociatedObject.PreviewKeyDown -= OnPreviewKeyDown;
            AssociatedObject.LostKeyboardFocus -= OnLostKeyboardFocus;
            AssociatedObject.SizeChanged -= OnSizeChanged;

            // Drop the popup and list so that a later attach builds fresh ones from the current
            // settings.
            if (popup != null)
            {
                popup.Child = null;
            }

            popup = null;

            if (completionList != null)
            {
                completionList.InsertionRequested -= OnInsertionRequested;
                completionList.SelectionChanged -= OnCompletionListSelectionChanged;

                completionList.CompletionData.Clear();

                completionList = null;
            }

            if (Window != null)
            {
                Window.LocationChanged -= OnWindowLocationChanged;
            }
        }

        /// <summary>
        /// Called when [completion source changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        private static void OnCompletionSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            AutoCompletionBehavior source = (AutoCompletionBehavior)d;
            // Does nothing while unattached. Once attached, the old popup is discarded so the new
            // source is used.
            source.AssociatedObject?.Dispatcher?.Invoke(source.Refresh);
        }

        private static bool WasHandled(RoutedEventArgs e)
        {
            // e is handled when it is a Enter or Tab key, but not a Space key (for CompletesLastWord mode)
            var result = true;
            // Only a Space key event comes back unhandled, so the space is still typed after the
            // word is completed. Enter, Tab and any non-key event count as handled.
            var keyTextComposition = e as KeyEventArgs;
            if (keyTextComposition != null)
            {
                result = keyTextComposition.Key != Key.Space;
            }

            return result;
        }

        private void Refresh()
        {
            // Closes without raising Closed. ShowPopup then rebuilds the popup only if the box has
            // keyboard focus and a source is set.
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

                completionList.CompletionData.Clear();

                completionList = null;
            }

            ShowPopup();
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (popup != null)
            {
                // Closed rather than resized while open. It reopens at the new width on the next
                // text change or Ctrl+Space.
                popup.IsOpen = false;
                popup.Width = AssociatedObject.ActualWidth;
            }
        }

        private void Insert(TextBox targetTextBox, AutoCompletionItem itemToInsert)
        {
            // AutoCompletionItem inserting strategy:
            // - if we are in "completes last word" mode find the last word, and overwrite it with new one
            if (Mode == CompletionMode.CompletesLastWord)
            {
                // Example: "move ar" with item "arm" gives Substring(0, 5) + "arm" = "move arm".
                // For empty text or text ending in a space, the item is appended instead.
                Word lastWord = GetLastWord(AssociatedObject.Text);
                if (lastWord != null)
                {
                    string newText = AssociatedObject.Text.Substring(0, lastWord.StartIndex) + itemToInsert.Text;
                    AssociatedObject.Text = newText;
                }
                else
                {
                    targetTextBox.AppendText(itemToInsert.Text);
                }
            }
            else
            {
                AssociatedObject.Text = itemToInsert.Text;
            }

            // Put the caret after the inserted text so typing continues at the end.
            AssociatedObject.CaretIndex = Math.Max(AssociatedObject.Text.Length, 0);
        }

        private bool CloseCompletionWindow(bool cancelled)
        {
            if (popup != null && popup.IsOpen)
            {
                popup.IsOpen = false;
                this.Closed?.Invoke(this, new AutoCompletionClosedEventArgs(cancelled));
                return true;
            }

            return false;
        }

        private Word GetLastWord(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            // Example: "move arm" has its last space at 4, so the word "arm" starts at 5. "arm"
            // has no space, so the start is 0 and the whole text is the word. "move " returns null
            // because nothing follows the space.
            var startIndex = text.LastIndexOf(' ') + 1;
            if (startIndex <= 0)
            {
                return text.Length > 0 ? new Word(0, text) : null;
            }

            if (text.Length <= startIndex)
            {
                return null;
            }

            string lastWord = text.Substring(startIndex, text.Length - startIndex);
            return new Word(startIndex, lastWord);
        }

        private Popup GetOrCreatePopup()
        {
            if (CompletionSource == null)
            {
                return null;
            }

            if (popup == null)
            {
                CreatePopup();
            }

            return popup;
        }

        private void CreatePopup()
        {
            // These keys ask the list to insert its selected item. Space is added only in
            // last-word mode, so a space accepts the suggestion.
            var keys = Mode == CompletionMode.CompletesLastWord ? new[] { Key.Return, Key.Tab, Key.Space } : new[] { Key.Return, Key.Tab };
            completionList = new CompletionList(CompletionSource, keys)
                                 {
                                     MaxHeight = MaxHeight, 
                                     IsFiltering = IsFiltering
                                 };
            completionList.InsertionRequested += OnInsertionRequested;
            completionList.SelectionChanged += OnCompletionListSelectionChanged;

            // Width follows the text box, and Placement puts the popup directly below it.
            popup = new Popup
                        {
                            PlacementTarget = AssociatedObject, 
                            Width = AssociatedObject.ActualWidth, 
                            Child = completionList
                        };
            popup.AllowsTransparency = true;

            if (MinWidth != null)
            {
                popup.MinWidth = MinWidth.Value;
            }

            popup.Placement = PlacementMode.Bottom;          
        }

        private void OnCompletionListSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
        }

        private void OnInsertionRequested(object sender, RoutedEventArgs e)
        {
            CompletionList completionList = sender as CompletionList;
            if (completionList == null)
            {
                return;
            }

            AutoCompletionItem foundItem = completionList.SelectedItem;
            if (foundItem != null)
            {
                Insert(AssociatedObject, foundItem);

                // Insert has already changed the text, so Closed is raised after the new text is
                // in place.
                e.Handled = WasHandled(e);

                CloseCompletionWindow(false);
            }
            else
            {
                // Nothing is selected, so the key stays unhandled and keeps its normal effect in
                // the text box.
                e.Handled = false;
                CloseCompletionWindow(false);
            }
        }

        private void OnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            CloseCompletionWindow(false);
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (popup != null && popup.IsOpen)
            {
                // The list sees keys before the switch below and before the text box does.
                completionList.HandleKey(e);
            }

            switch (e.Key)
            {
                case Key.Escape:
                    // Handled only if an open popup was closed, so Escape otherwise reaches other
                    // handlers.
                    e.Handled = CloseCompletionWindow(true);
                    break;
                case Key.Space:
                    // Only Ctrl alone opens the popup explicitly. Ctrl+Shift+Space does not.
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
            // This runs on the text box's own thread, so Invoke runs ShowPopup at once. Every
            // edit, including one made by Insert, reopens and refilters the popup.
            AssociatedObject.Dispatcher?.Invoke(ShowPopup);
        }

        private void OnWindowLocationChanged(object sender, EventArgs e)
        {
            // The popup does not follow the window, so it is closed instead of staying at the old
            // screen position.
            if (popup != null && popup.IsOpen)
            {
                popup.IsOpen = false;
            }
        }

        private void ShowPopup()
        {
            // With focus and a source present, GetOrCreatePopup below never returns null.
            if (!AssociatedObject.IsKeyboardFocusWithin || CompletionSource == null)
            {
                return;
            }

            popup = GetOrCreatePopup();
            popup.IsOpen = true;

            // Detect current filter item, which is either the last word or the full text, depending on mode
            string itemText = string.Empty;
            if (Mode == CompletionMode.CompletesLastWord)
            {
                Word lastWord = GetLastWord(AssociatedObject.Text);
                if (lastWord != null)
                {
                    itemText = lastWord.Text;
                }
            }
            else
            {
                itemText = AssociatedObject.Text;
            }

            // In last-word mode the filter is empty when the text is empty or ends in a space.
            completionList.SelectItem(itemText);
        }

        private class Word
        {
            public Word(int startIndex, string text)
            {
                this.StartIndex = startIndex;
                this.Text = text;
            }

            public int StartIndex { get; }
            public string Text { get; }
        }
    }
}
