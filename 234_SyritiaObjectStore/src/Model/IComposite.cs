/*
 * An object that holds child objects. It offers add, insert, remove and move, each paired with a
 * CanAdd, CanRemove or CanMove check by composition name, and a ListChanged event. Enumerating it
 * yields IObject children. Typed queries return children of type T, and Select can recurse;
 * properties can also be created on it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// An object holding child objects.
	/// </summary>
	public interface IComposite : IObject, System.Collections.Generic.IEnumerable<IObject>
	{
		event ListChangedEventHandler ListChanged;

		IList<IObject> Children { get; }
		int Count { get; }
		IObject this[string name] { get; }
		bool Contains(string name);
		IObject Add(IObject child);
		void Insert(int index, IObject child);
		void Remove(IObject child);
		bool HasChildren();
		int IndexOf(IObject child);
		bool CanAdd(Type type, string compositionName);
		bool CanRemove(IObject child, string compositionName);
		bool CanMove(IObject child, IComposite newParent, int index, string compositionName);
		void Move(IObject child, IComposite newParent, int index);
		IEnumerable<T> GetChildren<T>() where T : class;
		T GetFirstChild<T>() where T : class;
		IEnumerable<T> Select<T>() where T : class;
		IEnumerable<T> Select<T>(bool recursive) where T : class;
		bool ContainsProperty(string name);
		IProperty CreateProperty(string name, object value);
	}
}
