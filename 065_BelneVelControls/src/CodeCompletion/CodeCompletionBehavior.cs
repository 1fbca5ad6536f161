/*
 * Adds code completion to a WPF TextBox: text changes or Ctrl+Space open a popup under the box
 * holding a lazily built CompletionList, filtered by either the whole text or its last
 * space-separated word, depending on Mode. Keys pressed while the popup is open go to the list
 * first, and an insertion request is passed to an IInsertionHandler, which is this behavior unless
 * the selected item or the list's DataContext supplies one. A ToolTip beside the list shows the
 * selected item's Description. If the TextBox's DataContext loads items lazily, loading progress
 * is shown either from its own reports or from a simulated 100 ms timer. Closing the popup by
 * Escape, insertion or focus loss raises Closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using BelneVel.Controls.Properties;

namespace BelneVel.Controls.CodeCompletion
{
    using TextBox = System.Windows.Controls.TextBox;
    using TextBlock = System.Windows.Controls.TextBlock;
    using Resources = BelneVel.Controls.Properties.Resources;

    /// <summary>
    /// Also acts as the fallback insertion handler, so the list always has something to call when
    /// an item is chosen.
    /// </summary>
    public class CodeCompletionBehavior : CoreUtil.Windows.Interactivity.Behavior.Behavior<TextBox>, IInsertionHandler
    {
        /// <summary>
        /// A word together with its start offset in the text, so Insert can cut the text at
        /// StartIndex and put the completion there.
        /// </summary>
        private class Word
        {
            public Word(int startIndex, string text)
            {
                StartIndex = startIndex;
                Text = text;
            }

            public int StartIndex { get; private set; }
            public string Text { get; private set; }
        }

        public event EventHandler<CodeCompletionClosedEventArgs> Closed;



        /// <summary>
        /// The source must be an IEnumerable&lt;ICompletionItem&gt; or IEnumerable&lt;string&gt;;
        /// it is read once, when CompletionList is first built.
        /// </summary>
        public static readonly DependencyProperty CompletionSourceProperty =
                DependencyProperty.Register(nameof(CompletionSource), typeof(IEnumerable), typeof(CodeCompletionBehavior), new UIPropertyMetadata(Enumerable.Range(0, 0), OnCompletionSourceChanged));

        public static readonly DependencyProperty WindowProperty =
                DependencyProperty.Register(nameof(Window), typeof(Window), typeof(CodeCompletionBehavior), new UIPropertyMetadata(null));

        /// <summary>
        /// Keys that make the list ask for insertion; the list receives this same instance, and
        /// Space is added to it when Mode is CompletesLastWord.
        /// </summary>
        readonly IList<Key> insertionKeys = new List<Key> { Key.Return, Key.Tab };

        CompletionList completionList;

        /// <summary>
        /// Set when lazy loading finishes while the progress timer runs, so the next timer tick
        /// stops it and finishes the list on the UI thread.
        /// </summary>
        bool lazyLoadingCompleted;

        double? minWidth;

        Popup popup;

        /// <summary>
        /// Simulated progress in steps of 10, cycling through 10 to 100.
        /// </summary>
        int progress;

        System.Timers.Timer progressTimer;

        ToolTip toolTip;

        private bool isFiltering = true;

        private double maxHeight = 150;

        /// <summary>
        /// In CompletesLastWord mode the last word is replaced: "select fo" gives word "fo" at 7,
        /// so the result is "select " plus the item text; empty text or text ending in a space gets
        /// the item appended. Other modes replace the whole text.
        /// </summary>
        public void Insert(TextBox targetTextBox, ICompletionItem itemToInsert, IInsertionHandler defaultHandler)
        {
            if (Mode == CompletionMode.CompletesLastWord)
            {
                var lastWord = GetLastWord(this.AssociatedObject.Text);

                if (lastWord is not null)
                {
                    var text = $"{this.AssociatedObject.Text.Substring(0, lastWord.StartIndex)}{itemToInsert.Text}";
                    this.AssociatedObject.Text = text;
                }
                else
                {
                    targetTextBox.AppendText(itemToInsert.Text);
                }
            }
            else
            {
                this.AssociatedObject.Text = itemToInsert.Text;
            }

            // Puts the caret after the inserted text so typing continues at the end.
            this.AssociatedObject.CaretIndex = Math.Max(this.AssociatedObject.Text.Length, 0);
        }

        public CodeCompletionBehavior()
        {
        }

        /// <summary>
        /// Built on first access. MaxHeight, IsFiltering and MinWidth are copied in at that moment,
        /// so setting them later does not change an existing list.
        /// </summary>
        public CompletionList CompletionList
        {
            get
            {
                if (completionList is null)
                {
                    if (Mode == CompletionMode.CompletesLastWord)
                    {
                        // Space finishes a word in this mode, so it also triggers insertion.
                        insertionKeys.Add(Key.Space);
                    }

                    completionList = CreateCompletionList(CompletionSource);

                    // Only an ObservableCollection<ICompletionItem> is watched; other sources are
                    // taken as they are at creation.
                    if (CompletionSource is ObservableCollection<ICompletionItem> source)
                    {
                        source.CollectionChanged += OnCompletionDataChanged;
                    }

                    completionList.InsertionRequested += OnInsertionRequested;
                    completionList.SelectionChanged += OnCompletionListSelectionChanged;
                }

                return completionList;
            }
        }

        public IEnumerable CompletionSource
        {
            get => (IEnumerable)GetValue(CompletionSourceProperty);
            set => SetValue(CompletionSourceProperty, value);
        }

        public bool IsFiltering
        {
            get => isFiltering;
            set => isFiltering = value;
        }

        public double MaxHeight
        {
            get => maxHeight;
            set => maxHeight = value;
        }

        public double? MinWidth
        {
            get => minWidth;
            set => minWidth = value;
        }

        public CompletionMode Mode { get; set; }

        public Window Window
        {
            get => (Window)GetValue(WindowProperty);
            set => SetValue(WindowProperty, value);
        }

        /// <summary>
        /// Window.LocationChanged is subscribed only if Window is already set at attach time; it
        /// closes the popup, which would otherwise stay put while the window moves.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.TextChanged += OnTextChanged;
            this.AssociatedObject.PreviewKeyDown += OnPreviewKeyDown;
            this.AssociatedObject.LostKeyboardFocus += OnLostKeyboardFocus;
            this.AssociatedObject.Loaded += OnTargetLoaded;

            if (Window != null)
            {
                Window.LocationChanged += OnWindowLocationChanged;
            }
        }

        /// <summary>
        /// Clears the popup child and disposes the list, so a later attach builds a fresh list and
        /// popup.
        /// </summary>
        protected override void OnDetaching()
        {
            this.AssociatedObject.TextChanged -= OnTextChanged;
            this.AssociatedObject.PreviewKeyDown -= OnPreviewKeyDown;
            this.AssociatedObject.LostKeyboardFocus -= OnLostKeyboardFocus;
            if (popup is not null)
            {
                popup.Child = null;
            }
            popup = null;

            if (completionList is not null)
            {
                completionList.InsertionRequested -= OnInsertionRequested;
                completionList.SelectionChanged -= OnCompletionListSelectionChanged;
                completionList.CompletionData.Clear();
                completionList.Dispose();
                completionList = null;
            }

            if (Window != null)
            {
                Window.LocationChanged -= OnWindowLocationChanged;
            }
            base.OnDetaching();
        }

        protected virtual void RaiseClosed(bool cancelled) => Closed?.Invoke(this, new CodeCompletionClosedEventArgs(cancelled));

        static void OnCompletionSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// A Space insertion leaves the event unhandled so the space is still typed into the box;
        /// any other key, or a non-key event, counts as handled.
        /// </summary>
        static bool WasHandled(RoutedEventArgs e)
        {
            var result = true;
            if (e is KeyEventArgs keyEventArgs)
            {
                result = keyEventArgs.Key != Key.Space;
            }
            return result;
        }

        /// <summary>
        /// Returns whether it actually closed anything; Closed is raised only when the popup was
        /// open.
        /// </summary>
        bool CloseCompletionWindow(bool cancelled)
        {
            if (popup is not null && popup.IsOpen)
            {
                popup.IsOpen = false;
                RaiseClosed(cancelled);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Strings are wrapped in StringCompletionItem so the list always works with
        /// ICompletionItem; any other source type throws.
        /// </summary>
        CompletionList CreateCompletionList(IEnumerable itemsource)
        {
            if (itemsource is IEnumerable<ICompletionItem> source)
            {
                var result = new CompletionList(source, insertionKeys);
                result.MaxHeight = MaxHeight;
                result.IsFiltering = IsFiltering;
                if (MinWidth.HasValue)
                {
                    result.MinWidth = MinWidth.Value;
                }
                return result;
            }

            if (itemsource is IEnumerable<string> enumerable)
            {
                var result = new CompletionList(enumerable.Select(s => new StringCompletionItem(s)).OfType<ICompletionItem>(), insertionKeys);
                result.MaxHeight = MaxHeight;
                result.IsFiltering = IsFiltering;
                if (MinWidth.HasValue)
                {
                    result.MinWidth = MinWidth.Value;
                }
                return result;
            }

            throw new ArgumentException("Only IEnumerable<string> or IEnumerable<ICompletionData> is supported!", "itemsource");
        }

        /// <summary>
        /// Order of preference: the selected item, then the list's DataContext, then this behavior.
        /// </summary>
        IInsertionHandler GetCompletionHandler(CompletionList list)
        {
            var result = list.SelectedItem as IInsertionHandler;
            if (result is null)
            {
                result = list.DataContext as IInsertionHandler;
            }
            return result ?? this;
        }

        /// <summary>
        /// Returns null for empty text and when the text ends with a space.
        /// </summary>
        Word GetLastWord(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            // "select fo" gives 6 + 1 = 7, the start of "fo"; with no space, -1 + 1 = 0.
            var index = text.LastIndexOf(' ') + 1;

            if (index <= 0)
            {
                // No space at all, so the whole text is the word.
                return text.Length > 0 ? new Word(0, text) : null;
            }

            // With "foo " the index is 4 and the length 4, so there is no word after the space.
            if (text.Length <= index)
            {
                return null;
            }

            var lastWord = text.Substring(index, text.Length - index);
            return new Word(index, lastWord);
        }

        /// <summary>
        /// Popup and ToolTip are created together, so toolTip stays null until the popup first
        /// opens; the popup width is the TextBox's ActualWidth at that moment.
        /// </summary>
        Popup GetOrCreatePopup()
        {
            if (popup is null)
            {
                popup = new Popup
                {
                    PlacementTarget = AssociatedObject,
                    Width = AssociatedObject.ActualWidth,
                    Child = CompletionList
                };

                if (MinWidth.HasValue)
                {
                    popup.MinWidth = MinWidth.Value;
                }
                popup.Placement = PlacementMode.Bottom;

                // The description tooltip sits to the right of the list.
                toolTip = new ToolTip { PlacementTarget = CompletionList, Placement = PlacementMode.Right };
            }
            return popup;
        }

        /// <summary>
        /// Runs on a thread-pool thread from System.Timers.Timer, so all list updates go through
        /// Dispatcher.BeginInvoke.
        /// </summary>
        void IncreaseProgress(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (completionList is null)
            {
                return;
            }

            // Wraps so that after 100 the next value is 10 again.
            if (progress >= 100)
            {
                progress = 0;
            }

            progress += 10;
            // Stopping and finishing happen here on the UI thread, on the first tick after
            // lazyLoadingCompleted is set.
            Dispatcher.BeginInvoke(new Action<int, string>((p, t) =>
            {
                CompletionList.ReportProgress(p, t);
                if (lazyLoadingCompleted)
                {
                    progressTimer.Stop();
                    progressTimer.Elapsed -= IncreaseProgress;
                    CompletionList.FinishLoading();
                }

            }), progress, Resources.Loading);
        }

        void NotifyDynamicItemHandlers(string filterText)
        {
            if (AssociatedObject.DataContext is IDynamicItemHandler handler)
            {
                handler.NotifiyQueryChanges(filterText);
            }
        }

        /// <summary>
        /// Mirrors Add, Remove and Reset of the source into the list's own data; other actions are
        /// ignored.
        /// </summary>
        void OnCompletionDataChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (completionList is null)
            {
                return;
            }
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (ICompletionItem item in e.NewItems.OfType<ICompletionItem>())
                {
                    completionList.CompletionData.Add(item);
                }
            }

            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (ICompletionItem item in e.OldItems.OfType<ICompletionItem>())
                {
                    completionList.CompletionData.Remove(item);
                }
            }

            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                completionList.CompletionData.Clear();
            }
        }

        /// <summary>
        /// A string description is wrapped in a TextBlock so long text wraps; any other object is
        /// shown as it is, and no description hides the tooltip.
        /// </summary>
        void OnCompletionListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = completionList.SelectedItem;
            if (item is null)
            {
                return;
            }

            var content = item.Description;
            if (content is not null)
            {
                if (content is string text)
                {
                    toolTip.Content = new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap };
                }
                else
                {
                    toolTip.Content = content;
                }
                toolTip.IsOpen = true;
            }
            else
            {
                toolTip.IsOpen = false;
            }
        }

        /// <summary>
        /// With no selected item the event stays unhandled, so the key acts as usual, but the popup
        /// still closes.
        /// </summary>
        void OnInsertionRequested(object sender, RoutedEventArgs e)
        {
            if (sender is not CompletionList list)
            {
                return;
            }

            var item = list.SelectedItem;
            if (item is not null)
            {
                GetCompletionHandler(list).Insert(AssociatedObject, item, this);
                e.Handled = WasHandled(e);
                CloseCompletionWindow(false);
            }
            else
            {
                e.Handled = false;
                CloseCompletionWindow(false);
            }
        }

        /// <summary>
        /// Unsubscribes so a later Loaded can subscribe again without doubling handlers.
        /// </summary>
        void OnLazyLoadingCompleted(object sender, EventArgs e)
        {
            if (sender is ILazyLoadingCompletionData data)
            {
                data.LoadingCompleted -= OnLazyLoadingCompleted;
                data.Progress -= OnProgress;
            }

            // While the timer runs, finishing is left to its next tick so it cannot race a
            // progress update already queued.
            if (progressTimer != null)
            {
                lazyLoadingCompleted = true;
            }
            else
            {
                CompletionList.FinishLoading();
            }
        }

        void OnLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) => CloseCompletionWindow(false);

        /// <summary>
        /// The list handles keys first, then Escape and Ctrl+Space are checked whatever it did.
        /// </summary>
        void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (popup is not null && popup.IsOpen)
            {
                CompletionList.HandleKey(e);
            }

            // Handled only if a popup was open, so Escape still reaches other handlers otherwise.
            if (e.Key == Key.Escape)
            {
                e.Handled = CloseCompletionWindow(true);
            }

            if (e.Key == Key.Space && Keyboard.Modifiers == ModifierKeys.Control)
            {
                ShowPopup();
                e.Handled = true;
            }
        }

        void OnProgress(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            if (completionList is null)
            {
                return;
            }
            CompletionList.ReportProgress(e.ProgressPercentage, Resources.Loading);
        }

        /// <summary>
        /// Lazy loading is detected on the TextBox's DataContext when it loads; sources without
        /// their own progress get a simulated one.
        /// </summary>
        void OnTargetLoaded(object sender, RoutedEventArgs e)
        {
            if (AssociatedObject.DataContext is ILazyLoadingCompletionData data)
            {
                data.LoadingCompleted += OnLazyLoadingCompleted;
                if (data.SupportsProgress)
                {
                    data.Progress += OnProgress;
                }
                else
                {
                    lazyLoadingCompleted = false;
                    progressTimer = new System.Timers.Timer(100);
                    progressTimer.Elapsed += IncreaseProgress;
                    progressTimer.Start();
                }
            }
        }

        /// <summary>
        /// Text can change off the UI thread, so ShowPopup is marshalled to the dispatcher in that
        /// case.
        /// </summary>
        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (Dispatcher.CheckAccess())
            {
                ShowPopup();
            }
            else
            {
                Dispatcher.Invoke(new Action(ShowPopup));
            }
        }

        void OnWindowLocationChanged(object sender, EventArgs e)
        {
            if (popup is not null && popup.IsOpen)
            {
                popup.IsOpen = false;
            }

            if (toolTip is not null && toolTip.IsOpen)
            {
                toolTip.IsOpen = false;
            }
        }

        /// <summary>
        /// Does nothing unless the TextBox has keyboard focus, so programmatic text changes do not
        /// open the popup.
        /// </summary>
        void ShowPopup()
        {
            if (!this.AssociatedObject.IsKeyboardFocusWithin)
            {
                return;
            }

            popup = GetOrCreatePopup();
            popup.IsOpen = true;

            // In CompletesLastWord mode, text ending in a space filters by an empty string.
            var filterText = string.Empty;
            if (Mode == CompletionMode.CompletesLastWord)
            {
                var word = GetLastWord(this.AssociatedObject.Text);
                if (word is not null)
                {
                    filterText = word.Text;
                }
            }
            else
            {
                filterText = this.AssociatedObject.Text;
            }

            // Gives a DataContext implementing IDynamicItemHandler the chance to change the items
            // before the list selects a match.
            NotifyDynamicItemHandlers(filterText);

            CompletionList.SelectItem(filterText);

            // The tooltip is shown only while an item is selected.
            if (CompletionList.SelectedItem is null)
            {
                if (toolTip != null && toolTip.IsOpen)
                {
                    toolTip.IsOpen = false;
                }
            }
            else if (toolTip != null && !toolTip.IsOpen)
            {
                toolTip.IsOpen = true;
            }
        }
    }
}
