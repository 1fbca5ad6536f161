using System;
using System.ComponentModel;

namespace Syritia.Internal.ObjectStore.DomainObjects
{
	/// <summary>
	/// The list as an <see cref="IBindingList"/>, as the project trees (102) watch a controller's options and a
	/// motion's actions: it reports its changes (<see cref="ListChanged"/>), may be edited, added to and removed
	/// from; it neither sorts nor searches.
	/// </summary>
	public abstract partial class DomainObjectList<T> : IBindingList
	{
		bool IBindingList.AllowEdit => true;

		bool IBindingList.AllowNew => true;

		bool IBindingList.AllowRemove => true;

		bool IBindingList.SupportsChangeNotification => true;

		bool IBindingList.SupportsSearching => false;

		bool IBindingList.SupportsSorting => false;

		bool IBindingList.IsSorted => false;

		PropertyDescriptor IBindingList.SortProperty => null;

		ListSortDirection IBindingList.SortDirection => ListSortDirection.Ascending;

		object IBindingList.AddNew() => this.AddNew();

		/// <summary>Without searching there is no index to keep.</summary>
		void IBindingList.AddIndex(PropertyDescriptor property)
		{
		}

		void IBindingList.RemoveIndex(PropertyDescriptor property)
		{
		}

		/// <summary>The list keeps the order of its relation (SupportsSorting is false).</summary>
		void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			throw new NotSupportedException("A domain object list keeps the order of its relation.");
		}

		void IBindingList.RemoveSort()
		{
			throw new NotSupportedException("A domain object list keeps the order of its relation.");
		}

		/// <summary>SupportsSearching is false.</summary>
		int IBindingList.Find(PropertyDescriptor property, object key)
		{
			throw new NotSupportedException("A domain object list is not searched by property.");
		}
	}
}
