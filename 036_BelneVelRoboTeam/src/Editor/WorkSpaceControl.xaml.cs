using BelneVel.Atoms.Device;
using BelneVel.WorkVisualCommonUI.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BelneVel.RoboTeam.Editor
{
	/// <summary>
	/// Represents the classic visual editor of a workspace.
	/// </summary>
	public partial class WorkSpaceControl : UserControl
	{
		/// <summary>
		/// The ListBox that shows the controllers that have been assigned
		/// to the current semaphore. (i.e. the workspace subject to edit)
		/// </summary>
		private ListBox assignedListBox;

		/// <summary>
		/// Specifies if the display name change has been aborted.
		/// </summary>
		bool displayNameChangeAborted = false;

		/// <summary>
		/// The ListBox that shows the controllers that have not yet been
		/// assigned to the current semaphore. (i.e. the workspace subject
		/// to edit)
		/// </summary>
		private ListBox unassignedListBox;

		/// <summary>
		/// Initializes a new instance of the <see cref="WorkSpaceControl"/>
		/// class.
		/// </summary>
		public WorkSpaceControl()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Occurs when the mouse pointer enters a controller item in the list
		/// box.
		/// </summary>
		public event MouseEventHandler DeviceControllerMouseEnter;

		/// <summary>
		/// Occurs when the mouse pointer leaves a controller item in the list
		/// box.
		/// </summary>
		public event MouseEventHandler DeviceControllerMouseLeave;

		/// <summary>
		/// Gets the ListBox that shows the controllers that have
		/// been assigned to the current semaphore. (i.e. the workspace
		/// subject to edit)
		/// </summary>
		private ListBox AssignedListBox
		{
			get
			{
				// The lookup result is cached only once it is non-null. If the list box is not in
				// the visual tree yet, the search runs again on the next access, which is why
				// every caller checks for null.
				return this.assignedListBox ??
					(this.assignedListBox =
					this.FindChild<ListBox>(x => x.Name == "assignedListBox"));
			}
		}

		/// <summary>
		/// Gets the ListBox that shows the controllers that have not yet
		/// been assigned to the current semaphore. (i.e. the workspace
		/// subject to edit)
		/// </summary>
		private ListBox UnassignedListBox
		{
			get
			{
				// The same caching rule as AssignedListBox applies: a null result is not kept, so
				// the search is repeated.
				return this.unassignedListBox ??
					(this.unassignedListBox =
					this.FindChild<ListBox>(x => x.Name == "unassignedListBox"));
			}
		}

		/// <summary>
		/// Raises the DeviceControllerMouseEnter event.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing
		/// the event data.</param>
		private void ComboBoxItemMouseEnter(object sender, MouseEventArgs e)
		{
			// The original sender, which is the item element and not this control, is passed
			// through unchanged. WorkSpacesEditor relies on this, because it casts the sender to
			// Grid and reads the Grid's DataContext.
			if (this.DeviceControllerMouseEnter != null)
				this.DeviceControllerMouseEnter(sender, e);
		}

		/// <summary>
		/// Raises the DeviceControllerMouseLeave event.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing
		/// the event data.</param>
		private void ComboBoxItemMouseLeave(object sender, MouseEventArgs e)
		{
			if (this.DeviceControllerMouseLeave != null)
				this.DeviceControllerMouseLeave(sender, e);
		}

		/// <summary>
		/// Enters edit mode when the user clicks on the name of the semaphore.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event data.</param>
		private void DisplayNameTextBlock_MouseUp(object sender,
			MouseButtonEventArgs e)
		{
			// A click while the name is already being edited must not reset the selection or
			// request focus again.
			if (this.DisplayNameTextBox.IsFocused)
				return;

			// Hide the text block and display the text box.
			this.DisplayNameTextBlock.Visibility =
				System.Windows.Visibility.Hidden;
			this.DisplayNameTextBox.Visibility =
				System.Windows.Visibility.Visible;

			// Select the text in the text box.
			this.DisplayNameTextBox.SelectionStart = 0;
			// The whole name is selected so that the first keystroke replaces it.
			this.DisplayNameTextBox.SelectionLength =
				this.DisplayNameTextBox.Text.Length;

			// Let OnDisplayNameTextBoxLostFocus be called eventually by causing
			// the text box to gain the keyboard focus.
			this.DisplayNameTextBox.Focus();
			// Keyboard focus is requested explicitly as well, because leaving the text box is what
			// hides it again and commits the name.
			Keyboard.Focus(this.DisplayNameTextBox);

			// Marking the event handled keeps the MouseUp from bubbling on to OnMouseUp, which
			// would focus the border and end editing at once.
			e.Handled = true;
		}

		/// <summary>
		/// Suppresses the MouseUp event for ListBox controls.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event data.</param>
		private void ListBox_MouseUp(object sender,
			MouseButtonEventArgs e)
		{
			// The click stays inside the list and does not bubble to the outer MouseUp handlers.
			e.Handled = true;
		}

		/// <summary>
		/// Suppresses the SelectionChanged event for ListBox controls.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event data.</param>
		private void ListBox_SelectionChanged(object sender,
			SelectionChangedEventArgs e)
		{
			// SelectionChanged is a bubbling routed event. If it were not handled here, selecting
			// controllers would reach OnWorkSpacesListSelectionChanged on the enclosing workspaces
			// list.
			e.Handled = true;
		}

		/// <summary>
		/// Checks for several keys to edit the semaphore's name.
		/// <ul>
		/// <li>Pressing <b>RETURN</b>, will set the new name to the
		/// semaphore.</li>
		/// <li>Pressing <b>ESC</b>, will abort changing the name of the
		/// semaphore.</li>
		/// </ul>
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event data.</param>
		private void OnDisplayNameTextBoxKeyDown(object sender,
			KeyEventArgs e)
		{
			TextBox textBox = sender as TextBox;

			if (textBox == null)
				return;

			// Change the name of the semaphore if the user has pressed RETURN.
			if (e.Key == Key.Return)
			{
				// The name is committed here. Moving the focus below then raises LostFocus, which
				// pushes the same text once more.
				textBox.GetBindingExpression(TextBox.TextProperty).
					UpdateSource();

				// Make the text block visible and set the focus back to
				// the border control.
				this.DisplayNameTextBlock.Visibility =
					System.Windows.Visibility.Visible;
				this.DisplayNameTextBox.Visibility =
					System.Windows.Visibility.Hidden;

				// Moving the focus away raises OnDisplayNameTextBoxLostFocus, which also clears
				// the abort flag.
				this.BorderControl.Focus();

				e.Handled = true;
			}

			// Abort editing if the user has pressed ESC.
			else if (e.Key == Key.Escape)
			{
				// The flag has to be set before the focus moves: the LostFocus raised by
				// BorderControl.Focus reads it to skip the commit.
				this.displayNameChangeAborted = true;

				// Restore the text box from the bound name so the typed text is discarded.
				textBox.GetBindingExpression(TextBox.TextProperty).
					UpdateTarget();

				// Make the text block visible and set the focus back to
				// the border control.
				this.DisplayNameTextBlock.Visibility =
					System.Windows.Visibility.Visible;
				this.DisplayNameTextBox.Visibility =
					System.Windows.Visibility.Hidden;

				this.BorderControl.Focus();

				e.Handled = true;
			}
		}

		/// <summary>
		/// Checks whether the DELETE key has been pressed.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event data.</param>
		private void OnDisplayNameTextBoxKeyUp(object sender,
			KeyEventArgs e)
		{
			// Check if the user has pressed DELETE.
			if (e.Key == Key.Delete)
				e.Handled = true;
		}

		/// <summary>
		/// Updates the name of the WorkSpace when the text box lost the
		/// keyboard focus and the display mode of the text box depends
		/// whether the edit mode is enabled or not.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event data.</param>
		private void OnDisplayNameTextBoxLostFocus(object sender,
			RoutedEventArgs e)
		{
			// Make the text block visible and the text box invisible.
			this.DisplayNameTextBlock.Visibility =
				System.Windows.Visibility.Visible;
			this.DisplayNameTextBox.Visibility =
				System.Windows.Visibility.Hidden;

			// Update the name of the semaphore if the name change has
			// not been aborted by the user.
			if (!this.displayNameChangeAborted)
				this.DisplayNameTextBox.GetBindingExpression(TextBox.TextProperty).
					UpdateSource();

			// The flag is reset after every focus loss. Otherwise one ESC would suppress the
			// commit of every later rename.
			displayNameChangeAborted = false;

			// Set the focus back to the border control.
			this.BorderControl.Focus();

			e.Handled = true;
		}

		/// <summary>
		/// Checks whether the <b>RETURN</b> key has been pressed to enable
		/// edit mode for the semaphore's name.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event data.</param>
		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			// Check if the user has pressed RETURN.
			if (e.Key == Key.Return)
			{
				// Enter edit mode if the text box does not yet have the
				// keyboard focus.
				if (this.DisplayNameTextBox.IsFocused)
					return;

				// Hide the text block and display the text box.
				this.DisplayNameTextBlock.Visibility =
					System.Windows.Visibility.Hidden;
				this.DisplayNameTextBox.Visibility =
					System.Windows.Visibility.Visible;

				// Select the text in the text box.
				this.DisplayNameTextBox.SelectionStart = 0;
				this.DisplayNameTextBox.SelectionLength =
					this.DisplayNameTextBox.Text.Length;

				// Let OnDisplayNameTextBoxLostFocus be called eventually by causing
				// the text box to gain the keyboard focus.
				this.DisplayNameTextBox.Focus();
				Keyboard.Focus(this.DisplayNameTextBox);

				// Handled so that RETURN does not also reach other key handlers further up the
				// tree.
				e.Handled = true;
			}
		}

		/// <summary>
		/// Causes this user control to gain the keyboard focus when clicked
		/// with the mouse.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event data.</param>
		private void OnMouseUp(object sender, MouseButtonEventArgs e)
		{
			Border sourceBorder = sender as Border;

			if (sourceBorder != null)
				sourceBorder.Focus();
		}

		/// <summary>
		/// Move selected Device Controllers Down in Priority
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event data.</param>
		private void OnMoveDownButtonClick(object sender, RoutedEventArgs e)
		{
			// Move selected items Down if exists
			if (this.AssignedListBox != null)
			{
				// SelectedItems lists items in the order the user clicked them, so they are sorted
				// by position instead. For example, items selected at indexes 1 and then 3 are
				// passed as 3, 1.
				var selectedItems = new List<IDeviceController>(
					(from selecteditem in this.AssignedListBox.SelectedItems.Cast<IDeviceController>()
					 orderby this.AssignedListBox.Items.IndexOf(selecteditem) descending
					 select selecteditem).ToList());

				// DataContext must be a VMSemaphore. Any other object throws InvalidCastException,
				// and a null one throws NullReferenceException.
				var semaphore = (RoboTeam.Model.VMSemaphore)this.DataContext;
				semaphore.MoveDownPriority(selectedItems);
			}
		}

		/// <summary>
		/// Move selected Device Controllers Up in priority.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event data.</param>
		private void OnMoveUpButtonClick(object sender, RoutedEventArgs e)
		{
			// Move selected items Up if exists
			if (this.AssignedListBox != null)
			{
				// These are sorted by position, top first. Items selected at indexes 3 and then 1
				// are passed as 1, 3.
				var selectedItems = new List<IDeviceController>(
					(from selecteditem in this.AssignedListBox.SelectedItems.Cast<IDeviceController>()
					 orderby this.AssignedListBox.Items.IndexOf(selecteditem) ascending
					 select selecteditem).ToList());

				var semaphore = (RoboTeam.Model.VMSemaphore)this.DataContext;
				semaphore.MoveUpPriority(selectedItems);
			}
		}

		/// <summary>
		/// Occurs when the priorities popup has been closed.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event data.</param>
		private void OnPrioritiesPopupClosed(object sender, EventArgs e)
		{
			// Both selections are cleared, so a reopened popup starts with nothing selected for
			// the buttons to act on.
			if (this.AssignedListBox != null)
				this.AssignedListBox.UnselectAll();

			if (this.UnassignedListBox != null)
				this.UnassignedListBox.UnselectAll();
		}

		/// <summary>
		/// Occurs when the mouse is down on the priority ListBox.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event data.</param>
		private void OnPriorityListBoxMouseDown(object sender, MouseButtonEventArgs e)
		{
			var lb = sender as ListBox;
			// Only the second press of a double click acts, and it uses whatever is selected at
			// that moment. A single press only stops bubbling.
			if (e.ClickCount == 2) // double click
			{
				var semaphore = (RoboTeam.Model.VMSemaphore)this.DataContext;
				semaphore.UnAssignControllers(lb.SelectedItems);
			}

			e.Handled = true;
		}

		/// <summary>
		/// Occurs when the mouse is down on the unassigned ListBox.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event data.</param>
		private void OnUnassignedListBoxMouseDown(object sender, MouseButtonEventArgs e)
		{
			var lb = sender as ListBox;
			if (e.ClickCount == 2) // double click
			{
				var semaphore = (RoboTeam.Model.VMSemaphore)this.DataContext;
				// A double click on the unassigned list assigns its selected controllers, just as
				// the assign button does.
				semaphore.AssignControllers(lb.SelectedItems);
			}

			e.Handled = true;
		}

		/// <summary>
		/// Handles the Click event of the assignButton control.
		/// </summary>
		/// <param name="sender">
		/// The source of the event.
		/// </param>
		/// <param name="e">
		/// The <see cref="RoutedEventArgs"/> instance containing the event
		/// data.
		/// </param>
		private void assignButton_Click(object sender, RoutedEventArgs e)
		{
			if (this.UnassignedListBox != null)
			{
				var semaphore = (RoboTeam.Model.VMSemaphore)this.DataContext;
				semaphore.AssignControllers(this.UnassignedListBox.SelectedItems);
			}
		}

		/// <summary>
		/// Handles the Click event of the unassignButton control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing
		/// the event data.</param>
		private void unassignButton_Click(object sender, RoutedEventArgs e)
		{
			if (this.AssignedListBox != null)
			{
				var semaphore = (RoboTeam.Model.VMSemaphore)this.DataContext;
				semaphore.UnAssignControllers(this.AssignedListBox.SelectedItems);
			}
		}
	}
}
