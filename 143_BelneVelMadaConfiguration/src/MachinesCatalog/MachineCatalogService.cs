/*
 * Gives out machines-catalog handlers and decides which handler type fits a catalog. Handlers for
 * object-store catalogs are cached per catalog instance under a lock, and CloseCatalog or
 * CloseAllCatalogs disposes and evicts them. Project and stream sources get a new uncached handler
 * on every call. For a catalog with a usable connection string, a proto-format file is preferred
 * when the content type marks it as one, or when a sibling .kcat file exists. Otherwise the
 * classic object-store handler is used.
 */
namespace BelneVel.MadaConfiguration.MachinesCatalog
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using Syritia.ObjectStore.Model;
    using Interfaces;
    using Landalia.Logging;
    using Landalia.MachineConfig.Catalogs.Machines;

    internal class MachineCatalogService : IMachineCatalogService
    {
        /// <summary>
        /// Keyed by the catalog object itself, so equality is whatever ICatalog instances provide.
        /// </summary>
        private readonly Dictionary<ICatalog, IMachinesCatalogHandler> cache;
        private readonly object syncLock;
        private static readonly ILogger Logger = LoggerFactory.GetLogger<MachineCatalogService>();

        public MachineCatalogService()
        {
            this.cache = new Dictionary<ICatalog, IMachinesCatalogHandler>();
            this.syncLock = new object();
        }

        /// <inheritdoc />
        public IMachinesCatalogHandler GetMachinesCatalogHandler(ICatalog catalog)
        {
            // The lookup, creation and insert happen under one lock, so concurrent callers for the
            // same catalog share a single handler.
            lock (this.syncLock)
            {
                IMachinesCatalogHandler machinesCatalogHandler;
                if (this.cache.TryGetValue(catalog, out machinesCatalogHandler))
                {
                    return machinesCatalogHandler;
                }

                machinesCatalogHandler = this.CreateMachinesCatalogHandler(catalog);
                this.cache[catalog] = machinesCatalogHandler;

                return machinesCatalogHandler;
            }
        }

        /// <inheritdoc />
        public IMachinesCatalogHandler GetMachinesCatalogHandler(IProject project)
        {
            // Not cached, so the caller owns the returned handler and its disposal.
            return new ClassicalCatalogHandler(project);
        }

        /// <inheritdoc />
        public IMachinesCatalogHandler GetMachinesCatalogHandler(Func<Stream> open, string catalogName)
        {
            return new MachinesCatalogHandler(new MachinesCatalog(open), catalogName);
        }

        /// <inheritdoc />
        public void CloseCatalog(ICatalog catalog)
        {
            lock (this.syncLock)
            {
                IMachinesCatalogHandler handler;
                if (!this.cache.TryGetValue(catalog, out handler))
                {
                    return;
                }

                // Disposed before removal, so a released handler is never left in the cache.
                handler.Dispose();
                this.cache.Remove(catalog);

                Logger.Debug("Catalog {0} resources cleared and catalog removed from cache.", catalog.Name);
            }
        }

        /// <inheritdoc />
        public void CloseAllCatalogs()
        {
            lock (this.syncLock)
            {
                // Every cached handler is disposed before the dictionary is emptied in one step.
                foreach (var pair in this.cache)
                {
                    pair.Value.Dispose();
                    Logger.Debug("Catalog {0} resources cleared.", pair.Key.Name);
                }

                this.cache.Clear();
                Logger.Debug("Catalog cache cleared");
            }
        }

        private IMachinesCatalogHandler CreateMachinesCatalogHandler(ICatalog catalog)
        {
            // The connection string is read by reflection, because ICatalog itself does not expose
            // it. Catalog types without that property fall back to the classic handler.
            var connectionStringProperty = catalog.GetType().GetProperty("ConnectionString");

            if (connectionStringProperty == null)
            {
                return new ClassicalCatalogHandler(catalog);
            }

            // Formatting with "{0}" turns a null property value into an empty string, which the
            // next check sends to the classic handler.
            var connectionString = string.Format("{0}", connectionStringProperty.GetValue(catalog));

            if (string.IsNullOrEmpty(connectionString))
            {
                return new ClassicalCatalogHandler(catalog);
            }

            // The catalog's own file is opened as a proto-format catalog, named after the file
            // without its extension.
            if (catalog.ContentType == "#KCAT#")
            {
                return new MachinesCatalogHandler(new MachinesCatalog(connectionString), Path.GetFileNameWithoutExtension(connectionString));
            }

            // For example, a connection string "robots.db" gives "robots.kcat". If that file
            // exists, it is used, and the handler is named "robots".
            var protoFormatCatalogFile = Path.ChangeExtension(connectionString, ".kcat");

            if (File.Exists(protoFormatCatalogFile))
            {
                return new MachinesCatalogHandler(new MachinesCatalog(protoFormatCatalogFile), Path.GetFileNameWithoutExtension(protoFormatCatalogFile));
            }

            return new ClassicalCatalogHandler(catalog);
        }
    }
}
