/*
 * Prepares a catalog inside an option package's directory. It first clears the Catalogs subfolder
 * and any leftover plain catalog file. Then, when the given source file and a deployed catalog
 * beside it both exist, it opens the deployed catalog through an OptionsCatalogHandler, stamps it
 * with the package version and saves it under the package's name. Finally it runs
 * InstallationCatalogs.ConvertCatalog on the catalog's connection string. The handler must be
 * opened before SetVersion and SaveAs, and closed before the catalog files are deleted.
 */
using System;
using System.IO;

using JetBrains.Annotations;

using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;
using BelneVel.BrisaLio.OptionPackages.Logic.InstallationActions;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    /// <summary>
    /// Class for reading catalogs within option packages.
    /// </summary>
    public class AczCatalogConverter : IAczCatalogConverter
    {
        #region Fields

        private readonly Syritia.ObjectStore.IObjectStoreManager objectStoreManager;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AczCatalogConverter"/> class.
        /// </summary>
        /// <param name="objectStoreManager">The object store manager.</param>
        public AczCatalogConverter([NotNull] Syritia.ObjectStore.IObjectStoreManager objectStoreManager)
        {
            this.objectStoreManager = objectStoreManager ?? throw new ArgumentNullException(nameof(objectStoreManager));
        }

        #endregion Constructor

        #region Methods

        /// <inheritdoc/>
        public string ConvertCatalog(string aczCatalogPath, string optionPackageName, Version optionPackageVersion)
        {
            string dir = Path.GetDirectoryName(aczCatalogPath);

            // A new handler is created on every call, so no open catalog is shared between
            // conversions.
            var optionsCatalogHandler = new OptionsCatalogHandler(this.objectStoreManager);

            // Both file names are "Catalog" plus an extension from the store configuration, and
            // both are placed in the source file's directory.
            string deployedCatalogName = "Catalog" + optionsCatalogHandler.CatalogStore.Configuration.DeployedCatalogExtension;
            string catalogName = "Catalog" + optionsCatalogHandler.CatalogStore.Configuration.CatalogExtension;
            string CatalogNameInOption = Path.Combine(dir, catalogName);
            string deployedCatalogPath = Path.Combine(dir, deployedCatalogName);

            // Cleanup runs before the existence check, so the Catalogs folder and the plain
            // catalog file are removed even when the call then returns null.
            DirectoryExtended.DeleteFailSafe(Path.Combine(dir, "Catalogs"), true);

            Directory.CreateDirectory(dir);

            FileExtended.DeleteIfExisting(CatalogNameInOption);

            if (aczCatalogPath == null || !File.Exists(aczCatalogPath))
            {
                return null;
            }

            // For a package named Foo, this yields Foo followed by the configured catalog
            // extension.
            string renamedCatalogName = optionPackageName + optionsCatalogHandler.CatalogStore.Configuration.CatalogExtension;

            if (File.Exists(deployedCatalogPath))
            {
                // open catalog to convert version
                optionsCatalogHandler.Open(deployedCatalogPath);

                // change version
                optionsCatalogHandler.SetVersion(optionPackageVersion);

                // save catalog to option installation dir
                optionsCatalogHandler.SaveAs(renamedCatalogName);

                // This is read before Close, while the handler still holds the open catalog. The
                // value is both passed to the conversion and returned.
                string connectionString = optionsCatalogHandler.CatalogStore.Solution.ConnectionString;

                // close all connections
                optionsCatalogHandler.Close();

                // delete deployment catalog
                FileExtended.DeleteIfExisting(CatalogNameInOption);

                // delete MADA catalog
                FileExtended.DeleteIfExisting(deployedCatalogPath);

                // convert Version in MC Catalog
                InstallationCatalogs.ConvertCatalog(connectionString);

                return connectionString;
            }

            // Null is also returned when the source exists but no deployed catalog sits beside it.
            return null;
        }
        #endregion Methods
    }
}
