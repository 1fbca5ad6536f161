using System;
using Syritia.Components;
using Syritia.Components.Design;
using Syritia.ObjectStore;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// The object store component: serves the application's object store (created on first request with the
	/// configuration of section "Syritia.ObjectStore"), its catalog registry and message handler, and the
	/// manager that creates further stores.
	/// </summary>
	[SyritiaComponentConfiguration(ObjectStoreConfiguration.SectionName, typeof(ObjectStoreConfiguration))]
	public class ObjectStoreComponent : SyritiaComponent, IServiceProvider
	{
		private ObjectStore objectStore;
		private ObjectStoreManager objectStoreManager;

		private ObjectStore Store => this.objectStore ?? (this.objectStore = new ObjectStore(
			this,
			this.ConfigurationService?.ReadConfiguration(ObjectStoreConfiguration.SectionName) as ObjectStoreConfiguration));

		object IServiceProvider.GetService(Type serviceType)
		{
			if (serviceType == typeof(IObjectStore))
			{
				return this.Store;
			}

			if (serviceType == typeof(ICatalogRegistry))
			{
				return this.Store.CatalogRegistry;
			}

			if (serviceType == typeof(IMessageHandler))
			{
				return this.Store.MessageHandler;
			}

			if (serviceType == typeof(IObjectStoreManager))
			{
				return this.objectStoreManager ?? (this.objectStoreManager = new ObjectStoreManager(this.Site, this));
			}

			return null;
		}
	}
}
