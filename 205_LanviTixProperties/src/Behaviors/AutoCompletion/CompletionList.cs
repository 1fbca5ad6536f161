namespace LanviTix.Properties.Behaviors.AutoCompletion
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// The list the auto completion popup shows: the completion entries, narrowed to those that
    /// start with the typed text when filtering; the insertion keys ask for the selected entry to be
    /// inserted.
    /// </summary>
    internal class CompletionList : UserControl
    {
        private readonly IList<Key> insertionKeys;
        private readonly ListBox listBox;

        public CompletionList(IEnumerable<AutoCompletionItem> completionSource, Key[] insertionKeys)
        {
            this.insertionKeys = insertionKeys ?? new Key[0];
            this.CompletionData = new ObservableCollection<AutoCompletionItem>(completionSource ?? Enumerable.Empty<AutoCompletionItem>());
            this.listBox = new ListBox { ItemsSource = this.CompletionData, DisplayMemberPath = nameof(AutoCompletionItem.Text) };
            this.listBox.SelectionChanged += (sender, e) => this.SelectionChanged?.Invoke(this, e);
            this.listBox.MouseDoubleClick += (sender, e) => this.RequestInsertion();
            this.Content = this.listBox;
        }

        /// <summary>Raised when the selected entry is to be inserted.</summary>
        public event EventHandler<RoutedEventArgs> InsertionRequested;

        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>All completion entries.</summary>
        public ObservableCollection<AutoCompletionItem> CompletionData { get; }

        /// <summary>Whether only entries starting with the typed text are shown.</summary>
        public bool IsFiltering { get; set; }

        public AutoCompletionItem SelectedItem => this.listBox.SelectedItem as AutoCompletionItem;

        /// <summary>Moves the selection with the arrow keys and requests the insertion with an insertion key.</summary>
        public void HandleKey(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Down:
                    this.MoveSelection(1);
                    e.Handled = true;
                    return;
                case Key.Up:
                    this.MoveSelection(-1);
                    e.Handled = true;
                    return;
                case Key.PageDown:
                    this.MoveSelection(10);
                    e.Handled = true;
                    return;
                case Key.PageUp:
                    this.MoveSelection(-10);
                    e.Handled = true;
                    return;
            }

            if (this.insertionKeys.Contains(e.Key))
            {
                var args = new RoutedEventArgs();
                this.InsertionRequested?.Invoke(this, args);
                e.Handled = args.Handled;
            }
        }

        /// <summary>
        /// Shows the entries matching <paramref name="text"/> (all when not filtering) and selects the
        /// first one starting with it, or none.
        /// </summary>
        public void SelectItem(string text)
        {
            text = text ?? string.Empty;
            Func<AutoCompletionItem, bool> matches = item =>
                item.Text != null && item.Text.StartsWith(text, StringComparison.OrdinalIgnoreCase);

            this.listBox.ItemsSource = this.IsFiltering
                ? this.CompletionData.Where(matches).ToList()
                : (IEnumerable<AutoCompletionItem>)this.CompletionData;

            AutoCompletionItem match = text.Length == 0 ? null : this.CompletionData.FirstOrDefault(matches);
            this.listBox.SelectedItem = match;
            if (match != null)
            {
                this.listBox.ScrollIntoView(match);
            }
        }

        private void MoveSelection(int offset)
        {
            int count = this.listBox.Items.Count;
            if (count == 0)
            {
                return;
            }

            int index = Math.Max(0, Math.Min(count - 1, this.listBox.SelectedIndex + offset));
            this.listBox.SelectedIndex = index;
            this.listBox.ScrollIntoView(this.listBox.SelectedItem);
        }

        private void RequestInsertion()
        {
            this.InsertionRequested?.Invoke(this, new RoutedEventArgs());
        }
    }
}
