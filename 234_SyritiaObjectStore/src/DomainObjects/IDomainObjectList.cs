using System;
using System.Collections;
using System.ComponentModel;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// The objects one composition or association of <see cref="Context"/> holds.
	/// </summary>
	public interface IDomainObjectList : IEnumerable
	{
		event ListChangedEventHandler ListChanged;

		IDomainObject Context { get; }
		string Name { get; }
		string Relation { get; }
		Type InterfaceType { get; }
		int Count { get; }
		IDomainObject this[int index] { get; }
		IDomainObject this[string name] { get; }
		bool Contains(string name);
		bool Contains(IDomainObject item);
		void Add(IDomainObject item);
		void Insert(int index, IDomainObject item);
		void Remove(IDomainObject item);
		void Remove(string name);
		void Clear();
		void Move(IDomainObject item, IDomainObjectList destination);
		void Move(IDomainObject item, IDomainObjectList destination, int index);
	}
}
