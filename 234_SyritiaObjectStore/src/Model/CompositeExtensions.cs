using System;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// Adds a domain object (whose implementation is a store object) to a composite.
	/// </summary>
	public static class CompositeExtensions
	{
		public static IObject Add(this IComposite composite, IDomainObject child) => composite.Add((IObject)child);

		/// <summary>Removes a domain object (whose implementation is a store object) from a composite.</summary>
		public static void Remove(this IComposite composite, IDomainObject child) => composite.Remove((IObject)child);

		/// <summary>Whether the child may be removed from the composite (in whichever of its compositions it is).</summary>
		public static bool CanRemove(this IComposite composite, IObject child, CanResult result) => composite.CanRemove(child, (string)null);

		/// <summary>
		/// The object below <paramref name="start"/> reached by following the child names of the path ('/' or '\' separated
		/// names, e.g. "A/B" or "\A\B"); null when a name is not found.
		/// </summary>
		public static IObject Select(this IObject start, params string[] path)
		{
			IObject current = start;
			foreach (var name in path.SelectMany(p => (p ?? string.Empty).Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries)))
			{
				current = (current as IComposite)?.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
				if (current == null)
				{
					return null;
				}
			}

			return current;
		}
	}
}
