using System;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// Adds a child to a domain object in the composition its type allows (e.g. a properties root below a
	/// controller); the domain objects of the store are its composites.
	/// </summary>
	public static class DomainObjectCompositionExtensions
	{
		public static IObject Add(this IDomainObject parent, IDomainObject child)
		{
			var composite = parent as IComposite;
			if (composite == null)
			{
				throw new ArgumentException("The domain object holds no children.", nameof(parent));
			}

			return composite.Add(child);
		}

		/// <summary>Removes a child from the domain object that holds it.</summary>
		public static void Remove(this IDomainObject parent, IDomainObject child)
		{
			var composite = parent as IComposite;
			if (composite == null)
			{
				throw new ArgumentException("The domain object holds no children.", nameof(parent));
			}

			composite.Remove((IObject)child);
		}
	}
}
