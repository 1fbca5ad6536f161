/*
 * Collects supplies in memory and writes them as a zip catalog, together with the files catalog
 * that holds their referenced files. Edits take the write lock and saves take the read lock on one
 * recursive reader-writer lock. The lock must allow recursion because Save(Stream) calls
 * Save(string), which calls Save(ZipArchive), and each enters the read lock again. Saving stages
 * one file per supply plus CatalogMetadata.xml in a per-instance temporary directory, then copies
 * that directory into the archive under _SUPPLYCATALOG. Dispose or the finalizer deletes that
 * directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using Google.Protobuf;
using Landalia.Logging;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Catalogs.Supply
{
    public class SupplyCatalogBuilder : ISupplyCatalogBuilder
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<SupplyCatalogBuilder>();

        private readonly IFilesCatalogBuilder filesCatalogBuilder;

        private readonly ReaderWriterLockSlim readerWriterLock;

        private readonly List<Model.Supply> supplies;

        private readonly string tempDirectory;

        private bool disposed;

        public SupplyCatalogBuilder(IFilesCatalogBuilder filesCatalog)
            : this(new List<Model.Supply>(), filesCatalog)
        {
        }

        public Dictionary<string, string> MetaData { get; } = new Dictionary<string, string>();

        public SupplyCatalogBuilder(IEnumerable<Model.Supply> supplies, IFilesCatalogBuilder filesCatalog)
        {
            // The supplies are copied, so later edits here do not change the caller's sequence.
            var list = supplies?.ToList();
            if (list == null)
            {
                throw new ArgumentNullException(nameof(supplies));
            }

            this.supplies = list;
            this.filesCatalogBuilder = filesCatalog ?? throw new ArgumentNullException(nameof(filesCatalog));
            this.readerWriterLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

            // A new GUID per instance keeps concurrent builders from sharing staged files.
            this.tempDirectory = Path.Combine(Path.GetTempPath(), "SuppliesCatalog-" + Guid.NewGuid());
            Directory.CreateDirectory(this.tempDirectory);
            Logger.Debug("Temporary directory for supplies catalog created. {0}", this.tempDirectory);
        }

        /// <summary>
        /// Deletes the temporary directory if Dispose was never called.
        /// </summary>
        ~SupplyCatalogBuilder()
        {
            this.Dispose(false);
        }

        public ICatalogInformation CatalogInformation => new CatalogInformation(CatalogType.Supplies, this.CatalogVersion, this.MetaData);

        public IEnumerable<Model.Supply> GetSupplies()
        {
            // Returns the live list without taking the lock.
            return this.supplies;
        }

        public Model.Supply GetSupply(string supplyId)
        {
            return this.supplies.GetSupply(supplyId);
        }

        public SupplyVariant GetSupplyVariant(string supplyId, string version)
        {
            return this.supplies.GetSupply(supplyId).GetVariant(version);
        }

        public string CatalogVersion { get; set; }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void AddOrUpdate(Model.Supply supply)
        {
            // Supply ids are matched case-insensitively and only the first match is removed; the
            // replacement is appended, so an updated supply moves to the end of the list.
            this.readerWriterLock.EnterWriteLock();
            try
            {
                for (var i = 0; i < this.supplies.Count; i++)
                {
                    if (this.supplies[i].SupplyId.Equals(supply.SupplyId, StringComparison.InvariantCultureIgnoreCase))
                    {
                        this.supplies.RemoveAt(i);
                        break;
                    }
                }

                // A clone is stored, so the caller's later edits to the passed supply do not reach
                // the catalog.
                this.supplies.Add(supply.Clone());
            }
            finally
            {
                this.readerWriterLock.ExitWriteLock();
            }
        }

        public void AddOrUpdate(SupplyVariant supplyVariant)
        {
            var supply = this.GetSupply(supplyVariant.SupplyId);
            // An unknown id creates a new supply holding a clone of the variant and stores it
            // through AddOrUpdate.
            if (supply == null)
            {
                supply = new Model.Supply
                         {
                             SupplyId = supplyVariant.SupplyId
                         };
                supply.Variants.Add(supplyVariant.Clone());
                this.AddOrUpdate(supply);
            }
            else
            {
                // For an existing supply, the variant with the same FirmwareVersion is replaced by
                // editing the stored supply directly, without taking the write lock.
                var existingVariant = supply.GetVariant(supplyVariant.FirmwareVersion);
                if (existingVariant != null)
                {
                    supply.Variants.Remove(existingVariant);
                }

                supply.Variants.Add(supplyVariant.Clone());
            }
        }

        public void Save(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // The archive is built in a uniquely named temporary file and copied into the caller's
            // stream, and the file is deleted in the finally block.
            var tempFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

            try
            {
                this.readerWriterLock.EnterReadLock();
                this.Save(tempFile);
                using (var tempFileStream = File.Open(tempFile, FileMode.Open))
                {
                    tempFileStream.CopyTo(stream);
                }
            }
            finally
            {
                this.readerWriterLock.ExitReadLock();
                File.Delete(tempFile);
            }
        }

        public void Save(string filePath)
        {
            try
            {
                Logger.Debug("Save catalog to {0}.", filePath);

                this.readerWriterLock.EnterReadLock();

                // Order in the archive: the files catalog first, then the supplies and metadata
                // from the temporary directory.
                using (var zipArchive = ZipFile.Open(filePath, ZipArchiveMode.Create))
                {
                    // Keeps the files catalog's version in step with this catalog's version.
                    this.filesCatalogBuilder.CatalogVersion = this.CatalogVersion;
                    this.filesCatalogBuilder.Save(zipArchive);

                    var catalogInformation = new CatalogInformation(CatalogType.Supplies, this.CatalogVersion, this.MetaData);
                    catalogInformation.Save(Path.Combine(this.tempDirectory, "CatalogMetadata.xml"));

                    this.Save(zipArchive);
                }
            }
            finally
            {
                this.readerWriterLock.ExitReadLock();
            }
        }

        public void Save(ZipArchive zipArchive)
        {
            try
            {
                this.readerWriterLock.EnterReadLock();

                this.supplies.ForEach(supply =>
                {
                    // Each supply is written as a protobuf file named by its SupplyId; files from
                    // earlier saves stay in the directory and are added again.
                    string filename = Path.Combine(this.tempDirectory, supply.SupplyId);
                    using (FileStream outputFile = File.Create(filename))
                    {
                        supply.WriteTo(outputFile);
                    }
                });

                var catalogInformation = new CatalogInformation(CatalogType.Supplies, this.CatalogVersion, this.MetaData);
                catalogInformation.Save(Path.Combine(this.tempDirectory, "CatalogMetadata.xml"));

                // The whole staging directory goes into the archive under _SUPPLYCATALOG, the
                // default root that SupplyCatalog reads from.
                zipArchive.AddFromDirectory(this.tempDirectory, "_SUPPLYCATALOG");
                Logger.Info("Supply catalog stored in archive");
            }
            finally
            {
                this.readerWriterLock.ExitReadLock();
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.DeleteTempDirectory();
            }

            // Marks the instance so a second Dispose or the finalizer does not delete the
            // directory again.
            this.disposed = true;
        }

        private void DeleteTempDirectory()
        {
            try
            {
                // Recursive delete; failures are logged rather than rethrown, which matters when
                // this runs from the finalizer.
                Directory.Delete(this.tempDirectory, true);
            }
            catch (Exception e)
            {
                Logger.Warn("Error deleting temporary directory {0}", this.tempDirectory, e);
            }
        }
    }
}
