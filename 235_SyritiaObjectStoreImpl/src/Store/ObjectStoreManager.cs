using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// Creates object stores and keeps them under an id.
	/// </summary>
	public class ObjectStoreManager : IObjectStoreManager
	{
		private readonly Dictionary<Guid, IObjectStore> stores = new Dictionary<Guid, IObjectStore>();
		private readonly IComponent owner;

		/// <param name="owner">The component whose site answers the created stores' services, as for its own store.</param>
		public ObjectStoreManager(IServiceProvider services, IComponent owner = null)
		{
			this.owner = owner;
			DomainObjectsHelper.CommonResourceService = services?.GetService(typeof(ICommonResourceService2)) as ICommonResourceService2 ?? DomainObjectsHelper.CommonResourceService;
		}

		public IEnumerable<IObjectStore> Services => this.stores.Values;

		public IObjectStore Create()
		{
			var store = new ObjectStore(this.owner);
			this.stores[Guid.NewGuid()] = store;
			return store;
		}

		public Guid GetId(IObjectStore objectStore) => this.stores.FirstOrDefault(s => s.Value == objectStore).Key;

		public IObjectStore GetObjectStore(Guid id) => this.stores.TryGetValue(id, out var store) ? store : null;
	}
}
