/*
 * Holds one link from an owner to a supplier object. Only the supplier's id is serialized, and the
 * object itself is found again through the owner's root on the first Target access after reading,
 * so a reference can be read before its supplier exists. An id of 0 means no supplier. Map
 * translates a supplier into the matching object of a copied tree by following its composition and
 * child positions.
 */
using System;
using Syritia.Internal.ObjectStore.Data;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// A link from an owner object to a supplier object (one end of an association); stored as the supplier's id
	/// and resolved once the whole file is read.
	/// </summary>
	[Serializable]
	public class ObjectReference
	{
		[NonSerialized]
		private AutomationObject target;
		private int targetId;

		public ObjectReference(AutomationObject owner, AutomationObject target)
		{
			this.Owner = owner;
			this.Target = target;
		}

		public AutomationObject Owner { get; private set; }

		public AutomationObject Target
		{
			get
			{
				// Resolution is tried again on each access while Find returns null, and an id of 0
				// never resolves.
				if (this.target == null && this.targetId != 0)
				{
					this.target = this.Owner?.RootObject?.Find(this.targetId);
				}

				return this.target;
			}

			private set
			{
				this.target = value;
				this.targetId = value?.Id ?? 0;
			}
		}

		/// <summary>The same supplier, referred to from <paramref name="owner"/>.</summary>
		public static ObjectReference Clone(ObjectReference original, AutomationObject owner)
		{
			// Returns null when there is no original or when its supplier does not resolve.
			return original?.Target == null ? null : new ObjectReference(owner, original.Target);
		}

		/// <summary>After a copy: a supplier inside the copied tree is replaced by its copy, one outside stays.</summary>
		public static ObjectReference OnResolveReference(AutomationObject copyRoot, AutomationObject owner, AutomationObject originalRoot, ObjectReference original)
		{
			var supplier = original?.Target;
			if (supplier == null)
			{
				return null;
			}

			return new ObjectReference(owner, Map(copyRoot, originalRoot, supplier));
		}

		public static void OnSourceRemoved(ObjectReference reference, AutomationComposite obj)
		{
		}

		public static ObjectReference Read(AutomationObject owner, IFieldReader reader, string name)
		{
			var id = reader.ReadValue<int>(name);
			// Builds a reference that carries only the id; Target finds the object later.
			return id == 0 ? null : new ObjectReference(owner, null) { targetId = id };
		}

		public static void Write(IFieldWriter writer, string name, ObjectReference reference)
		{
			writer.Write(name, reference?.Target?.Id ?? 0);
		}

		internal static AutomationObject Map(AutomationObject copyRoot, AutomationObject originalRoot, AutomationObject supplier)
		{
			// A supplier outside the copied tree is kept as it is.
			if (supplier != originalRoot && !supplier.IsDescendantOf(originalRoot))
			{
				return supplier;
			}

			var path = new System.Collections.Generic.Stack<int>();
			// Walking up to the original root pushes the child position and then the composition
			// index for each level, so popping replays the path from the top down. For example, a
			// supplier at position 1 of the root's first composition pushes 1 and then 0, and the
			// loop below picks item 1 of copyRoot's composition 0.
			for (var current = supplier; current != originalRoot; current = current.Parent)
			{
				var list = current.Parent.GetList(current.CompositionName, false);
				path.Push(list.IndexOf(current));
				path.Push(IndexOfComposition(current.Parent, current.CompositionName));
			}

			AutomationObject result = copyRoot;
			// Depends on the copy having the same compositions in the same order, with children at
			// the same positions.
			while (path.Count > 0 && result is AutomationComposite composite)
			{
				var compositionIndex = path.Pop();
				var childIndex = path.Pop();
				var i = 0;
				foreach (var composition in composite.Compositions)
				{
					if (i++ == compositionIndex)
					{
						result = composition.Value[childIndex];
						break;
					}
				}
			}

			return result;
		}

		private static int IndexOfComposition(AutomationComposite composite, string name)
		{
			var i = 0;
			foreach (var composition in composite.Compositions)
			{
				if (composition.Key == name)
				{
					return i;
				}

				i++;
			}

			return -1;
		}
	}
}
