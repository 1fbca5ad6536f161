using System;
using System.Collections.Generic;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.CatalogGeneratorConsole.Configuration;
using BelneVel.CatalogGeneratorConsole.Interfaces;
using BelneVel.CoreUtil.IO;
using BelneVel.MadaConfiguration.CatalogGeneration;
using File = System.IO.File;

namespace BelneVel.CatalogGeneratorConsole.Implementation
{
    /// <summary>
    /// Creates the build actions for updating the the catalog item.
    /// </summary>
    public class UpdateCatalogActionFactory : IBuildActionFactory
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fileSystem">Provides access to the file system</param>
        /// <param name="objectStore">Provides access to the object store</param>
        public UpdateCatalogActionFactory([NotNull] IFileSystemAccess fileSystem, [NotNull] IObjectStore objectStore)
        {
            if (fileSystem == null) throw new ArgumentNullException("fileSystem");
            if (objectStore == null) throw new ArgumentNullException("objectStore");

            FileSystem = fileSystem;
            ObjectStore = objectStore;
        }
        #endregion Constructor


        #region Implementation of IBuildActionFactory

        /// <summary>
        /// Creates all build action which are needed to update or create a catalog.
        /// </summary>
        /// <param name="configuration">Provides access to the user <see cref="CatalogGeneratorConfiguration"/>.</param>
        /// <returns>Actions which should be run. The caller has to schedule the correct <see cref="IBuildAction.Run"/> order.</returns>
        public IEnumerable<IBuildAction> CreateActions(CatalogGeneratorConfiguration configuration)
        {
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            // Only controller catalogs are supported. The check runs when enumeration starts, not
            // when the method is called, because the method is an iterator.
            if (configuration.CatalogType != CatalogType.Controller)
            {
                throw new NotSupportedException("Only catalogs of type controller are supported.");
            }

            foreach (var action in GetActionsForDefaultFileProvider(FileSystem, ObjectStore, configuration))
            {
                yield return action;
            }
        }

		public IFileSystemAccess FileSystem { get; private set; }

		public IObjectStore ObjectStore { get; set; }

		private static IEnumerable<IBuildAction> GetActionsForDefaultFileProvider(IFileSystemAccess fileSystemAccessor,
			IObjectStore objectStore, CatalogGeneratorConfiguration configuration)
		{
			// Both actions share one parameter instance, so the archive directory that
			// CollectDefaultFiles sets is the one AddArchiveToCatalog reads. The temporary folder
			// set here is replaced during the run.
			var parameters = new DefaultFileProviderActionPrameter
								 {
                                     SourceDirectory = configuration.MadaRootPath,
									 ZipArchiveDirectory = fileSystemAccessor.GetTemporaryFolder(),
                                     CatalogPath = configuration.ExistingCatalogPath,
                                     SuppressBackupOfExistingCatalog = configuration.SuppressBackupOfExistingCatalog
								 };

			// The order matters: the archives must exist before they are added to the catalog.
			yield return new CollectDefaultFiles(fileSystemAccessor) { Parameter = parameters };
			yield return new AddArchiveToCatalog(objectStore, fileSystemAccessor) { Parameter = parameters };
		}

		#endregion Implementation of IBuildActionFactory
    }

    /// <summary>
    /// Carries the source directory, the archive output folder and the existing catalog path
    /// between the build actions.
    /// </summary>
    internal class DefaultFileProviderActionPrameter : ActionParameter
    {
		public string ZipArchiveDirectory { get; set; }

		public string CatalogPath { get; set; }

		public bool SuppressBackupOfExistingCatalog { get; set; }
	}
}
