using System.Collections.Generic;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// Typed form of <see cref="IDomainObjectList"/>.
	/// </summary>
	public interface IDomainObjectList<T> : IDomainObjectList, IEnumerable<T>
	{
		new T this[int index] { get; }
		new T this[string name] { get; }
		T Add(T item);
		T AddNew();
		T AddNew(string name);
		T Insert(int index, T item);
		bool Contains(T item);
		int IndexOf(T item);
		bool Remove(T item);
		void RemoveAt(int index);
		bool CanRemove(T item);
	}
}
