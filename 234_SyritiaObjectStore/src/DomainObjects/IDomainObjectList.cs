using System;
using System.Collections;
using System.ComponentModel;

namespace Syritia.ObjectStore.DomainObjects
{
	/// <summary>
	/// The objects one composition or association of <see cref="Context"/> holds; also a plain
	/// <see cref="IList"/> of them (the catalog editor hands the lists to list code).
	/// </summary>
	public interface IDomainObjectList : IList
	{
		event ListChangedEventHandler ListChanged;

		IDomainObject Context { get; }
		string Name { get; }
		string Relation { get; }
		Type InterfaceType { get; }
		new int Count { get; }
		new IDomainObject this[int index] { get; }
		IDomainObject this[string name] { get; }
		bool Contains(string name);
		bool Contains(IDomainObject item);
		void Add(IDomainObject item);
		void Insert(int index, IDomainObject item);
		void Remove(IDomainObject item);
		void Remove(string name);
		new void Clear();
		void Move(IDomainObject item, IDomainObjectList destination);
		void Move(IDomainObject item, IDomainObjectList destination, int index);
	}
}
