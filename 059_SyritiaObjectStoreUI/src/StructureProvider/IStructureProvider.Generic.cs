using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Drawing;

namespace Syritia.ObjectStoreUI.StructureProvider
{
	/// <summary>
	/// Interface for object store structure view in explorer view provider.
	/// </summary>
	/// <typeparam name="T">The type of the nodes.</typeparam>
	/// <remarks>
	/// A class derived from this class is not thread safe and should not be invoked by more than one thread at any one time.
	/// </remarks>
	public interface IStructureProvider<T> : IStructureProvider
	{
		/// <summary>
		/// Typed counterparts of the object overloads in IStructureProvider, taking the same node
		/// objects.
		/// </summary>
		IList<T> GetChildren(T nodeObj);
		string GetDisplayName(T nodeObj);
		string GetEditableDisplayName(T nodeObj);
		string SetDisplayName(T nodeObj, string value);
		Font GetFont(T nodeObj, Font defaultFont);
		Color GetTextColor(T nodeObj, Color defaultColor);
		bool HasChildren(T nodeObj);
		bool CanMove(IDataObject dataObject, T target, InsertMode mode);
		bool CanCopy(IDataObject dataObject, T target, InsertMode mode);
		bool CanLink(IDataObject dataObject, T target, InsertMode mode);
		bool CanDelete(T nodeObj);
		bool CanRename(T nodeObj);
		bool Move(IDataObject dataObject, T target, InsertMode mode);
		bool Copy(IDataObject dataObject, T target, InsertMode mode);
		bool Link(IDataObject dataObject, T target, InsertMode mode);
		bool Delete(T nodeObj);
		int GetImageIndex(T nodeObj);
		int GetOverlayImageIndex(T nodeObj);
		void NodeAdded(T nodeObj, PropertyChangedEventHandler propertyChangedEventHandler, ListChangedEventHandler listChangedEventHandler);
		void NodeRemoved(T nodeObj, PropertyChangedEventHandler propertyChangedEventHandler, ListChangedEventHandler listChangedEventHandler);
		/// <summary>
		/// Unlike GetNodeObject, this reports a missing node through its return value.
		/// </summary>
		bool TryGetNodeObject(object obj, out T nodeObj);
		T GetNodeObject(object obj);
		/// <summary>
		/// Returns the stored object behind a node, the inverse of GetNodeObject.
		/// </summary>
		object GetObject(T nodeObj);
		CheckState GetCheckState(T nodeObj);
		bool IsLeaf(T nodeObj);
		bool Enabled(T nodeObj);
		void OnDoubleClick(T nodeObj);
		string GetToolTipText(T nodeObj);
	}
}
