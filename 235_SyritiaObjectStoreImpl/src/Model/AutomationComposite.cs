/*
 * Gives an object named lists of child objects and carries out every change to them. Compositions
 * are kept as an ordered list of name and list pairs that GetList creates on first use, so their
 * order is the order in which the names first appeared; ChildObjects flattens them in that order.
 * AttachChild and DetachChild are the single path for moving children. They check that the owner
 * allows writing, keep Parent and CompositionName in step with list membership, raise ListChanged,
 * record undo and redo steps, and report added or removed subtrees to the owner. The copy
 * constructor rebuilds the same compositions and positions with a copy of each child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// An object owning children, kept in named compositions in insertion order.
	/// </summary>
	[Serializable]
	public abstract class AutomationComposite : AutomationObject
	{
		/// <summary>
		/// A list of pairs rather than a dictionary keeps composition order stable, and
		/// position-based lookups such as ObjectReference.Map depend on that order.
		/// </summary>
		private readonly List<KeyValuePair<string, List<AutomationObject>>> compositions = new List<KeyValuePair<string, List<AutomationObject>>>();

		protected AutomationComposite()
		{
		}

		protected AutomationComposite(AutomationRoot root, AutomationComposite container, int id, string name, int index, short switches, AutomationComposite parent)
			: base(root, container, id, name, index, switches, parent)
		{
		}

		protected AutomationComposite(AutomationRoot root, string name, InitializeArgs args)
			: base(root, name, args)
		{
		}

		protected AutomationComposite(AutomationComposite original, AutomationComposite parent, CopyArguments args)
			: base(original, parent, args)
		{
			foreach (var composition in original.compositions)
			{
				// Compositions are created in the original's order, so each child keeps the same
				// composition index and position in the copy.
				var list = this.GetList(composition.Key, true);
				foreach (var child in composition.Value)
				{
					var copy = child.Create(child, this, args);
					// The copy's links are set directly rather than through AttachChild, so no
					// events, undo steps or writability checks happen during the copy.
					copy.Parent = this;
					copy.CompositionName = composition.Key;
					list.Add(copy);
				}
			}
		}

		protected AutomationComposite(AutomationComposite original)
			: base(original)
		{
		}

		protected AutomationComposite(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		internal IEnumerable<KeyValuePair<string, List<AutomationObject>>> Compositions => this.compositions;

		internal IEnumerable<AutomationObject> ChildObjects => this.compositions.SelectMany(c => c.Value);

		/// <summary>Creates <paramref name="count"/> children of the element type of <paramref name="type"/> in the composition.</summary>
		public void InitializeComposition(string name, Type type, int count)
		{
			var list = this.GetList(name, true);
			// An IDomainObjectList<X> type is unwrapped to X, so that type with count 2 appends
			// two new objects of X.
			var elementType = ElementType(type);
			for (var i = 0; i < count; i++)
			{
				var child = this.RootObject.CreateObject(elementType, null);
				// notify is false, so the owner gets no objects-added report for these initial
				// children.
				this.AttachChild(name, child, list.Count, false);
			}
		}

		public T GetComposition<T>(string name) where T : class
		{
			// Returns the first child of the composition, or null when the composition is missing
			// or empty, or when its first child is not a T.
			return this.GetList(name, false)?.FirstOrDefault() as T;
		}

		public void SetComposition<T>(string name, T value) where T : class
		{
			var list = this.GetList(name, true);
			// Existing children are detached from a snapshot because DetachChild removes them from
			// the list being walked; a null or non-AutomationObject value leaves the composition
			// empty.
			foreach (var old in list.ToList())
			{
				this.DetachChild(old);
			}

			if (value is AutomationObject child)
			{
				this.AttachChild(name, child, 0, true);
			}
		}

		internal List<AutomationObject> GetList(string name, bool create)
		{
			foreach (var composition in this.compositions)
			{
				if (composition.Key == name)
				{
					return composition.Value;
				}
			}

			if (!create)
			{
				return null;
			}

			var list = new List<AutomationObject>();
			// A new composition goes to the end, so the order of creation fixes its index.
			this.compositions.Add(new KeyValuePair<string, List<AutomationObject>>(name, list));
			return list;
		}

		internal override IEnumerable<AutomationObject> SelfAndDescendants()
		{
			yield return this;
			// Walks in pre-order, the object first and then each child's subtree, copying the
			// child list at each level.
			foreach (var child in this.ChildObjects.ToList())
			{
				foreach (var descendant in child.SelfAndDescendants())
				{
					yield return descendant;
				}
			}
		}

		/// <summary>Adds <paramref name="child"/> to the composition of its own name (merge of a missing object).</summary>
		public void Add(AutomationObject child) => this.AttachChild(child.CompositionName, child, int.MaxValue, true);

		/// <summary>Removes <paramref name="child"/> with its subtree from this object.</summary>
		public void Remove(AutomationObject child) => this.DetachChild(child);

		/// <summary>Puts <paramref name="child"/> into the composition (taking it out of its former place) and reports it.</summary>
		internal void AttachChild(string name, AutomationObject child, int index, bool notify)
		{
			this.RootObject.Owner?.CheckWritable(this);
			// Refuses to attach an object to itself or below its own subtree, which would form a
			// cycle.
			if (child == this || this.IsDescendantOf(child))
			{
				throw new InvalidOperationException("An object cannot be added below itself.");
			}

			if (child.Parent != null)
			{
				// Leaving the old parent goes through DetachChild, so that removal raises its own
				// events and records its own undo entry first.
				child.Parent.DetachChild(child);
			}

			if (child.RootObject != this.RootObject)
			{
				this.RootObject.Adopt(child);
			}

			var list = this.GetList(name, true);
			// Clamps the index into the list range: int.MaxValue with two items becomes 2, which
			// appends, and a negative index becomes 0.
			index = Math.Max(0, Math.Min(index, list.Count));
			list.Insert(index, child);
			child.Parent = this;
			child.CompositionName = name;
			child.NotifyAdded(this);
			this.RaiseListChanged(name, System.ComponentModel.ListChangedType.ItemAdded, index);
			// The undo step detaches the child, and the redo step re-attaches it at the clamped
			// index.
			this.RootObject.Owner?.RecordUndo(() => this.DetachChild(child), () => this.AttachChild(name, child, index, true));
			if (notify)
			{
				this.RootObject.Owner?.OnObjectsAdded(child.SelfAndDescendants().ToList());
			}
		}

		/// <summary>Takes <paramref name="child"/> with its subtree out of this object and unlinks references to it.</summary>
		internal void DetachChild(AutomationObject child)
		{
			var list = this.GetList(child.CompositionName, false);
			var index = list?.IndexOf(child) ?? -1;
			// An object that is not in this composite is ignored silently, before any writability
			// check.
			if (index < 0)
			{
				return;
			}

			this.RootObject.Owner?.CheckWritable(this);
			var name = child.CompositionName;
			list.RemoveAt(index);
			child.Parent = null;
			this.RaiseListChanged(name, System.ComponentModel.ListChangedType.ItemDeleted, index);
			// The subtree is gathered after unlinking, and every object in it, not just the child,
			// gets NotifyRemoved.
			var removed = child.SelfAndDescendants().ToList();
			foreach (var obj in removed)
			{
				obj.NotifyRemoved(this);
			}

			this.RootObject.Owner?.RecordUndo(() => this.AttachChild(name, child, index, true), () => this.DetachChild(child));
			this.RootObject.Owner?.OnObjectsRemoved(removed);
		}

		private static Type ElementType(Type type)
		{
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IDomainObjectList<>))
			{
				return type.GetGenericArguments()[0];
			}

			return type;
		}
	}
}
