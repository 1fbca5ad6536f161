/*
 * Shared helpers that fold one source catalog's version and metadata into a catalog builder. Each
 * typed merger calls both for every source catalog before merging its own entries. The builder's
 * version only ever moves upward, and metadata keeps the first value seen for each key.
 */
using Landalia.Logging;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Merge
{
    class CatalogMerger
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger(typeof(CatalogMerger));

        public static void MergeVersion(ICatalog source, ICatalogBuilder newCatalog)
        {
            // A source without a usable version leaves the builder's version as it is.
            string sourceVersion = source.CatalogInformation?.Version;
            if (string.IsNullOrWhiteSpace(sourceVersion))
            {
                return;
            }
            if (string.IsNullOrEmpty(newCatalog.CatalogVersion))
            {
                Logger.Debug("Set catalog version to {0}", sourceVersion);
                newCatalog.CatalogVersion = sourceVersion;
            }
            else
            {
                // System.Version compares each component as a number, so "1.10" beats "1.2", where
                // a string comparison would not. Both strings must parse, so a form such as "1" or
                // "abc" throws here.
                var newVersion = new System.Version(sourceVersion);
                var currentVersion = new System.Version(newCatalog.CatalogVersion);
                if (newVersion > currentVersion)
                {
                    Logger.Debug("Replace catalog version {0} with {1}", newCatalog.CatalogVersion, sourceVersion);
                    newCatalog.CatalogVersion = sourceVersion;
                }
            }
        }

        public static void MergeMetaData(ICatalog source, ICatalogBuilder newCatalog)
        {
            // A source with no catalog information or no metadata adds nothing.
            var metaData = source.CatalogInformation?.MetaData;
            if (metaData == null)
            {
                return;
            }

            foreach (var item in metaData)
            {
                // An existing key is never overwritten. The first catalog to supply a key wins,
                // and a later differing value is only logged.
                if (newCatalog.MetaData.TryGetValue(item.Key, out var existing))
                {
                    if (item.Value != existing)
                    {
                        Logger.Warn("Meta Data {0} is already part of the new catalog and the values are different.", item.Key);
                        Logger.Debug("Value of key '{0}' is '{1}' skipped merge of value '{2}' (source catalog).", item.Key, existing, item.Value);
                    }
                }
                else
                {
                    newCatalog.MetaData.Add(item.Key, item.Value);
                }
            }
        }
    }
}
