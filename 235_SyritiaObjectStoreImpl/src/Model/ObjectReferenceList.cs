/*
 * Stores a to-many association as a comma-separated string of supplier ids, with one
 * ObjectReference per id, and copies the list for cloning or for a copied tree. Reading hands each
 * id to ObjectReference.Read through a reader that returns just that id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Internal.ObjectStore.Data;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// The suppliers of a to-many association of an owner object; stored as their ids.
	/// </summary>
	[Serializable]
	public class ObjectReferenceList : ObjectReferenceListBase
	{
		public ObjectReferenceList(AutomationObject owner)
			: base(owner)
		{
		}

		public static ObjectReferenceList Clone(ObjectReferenceList original, AutomationObject owner, ObjectReferenceList current)
		{
			if (original == null)
			{
				return null;
			}

			var result = new ObjectReferenceList(owner);
			// Only suppliers that resolve are copied; unresolved references are dropped.
			foreach (var target in original.Targets)
			{
				result.Add(target);
			}

			return result;
		}

		public static ObjectReferenceList OnResolveReference(AutomationObject copyRoot, AutomationObject owner, AutomationObject originalRoot, ObjectReferenceList original)
		{
			if (original == null)
			{
				return null;
			}

			var result = new ObjectReferenceList(owner);
			foreach (var target in original.Targets)
			{
				result.Add(ObjectReference.Map(copyRoot, originalRoot, target));
			}

			return result;
		}

		public static void OnSourceRemoved(ObjectReferenceList list, AutomationComposite obj)
		{
		}

		public static ObjectReferenceList Read(AutomationObject owner, IFieldReader reader, string name)
		{
			var ids = reader.ReadValue<string>(name);
			if (ids == null)
			{
				return null;
			}

			var result = new ObjectReferenceList(owner);
			// For "3,7" this yields two references with ids 3 and 7. Empty entries are skipped, so
			// an empty string reads as an empty list, while null reads as null.
			foreach (var id in ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				result.References.Add(ObjectReference.Read(owner, new SingleValueReader(int.Parse(id, System.Globalization.CultureInfo.InvariantCulture)), null));
			}

			return result;
		}

		public static void Write(IFieldWriter writer, string name, ObjectReferenceList list)
		{
			// Ids use the invariant culture to match Read, and only resolved suppliers are
			// written.
			writer.Write(name, list == null ? null : string.Join(",", list.Targets.Select(t => t.Id.ToString(System.Globalization.CultureInfo.InvariantCulture))));
		}

		private class SingleValueReader : IFieldReader
		{
			private readonly int id;

			internal SingleValueReader(int id)
			{
				this.id = id;
			}

			/// <summary>
			/// Returns the one stored id whatever name is asked for.
			/// </summary>
			public T ReadValue<T>(string name) => (T)(object)this.id;
		}
	}
}
