namespace BelneVel.Debugging.Grid
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Media;

	/// <summary>
	///     The selection handler for the <see cref="VariablesTreeGrid"/>.
	/// </summary>
	internal class SelectionHandler
	{
		/// <summary>
		///     The grid to handle the selection.
		/// </summary>
		private readonly VariablesTreeGrid variablesGrid;

		/// <summary>
		///     The last shift root.
		/// </summary>
		private object lastShiftRoot;

		/// <summary>
		///     Initializes a new instance of the <see cref="SelectionHandler"/> class.
		/// </summary>
		/// <param name="variablesGrid">The variables tree grid.</param>
		public SelectionHandler(VariablesTreeGrid variablesGrid)
		{
			this.variablesGrid = variablesGrid;
		}

		/// <summary>
		///     Gets a value indicating whether the control key is down.
		/// </summary>
		internal static bool IsControlKeyDown
		{
			get
			{
                return (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;
			}
		}

		/// <summary>
		///     Gets a value indicating whether the shift key is down.
		/// </summary>
		private static bool IsShiftKeyDown
		{
			get
			{
				return (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
			}
		}

		/// <summary>
		///     Deselects a given grid item.
		/// </summary>
		/// <param name="item">the item to deselect.</param>
		/// <param name="bringIntoView">indicating whether the item is brought into the view.</param>
		/// <returns>true if the item could be deselected.</returns>
		public bool Deselect(VariablesTreeGridItem item, bool bringIntoView = false)
		{
			// Removing an item that is not in the list changes nothing, and the method still
			// reports true.
			this.variablesGrid.SelectedItems.Remove(item.DataContext);

			// Dropping the anchor makes the next shift selection anchor on the first remaining
			// selected item.
			if (item.DataContext == this.lastShiftRoot)
			{
				this.lastShiftRoot = null;
			}

			Focus(item);

			return true;
		}

		/// <summary>
		///     Selects an item.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns>true if the item was selected; otherwise false.</returns>
		public bool Select(VariablesTreeGridItem item)
		{
			// A Ctrl-click on a selected row toggles it off. A plain click on the only selected
			// row keeps the selection and just resets the anchor.
			if (IsControlKeyDown)
			{
				if (this.variablesGrid.SelectedItems.Contains(item.DataContext))
				{
					return this.Deselect(item, true);
				}
			}
			else if (this.variablesGrid.SelectedItems.Count == 1)
			{
				if (this.variablesGrid.SelectedItems[0] == item.DataContext)
				{
					Focus(item);
					this.lastShiftRoot = item.DataContext;
					return true;
				}
			}

			return this.SelectCore(item);
		}

		/// <summary>
		///     Selects all from a key.
		/// </summary>
		/// <returns>True if any item could be selected.</returns>
		public bool SelectAllFromKey()
		{
			IEnumerable<VariablesTreeGridItem> items = VariablesTreeGrid.RecursiveTreeViewItemEnumerable(this.variablesGrid, false, false).ToList();
			foreach (var treeViewItem in items.Where(i => !this.variablesGrid.SelectedItems.Contains(i.DataContext)))
			{
				this.variablesGrid.SelectedItems.Add(treeViewItem.DataContext);
			}

			return true;
		}

		/// <summary>
		///     Core method to select an item.
		/// </summary>
		/// <param name="item">The item to select.</param>
		/// <returns>True if the given item could be selected; otherwise false.</returns>
		public bool SelectCore(VariablesTreeGridItem item)
		{
			// Three modes: Ctrl adds a row and moves the anchor, Shift replaces the selection with
			// the range from the anchor, and otherwise the selection becomes this single row.
			if (IsControlKeyDown)
			{
				if (!this.variablesGrid.SelectedItems.Contains(item.DataContext))
				{
					this.variablesGrid.SelectedItems.Add(item.DataContext);
				}

				this.lastShiftRoot = item.DataContext;
			}
			else if (IsShiftKeyDown && this.variablesGrid.SelectedItems.Count > 0)
			{
				object first = this.lastShiftRoot;
				if (first == null)
				{
					foreach (object selectedItem in this.variablesGrid.SelectedItems)
					{
						first = selectedItem;
						break;
					}
				}

				// First() throws when the anchor's data item has no generated row.
				VariablesTreeGridItem firstNode = this.variablesGrid.GetTreeViewItemsFor(new List<object> { first }).First();
				var newSelection = this.variablesGrid.GetNodesToSelectBetween(firstNode, item).Select(n => n.DataContext).ToList();
				// The old selection is copied before any change. Only the difference is then
				// removed and added, so rows in both sets raise no events. The anchor does not
				// move on Shift, so repeated Shift selections pivot around the same row.
				var oldSelection = new object[this.variablesGrid.SelectedItems.Count];
				this.variablesGrid.SelectedItems.CopyTo(oldSelection, 0);
				foreach (object oldItem in oldSelection.Where(i => !newSelection.Contains(i)))
				{
					this.variablesGrid.SelectedItems.Remove(oldItem);
				}

				foreach (object newItem in newSelection.Where(i => !oldSelection.Contains(i)))
				{
					this.variablesGrid.SelectedItems.Add(newItem);
				}
			}
			else
			{
				if (this.variablesGrid.SelectedItems.Count > 0)
				{
					// Removing from the end, one item at a time, raises a Remove per item rather
					// than a single Reset.
					for (int i = this.variablesGrid.SelectedItems.Count - 1; i >= 0; i--)
					{
						this.variablesGrid.SelectedItems.RemoveAt(i);
					}
				}

				this.variablesGrid.SelectedItems.Add(item.DataContext);
				this.lastShiftRoot = item.DataContext;
			}

			// Focus follows the target row in every mode, because keyboard navigation reads the
			// focused row.
			Focus(item);

			return true;
		}

		/// <summary>
		///     Selects the current from the space key.
		/// </summary>
		/// <returns>True if any item could be selected.</returns>
		public bool SelectCurrentBySpace()
		{
			VariablesTreeGridItem treeViewItem = this.GetFocusedItem();
			if (treeViewItem == null)
			{
				return false;
			}

			// Space with Ctrl toggles a selected row off, and Space without Ctrl on a selected row
			// changes nothing. An unselected row is added without clearing the others.
			if (this.variablesGrid.SelectedItems.Contains(treeViewItem.DataContext))
			{
				if (IsControlKeyDown)
				{
					if (!this.Deselect(treeViewItem, true))
					{
						return false;
					}

					treeViewItem.IsSelected = false;
				}
			}
			else
			{
				treeViewItem.IsSelected = true;
				if (!this.variablesGrid.SelectedItems.Contains(treeViewItem.DataContext))
				{
					this.variablesGrid.SelectedItems.Add(treeViewItem.DataContext);
				}
			}

			return true;
		}

		/// <summary>
		///     Selects the first from key.
		/// </summary>
		/// <returns>True if any item could be selected.</returns>
		public bool SelectFirstFromKey()
		{
			VariablesTreeGridItem item = GetFirstItem(VariablesTreeGrid.RecursiveTreeViewItemEnumerable(this.variablesGrid, false, false).ToList());
			return this.SelectFromKey(item);
		}

		/// <summary>
		///     Selects the last from key.
		/// </summary>
		/// <returns>True if any item could be selected.</returns>
		public bool SelectLastFromKey()
		{
			VariablesTreeGridItem item = GetLastItem(VariablesTreeGrid.RecursiveTreeViewItemEnumerable(this.variablesGrid, false, false).ToList());
			return this.SelectFromKey(item);
		}

		/// <summary>
		///     Selects the next from key.
		/// </summary>
		/// <returns>True if any item could be selected.</returns>
		public bool SelectNextFromKey()
		{
			IList<VariablesTreeGridItem> items = VariablesTreeGrid.RecursiveTreeViewItemEnumerable(this.variablesGrid, false, false).ToList();
			VariablesTreeGridItem item = GetNextItem(this.GetFocusedItem(), items);
			return this.SelectFromKey(item);
		}

		/// <summary>
		///     Selects the next page down from key.
		/// </summary>
		/// <returns>True if any item could be selected.</returns>
		public bool SelectPageDownFromKey()
		{
			return this.SelectPageUpDown(true);
		}

		/// <summary>
		///     Selects the next page up from key.
		/// </summary>
		/// <returns>True if any item could be selected.</returns>
		public bool SelectPageUpFromKey()
		{
			return this.SelectPageUpDown(false);
		}

		/// <summary>
		/// Selects the parent from a key.
		/// </summary>
		/// <returns>True if the parent key could be selected; otherwise false.</returns>
		public bool SelectParentFromKey()
		{
			// The walk starts at the visual parent, so the focused row never matches itself.
			// Top-level rows, or no focused row, give null, and the call returns false.
			DependencyObject dependencyObject = this.GetFocusedItem();

			while (dependencyObject != null)
			{
				dependencyObject = VisualTreeHelper.GetParent(dependencyObject);

				if (dependencyObject is VariablesTreeGridItem)
				{
					break;
				}
			}

		    return this.SelectFromKey(dependencyObject as VariablesTreeGridItem);
		}

		/// <summary>
		///     Selects the previous from key.
		/// </summary>
		/// <returns>True if any item could be selected.</returns>
		public bool SelectPreviousFromKey()
		{
			IList<VariablesTreeGridItem> items = VariablesTreeGrid.RecursiveTreeViewItemEnumerable(this.variablesGrid, false, false).ToList();
			VariablesTreeGridItem item = GetPreviousItem(this.GetFocusedItem(), items);
			return this.SelectFromKey(item);
		}

		/// <summary>
		///     Starts editing a variable.
		/// </summary>
		/// <param name="item">The grid item containing the variable.</param>
		internal void StartEdit(DependencyObject item)
		{
			// Only the first editable text box, in depth-first order, starts editing.
			foreach (VariableTextBox textBox in FindTextBoxes(item).Where(textBox => !textBox.IsReadOnly))
			{
				textBox.StartEdit();
				break;
			}
		}

		/// <summary>
		///     Finds the text boxes.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <returns>An enumeration of text boxes.</returns>
		private static IEnumerable<VariableTextBox> FindTextBoxes(DependencyObject parent)
		{
			int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < childrenCount; i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(parent, i);
				// The search does not descend into a VariableTextBox.
				if (child is VariableTextBox)
				{
					yield return (VariableTextBox)child;
				}
				else
				{
					foreach (VariableTextBox textBox in FindTextBoxes(child))
					{
						yield return textBox;
					}
				}
			}
		}

		/// <summary>
		///     Focuses passed item if not focused.
		/// </summary>
		/// <param name="item">the item to be focused.</param>
		private static void Focus(VariablesTreeGridItem item)
		{
			if (!item.IsFocused)
			{
				item.Focus();
			}
		}

		/// <summary>
		///     Gets the first item.
		/// </summary>
		/// <param name="items">The items.</param>
		/// <returns>The first item.</returns>
		private static VariablesTreeGridItem GetFirstItem(IEnumerable<VariablesTreeGridItem> items)
		{
			return items.FirstOrDefault(t => t.IsVisible);
		}

		/// <summary>
		///     Gets the last item.
		/// </summary>
		/// <param name="items">The items.</param>
		/// <returns>Last item of list.</returns>
		private static VariablesTreeGridItem GetLastItem(IList<VariablesTreeGridItem> items)
		{
			for (int i = items.Count - 1; i >= 0; i--)
			{
				if (items[i].IsVisible)
				{
					return items[i];
				}
			}

			return null;
		}

		/// <summary>
		///     Gets the next item.
		/// </summary>
		/// <param name="item">The item to look next element for.</param>
		/// <param name="items">The items.</param>
		/// <returns>The next item.</returns>
		private static VariablesTreeGridItem GetNextItem(VariablesTreeGridItem item, IList<VariablesTreeGridItem> items)
		{
			// A null item, or one not in the list, gives -1, so the search starts from the first
			// row.
			int start = item != null ? items.IndexOf(item) : -1;
			for (int i = start + 1; i < items.Count; i++)
			{
				if (items[i].IsVisible)
				{
					return items[i];
				}
			}

			return null;
		}

		/// <summary>
		///     Gets the previous item.
		/// </summary>
		/// <param name="item">The item to look for previous element of.</param>
		/// <param name="items">The items.</param>
		/// <returns>The previous item.</returns>
		private static VariablesTreeGridItem GetPreviousItem(VariablesTreeGridItem item, IList<VariablesTreeGridItem> items)
		{
			// A start of -1 or 0 skips the loop and returns null.
			int start = item != null ? items.IndexOf(item) : -1;
			for (int i = start - 1; i >= 0; i--)
			{
				if (items[i].IsVisible)
				{
					return items[i];
				}
			}

			return null;
		}

		/// <summary>
		///     Gets the currently focused item.
		/// </summary>
		/// <returns>The focused item.</returns>
		private VariablesTreeGridItem GetFocusedItem()
		{
			foreach (VariablesTreeGridItem item in VariablesTreeGrid.RecursiveTreeViewItemEnumerable(this.variablesGrid, false, false))
			{
				if (item.IsFocused)
				{
					return item;
				}
			}

			return null;
		}

		/// <summary>
		///     Selects an item from a key.
		/// </summary>
		/// <param name="item">The item to select.</param>
		/// <returns>True if the item could be selected.</returns>
		private bool SelectFromKey(VariablesTreeGridItem item)
		{
			if (item == null)
			{
				return false;
			}

			// Ctrl with navigation keys moves focus only and leaves the selection as it is. Space
			// can then toggle the focused row.
			if (IsControlKeyDown)
			{
				Focus(item);
				return true;
			}

			return this.SelectCore(item);
		}

		/// <summary>
		///     Selects the next page up or down from a key.
		/// </summary>
		/// <param name="down">A value indicating if the key is down.</param>
		/// <returns>True if any item could be selected.</returns>
		private bool SelectPageUpDown(bool down)
		{
			IList<VariablesTreeGridItem> item = VariablesTreeGrid.RecursiveTreeViewItemEnumerable(this.variablesGrid, false, false).ToList();
			VariablesTreeGridItem focusedItem = this.GetFocusedItem();

			if (focusedItem == null)
			{
				// With no focused row, Page Up goes to the first row and Page Down to the last.
				return !down ? this.SelectFirstFromKey() : this.SelectLastFromKey();
			}

			double selectionPointer = focusedItem.TransformToAncestor(this.variablesGrid).Transform(new Point(0, 0)).Y;
			// The row template must contain an element named itemGrid.
			var selectedGridItem = (FrameworkElement)focusedItem.Template.FindName("itemGrid", focusedItem);

			// One page is the grid height minus two row heights. Example: with a 600 px grid and
			// 20 px rows, Page Down from y 100 targets y 660 and stops on the first row below it.
			double previousVisibleHeight = this.variablesGrid.ActualHeight - (2 * selectedGridItem.ActualHeight);
			double heightMargin = !down ? -previousVisibleHeight : previousVisibleHeight;
			selectionPointer += heightMargin;

			double lastY;
			while (true)
			{
				// Steps one visible row at a time. If the list runs out before the target is
				// passed, the last row reached is selected.
				VariablesTreeGridItem nextItem = down ? GetNextItem(focusedItem, item) : GetPreviousItem(focusedItem, item);

				if (nextItem == null)
				{
					break;
				}

				focusedItem = nextItem;
				lastY = focusedItem.TransformToAncestor(this.variablesGrid).Transform(new Point(0, 0)).Y;

				if (down && lastY > selectionPointer)
				{
					break;
				}

				if (!down && lastY < selectionPointer)
				{
					break;
				}
			}

			return this.SelectFromKey(focusedItem);
		}
	}
}
