/*
 * Extracts an option package's catalog from its ZIP file and opens it through one object store
 * created per instance. Derived loaders call CreateCatalogFolder to get a folder under this
 * instance's temporary catalog folder, then open the catalog with the .acz or .afc load method.
 * Each load increments a process-wide loaded-catalog counter. Disposing closes the store if its
 * solution is open, deletes the whole temporary folder and decrements the counter once. Disposal
 * runs under a static lock shared by every instance.
 */
using System;
using System.Globalization;
using System.IO;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.IO.Compression.Zip;
using BelneVel.CoreUtil.MultiThreading;

namespace BelneVel.DeploymentPackage.OptionPackage.CatalogAccess
{
    ///<summary>
    /// Loads the catalog of an option package
    ///</summary>
    public class OptionCatalogLoader : IDisposable
    {
        /// <summary>
        /// Abstraction used for folder checks, creation and deletion; ExtractCatalogFromPackage and
        /// the load methods use the static File class directly.
        /// </summary>
        protected readonly IFileSystemAccess FileSystemAccess;
        /// <summary>
        /// Per-instance root created from the "Catalogs_" prefix; everything under it is deleted on
        /// dispose.
        /// </summary>
        protected readonly string CatalogTempFolder;

        private static readonly string TempFolderPrefix = "Catalogs_";
        /// <summary>
        /// Static, so releases from all loader instances are serialized against each other, not
        /// just calls on one instance.
        /// </summary>
        private static readonly object SyncLockObject = new object();
        private bool isDisposed;
        /// <summary>
        /// Created once in the constructor and reused by both load methods; it is set to null only
        /// after the solution is closed in ReleaseCatalog.
        /// </summary>
        private IObjectStore objectStore;

        ///<summary>
        /// Initializes a new instance
        ///</summary>
        protected OptionCatalogLoader([NotNull] IObjectStoreManager objectStoreManager, [NotNull] IFileSystemAccess fileSystemAccess)
        {
            if (objectStoreManager == null)
            {
                throw new ArgumentNullException(nameof(objectStoreManager));
            }

            FileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException(nameof(fileSystemAccess));

            // The manager is only needed here, which is why it is not kept in a field.
            objectStore = objectStoreManager.Create();

            CatalogTempFolder = TempPathHelper.GetNewTempFolderPath(TempFolderPrefix);
        }

        ///<summary>
        /// Releases the objectstore instance
        ///</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ///<summary>
        /// Extracts the catalog to file(s)
        ///</summary>
        public string ExtractCatalogFromPackage(string packagePath, string targetPath)
        {
            // A missing file and a non-ZIP file are reported with separate messages before any
            // extraction begins.
            if (!File.Exists(packagePath))
            {
                throw new InvalidOperationException("File '" + packagePath + "' does not exists!");
            }

            if (!ZipFile.IsZipFile(packagePath))
            {
                throw new InvalidOperationException("File '" + packagePath + "' is not a valid ZIP file!");
            }

            string extractedFileName;

            using (new ExecutionTimer("Extracting catalog from ZIP"))
            {
                extractedFileName = OptionPackageAccess.ExtractCompressedCatalogFile(packagePath, targetPath, "_catalog");
            }

            // The extracted file keeps its folder but is renamed to the fixed name catalog.acz, so
            // callers always get the same file name back.
            var catalogFileName = Path.Combine(Path.GetDirectoryName(extractedFileName), "catalog.acz");

            // File.Move throws if a catalog.acz already exists in that folder, so reuse of one
            // target folder needs the old file removed first.
            File.Move(extractedFileName, catalogFileName);

            return catalogFileName;
        }

        ///<summary>
        /// Creates a folder for the catalog, will be removed after the usage of this instance
        ///</summary>
        protected string CreateCatalogFolder(string name, Version version)
        {
            // For name "Base" and version 1.2.0 the folder is "<CatalogTempFolder>/Base_1.2.0"; an
            // existing folder is reused rather than recreated.
            var path = Path.Combine(CatalogTempFolder, $"{name}_{version}");
            if (!FileSystemAccess.DirectoryExists(path))
            {
                FileSystemAccess.CreateDirectory(path);
            }
            return path;
        }

