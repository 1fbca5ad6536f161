using BelneVel.Atoms.Device;
using BelneVel.RoboTeam.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BelneVel.RoboTeam.Editor
{
	/// <summary>
	/// Represents the visual editor of a RoboTeam diagram.
	/// </summary>
	public partial class WorkSpacesEditor : UserControl
	{
		/// <summary>
		/// The VM representing the WorkSpaces editor.
		/// </summary>
		Model.RoboTeamDiagram.VMRoboTeamDiagram editor;

		/// <summary>
		/// Initializes a new instance of the <see cref="WorkSpacesEditor"/>
		/// class.
		/// </summary>
		public WorkSpacesEditor()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Gets the <see cref="Model.RoboTeamDiagram.VMRoboTeamDiagram"/> that is
		/// used as data context of this editor.
		/// </summary>
		public Model.RoboTeamDiagram.VMRoboTeamDiagram Editor
		{
			get
			{
				// The first DataContext that is a VMRoboTeamDiagram is cached. A later change of
				// DataContext is not picked up. While no such DataContext exists, the value is
				// null and the handlers below throw when they use it.
				return editor ??
					(editor = this.DataContext as Model.RoboTeamDiagram.VMRoboTeamDiagram);
			}
		}

		/// <summary>
		/// Occurs when the mouse pointer enters on a combo box item.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event data.</param>
		private void ComboBoxItemMouseEnter(object sender, MouseEventArgs e)
		{
			// Only Grid item roots are forwarded. The Grid's DataContext is the item that gets
			// passed to the view model.
			Grid grid = sender as Grid;

			if (grid == null)
				return;

			this.Editor.OnComboBoxItemMouseEnter(grid.DataContext, e);
		}

		/// <summary>
		/// Occurs when the mouse pointer leaves a combo box item.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event data.</param>
		private void ComboBoxItemMouseLeave(object sender, MouseEventArgs e)
		{
			Grid grid = sender as Grid;

			if (grid == null)
				return;

			this.Editor.OnComboBoxItemMouseLeave(grid.DataContext, e);
		}

		/// <summary>
		/// Adds a new WorkSpace to the RoboTeam.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing
		/// the event data.</param>
		private void OnAddButtonClick(object sender, RoutedEventArgs e)
		{
			this.Editor.AddWorkSpace();
		}

		/// <summary>
		/// Removes the current selected WorkSpaces from the RoboTeam.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> instance containing
		/// the event data.</param>
		private void OnRemoveButtonClick(object sender, RoutedEventArgs e)
		{
			this.Editor.RemoveWorkSpaces(this.workSpacesList.SelectedItems);
		}

		/// <summary>
		/// Occurs when the mouse pointer enters on a WorkSpace controller
		/// item.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event data.</param>
		private void OnWorkSpaceControlDeviceControllerMouseEnter(object sender,
			MouseEventArgs e)
		{
			// WorkSpaceControl forwards the item element as the sender, so here it is expected to
			// be the Grid of a controller item.
			Grid grid = sender as Grid;

			if (grid == null)
				return;

			this.Editor.OnComboBoxItemMouseEnter(grid.DataContext, e);
		}

		/// <summary>
		/// Occurs when the mouse pointer leaves a WorkSpace controller item.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event data.</param>
		private void OnWorkSpaceControlDeviceControllerMouseLeave(object sender,
			MouseEventArgs e)
		{
			Grid grid = sender as Grid;

			if (grid == null)
				return;

			this.Editor.OnComboBoxItemMouseLeave(grid.DataContext, e);
		}

		/// <summary>
		/// Occurs when the mouse pointer enters on a WorkSpace template.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event data.</param>
		private void OnWorkSpaceTemplateMouseEnter(object sender,
			MouseEventArgs e)
		{
			Border border = sender as Border;

			if (border == null)
				return;

			this.Editor.OnWorkSpaceTemplateMouseEnter(border.DataContext, e);
		}

		/// <summary>
		/// Occurs when a key is pressed and the workspaces list has the
		/// keyboard focus.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event data.</param>
		private void OnWorkSpacesListKeyUp(object sender, KeyEventArgs e)
		{
			// DELETE here removes the selected workspaces. The rename text box in WorkSpaceControl
			// marks its DELETE KeyUp as handled, so deleting characters in a name never reaches
			// this handler.
			if (e.Key == Key.Delete)
				this.Editor.RemoveWorkSpaces(this.workSpacesList.SelectedItems);
		}

		/// <summary>
		/// Occurs when the selection of the workspaces list has changed.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event data.</param>
		private void OnWorkSpacesListSelectionChanged(object sender,
			SelectionChangedEventArgs e)
		{
			ListBox lbSender = sender as ListBox;
			// The container is null when nothing is selected or the item has no generated
			// container yet. In that case the focus stays where it is.
			ListBoxItem listBoxItem =
				lbSender.ItemContainerGenerator.
				ContainerFromItem(lbSender.SelectedItem) as
				ListBoxItem;

			// Set the keyboard focus to the workspaces list to get
			// the keyboard events like key DELETE.
			if (listBoxItem != null)
				listBoxItem.Focus();
		}
	}
}
