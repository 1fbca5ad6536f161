using System;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.CoreUtil.IO;

namespace BelneVel.DeploymentPackage.OptionPackage.CatalogAccess.Controller
{
    /// <summary>Option package loader variant for KRC controllers.</summary>
    internal class ControllerOptionCatalogLoader : OptionCatalogLoader, IControllerCatalogLoader, IDisposable
    {
        #region Construction and Destruction
        /// <summary>Initializes a new instance.</summary>
        /// <param name="objectStoreManager">The object store manager.</param>
        /// <param name="fileSystemAccess">File system access component.</param>
        public ControllerOptionCatalogLoader([NotNull] IObjectStoreManager objectStoreManager,
            IFileSystemAccess fileSystemAccess) : base(objectStoreManager, fileSystemAccess) {}
        #endregion

        #region Public Methods
        /// <summary>Load and return a class object store for the given package.</summary>
        /// <remarks>
        /// Note that this class object store expects the client to dispose it, which will also close it.
        /// Keeping it open prevents update operations after option package import.
        /// </remarks>
        /// <param name="packagePath">Physical path of the option package or catalog.</param>
        /// <returns>Class object store for option package or catalog.</returns>
        public IObjectStore LoadCatalogFromPackage(string packagePath)
        {
            // Rejects a missing path before any extraction work starts, so nothing is written to
            // the catalog temp folder for a call that cannot succeed.
            if (String.IsNullOrEmpty(packagePath))
            {
                throw new ArgumentException(
                    "Value cannot be null or empty.",
                    nameof(packagePath));
            }
            // The package is first unpacked into the temp folder, and the catalog is then loaded
            // from the returned root folder, not from the package path itself.
            string catalogRootFolder = ExtractCatalogFromPackage(packagePath, this.CatalogTempFolder);
            // The returned store stays open until the caller disposes it, so an undisposed store
            // blocks later update operations.
            IObjectStore catalog = base.LoadAczCatalogProtected(catalogRootFolder);
            return catalog;
        }
        #endregion
    }
}
