/*
 * Copies each source catalog's files into a files builder after merging its version and metadata,
 * so files from earlier catalogs win.
 */
using System.Collections.Generic;

namespace Landalia.MachineConfig.Catalogs.Merge
{
    public class FilesCatalogMerger
    {
        public static void Merge(IEnumerable<IFilesCatalog> catalogsToMerge, IFilesCatalogBuilder newCatalog)
        {
            foreach (var fileCatalog in catalogsToMerge)
            {
                CatalogMerger.MergeVersion(fileCatalog, newCatalog);
                CatalogMerger.MergeMetaData(fileCatalog, newCatalog);

                foreach (var file in fileCatalog.GetAllFiles())
                {
                    if (!newCatalog.Exists(file.Id))
                    {
                        // The delegate captures this source catalog and file id, so the file is
                        // opened only when the builder calls it.
                        newCatalog.Add(file.Name, () => fileCatalog.Open(file.Id));
                    }
                }
            }
        }
    }
}
