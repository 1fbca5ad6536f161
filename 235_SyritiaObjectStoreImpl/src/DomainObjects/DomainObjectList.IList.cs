using System;
using System.Collections;
using System.Collections.Generic;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Internal.ObjectStore.DomainObjects
{
	/// <summary>
	/// The list as a plain <see cref="IList"/> and as an <see cref="IList{T}"/>: each call goes to the typed
	/// list (so an object of another type is refused with an <see cref="InvalidCastException"/>).
	/// </summary>
	public abstract partial class DomainObjectList<T>
	{
		public bool IsReadOnly => false;

		bool IList.IsFixedSize => false;

		bool ICollection.IsSynchronized => false;

		object ICollection.SyncRoot => this;

		object IList.this[int index]
		{
			get => this[index];
			set
			{
				// Replacing an entry: the old one leaves the relation, the new one takes its place.
				this.RemoveAt(index);
				this.Insert(index, (T)value);
			}
		}

		int IList.Add(object value)
		{
			((IDomainObjectList)this).Add((IDomainObject)value);
			return this.Count - 1;
		}

		bool IList.Contains(object value) => value is IDomainObject item && ((IDomainObjectList)this).Contains(item);

		int IList.IndexOf(object value) => value is T item ? this.IndexOf(item) : -1;

		void IList.Insert(int index, object value) => ((IDomainObjectList)this).Insert(index, (IDomainObject)value);

		void IList.Remove(object value)
		{
			if (value is IDomainObject item && ((IDomainObjectList)this).Contains(item))
			{
				((IDomainObjectList)this).Remove(item);
			}
		}

		T IList<T>.this[int index]
		{
			get => this[index];
			set => ((IList)this)[index] = value;
		}

		void ICollection<T>.Add(T item) => this.Add(item);

		void IList<T>.Insert(int index, T item) => this.Insert(index, item);

		public void CopyTo(T[] array, int arrayIndex)
		{
			foreach (var item in this)
			{
				array[arrayIndex++] = item;
			}
		}

		void ICollection.CopyTo(Array array, int index)
		{
			foreach (var item in this)
			{
				array.SetValue(item, index++);
			}
		}
	}
}
