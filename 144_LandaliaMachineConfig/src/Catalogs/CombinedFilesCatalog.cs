/*
 * Queries the catalogs in list order and stops at the first one that has a given id. The list is
 * copied once at construction, so later changes to the source sequence are not seen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs
{
    /// <summary>
    /// Class used to combine multiple factory catalogs. A FilesCatalog containing the added catalogs.
    /// Files from catalogs earlier in the list take precedence over files from later catalogs.
    /// </summary>
    public class CombinedFilesCatalog : IFilesCatalog
    {
        private readonly IList<IFilesCatalog> catalogs;
        
        public CombinedFilesCatalog(IEnumerable<IFilesCatalog> catalogs)
        {
            this.catalogs = catalogs.ToList();
        }

        /// <summary>
        /// A new description with Files type and no version is built on each access; the inner
        /// catalogs' versions and metadata are not combined.
        /// </summary>
        public ICatalogInformation CatalogInformation => new CatalogInformation(CatalogType.Files, null);

        public IEnumerable<FileReference> GetAllFiles()
        {
            // An id already seen in an earlier catalog hides later entries with the same id. This
            // set compares ids ordinally and with case.
            var handledFiles = new HashSet<string>();
            foreach (var catalog in catalogs)
            {
                foreach (var fileReference in catalog.GetAllFiles())
                {
                    if (handledFiles.Contains(fileReference.Id))
                        continue;

                    handledFiles.Add(fileReference.Id);
                    yield return fileReference;
                }
            }
        }

        public bool Exists(string fileId)
        {
            return catalogs.Any(catalog => catalog.Exists(fileId));
        }

        public Stream Open(string fileId)
        {
            foreach (var catalog in catalogs)
            {
                if (catalog.Exists(fileId))
                    return catalog.Open(fileId);
            }

            // Reached only when no catalog reports the id, so the first catalog's own not-found
            // handling applies. With an empty list, First throws InvalidOperationException.
            return catalogs.First().Open(fileId);
        }

        public FileData GetFile(string fileId)
        {
            foreach (var catalog in catalogs)
            {
                var file = catalog.GetFile(fileId);
                if (file != null)
                    return file;
            }

            return null;
        }
    }
}
