/*
 * Reads a supply catalog from a stream factory, a file path, or an open ZipArchive under a root
 * folder, or wraps in-memory supplies directly. The supply list and the catalog information are
 * each loaded lazily and independently. With a stream factory, each of them calls openRead on its
 * own, so the source must be reopenable. The entry named CatalogMetadata.xml supplies the catalog
 * information, and every other entry under the root is parsed as a serialized Supply.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Landalia.Logging;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Supply
{
    public partial class SupplyCatalog : ISupplyCatalog
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger("SupplyCatalog");

        private readonly Lazy<ICatalogInformation> catalogInformation;

        private readonly Lazy<IList<Model.Supply>> supplies;

        /// <summary>
        /// The path is opened again on each lazy load, so the file must still exist at first
        /// access.
        /// </summary>
        public SupplyCatalog(string filePath)
            : this(() => File.OpenRead(filePath))
        {
        }

        public SupplyCatalog(Func<Stream> openRead)
        {
            this.supplies = new Lazy<IList<Model.Supply>>(() => Load(openRead));
            this.catalogInformation = new Lazy<ICatalogInformation>(() => GetCatalogInformation(openRead));
        }

        public SupplyCatalog(IEnumerable<Model.Supply> supplies)
            : this(supplies, null)
        {
        }

        public SupplyCatalog(IEnumerable<Model.Supply> supplies, string version)
        {
            // The enumerable is copied into a list at first access, not at construction.
            this.supplies = new Lazy<IList<Model.Supply>>(() => new List<Model.Supply>(supplies));
            this.catalogInformation = new Lazy<ICatalogInformation>(() => new CatalogInformation(CatalogType.Supplies, version));
        }

        /// <summary>
        /// Default root folder, the same one SupplyCatalogBuilder writes supplies under.
        /// </summary>
        public SupplyCatalog(ZipArchive archive)
            : this(archive, "_SUPPLYCATALOG")
        {
        }

        public SupplyCatalog(ZipArchive archive, string rootPath)
        {
            // The archive is only read on first access, so it must stay open until both values
            // have been requested.
            this.supplies = new Lazy<IList<Model.Supply>>(() => Load(archive, rootPath));
            this.catalogInformation = new Lazy<ICatalogInformation>(() => GetCatalogInformation(archive, rootPath));
        }

        public ICatalogInformation CatalogInformation => this.catalogInformation.Value;

        public IEnumerable<Model.Supply> GetSupplies() => this.supplies.Value;

        public Model.Supply GetSupply(string supplyId)
        {
            return this.supplies.Value.GetSupply(supplyId);
        }

        public SupplyVariant GetSupplyVariant(string supplyId, string version)
        {
            var supply = this.GetSupply(supplyId);
            // Returns null when the supply id is unknown instead of throwing.
            return supply?.GetVariant(version);
        }

        private static ICatalogInformation GetCatalogInformation(Func<Stream> openRead)
        {
            using (var stream = openRead())
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Read))
            {
                return GetCatalogInformation(zip);
            }
        }

        private static ICatalogInformation GetCatalogInformation(ZipArchive archive, string rootDir = null)
        {
            var files = archive.GetEntriesFromRoot(rootDir);
            foreach (var file in files)
            {
                if ("CatalogMetadata.xml".Equals(file.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    using (var stream = file.Open())
                    {
                        // The first matching entry wins; names are compared case-insensitively.
                        return Catalogs.CatalogInformation.Load(stream);
                    }
                }
            }

            // Fallback when the archive has no metadata entry.
            return new CatalogInformation(CatalogType.Files);
        }

        private static List<Model.Supply> Load(Func<Stream> openRead)
        {
            Logger.Trace("Loading supply catalog archive from stream.");

            using (var stream = openRead())
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Read))
            {
                return Load(zip);
            }
        }

        private static List<Model.Supply> Load(ZipArchive archive, string rootDir = null)
        {
            Logger.Trace("Loading supply catalog archive from ZipArchive.");

            var result = new List<Model.Supply>();

            var files = archive.GetEntriesFromRoot(rootDir);
            foreach (var file in files)
            {
                // skip catalog metadata
                if ("CatalogMetadata.xml".Equals(file.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }

                using (var stream = file.Open())
                {
                    // Entries are parsed in archive order; an entry that is not a valid Supply
                    // message makes the whole load fail.
                    result.Add(Model.Supply.Parser.ParseFrom(stream));
                }
            }

            return result;
        }
    }
}
