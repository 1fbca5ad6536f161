/*
 * Builds an in-memory files catalog in which each file's id is derived from its content, so adding
 * the same bytes twice stores them once. Add reads the source once to compute the id, and a second
 * time only if that id is new. The lookup members work over the same list the way the read-only
 * memory catalog does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Google.Protobuf;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs
{
    public class MemoryFilesCatalogBuilder : IFilesCatalogBuilder
    {
        private readonly IList<FileData> files;

        public MemoryFilesCatalogBuilder(IList<FileData> files)
        {
            this.files = files ?? throw new ArgumentNullException(nameof(files));
        }

        /// <summary>
        /// Built fresh on each access, so it reflects the current CatalogVersion and MetaData.
        /// </summary>
        public ICatalogInformation CatalogInformation => new CatalogInformation(CatalogType.Files, this.CatalogVersion, this.MetaData);

        public Dictionary<string, string> MetaData { get; } = new Dictionary<string, string>();

        public IEnumerable<FileReference> GetAllFiles()
        {
            return this.files.Select(f => new FileReference
                                          {
                                              Id = f.Id,
                                              Name = f.Name
                                          });
        }

        public bool Exists(string fileId)
        {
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

        /// <summary>
        /// openFunc must return a new readable stream, positioned at the start, on every call,
        /// because it is called once for GetSha1 and again to copy the content. On a duplicate id
        /// the returned reference carries the new name, but the stored record keeps the name it was
        /// first added with.
        /// </summary>
        public FileReference Add(string name, Func<Stream> openFunc)
        {
            string id;

            using (Stream stream = openFunc())
            {
                id = stream.GetSha1();
            }

            if (this.Exists(id))
            {
                return new FileReference
                {
                    Id = id,
                    Name = name
                };
            }

            var fileData = new FileData
                           {
                               Id = id,
                               Name = name
                           };

            using (var stream = openFunc())
            {
                fileData.Content = ByteString.FromStream(stream);
            }

            this.files.Add(fileData);

            return new FileReference
            {
                Id = id,
                Name = name
            };
        }

        public FileReference Add(string name, byte[] bytes)
        {
            // The factory creates a new MemoryStream over the same array on every call, which
            // suits the two reads in Add.
            return this.Add(name, () => new MemoryStream(bytes));
        }

        public string CatalogVersion { get; set; }

        public void Dispose()
        {
        }

        public void Save(Stream stream)
        {
        }

        public void Save(string filePath)
        {
        }

        public void Save(ZipArchive zipArchive)
        {
        }
    }
}
