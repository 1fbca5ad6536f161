/*
 * Turns key presses and mouse clicks on rows of the variables tree grid into selection, expansion
 * and edit actions, and hands every selection change to the grid's SelectionHandler. OnItemKeyDown
 * sends each key to one private handler, and most of these mark the event handled so it goes no
 * further. The class keeps no state besides the grid it was built for.
 */
namespace BelneVel.Debugging.Grid
{
	using System.Windows.Input;

	internal class InputHandler
	{
		#region Fields

		private readonly VariablesTreeGrid variablesGrid;

		#endregion

		#region Constructors

		public InputHandler(VariablesTreeGrid variablesGrid)
		{
			this.variablesGrid = variablesGrid;
		}

		#endregion

		#region Methods

		public void OnItemKeyDown(VariablesTreeGridItem item, KeyEventArgs eventArgs)
		{
			// Keys without a case here are left unhandled.
			switch (eventArgs.Key)
			{
				case Key.Left: OnLeftArrowKeyDown(item, eventArgs); break;
				case Key.Right: OnRightArrowKeyDown(item, eventArgs); break;
				case Key.Up: OnUpArrowKeyDown(eventArgs); break;
				case Key.Down: OnDownArrowKeyDown(eventArgs); break;
				case Key.Home: OnHomeKeyDown(eventArgs); break;
				case Key.End: OnEndKeyDown(eventArgs); break;
				case Key.Prior: OnPageUpKeyDown(eventArgs); break;
				case Key.Next: OnPageDownKeyDown(eventArgs); break;
				case Key.A: OnCtrlADown(eventArgs); break;
				case Key.Escape: OnEscKeyDown(item, eventArgs); break;
				case Key.Space: OnSpaceKeyDown(eventArgs); break;
				case Key.F2: OnF2KeyDown(item); break;
			}
		}

		/// <summary>
		/// A right click on an item that is already selected keeps the current selection, so
		/// several selected rows stay selected. Handled is set for every button, including ones
		/// that select nothing.
		/// </summary>
		public void OnItemMouseDown(VariablesTreeGridItem item, MouseButtonEventArgs eventArgs)
		{
			if (eventArgs.ChangedButton == MouseButton.Left)
			{
				variablesGrid.SelectionHandler.Select(item);
			}
			else if (eventArgs.ChangedButton == MouseButton.Right && !item.IsSelected)
			{
				variablesGrid.SelectionHandler.Select(item);
			}

			eventArgs.Handled = true;
		}

		private void OnLeftArrowKeyDown(VariablesTreeGridItem item, KeyEventArgs eventArgs)
		{
			// An expanded item collapses first. Only a collapsed item or a leaf moves the
			// selection to its parent.
			if (item.IsExpanded)
			{
				item.IsExpanded = false;
			}
			else
			{
				variablesGrid.SelectionHandler.SelectParentFromKey();
			}

			eventArgs.Handled = true;
		}

		private void OnRightArrowKeyDown(VariablesTreeGridItem item, KeyEventArgs eventArgs)
		{
			// A collapsed item with children is expanded; in every other case Right behaves like
			// Down.
			if (item.HasItems)
			{
				if (!item.IsExpanded)
				{
					item.IsExpanded = true;
				}
				else
				{
					variablesGrid.SelectionHandler.SelectNextFromKey();
				}
			}
			else
			{
				variablesGrid.SelectionHandler.SelectNextFromKey();
			}

			eventArgs.Handled = true;
		}

		private void OnUpArrowKeyDown(KeyEventArgs eventArgs)
		{
			variablesGrid.SelectionHandler.SelectPreviousFromKey();
			eventArgs.Handled = true;
		}

		private void OnDownArrowKeyDown(KeyEventArgs eventArgs)
		{
			variablesGrid.SelectionHandler.SelectNextFromKey();
			eventArgs.Handled = true;
		}

		private void OnHomeKeyDown(KeyEventArgs eventArgs)
		{
			variablesGrid.SelectionHandler.SelectFirstFromKey();
			eventArgs.Handled = true;
		}

		private void OnEndKeyDown(KeyEventArgs eventArgs)
		{
			variablesGrid.SelectionHandler.SelectLastFromKey();
			eventArgs.Handled = true;
		}

		private void OnPageUpKeyDown(KeyEventArgs eventArgs)
		{
			variablesGrid.SelectionHandler.SelectPageUpFromKey();
			eventArgs.Handled = true;
		}

		private void OnPageDownKeyDown(KeyEventArgs eventArgs)
		{
			variablesGrid.SelectionHandler.SelectPageDownFromKey();
			eventArgs.Handled = true;
		}

		private void OnCtrlADown(KeyEventArgs eventArgs)
		{
			// The modifiers must equal Control exactly, so Ctrl+Shift+A does not match. A plain A
			// stays unhandled and reaches other handlers.
			if (eventArgs.KeyboardDevice.Modifiers == ModifierKeys.Control)
			{
				variablesGrid.SelectionHandler.SelectAllFromKey();
				eventArgs.Handled = true;
			}
		}

		private void OnEscKeyDown(VariablesTreeGridItem item, KeyEventArgs eventArgs)
		{
			// Escape puts keyboard focus back on the row item.
			item.Focus();
			eventArgs.Handled = true;
		}

		private void OnSpaceKeyDown(KeyEventArgs eventArgs)
		{
			variablesGrid.SelectionHandler.SelectCurrentBySpace();
			eventArgs.Handled = true;
		}

		private void OnF2KeyDown(VariablesTreeGridItem item)
		{
			// Unlike the other keys, F2 leaves Handled unset, so the key still reaches other
			// handlers.
			variablesGrid.SelectionHandler.StartEdit(item);
		}

		#endregion
	}
}
