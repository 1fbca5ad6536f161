using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BelneVel.Common.Attributes;
using BelneVel.Common.ViewModel;

namespace BelneVel.SymbolTable.SymbolTableControl
{
	/// <summary>
	/// Interaction logic for SymbolTableView.xaml
	/// </summary>
	[ViewModelType(typeof(SymbolTableViewModel))]
	public partial class SymbolTableView : WPFViewBase
	{
		public SymbolTableView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// TextBox get focus and selects the corresponding ListView item.
		/// </summary>
		private void TextBox_GotFocus(object sender, RoutedEventArgs e)
		{
			// Selecting the row whose data the text box shows keeps SelectedIndex in step with the
			// focused cell, which JumpToNextRow relies on.
			var ctrl = (TextBox) e.Source;
			symbolTableEntriesListView.SelectedItem = ctrl.DataContext;
		}

		/// <summary>
		/// KeyDown event: move to next item (CR)
		/// </summary>
		private void TextBoxFirstDescription_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key != Key.Return)
			{
                return;
			}

			JumpToNextRow("firstDescription");
		}

		/// <summary>
		/// KeyDown event: move to next item (CR)
		/// </summary>
		private void TextBoxSecondDescription_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key != Key.Return)
			{
				return;
			}

			JumpToNextRow("secondDescription");
		}

		/// <summary>
		/// Move the focus on next list row.
		/// </summary>
		private void JumpToNextRow(string name)
		{
			// Nothing happens with fewer than two rows or when the last row is selected; with 5
			// rows and row 4 selected, i becomes 5 and equals the count.
			int cnt = symbolTableEntriesListView.Items.Count;
			if (cnt < 2)
				return;
			int i = symbolTableEntriesListView.SelectedIndex + 1;
			if (i == cnt)
				return;

			// The container can be null when the row is not generated, for example when scrolled
			// out under virtualization; then focus does not move.
			var item = symbolTableEntriesListView.ItemContainerGenerator.ContainerFromIndex(i) as ListViewItem;

			if (item != null)
			{
				FocusTextBox(item, name);
			}
		}

		/// <summary>
		/// Search for a certain TextBox by its Name attribute in the given DependencyObject.
		/// </summary>
		/// <param name="item">The DependencyObject to search in.</param>
		/// <param name="name">The Name of a TextBox to search for.</param>
		private bool FocusTextBox(DependencyObject item, string name)
		{
			if (item == null)
				return false;

			// Depth-first search through the visual tree; the first text box with the given name
			// gets focus and stops the search.
			for (int i = 0; i != System.Windows.Media.VisualTreeHelper.GetChildrenCount(item); i++)
			{
				var child = System.Windows.Media.VisualTreeHelper.GetChild(item, i);

				var type = child as TextBox;
				if ((type != null) && (type.Name == name))
				{
					type.Focus();
					return true;
				}

				if (FocusTextBox(child, name))
					return true;
			}
			return false;
		}
	}
}
