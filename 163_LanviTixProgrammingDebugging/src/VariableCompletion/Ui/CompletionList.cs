using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanviTix.Programming.Debugging.VariableCompletion.Ui
{
    /// <summary>
    /// The list in the completion popup: shows the completion items by name, moves its selection
    /// with the arrow and page keys the text box passes on, selects the item that best matches the
    /// typed text, and requests an insertion for one of the insertion keys or a double click.
    /// </summary>
    public class CompletionList : ListBox
    {
        private readonly IReadOnlyList<IVariableCompletionItem> items;

        private readonly Key[] insertionKeys;

        public CompletionList(IReadOnlyList<IVariableCompletionItem> items, Key[] insertionKeys)
        {
            this.items = items ?? Array.Empty<IVariableCompletionItem>();
            this.insertionKeys = insertionKeys ?? Array.Empty<Key>();
            ItemsSource = this.items;
            DisplayMemberPath = nameof(IVariableCompletionItem.Name);
            MouseDoubleClick += (sender, e) => RequestInsertion(e);
        }

        /// <summary>
        /// Raised when the selected item is to be inserted.
        /// </summary>
        public event RoutedEventHandler InsertionRequested;

        /// <summary>
        /// Gets the selected completion item, null when none is selected.
        /// </summary>
        public new IVariableCompletionItem SelectedItem => base.SelectedItem as IVariableCompletionItem;

        /// <summary>
        /// Handles a key pressed in the text box while the popup is open: navigation keys move the
        /// selection, insertion keys request the insertion of the selected item.
        /// </summary>
        public void HandleKey(KeyEventArgs e)
        {
            if (items.Count == 0)
            {
                return;
            }

            switch (e.Key)
            {
                case Key.Down:
                    MoveSelection(1);
                    e.Handled = true;
                    return;
                case Key.Up:
                    MoveSelection(-1);
                    e.Handled = true;
                    return;
                case Key.PageDown:
                    MoveSelection(VisibleItemCount());
                    e.Handled = true;
                    return;
                case Key.PageUp:
                    MoveSelection(-VisibleItemCount());
                    e.Handled = true;
                    return;
            }

            if (insertionKeys.Contains(e.Key) && SelectedItem != null)
            {
                RequestInsertion(e);
            }
        }

        /// <summary>
        /// Selects the item that best matches the text: among the names starting with it (ignoring
        /// case) the one of highest priority, else the first name containing it; nothing for an
        /// empty text or no match.
        /// </summary>
        public void SelectItem(string text)
        {
            IVariableCompletionItem match = null;
            if (!string.IsNullOrEmpty(text))
            {
                match = items.Where(i => i.Name != null && i.Name.StartsWith(text, StringComparison.OrdinalIgnoreCase))
                             .OrderByDescending(i => i.Priority)
                             .FirstOrDefault()
                        ?? items.FirstOrDefault(i => i.Name != null && i.Name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
            }

            base.SelectedItem = match;
            if (match != null)
            {
                ScrollIntoView(match);
            }
        }

        private void MoveSelection(int offset)
        {
            var index = Math.Max(0, Math.Min(items.Count - 1, SelectedIndex + offset));
            SelectedIndex = index;
            ScrollIntoView(items[index]);
        }

        private int VisibleItemCount()
        {
            return Math.Max(1, (int)(ActualHeight / 16));
        }

        private void RequestInsertion(RoutedEventArgs e)
        {
            InsertionRequested?.Invoke(this, e);
        }
    }
}
