using System.Collections.Generic;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// Typed form of <see cref="IDomainObjectList"/>; also an <see cref="IList{T}"/> (the catalog
	/// editor hands the lists to list code).
	/// </summary>
	public interface IDomainObjectList<T> : IDomainObjectList, IList<T>
	{
		new T this[int index] { get; }
		new T this[string name] { get; }
		new int Count { get; }
		new bool IsReadOnly { get; }
		new T Add(T item);
		T AddNew();
		T AddNew(string name);
		new T Insert(int index, T item);
		new bool Contains(T item);
		new int IndexOf(T item);
		new bool Remove(T item);
		new void RemoveAt(int index);
		new void Clear();
		bool CanRemove(T item);
	}
}
