/*
 * Defines the contract a structure view control uses to draw and edit a tree of object-store
 * objects without knowing their types. The view asks the provider for children, names, fonts,
 * colours, images, check states and tooltips of each node object, and routes drag and drop, rename
 * and delete requests through it. Node objects map to store objects through GetNodeObject,
 * TryGetNodeObject and GetObject. EditDeleteCommand calls the parameterless CanDelete and Delete
 * through a view's StructureViewControl.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using Syritia.UIFramework;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStoreUI.StructureProvider
{
	/// <summary>
	/// Interface for object store structure view in explorer view provider.
	/// </summary>
	/// <remarks>
	/// A class derived from this class is not thread safe and should not be invoked by more than one thread at any one time.
	/// </remarks>
	public interface IStructureProvider : IComponent
	{
		/// <summary>
		/// Paired with IStructureViewControl.StructureProvider, so a view and its provider can
		/// reach each other.
		/// </summary>
		IStructureViewControl Control { get; set; }
		bool SupportsEnsureVisible { get; }
		IObjectStore ObjectStore { get; }
		ImageList ImageList { get; set; }

		ImageList OverlayImageList { get; set; }

		IList GetChildren(object nodeObj);
		string GetDisplayName(object nodeObj);
		string GetEditableDisplayName(object nodeObj);
		string SetDisplayName(object nodeObj, string value);
		Font GetFont(object nodeObj, Font defaultFont);
		Color GetTextColor(object nodeObj, Color defaultColor);
		bool HasChildren(object nodeObj);
		/// <summary>
		/// InsertMode.Child places the data under target, while AboveSibling and BelowSibling place
		/// it beside target.
		/// </summary>
		bool CanMove(IDataObject dataObject, object target, InsertMode mode);
		bool CanCopy(IDataObject dataObject, object target, InsertMode mode);
		bool CanLink(IDataObject dataObject, object target, InsertMode mode);
		bool CanDelete(object nodeObj);
		bool CanRename(object nodeObj);
		bool Move(IDataObject dataObject, object target, InsertMode mode);
		bool Copy(IDataObject dataObject, object target, InsertMode mode);
		bool Link(IDataObject dataObject, object target, InsertMode mode);
		bool Delete(object nodeObj);
		int GetImageIndex(object nodeObj);
		int GetOverlayImageIndex(object nodeObj);
		void NodeAdded(object nodeObj, PropertyChangedEventHandler propertyChangedEventHandler, ListChangedEventHandler listChangedEventHandler);
		void NodeRemoved(object nodeObj, PropertyChangedEventHandler propertyChangedEventHandler, ListChangedEventHandler listChangedEventHandler);
		bool TryGetNodeObject(object obj, out object nodeObj);
		object GetNodeObject(object obj);
		object GetObject(object nodeObj);
		IDataObject GetDragData(params object[] tags);
		CheckState GetCheckState(object nodeObj);
		bool IsLeaf(object nodeObj);
		void EnsureVisible(object obj);
		bool Enabled(object nodeObj);
		void OnDoubleClick(object nodeObj);
		string GetToolTipText(object nodeObj);
		void OnRootChanged();
		ISyritiaContextMenu2 OnShowContextMenu(ISelectedObject selectedObject, ISyritiaContextMenu2 contextMenu);
		/// <summary>
		/// EditDeleteCommand is enabled for a SolutionView or CatalogView only when this returns
		/// true and the provider is not null.
		/// </summary>
		bool CanDelete();
		/// <summary>
		/// Called by EditDeleteCommand instead of its own Delete store command, so this call
		/// carries out the whole deletion.
		/// </summary>
		void Delete();
		bool CanPaste();
		void Paste();
		bool CanCopy();
		void Copy();
		bool CanCut();
		void Cut();
	}
}
