/*
 * Exposes a caller-supplied list of file records as a read-only files catalog. Every lookup scans
 * the list for an exact, case-sensitive id match, and Open wraps the stored content in a new
 * memory stream on each call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs
{
    public class MemoryFilesCatalog : IFilesCatalog
    {
        private readonly IList<FileData> files;

        public MemoryFilesCatalog(IList<FileData> files)
        {
            // Keeps the caller's list by reference, so records added to it later are visible here.
            this.files = files ?? throw new ArgumentNullException(nameof(files));
        }

        public ICatalogInformation CatalogInformation => new CatalogInformation(CatalogType.Files);

        public IEnumerable<FileReference> GetAllFiles()
        {
            foreach (var file in this.files)
            {
                yield return new FileReference
                             {
                                 Id = file.Id, 
                                 Name = file.Name
                             };
            }
        }

        public bool Exists(string fileId)
        {
            // A null fileId throws NullReferenceException here and in Open and GetFile.
            return this.files.Any(f => fileId.Equals(f.Id));
        }

        public Stream Open(string fileId)
        {
            var file = this.files.FirstOrDefault(f => fileId.Equals(f.Id));
            if (file == null)
            {
                throw new FileNotFoundException("No file found for id " + fileId + ".");
            }

            return new MemoryStream(file.Content.ToByteArray());
        }

        public FileData GetFile(string fileId)
        {
            return this.files.FirstOrDefault(f => fileId.Equals(f.Id));
        }
    }
}
