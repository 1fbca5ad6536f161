/*
 * Merges supply catalogs into a builder in the given order. For each catalog the version and
 * metadata are merged first, then its supplies. A new supply is cloned in whole. For an existing
 * one, the variants are merged by firmware version into the builder's supply, which is then
 * written back.
 */
using Landalia.Logging;
using Landalia.MachineConfig.Catalogs.Supply;
using Landalia.MachineConfig.Model;
using System.Collections.Generic;
using System.Linq;

namespace Landalia.MachineConfig.Catalogs.Merge
{
    internal class SupplyCatalogMerger
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<SupplyCatalogMerger>();

        public static void Merge(IEnumerable<ISupplyCatalog> catalogsToMerge, ISupplyCatalogBuilder newCatalog)
        {
            foreach (ISupplyCatalog catalog in catalogsToMerge)
            {
                CatalogMerger.MergeVersion(catalog, newCatalog);
                CatalogMerger.MergeMetaData(catalog, newCatalog);

                var supplies = catalog.GetSupplies().ToList();
                // Pluralises by count, so 0 and 2 give "supplies" and only 1 gives "supply".
                Logger.Debug("{0} {1} to merge", supplies.Count, supplies.Count == 1 ? "supply" : "supplies");
                foreach (var supply in supplies)
                {
                    MergeSupply(supply, newCatalog);
                }
            }
        }

        private static void MergeSupply(Model.Supply source, ISupplyCatalogBuilder target)
        {
            var targetSupply = target.GetSupply(source.SupplyId);

            // If the supply does not exist in the target(new) catalog, add it, else merge the variants.
            if (targetSupply == null)
            {
                Logger.Debug("Added supply {0} with {1} variant(s)", source.SupplyId, source.Variants.Count);
                // The clone keeps later changes to the target from reaching the source catalog's
                // objects.
                target.AddOrUpdate(source.Clone());
            }
            else
            {
                MergeSupplyVariants(source, targetSupply);
                // Written back after the merge so the builder holds the supply with its new
                // variants.
                target.AddOrUpdate(targetSupply);
            }
        }

        private static void MergeSupplyVariants(Model.Supply source, Model.Supply target)
        {
            foreach (var variant in source.Variants)
            {
                // Variants are matched by firmware version alone. When no match exists,
                // targetVariant is null, Equals fails and the variant is added.
                var targetVariant = target.GetVariant(variant.FirmwareVersion);
                if (variant.Equals(targetVariant))
                {
                    Logger.Debug("Supply variant with same properties already exists.");
                    continue;
                }
                if (targetVariant != null)
                {
                    // The same version with different contents is an error. AddOrUpdate calls
                    // already made for earlier supplies are not undone here.
                    throw new System.ArgumentException("Supply variant with version " + variant.FirmwareVersion + " is defined more than once.");
                }
                Logger.Debug("Supply variant added.");
                target.Variants.Add(variant.Clone());
            }
        }
    }
}
