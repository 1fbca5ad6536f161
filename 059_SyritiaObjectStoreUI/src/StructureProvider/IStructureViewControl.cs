using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;

namespace Syritia.ObjectStoreUI.StructureProvider
{
	/// <summary>
	/// Interface that represent a tree.
	/// </summary>
	/// <remarks>
	/// A class derived from this class is not thread safe and should not be invoked by more than one thread at any one time.
	/// </remarks>
	public interface IStructureViewControl : IComponent
	{
		/// <summary>
		/// Is fired if the "check state" of an object has changed.
		/// </summary>
		event EventHandler<StructureViewEventArgs> ObjectChecked;

		/// <summary>
		/// Occurs when the selected object changes.
		/// </summary>
		event EventHandler<StructureViewEventArgs> SelectedObjectChanged;

		/// <summary>
		/// Occurs when during a drag and drop operation the target object has changed.
		/// </summary>
		event EventHandler<StructureViewEventArgs> DropTargetSelected;

		/// <summary>
		/// Occurs when the tree control is loading.
		/// </summary>
		event EventHandler Load;

		/// <summary>
		/// Occurs when the visible state of the tree control has changed.
		/// </summary>
		event EventHandler VisibleChanged;
		
		/// <summary>
		/// Occurs when the tree control is entered.
		/// </summary>
		event EventHandler Enter;

		/// <summary>
		/// Provides a value indicating whether the items in this system support enabling.
		/// </summary>
		bool SupportEnabling { get; }

		/// <summary>
		/// Provides a value indicating whether the items in this system support triState.
		/// </summary>
		bool SupportTriState { get; }

		/// <summary>
		/// An ITreeViewProvider instance must be associated to the ITreeView instance.
		/// </summary>
		IStructureProvider StructureProvider { get; set; }

		/// <summary>
		/// Gets or sets the object presented at the root of the tree view.
		/// </summary>
		object RootObject { get; set; }

		/// <summary>
		/// Gets or sets the selected object of the tree view.
		/// </summary>
		object SelectedObject { get; set; }

		/// <summary>
		/// Gets all selected objects in current tree view.
		/// </summary>
		IEnumerable SelectedObjects { get; }

		/// <summary>
		/// Gets or sets how the tree view control is docked in its parent.
		/// </summary>
		DockStyle Dock { get; set; }

		/// <summary>
		/// Gets or sets the border style of the tree view control.
		/// </summary>
		BorderStyle BorderStyle { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the control is displayed.
		/// </summary>
		bool Visible { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the check boxes should be displayed.
		/// </summary>
		bool ShowCheckBoxes { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether allow objects to be dropped at a new location.
		/// </summary>
		bool AllowDrop { get; set; }

		/// <summary>
		/// Gets or sets a value indicating which rows can be selected.
		/// </summary>
		StructureViewSelectionMode SelectionMode { get; set; }

		/// <summary>
		/// Name of the context menu to display upon right mouse click.
		/// </summary>
		string ContextMenuName { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the root is shown.
		/// </summary>
		/// <value><c>true</c> if [show root]; otherwise, <c>false</c>.</value>
		bool ShowRoot { get; set; }

		/// <summary>
		/// Ensures the visibility of an object within the tree view. 
		/// This is done by expanding the containing nodes or even scrolling if required.
		/// </summary>
		/// <param name="parent">The parent of the object to make visible.</param>
		/// <param name="child">The object to make visible.</param>
		void EnsureVisible(object parent, object child);

		/// <summary>
		/// Updates the tree view.
		/// </summary>
		void UpdateView();

		/// <summary>
		/// Returns the object at the current mouse position or null.
		/// </summary>
		/// <returns>The object at the current mouse position or null.</returns>
		object GetObjectAtMousePosition();

		/// <summary>
		/// Determines whether the specified object is visible.
		/// </summary>
		/// <param name="obj">The object to check.</param>
		/// <returns>
		/// 	<c>true</c> if the specified object is visible; otherwise, <c>false</c>.
		/// </returns>
		bool IsObjectVisible(object obj);

		/// <summary>Begins the update.</summary>
		void BeginUpdate();

		/// <summary>Ends the update.</summary>
		/// <remarks>
		/// <para>During these calls while handling an update the MouseDown event won't
		/// be sent!</para>
		/// </remarks>
		void EndUpdate();

		/// <summary>
		/// Begins the edit of the label of the currently selected item.
		/// </summary>
		void BeginLabelEdit();

		/// <summary>
		/// Expands the node of the given object.
		/// </summary>
		/// <param name="obj">The object to expand.</param>
		void Expand(object obj);

		/// <summary>
		/// Expands the node of the given object and all its children.
		/// </summary>
		/// <param name="obj">The object to expand.</param>
		void ExpandAll(object obj);

		/// <summary>
		/// Runs the delegate later on the thread that owns the view.
		/// </summary>
		/// <param name="method">The delegate to run.</param>
		IAsyncResult BeginInvoke(Delegate method);
	}

	/// <summary>
	/// Selection mode of the structure view.
	/// </summary>
	public enum StructureViewSelectionMode
	{
		/// <summary>
		/// Only one row can be selected at a time.
		/// </summary>
		Single,
		/// <summary>
		/// Multiple rows can be selected at a time.
		/// </summary>
		MultiSelectSameLevel,
		/// <summary>
		/// Each row can be selected independently from the other's selection state, 
		/// and the selection will be maintained on a per-row basis. No automatic selection is made.
		/// </summary>
		MultiSelectAll,
		One = Single,
		MultiSameParent = MultiSelectSameLevel,
		MultiAny = MultiSelectAll
	}

	/// <summary>
	/// Mode for insertion of an item.
	/// </summary>
	public enum InsertMode
	{
		/// <summary>
		/// Inserts the item as a child of the target object.
		/// </summary>
		Child,
		/// <summary>
		/// Inserts the item as a sibling above of the target object.
		/// </summary>
		AboveSibling,
		/// <summary>
		/// Inserts the item as a sibling below of the target object.
		/// </summary>
		BelowSibling,
		Add = Child,
		InsertInto = Child,
		InsertBefore = AboveSibling,
		InsertAfter = BelowSibling,
		After = BelowSibling,
		Before = AboveSibling,
		// Name used by the catalog editor: an insert into the target node.
		Insert = Child,
	}
}
