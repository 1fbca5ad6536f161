/*
 * Lets the user edit and delete bookmarks shown in a list view whose data context is a
 * BookmarksViewModel built from the service provider. A single click on an item that is already
 * selected switches its BookmarkViewModel into edit mode, finds the item's EditTextBox, remembers
 * its text in initialText, focuses and selects it and hooks LostKeyboardFocus. Edit mode then ends
 * in one of three ways: losing focus or pressing Return commits through CommitEdit, while Escape
 * puts the remembered text back. initialText is the only state shared between the handlers and
 * always holds the text of the most recently started edit.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BelneVel.Editors.Common.Bookmarks;

namespace BelneVel.Editors.Common.Bookmarks
{
    /// <summary>
    ///     Interaction logic for BookmarkView.xaml
    /// </summary>
    public partial class BookmarkView : UserControl
    {
        /// <summary>
        ///     Creates a bookmark view.
        /// </summary>
        public BookmarkView(IServiceProvider serviceProvider)
        {
            InitializeComponent();
            DataContext = new BookmarksViewModel(serviceProvider);
        }

        #region Non-public members

        /// <summary>
        /// Written only when an edit starts and read only by the Escape path.
        /// </summary>
        private string initialText;

        /// <summary>
        ///     Searches a wpf dependency object for the specified child element and returns it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Object is checked")]
        public static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
        {
            // A null parent yields null instead of throwing.
            if (parent == null)
            {
                return null;
            }

            T foundChild = null;
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);

            // Depth-first search that visits the children in order, so the first match found at
            // any depth wins.
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                // A child that is not a T is searched recursively. A T whose name does not match
                // is skipped without searching below it, so a TextBox named EditTextBox nested
                // inside another TextBox would not be found.
                if (child as T == null)
                {
                    foundChild = FindChild<T>(child, childName);
                    if (foundChild != null)
                    {
                        break;
                    }
                    continue;
                }

                // With a null or empty childName the first T found matches. Otherwise the element
                // must be a FrameworkElement whose Name equals childName exactly, case included.
                if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = child as FrameworkElement;
                    if (frameworkElement == null || frameworkElement.Name != childName)
                    {
                        continue;
                    }
                    foundChild = (T) child;
                }
                else
                {
                    foundChild = (T) child;
                }
                break;
            }

            return foundChild;
        }

        /// <summary>
        ///     Searches the specified list view item for the edit text box and returns it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Object is checked")]
        private TextBox FindEditTextBox(ListViewItem item)
        {
            // Searches the item's whole visual subtree and returns null when no TextBox named
            // EditTextBox is in it.
            return FindChild<TextBox>(item, "EditTextBox");
        }

        /// <summary>
        ///     Deletes the selected bookmarks.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Sender is checked by wpf.")]
        private void OnDeleteClick(object sender, RoutedEventArgs e)
        {
            // The selection is copied into a list before anything is removed, so the loop does not
            // enumerate SelectedItems while removals may change it.
            foreach (BookmarkViewModel bookmarkViewModel in bookmarksListView.SelectedItems.OfType<BookmarkViewModel>().ToList())
            {
                bookmarkViewModel.Remove();
            }
        }

        /// <summary>
        ///     Either commits the change or cancels the edit mode.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Sender is checked by wpf.")]
        private void OnEditTextLostKeyboardFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null)
            {
                return;
            }

            // Unhooks itself first because the mouse-down handler adds this handler every time an
            // edit starts; without this, handlers would pile up and commit once per earlier edit.
            textBox.LostKeyboardFocus -= OnEditTextLostKeyboardFocus;

            var bookmarkViewModel = textBox.DataContext as BookmarkViewModel;
            if (bookmarkViewModel == null)
            {
                return;
            }

            // Commits before clearing EditMode, in the same order as the Return key path.
            bookmarkViewModel.CommitEdit();
            bookmarkViewModel.EditMode = false;
        }

        /// <summary>
        ///     Handles pressing return or escape in the edit text box.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Sender is checked by wpf.")]
        private void OnEditTextboxKeyDown(object sender, KeyEventArgs e)
        {
            // Return commits and leaves edit mode. Execution then reaches the Escape check below,
            // which returns because the key is not Escape.
            if (e.Key == Key.Return)
            {
                var textBox = sender as TextBox;
                if (textBox == null)
                {
                    return;
                }

                var bookmarkViewModel = textBox.DataContext as BookmarkViewModel;
                if (bookmarkViewModel == null)
                {
                    return;
                }
                bookmarkViewModel.CommitEdit();
                bookmarkViewModel.EditMode = false;
            }

            if (e.Key != Key.Escape)
            {
                return;
            }

            var editText = sender as TextBox;
            if (editText == null)
            {
                return;
            }
            var viewModel = editText.DataContext as BookmarkViewModel;
            if (viewModel == null)
            {
                return;
            }

            // Puts back the text captured when editing began. CommitEdit is not called on this
            // path.
            editText.Text = initialText;
            viewModel.EditMode = false;
        }

        /// <summary>
        ///     Handles a double click on a bookmark; no action is taken.
        /// </summary>
        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        ///     Changes the list view item into edit mode and places focus inside its edit text box.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
            Justification = "Sender is checked by wpf.")]
        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The second press of a double click has ClickCount 2 and is ignored, so only single
            // presses start editing.
            if (e.ClickCount > 1)
            {
                return;
            }

            var item = sender as ListViewItem;
            // Only an item that is already selected enters edit mode. The first click selects it
            // through the list view's normal handling, and a later separate click edits it.
            if (item == null || !item.IsSelected)
            {
                return;
            }

            var viewModel = item.DataContext as BookmarkViewModel;
            if (viewModel == null)
            {
                return;
            }

            // EditMode is set before the text box is looked up, focused and its text captured.
            viewModel.EditMode = true;
            TextBox editText = FindEditTextBox(item);
            initialText = editText.Text;
            editText.Focus();
            editText.SelectAll();
            editText.LostKeyboardFocus += OnEditTextLostKeyboardFocus;

            // Marking the tunnelling preview event handled stops the matching bubbling
            // MouseLeftButtonDown from reaching handlers that skip handled events, which includes
            // the list view's own click handling.
            e.Handled = true;
        }

        #endregion
    }
}
