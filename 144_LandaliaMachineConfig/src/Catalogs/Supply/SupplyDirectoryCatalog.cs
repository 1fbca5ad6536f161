/*
 * Builds a supply catalog by scanning a directory tree of XML supply files, turning each into a
 * SupplyVariant and grouping the variants by supply id into Supply objects. Scanning happens
 * lazily on first access to the supplies. Along the way, the referenced supply and servo files are
 * added to the given files catalog builder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Landalia.Logging;
using Landalia.MachineConfig.Files.SupplyFile;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Supply
{
    public class SupplyDirectoryCatalog : ISupplyCatalog
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<SupplyDirectoryCatalog>();

        private readonly Lazy<List<Model.Supply>> supplies;

        /// <summary>
        /// Uses the supply directory as the servo directory as well.
        /// </summary>
        public SupplyDirectoryCatalog(string supplyDirectory, IFilesCatalogBuilder filesCatalog)
            : this(supplyDirectory, supplyDirectory, filesCatalog)
        {
        }

        public SupplyDirectoryCatalog(string supplyDirectory, string servoDirectory, IFilesCatalogBuilder filesCatalog)
        {
            if (string.IsNullOrWhiteSpace(supplyDirectory))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(supplyDirectory));
            }

            if (string.IsNullOrWhiteSpace(servoDirectory))
            {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(servoDirectory));
            }

            // The directory checks and the scan run on first access, not here; ToList forces the
            // lazy enumeration once, so the files catalog is filled only once.
            this.supplies = new Lazy<List<Model.Supply>>(() => LoadFiles(supplyDirectory, servoDirectory, filesCatalog).ToList());
        }

        /// <summary>
        /// Carries only the catalog type, with no version or metadata.
        /// </summary>
        public ICatalogInformation CatalogInformation => new CatalogInformation(CatalogType.Supplies);

        public IEnumerable<Model.Supply> GetSupplies() => this.supplies.Value;

        public Model.Supply GetSupply(string supplyId) => this.supplies.Value.GetSupply(supplyId);

        public SupplyVariant GetSupplyVariant(string supplyId, string version)
        {
            return this.GetSupply(supplyId).GetVariant(version);
        }

        private static IEnumerable<Model.Supply> LoadFiles(string supplyDirectory, string servoDirectory, IFilesCatalogBuilder filesCatalog)
        {
            if (!Directory.Exists(supplyDirectory))
            {
                throw new DirectoryNotFoundException($"Supply directory '{supplyDirectory}' was not found.");
            }

            // The servo directory is only checked for existence; servo files are resolved next to
            // each supply file.
            if (!Directory.Exists(servoDirectory))
            {
                throw new DirectoryNotFoundException($"Supply directory '{servoDirectory}' was not found.");
            }

            return GetSupplies(supplyDirectory, filesCatalog);
        }

        private static IEnumerable<Model.Supply> GetSupplies(string supplyDirectory, IFilesCatalogBuilder filesCatalog)
        {
            var variants = new List<SupplyVariant>();

            // Searches all subdirectories. Files whose root element is not Supply are skipped,
            // while a file that is not well-formed XML throws.
            var fileEntries = Directory.GetFileSystemEntries(supplyDirectory, "*.xml", SearchOption.AllDirectories);
            foreach (var fileEntry in fileEntries)
            {
                var xPath = new System.Xml.XPath.XPathDocument(fileEntry);
                var node = xPath.CreateNavigator().SelectSingleNode("/Supply");
                if (node != null)
                {
                    Logger.Debug("Reading supply variant from file {0}", Path.GetFileName(fileEntry));
                    var variant = SupplyVariantExtension.GetSupplyVariant(fileEntry, filesCatalog);
                    variants.Add(variant);
                }
            }

            // GroupBy uses the default case-sensitive string comparison and keeps first-appearance
            // order, so a/X.xml and b/X.xml become two variants of supply X.
            foreach (var group in variants.GroupBy(variant => variant.SupplyId))
            {
                var supply = new Model.Supply
                             {
                                 SupplyId = group.Key,
                                 Variants = { group }
                             };
                yield return supply;
            }
        }
    }
}
