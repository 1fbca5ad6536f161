using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace BelneVel.Controls.CodeCompletion
{
    using TextBlock = System.Windows.Controls.TextBlock;

    /// <summary>
    /// The list shown in the completion popup: holds its own copy of the items, sorted by priority
    /// and text, narrows or selects them by the typed text and asks for insertion when one of the
    /// insertion keys is pressed or an item is double clicked. While lazily loaded data is still
    /// loading, a progress bar with a text is shown above the list.
    /// </summary>
    public class CompletionList : UserControl, IDisposable
    {
        private readonly IList<Key> insertionKeys;
        private readonly ListBox listBox;
        private readonly ProgressBar progressBar;
        private readonly TextBlock progressText;
        private readonly ICollectionView view;
        private string filterText = string.Empty;

        public CompletionList(IEnumerable<ICompletionItem> completionData, IList<Key> insertionKeys)
        {
            this.insertionKeys = insertionKeys;
            CompletionData = new ObservableCollection<ICompletionItem>(completionData);

            view = new CollectionViewSource { Source = CompletionData }.View;
            view.SortDescriptions.Add(new SortDescription(nameof(ICompletionItem.Priority), ListSortDirection.Ascending));
            view.SortDescriptions.Add(new SortDescription(nameof(ICompletionItem.Text), ListSortDirection.Ascending));
            view.Filter = Matches;

            listBox = new ListBox { ItemsSource = view, DisplayMemberPath = nameof(ICompletionItem.Content), Focusable = false };
            listBox.SelectionChanged += OnListSelectionChanged;
            listBox.MouseDoubleClick += OnListMouseDoubleClick;
            progressBar = new ProgressBar { Height = 4, Minimum = 0, Maximum = 100, Visibility = Visibility.Collapsed };
            progressText = new TextBlock { Visibility = Visibility.Collapsed };

            var panel = new DockPanel();
            DockPanel.SetDock(progressText, Dock.Top);
            DockPanel.SetDock(progressBar, Dock.Top);
            panel.Children.Add(progressText);
            panel.Children.Add(progressBar);
            panel.Children.Add(listBox);
            Content = panel;
        }

        /// <summary>
        /// Raised for an insertion key or a double click; the event args are those of the key or
        /// mouse event.
        /// </summary>
        public event RoutedEventHandler InsertionRequested;

        public event SelectionChangedEventHandler SelectionChanged;

        public ObservableCollection<ICompletionItem> CompletionData { get; private set; }

        /// <summary>
        /// With filtering, only items containing the typed text are shown; otherwise all items stay
        /// and the best match is only selected.
        /// </summary>
        public bool IsFiltering { get; set; }

        public ICompletionItem SelectedItem
        {
            get { return listBox.SelectedItem as ICompletionItem; }
        }

        /// <summary>
        /// Selects the first item starting with the text (ignoring case), else the first one
        /// containing it; an empty text selects nothing.
        /// </summary>
        public void SelectItem(string text)
        {
            filterText = text ?? string.Empty;
            view.Refresh();

            ICompletionItem match = null;
            if (filterText.Length > 0)
            {
                foreach (ICompletionItem item in view)
                {
                    var itemText = item.Text ?? string.Empty;
                    if (itemText.StartsWith(filterText, StringComparison.OrdinalIgnoreCase))
                    {
                        match = item;
                        break;
                    }

                    if (match == null && itemText.IndexOf(filterText, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        match = item;
                    }
                }
            }

            listBox.SelectedItem = match;
            if (match != null)
            {
                listBox.ScrollIntoView(match);
            }
        }

        /// <summary>
        /// Moves the selection with the cursor keys and requests insertion for the insertion keys;
        /// other keys are left to the text box.
        /// </summary>
        public void HandleKey(KeyEventArgs e)
        {
            var count = listBox.Items.Count;
            switch (e.Key)
            {
                case Key.Down:
                    MoveSelection(listBox.SelectedIndex + 1, count);
                    e.Handled = true;
                    return;
                case Key.Up:
                    MoveSelection(listBox.SelectedIndex - 1, count);
                    e.Handled = true;
                    return;
                case Key.PageDown:
                    MoveSelection(listBox.SelectedIndex + 10, count);
                    e.Handled = true;
                    return;
                case Key.PageUp:
                    MoveSelection(listBox.SelectedIndex - 10, count);
                    e.Handled = true;
                    return;
            }

            if (insertionKeys.Contains(e.Key))
            {
                InsertionRequested?.Invoke(this, e);
            }
        }

        public void ReportProgress(int percentage, string text)
        {
            progressBar.Value = percentage;
            progressText.Text = text;
            progressBar.Visibility = Visibility.Visible;
            progressText.Visibility = Visibility.Visible;
        }

        public void FinishLoading()
        {
            progressBar.Visibility = Visibility.Collapsed;
            progressText.Visibility = Visibility.Collapsed;
        }

        public void Dispose()
        {
            listBox.SelectionChanged -= OnListSelectionChanged;
            listBox.MouseDoubleClick -= OnListMouseDoubleClick;
            listBox.ItemsSource = null;
        }

        private bool Matches(object item)
        {
            if (!IsFiltering || filterText.Length == 0)
            {
                return true;
            }

            var text = ((ICompletionItem)item).Text;
            return text != null && text.IndexOf(filterText, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        private void MoveSelection(int index, int count)
        {
            if (count == 0)
            {
                return;
            }

            listBox.SelectedIndex = Math.Max(0, Math.Min(count - 1, index));
            listBox.ScrollIntoView(listBox.SelectedItem);
        }

        private void OnListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SelectionChanged?.Invoke(this, e);
        }

        private void OnListMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            InsertionRequested?.Invoke(this, e);
        }
    }
}
