/*
 * Event data that lists the domain objects created, changed and removed by one store change. The
 * removed objects are also offered as the subset that implements IObject, through a small list
 * conversion helper.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// The objects created, changed and removed by one change of the store.
	/// </summary>
	public class ObjectStoreChangeEventArgs : EventArgs
	{
		public ObjectStoreChangeEventArgs(IList<IDomainObject> created, IList<IDomainObject> changed, IList<IDomainObject> removed)
		{
			this.CreatedDomainObjects = created;
			this.ChangedDomainObjects = changed;
			this.RemovedDomainObjects = removed;
			// The removed list must not be null, because the conversion walks it. The list is
			// filtered once here, so later changes to it do not reach RemovedObjects.
			this.RemovedObjects = removed.ConvertAll<IObject>();
		}

		public IList<IDomainObject> CreatedDomainObjects { get; }
		public IList<IDomainObject> ChangedDomainObjects { get; }
		public IList<IDomainObject> RemovedDomainObjects { get; }
		public IList<IObject> RemovedObjects { get; }
	}

	internal static class ListConversion
	{
		/// <summary>
		/// Builds a new list of the items that are T and skips the rest, keeping their order. For
		/// example, three removed objects of which two implement IObject give a list of two.
		/// </summary>
		internal static IList<T> ConvertAll<T>(this IList<IDomainObject> list) where T : class
		{
			var result = new List<T>();
			foreach (var item in list)
			{
				if (item is T t)
				{
					result.Add(t);
				}
			}

			return result;
		}
	}
}
