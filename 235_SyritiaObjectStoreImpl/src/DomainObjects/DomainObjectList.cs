/*
 * Wraps one named composition or association of an owner object as a typed list of T. Subclasses
 * supply the backing Items and the InsertCore and RemoveCore steps, and every add, insert, remove,
 * clear and move here funnels into those two. ListChanged subscriptions are kept in the owner's
 * ListChangedHandlers under the list's Name, not in the wrapper, so short-lived wrappers over the
 * same relation share one set of handlers. Typed members cast between T and AutomationObject, and
 * only AutomationObject instances can be inserted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Internal.ObjectStore.DomainObjects
{
	/// <summary>
	/// Common part of <see cref="CompositionList{T}"/> and <see cref="AssociationList{T}"/>: a typed view of
	/// the objects one relation of an owner holds.
	/// </summary>
	public abstract partial class DomainObjectList<T> : IDomainObjectList<T>
	{
		protected DomainObjectList(AutomationObject owner, string name)
		{
			this.Owner = owner;
			this.Name = name;
		}

		public event ListChangedEventHandler ListChanged
		{
			add
			{
				// TryGetValue leaves handler null when nothing is stored yet, and combining null
				// with value yields value, so the first subscription needs no special case.
				this.Owner.ListChangedHandlers.TryGetValue(this.Name, out var handler);
				this.Owner.ListChangedHandlers[this.Name] = handler + value;
			}

			remove
			{
				this.Owner.ListChangedHandlers.TryGetValue(this.Name, out var handler);
				// Removing the last handler stores null under the name rather than deleting the
				// entry.
				this.Owner.ListChangedHandlers[this.Name] = handler - value;
			}
		}

		public IDomainObject Context => this.Owner as IDomainObject;

		public string Name { get; }

		public abstract string Relation { get; }

		public Type InterfaceType => typeof(T);

		public int Count => this.Items.Count;

		protected AutomationObject Owner { get; }

		protected abstract IList<AutomationObject> Items { get; }

		public T this[int index] => (T)(object)this.Items[index];

		/// <summary>
		/// Returns the first item with that name, or default(T) when none matches.
		/// </summary>
		public T this[string name] => this.Items.Where(i => i.Name == name).Cast<T>().FirstOrDefault();

		IDomainObject IDomainObjectList.this[int index] => this.Items[index] as IDomainObject;

		IDomainObject IDomainObjectList.this[string name] => this[name] as IDomainObject;

		public bool Contains(string name) => this.Items.Any(i => i.Name == name);

		public bool Contains(T item) => this.Items.Contains(item as AutomationObject);

		bool IDomainObjectList.Contains(IDomainObject item) => this.Items.Contains(item as AutomationObject);

		public int IndexOf(T item) => this.Items.IndexOf(item as AutomationObject);

		/// <summary>
		/// Appends by inserting at the current Count.
		/// </summary>
		public T Add(T item) => this.Insert(this.Count, item);

		public T AddNew() => this.AddNew(null);

		public T AddNew(string name)
		{
			var item = (T)(object)this.Owner.RootObject.CreateObject(typeof(T), name);
			return this.Add(item);
		}

		public T Insert(int index, T item)
		{
			this.InsertCore(index, ToObject(item));
			return item;
		}

		public bool Remove(T item)
		{
			var obj = item as AutomationObject;
			if (obj == null || !this.Items.Contains(obj))
			{
				return false;
			}

			this.RemoveCore(obj);
			return true;
		}

		public void RemoveAt(int index) => this.RemoveCore(this.Items[index]);

		public bool CanRemove(T item) => this.Contains(item);

		public void Clear()
		{
			// ToList takes a snapshot because RemoveCore changes Items while the loop runs.
			foreach (var item in this.Items.ToList())
			{
				this.RemoveCore(item);
			}
		}

		void IDomainObjectList.Add(IDomainObject item) => this.InsertCore(this.Count, ToObject(item));

		void IDomainObjectList.Insert(int index, IDomainObject item) => this.InsertCore(index, ToObject(item));

		void IDomainObjectList.Remove(IDomainObject item) => this.Remove((T)item);

		public void Remove(string name)
		{
			var item = this.Items.FirstOrDefault(i => i.Name == name);
			if (item != null)
			{
				this.RemoveCore(item);
			}
		}

		public void Move(IDomainObject item, IDomainObjectList destination) => this.Move(item, destination, destination.Count);

		public void Move(IDomainObject item, IDomainObjectList destination, int index)
		{
			this.RemoveCore(ToObject(item));
			// The index is clamped to the destination's count measured after the removal, so a
			// move within the same list stays in range: with three items, index 3 becomes 2 and
			// the item lands last.
			destination.Insert(Math.Min(index, destination.Count), item);
		}

		/// <summary>
		/// Enumerates a copy, so the list can change during a foreach without breaking the
		/// enumeration.
		/// </summary>
		public IEnumerator<T> GetEnumerator() => this.Items.Cast<T>().ToList().GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

		protected abstract void InsertCore(int index, AutomationObject item);

		protected abstract void RemoveCore(AutomationObject item);

		private static AutomationObject ToObject(object item)
		{
			// Anything that is not an AutomationObject, including null, is rejected with
			// ArgumentException.
			return item as AutomationObject ?? throw new ArgumentException("Only objects of an object store can be added.", nameof(item));
		}
	}
}
