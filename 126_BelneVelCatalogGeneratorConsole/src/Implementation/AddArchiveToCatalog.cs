namespace BelneVel.CatalogGeneratorConsole.Implementation
{
    using System;
    using System.Diagnostics;
    using System.IO;

    using JetBrains.Annotations;

    using Syritia.ObjectStore;

    using BelneVel.CatalogGeneratorConsole.Interfaces;
    using BelneVel.CoreUtil.IO;
    using BelneVel.CoreUtil.Logging;

    /// <summary>
    /// Build action that puts the archives collected by <see cref="CollectDefaultFiles"/> into the
    /// custom file archive of the existing catalog (where the default file provider looks for them)
    /// and saves the catalog; the catalog file is backed up first unless that is suppressed.
    /// </summary>
    public class AddArchiveToCatalog : IBuildAction
    {
        private readonly IObjectStore objectStore;

        private readonly IFileSystemAccess fileSystem;

        private ITraceLogger traceLogger;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="objectStore">The object store the catalog is opened in</param>
        /// <param name="fileSystem">Access to the file system</param>
        public AddArchiveToCatalog([NotNull] IObjectStore objectStore, [NotNull] IFileSystemAccess fileSystem)
        {
            if (objectStore == null)
                throw new ArgumentNullException("objectStore");
            if (fileSystem == null)
                throw new ArgumentNullException("fileSystem");
            this.objectStore = objectStore;
            this.fileSystem = fileSystem;
        }

        /// <summary>
        /// Gets a reference to the current parameters
        /// </summary>
        public ActionParameter Parameter { get; internal set; }

        public ITraceLogger TraceLogger
        {
            get { return traceLogger ?? (traceLogger = LoggerFactory.GetLogger(GetType())); }
        }

        /// <summary>
        /// Adds each archive of the archive directory to the catalog, then removes the directory.
        /// </summary>
        public void Run()
        {
            var parameters = Parameter as DefaultFileProviderActionPrameter;
            if (parameters == null || string.IsNullOrEmpty(parameters.CatalogPath) || string.IsNullOrEmpty(parameters.ZipArchiveDirectory))
                throw new ArgumentException("Parameter not set or invalid");

            if (!parameters.SuppressBackupOfExistingCatalog)
            {
                var backup = parameters.CatalogPath + ".bak";
                using (TraceLogger.CreateBracket(TraceEventType.Information, $"Back up catalog to {backup}", false))
                {
                    fileSystem.Copy(parameters.CatalogPath, backup);
                }
            }

            objectStore.Solution.Open(parameters.CatalogPath);
            try
            {
                var archive = objectStore.Solution.WorkingCatalog.CustomFileArchive;
                foreach (var zip in fileSystem.GetFiles(parameters.ZipArchiveDirectory, "*.zip", SearchOption.TopDirectoryOnly))
                {
                    using (TraceLogger.CreateBracket(TraceEventType.Information, $"Add archive {Path.GetFileName(zip)} to the catalog", false))
                    using (var source = fileSystem.OpenFile(zip, FileAccess.Read))
                    using (var target = archive.CreateFile(Path.GetFileName(zip)).OpenWrite())
                    {
                        source.CopyTo(target);
                    }
                }

                objectStore.Solution.IsDirty = true;
                objectStore.Solution.Save();
            }
            finally
            {
                objectStore.Solution.Close();
            }

            fileSystem.DeleteDirectoryFailSafe(parameters.ZipArchiveDirectory, true);
        }
    }
}
