/*
 * Checks the object store component as hosted by the component framework. The test writes a
 * catalog registry and a program configuration into a temporary folder, starts the framework from
 * that configuration, and then asks it for services. The configuration declares two sections with
 * the same handler: one lists the component and the other holds the store settings. The default
 * catalog directory in those settings points at the same folder, so the registry written there is
 * the one that gets read.
 */
using System;
using System.IO;
using System.Linq;
using Syritia.Components;
using Syritia.ObjectStore;
using Xunit;

namespace ObjectStore.Tests
{
	public class ObjectStoreComponentTests
	{
		/// <summary>
		/// The object store component listed in a program's configuration serves one store built with the section
		/// "Syritia.ObjectStore" (typed by the component's attribute), that store's catalog registry and message
		/// handler, and a manager whose stores are other ones, found again by their id.
		/// </summary>
		[Fact]
		public void ComponentServesTheConfiguredStoreItsRegistryAndAManager()
		{
			string folder = Path.Combine(Path.GetTempPath(), "ObjectStoreComponent" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			// The registry names one catalog, Parts, which the registry service is expected to
			// list back.
			File.WriteAllText(Path.Combine(folder, "CatalogRegistry.xml"), "<CatalogRegistry><Catalog Name=\"Parts\" File=\"Parts.afc\" /></CatalogRegistry>");
			string config = Path.Combine(folder, "Program.exe.config");
			File.WriteAllText(config, "<configuration><configSections>"
				+ "<section name=\"Syritia.SyritiaComponentFramework.Components\" type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.Components\" />"
				+ "<section name=\"Syritia.ObjectStore\" type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.Components\" /></configSections>"
				+ "<Syritia.SyritiaComponentFramework.Components type=\"Syritia.Components.ComponentReferenceConfiguration, Syritia.Components\">"
				+ "<Component Name=\"ObjectStore\" Type=\"Syritia.Internal.ObjectStore.Model.ObjectStoreComponent, Syritia.ObjectStoreImpl\" /></Syritia.SyritiaComponentFramework.Components>"
				+ "<Syritia.ObjectStore><ObjectStoreConfiguration><DefaultCatalogDirectory>" + folder + "</DefaultCatalogDirectory>"
				+ "<ProjectExtension>.wvx</ProjectExtension></ObjectStoreConfiguration></Syritia.ObjectStore></configuration>");
			// The framework is built from the written configuration file, and Init runs before any
			// service is requested.
			using (var framework = new SyritiaComponentFramework(config, null))
			{
				framework.Init();

				var store = framework.GetService<IObjectStore>();
				// Asking twice returns the same instance, so the store is one shared service.
				Assert.Same(store, framework.GetService<IObjectStore>());
				Assert.Equal(".wvx", store.Configuration.ProjectExtension);
				Assert.Same(store.CatalogRegistry, framework.GetService<ICatalogRegistry>());
				Assert.Equal("Parts", framework.GetService<ICatalogRegistry>().Single().Name);
				Assert.Same(store.MessageHandler, framework.GetService<IMessageHandler>());

				var manager = framework.GetService<IObjectStoreManager>();
				// A store made by the manager is separate from the framework's store and is
				// disposed when the inner using block closes, before the framework is disposed.
				using (IObjectStore other = manager.Create())
				{
					Assert.NotSame(store, other);
					Assert.Same(other, manager.GetObjectStore(manager.GetId(other)));
				}
			}

			// The folder is removed only when every assert passed, since a failing assert skips
			// this line.
			Directory.Delete(folder, true);
		}
	}
}