        ///<summary>
        /// Dispose method
        ///</summary>
        protected virtual void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls no-ops, so the counter is decremented at most once per
            // instance.
            if (isDisposed)
            {
                return;
            }

            if (disposing)
            {
                lock (SyncLockObject)
                {
                    ReleaseCatalogPrivate();
                }
            }

            isDisposed = true;
        }

        ///<summary>
        /// Load the specified catalog in .acz format
        ///</summary>
        protected IObjectStore LoadAczCatalogProtected(string catalogPath)
        {
            var catalogFolder = Path.GetDirectoryName(catalogPath);
            // Catalog, solution and backup directories all point at the catalog's own folder, and
            // projects use the catalog extension so the file opens as a solution.
            objectStore.Configuration.DefaultCatalogDirectory = catalogFolder;
            objectStore.Configuration.DefaultSolutionDirectory = catalogFolder;
            objectStore.Configuration.DefaultBackupDirectory = catalogFolder;
            objectStore.Configuration.ProjectExtension = objectStore.Configuration.CatalogExtension;

            using (new ExecutionTimer("ObjectStore opens .acz Catalog"))
            {
                objectStore.Solution.Open(catalogPath);
                // Counted only after Open returns; if Open throws, the counter is not incremented.
                LoadedCatalogCounter.Singleton.Increment();
            }

            if (objectStore.Solution != null)
            {
                // Looks up the "Option" entry of the working catalog; when it is an option
                // description, a marker text file named after its identifier and minimum version
                // records the local time the catalog was opened.
                var option = objectStore.Solution.WorkingCatalog["Option"] as IOptionDescription;
                if (option != null)
                {
                    File.WriteAllText(
                        Path.Combine(catalogFolder, $"{option.Identifier} V{option.MinVersion}.txt"),
                        string.Format(CultureInfo.InvariantCulture, "Catalog opened at {0:dd MMM yyyy HH:mm:ss}", DateTime.Now));
                }
            }

            return objectStore;
        }

        /// <summary>
        /// Load the specified catalog in .afc format
        /// </summary>
        protected IObjectStore LoadAfcCatalogProtected(string catalogPath)
        {
            var catalogFolder = Path.GetDirectoryName(catalogPath);
            objectStore.Configuration.DefaultCatalogDirectory = catalogFolder;
            objectStore.Configuration.DefaultSolutionDirectory = catalogFolder;
            objectStore.Configuration.DefaultBackupDirectory = catalogFolder;
            objectStore.Configuration.ProjectExtension = objectStore.Configuration.CatalogExtension;

            using (new ExecutionTimer("ObjectStore opens .afc Catalog"))
            {
                // Same configuration and counting as the .acz load, without the marker file.
                objectStore.Solution.Open(catalogPath);
                LoadedCatalogCounter.Singleton.Increment();
            }

            return objectStore;
        }

        private void ReleaseCatalog()
        {
            // The store is closed and disposed only when a solution is open; otherwise it is left
            // as is and only the folder cleanup runs.
            if (objectStore.Solution.IsOpen)
            {
                using (new ExecutionTimer("Closing ObjectStore"))
                {
                    objectStore.Solution.Close();
                }
                objectStore.Dispose();
                objectStore = null;
            }

            // Deletion failures are swallowed so that disposal finishes even if files are still
            // locked.
            try
            {
                if (FileSystemAccess.DirectoryExists(CatalogTempFolder))
                {
                    FileSystemAccess.DeleteDirectory(CatalogTempFolder, true);
                }
            }
            catch // NOSONAR
            {
                // Do not throw exceptions here, as it would disturb the destruction process!
                // Ignore the exception and continue.
            }
        }

        private void ReleaseCatalogPrivate()
        {
            ReleaseCatalog();

            // Decremented once per disposed instance, whether or not a catalog was loaded or
            // released above.
            LoadedCatalogCounter.Singleton.Decrement();
        }
    }
}
