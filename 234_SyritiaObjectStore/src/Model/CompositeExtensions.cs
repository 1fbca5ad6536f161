using Syritia.ObjectStore.DomainObjects;

namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// Adds a domain object (whose implementation is a store object) to a composite.
	/// </summary>
	public static class CompositeExtensions
	{
		public static IObject Add(this IComposite composite, IDomainObject child) => composite.Add((IObject)child);
	}
}
