/*
 * A filterable popup list of statement commands. Typing re-scores Commands by display name, and
 * the arrow and paging keys move the selection while focus stays in the text box. Return, Insert
 * or a left double-click closes the popup and passes the selected command to Execute. UpdateFilter
 * ranks each command with GetMatchQuality, from 9 for an exact match down to 0 for an all-words
 * match, and hides -1. It keeps the remaining items in their original order and selects the best
 * one unless the previous selection scores as high. The list's scroll viewer is found only after
 * Loaded, so paging and centering use defaults before that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using LanviTix.ProgrammingCore;

namespace LanviTix.Programming.Ui.Controls
{
	public partial class QuickInsertStatementTextBox : UserControl
	{
		/// <summary>
		/// Regex metacharacters that CamelCaseMatch skips, so typed text is never read as pattern
		/// syntax.
		/// </summary>
		private static readonly char[] NotAllowed = {'+', '\\', '*', '?', '.', '(', ')', '[', ']', '{', '}', '/', '|', '^', '$'};

		private ScrollViewer scrollViewer;

		public QuickInsertStatementTextBox(IList<IStatementCommand> commands, Popup popup, Action<IStatementCommand> execute)
		{
			Commands = commands ?? throw new ArgumentNullException(nameof(commands));
			Popup = popup ?? throw new ArgumentNullException(nameof(popup));
			Execute = execute;

			InitializeComponent();
			InitializePopup();

			// With the initial empty filter, every command with a non-null display name scores at
			// least 7 and is listed, and the selection is cleared.
			UpdateFilter();

			Loaded += OnLoaded;
			partListBox.PreviewMouseLeftButtonDown += OnListPreviewMouseLeftButtonDown;
			partListBox.MouseDoubleClick += OnListMouseDoubleClick;
		}

		public IList<IStatementCommand> Commands { get; }

		public Popup Popup { get; }

		public Action<IStatementCommand> Execute { get; }

		public string FilterText => textBox.Text;

		/// <summary>
		/// Estimates the top visible row from the scroll fraction, assuming rows of equal height.
		/// For example, 40 items with offset 150 of extent 600 gives 10. A near-zero extent returns
		/// 0 instead of dividing by it.
		/// </summary>
		public int FirstVisibleItem =>
			scrollViewer == null ? 0 : Math.Abs(scrollViewer.ExtentHeight) < 1e-7 ? 0 : (int)(partListBox.Items.Count * scrollViewer.VerticalOffset / scrollViewer.ExtentHeight);

		/// <summary>
		/// Rows that fit in the viewport, never fewer than 3, and 10 until the scroll viewer is
		/// known. For example, 40 items with viewport 100 of extent 600 gives ceil(6.67) = 7.
		/// </summary>
		public int VisibleItemCount =>
			scrollViewer == null
				? 10
				: Math.Abs(scrollViewer.ExtentHeight) < 1e-7
					? 10
					: Math.Max(3, (int)Math.Ceiling(partListBox.Items.Count * scrollViewer.ViewportHeight / scrollViewer.ExtentHeight));

		protected override void OnPreviewKeyDown(KeyEventArgs e)
		{
			switch (e.Key)
			{
				case Key.Down:
					e.Handled = true;
					SelectIndex(partListBox.SelectedIndex + 1);
					break;

				case Key.Up:
					e.Handled = true;
					SelectIndex(partListBox.SelectedIndex - 1);
					break;

				case Key.PageDown:
					e.Handled = true;
					SelectIndex(partListBox.SelectedIndex + VisibleItemCount);
					break;

				case Key.PageUp:
					e.Handled = true;
					SelectIndex(partListBox.SelectedIndex - VisibleItemCount);
					break;

				case Key.Escape:
					e.Handled = true;
					Popup.IsOpen = false;
					break;

				case Key.Return:
				case Key.Insert:
					// The key is marked handled only when an item is selected. With no selection,
					// the text box still receives it.
					if (partListBox.SelectedItem != null)
					{
						e.Handled = true;
						ExecuteInsert();
					}

					break;
			}
		}

		private void OnListMouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (e.ChangedButton != MouseButton.Left)
				return;

			e.Handled = true;
			ExecuteInsert();
		}

		private void OnListPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Selects the command whose list item contains the visual hit under the pointer, so
			// the double-click that follows inserts that command.
			HitTestResult result = VisualTreeHelper.HitTest(this, Mouse.GetPosition(null));
			if (FindParent<ListBoxItem>(result.VisualHit)?.DataContext is IStatementCommand command)
				partListBox.SelectedItem = command;
		}

		private void ExecuteInsert()
		{
			if (!(partListBox.SelectedItem is IStatementCommand command))
				return;

			// The popup is closed before the callback runs. A null Execute only closes the popup.
			Popup.IsOpen = false;
			Execute?.Invoke(command);
		}

		private void InitializePopup()
		{
			// With StaysOpen false, WPF closes the popup when the user clicks outside it.
			Popup.StaysOpen = false;
			Popup.MinWidth = 250;
			Popup.MaxHeight = 300;
			Popup.PopupAnimation = PopupAnimation.Fade;
			Popup.SnapsToDevicePixels = true;
		}

		private void UpdateFilter()
		{
			// Commands scoring -1 are dropped. Despite the variable name, the sequence keeps the
			// order of Commands and is not sorted by quality.
			IEnumerable<(IStatementCommand item, int quality)> sortedItems = Commands.Select(i => (item: i, quality: GetMatchQuality(i.DisplayName, FilterText)))
				.Where(t => t.quality >= 0);

			List<IStatementCommand> newItemsSource = new List<IStatementCommand>(Commands.Count);
			IStatementCommand previousSelection = partListBox.SelectedIndex != -1 ? (IStatementCommand)partListBox.Items[partListBox.SelectedIndex] : null;
			int previousIndex = -1;
			int previousQuality = -1;
			int bestIndex = -1;
			int bestQuality = -1;
			int index = 0;
			foreach ((IStatementCommand item, int quality) in sortedItems)
			{
				if (item == previousSelection)
				{
					previousIndex = index;
					previousQuality = quality;
				}

				// The strict comparison lets ties keep the earliest item. For example, qualities
				// 7, 9, 9 select index 1.
				int comparer = quality;
				if (comparer > bestQuality)
				{
					bestIndex = index;
					bestQuality = comparer;
				}

				newItemsSource.Add(item);
				index++;
			}

			partListBox.ItemsSource = newItemsSource;
			// A whitespace-only filter still lists matches but leaves nothing selected.
			if (string.IsNullOrWhiteSpace(FilterText))
			{
				ClearSelection();
			}
			else if (previousIndex >= 0 && bestQuality == previousQuality)
			{
				// Keeps the old selection when it ties the best score, so typing more characters
				// does not jump away from it.
				SelectIndexCentered(previousIndex);
			}
			else
			{
				if (bestIndex < 0)
				{
					ClearSelection();
					return;
				}

				SelectIndexCentered(bestIndex);
			}
		}

		private void SelectIndexCentered(int index)
		{
			SelectIndex(index);

			if (scrollViewer == null)
				return;

			// Puts the selected row mid-viewport, clamped to the range from 0 to Count minus
			// VisibleItemCount. For example, index 20 with 7 visible rows and 40 items gives row
			// 17, which is offset 17/40 of the extent. With fewer items than visible rows,
			// CoerceValue yields 0.
			int newIndex = index - VisibleItemCount / 2;
			newIndex = CoerceValue(newIndex, 0, partListBox.Items.Count - VisibleItemCount);
			scrollViewer?.ScrollToVerticalOffset((double)newIndex / partListBox.Items.Count * scrollViewer.ExtentHeight);
		}

		private void SelectIndex(int index)
		{
			// Out-of-range indices clamp to the ends. For example, PageDown near the bottom
			// selects the last item.
			int newIndex = index;
			if (newIndex >= partListBox.Items.Count)
				newIndex = partListBox.Items.Count - 1;

			if (newIndex < 0)
				newIndex = 0;

			partListBox.SelectedIndex = newIndex;
			partListBox.ScrollIntoView(partListBox.SelectedItem);
		}

		private void ClearSelection()
		{
			partListBox.SelectedIndex = -1;
			scrollViewer?.ScrollToTop();
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			textBox.Focus();
			// The scroll viewer belongs to the list's template and is searched only once the
			// control is loaded. The first one found depth-first is used.
			scrollViewer = FindVisualChildren<ScrollViewer>(partListBox).FirstOrDefault();
		}

		private void OnTextBoxTextChanged(object sender, TextChangedEventArgs e)
		{
			UpdateFilter();
		}

		/// <summary>
		/// The checks run from strongest to weakest, and the first that passes decides the score.
		/// An exact match scores 9 and a case-insensitive exact match 8. A prefix match scores 7,
		/// or 6 ignoring case. A camel-case match for queries of up to two characters scores 5. A
		/// substring match scores 4, or 3 ignoring case. A camel-case match for longer queries
		/// scores 2. A substring match after removing spaces and underscores scores 1. A match of
		/// all space-separated words scores 0. Anything else scores -1.
		/// </summary>
		private static int GetMatchQuality(string itemText, string query)
		{
			if (itemText == null)
				return -1;

			if (query == itemText)
				return 9;

			if (string.Equals(itemText, query, StringComparison.InvariantCultureIgnoreCase))
				return 8;

			if (itemText.StartsWith(query, StringComparison.InvariantCulture))
				return 7;

			if (itemText.StartsWith(query, StringComparison.InvariantCultureIgnoreCase))
				return 6;

			bool? camelCaseMatch = null;
			// The assignment inside the condition runs only for queries of at most two characters.
			// Otherwise camelCaseMatch stays null and is computed later, so the regex is built at
			// most once.
			if (query.Length <= 2 && (camelCaseMatch = CamelCaseMatch(itemText, query)) == true)
				return 5;

			if (itemText.IndexOf(query, StringComparison.InvariantCulture) >= 0)
				return 4;

			if (itemText.IndexOf(query, StringComparison.InvariantCultureIgnoreCase) >= 0)
				return 3;

			camelCaseMatch = camelCaseMatch ?? CamelCaseMatch(itemText, query);
			if (camelCaseMatch == true)
				return 2;

			// For example, "Set_Tool Base" becomes "SetToolBase", which contains "toolbase"
			// ignoring case, so it scores 1.
			if (itemText.Replace(" ", string.Empty).Replace("_", string.Empty).IndexOf(query, StringComparison.InvariantCultureIgnoreCase) >= 0)
				return 1;

			if (MatchWords(itemText, query))
				return 0;

			return -1;
		}

		/// <summary>
		/// Every space-separated word must occur somewhere in the text, ignoring case and in any
		/// order. A query without a space never matches here.
		/// </summary>
		private static bool MatchWords(string itemText, string query)
		{
			if (!query.Contains(" "))
				return false;

			string[] words = query.Split(new[] {' '}, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return false;

			foreach (string word in words)
			{
				if (itemText.IndexOf(word, StringComparison.InvariantCultureIgnoreCase) < 0)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Builds a case-sensitive pattern in which each uppercase query character is followed by
		/// \w*. For example, "SB" becomes S\w*B and matches "SetBase". Lowercase characters must
		/// follow immediately, a backslash makes the method return false, and the other disallowed
		/// characters are dropped.
		/// </summary>
		private static bool CamelCaseMatch(string text, string query)
		{
			if (query.Contains(@"\"))
				return false;

			var regex = new System.Text.StringBuilder();
			foreach (char c in query)
			{
				if (NotAllowed.Contains(c))
					continue;

				regex.Append(c);
				if (char.IsUpper(c))
					regex.Append(@"\w*");
			}

			var r = new System.Text.RegularExpressions.Regex(regex.ToString());
			return r.IsMatch(text);
		}

		/// <summary>
		/// Yields matches lazily in depth-first pre-order, including nested matches inside a
		/// matching child.
		/// </summary>
		private static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent)
			where T : DependencyObject
		{
			int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < childrenCount; i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(parent, i);
				if (child is T obj)
					yield return obj;

				foreach (T childOfChild in FindVisualChildren<T>(child))
					yield return childOfChild;
			}
		}

		/// <summary>
		/// Walks up the visual parents, starting above the given element. Returns null if no parent
		/// of type T is found.
		/// </summary>
		private static T FindParent<T>(DependencyObject from)
			where T : class
		{
			T obj = null;
			DependencyObject parent = VisualTreeHelper.GetParent(from);
			if (parent is T tyParent)
				obj = tyParent;
			else if (parent != null)
				obj = FindParent<T>(parent);

			return obj;
		}

		private static int CoerceValue(int value, int minimum, int maximum)
		{
			// If maximum is below minimum, minimum wins.
			return Math.Max(Math.Min(value, maximum), minimum);
		}
	}
}
