using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStoreUI.StructureProvider;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.Extensions;
using BelneVel.TreeViews.Commands;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.TreeViews.Nodes.AllOptionsCatalog
{
    /// <summary>
    /// Recursively resolves nodes for catalogs, folders, device controllers, active devices and options.
    /// </summary>
    /// <remarks>
    /// Generates nodes from database elements and caches their visibility.
    /// </remarks>
    internal class CatalogNodesLoader : IDisposable
    {
        /// <summary>
        /// Visibility results are kept in this file under the application data folder and survive
        /// restarts.
        /// </summary>
        private const string CacheFileName = "OptionCatalogItems.cache";
        private readonly PersistentCache cache;
        private readonly string cachePath;
        private IAccessRightsManager accessRightsManager;
        private bool disposed;

        public CatalogNodesLoader([NotNull] IStructureProvider structureProvider)
        {
            if (structureProvider == null) throw new ArgumentNullException(nameof(structureProvider));

            Provider = structureProvider;

            cachePath = Path.Combine(TheApplication.ApplicationDataPath, CacheFileName);
            // Loaded once per loader; it is written back only in Dispose, so results gathered
            // without disposing are lost.
            cache = PersistentCache.Load(cachePath);
        }

        /// <summary>
        /// The StructureProvider that provides this instance with services and data.
        /// </summary>
        public IStructureProvider Provider { get; }

        /// <summary>
        /// Adds the visible child nodes of the given content to the <paramref name="list"/>.
        /// </summary>
        /// <param name="displayedObject">Children of this enumerable get loaded into nodes and are added to <paramref name="list"/>.</param>
        /// <param name="list">The list that the child nodes are added to.</param>
        public void AddChildNodes(IEnumerable<Syritia.ObjectStore.Model.IObject> displayedObject, IList list, string kopFilePath = null)
        {
            // we only place stuff that results in a browsable list of DomainObjects
            foreach (var logicalObject in displayedObject.OfType<Syritia.ObjectStore.DomainObjects.IDomainObject>())
            {
                // The type checks run in this order and the first match wins; an object matching
                // none is skipped.
                var folder = logicalObject as Syritia.ObjectStore.Model.IFolder;
                if (folder != null)
                {
                    list.Add(new FolderNode(this, folder));
                    continue;
                }

                var deviceController = logicalObject as IDeviceController;
                // A device controller that should not be shown falls through to the later checks
                // instead of being dropped at once.
                if (deviceController != null && ShouldDeviceControllerBeDisplayed(deviceController))
                {
                    list.Add(new DeviceControllerNode(Provider, deviceController));
                    continue;
                }

                var activeDevice = logicalObject as IActiveDevice;
                if (activeDevice != null)
                {
                    list.Add(new ActiveDeviceNode(Provider, activeDevice));
                    continue;
                }

                var option = logicalObject as IOptionDescription;
                if (option != null)
                {
                    // Each option node gets its own process starter, shared with its export
                    // command.
                    SimpleProcessStarter processStarter = new SimpleProcessStarter();
                    var command = new ExportDocumentationFolderCommand(
                            window => TheApplication.ShowWpfDialog(window),
                            processStarter);
                    list.Add(new OptionNode(Provider, option, processStarter, command, kopFilePath));
                }
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Dispose runs once; later calls do not save again.
            if (disposed) return;
            disposed = true;
            
            if (disposing)
            {
                cache.Save(cachePath);
            }
        }

        #region Private

        private static string GetItemKey(Syritia.ObjectStore.DomainObjects.IDomainObject deviceController)
        {
            // Objects whose root is not a catalog get no key and are never cached.
            var root = deviceController.Root() as Syritia.ObjectStore.Model.ICatalog;
            if (root == null) return null;

            // Version and Project are part of the key to prevent incorrect caching when a change to one of the dependencies happens.
            return $@"{root.Path}-{root.Version}\{deviceController.GetProjectPath()}";
        }

        private bool ShouldDeviceControllerBeDisplayed(IDeviceController deviceController)
        {
            var key = GetItemKey(deviceController);

            object value;
            // A cached answer skips the access-rights service entirely.
            if (key != null && cache.TryGetValue(key, out value)) return (bool)value;

            // The service is looked up lazily, only when a check is first not cached.
            if (accessRightsManager == null) accessRightsManager = Provider.Site.GetService<IAccessRightsManager>();

            var hasAccessRights = accessRightsManager.HasAccessRights(deviceController);
            var deviceAccessRights = accessRightsManager.GetAccessRights(deviceController);
            // Visible only when rights exist and those rights mark the controller as visible.
            var isVisible = hasAccessRights && accessRightsManager.IsVisible(deviceAccessRights);
            if (key != null) cache.Add(key, isVisible);

            return isVisible;
        }

        #endregion
    }
}
