/*
 * Keeps the ordered ObjectReference entries of one owner's to-many association; lookups and
 * removal compare each entry's resolved supplier.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// The references of a to-many association held by an owner object.
	/// </summary>
	[Serializable]
	public abstract class ObjectReferenceListBase
	{
		protected ObjectReferenceListBase(AutomationObject owner)
		{
			this.Owner = owner;
		}

		public AutomationObject Owner { get; }

		internal List<ObjectReference> References { get; } = new List<ObjectReference>();

		/// <summary>
		/// Builds a new list on each call and leaves out references that do not resolve, so it can
		/// be shorter than References.
		/// </summary>
		internal IList<AutomationObject> Targets => this.References.Select(r => r.Target).Where(t => t != null).ToList();

		public bool Contains(AutomationObject obj)
		{
			return this.References.Any(r => r.Target == obj);
		}

		public void Remove(AutomationObject obj)
		{
			// Removes every reference to the object, not just the first.
			this.References.RemoveAll(r => r.Target == obj);
		}

		internal void Add(AutomationObject obj)
		{
			this.References.Add(new ObjectReference(this.Owner, obj));
		}

		internal void Insert(int index, AutomationObject obj)
		{
			this.References.Insert(index, new ObjectReference(this.Owner, obj));
		}

		internal void Clear()
		{
			this.References.Clear();
		}
	}
}
