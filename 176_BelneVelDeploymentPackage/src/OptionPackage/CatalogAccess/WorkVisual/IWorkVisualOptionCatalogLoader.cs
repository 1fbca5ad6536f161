using System;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage.CatalogAccess.WorkVisual
{
    /// <summary>
    ///     Provides functionality/methods to access the catalog(.aca) within the option packages (.kop).
    /// </summary>
    public interface IWorkVisualOptionCatalogLoader : IDisposable
    {
        /// <summary>
        ///     Extracts the catalog from the option package to a target directory.
        /// </summary>
        /// <param name="packagePath">Path to the option package.</param>
        /// <param name="targetPath">Place into the catalog should be extracted (if <see langword="null" /> then a new temporary folder is generated.</param>
        /// <returns>Returns the path of extracted catalog file (.afc)</returns>
        /// <exception cref="ArgumentException">If the packagePath is null or empty</exception>
        string ExtractCatalogFromPackage(string packagePath, string targetPath);

        /// <summary>
        ///     Loads the catalog of an optionpackage that is provided as file (existing).
        /// </summary>
        /// <param name="catalogPath">Path to the acz catalog file.</param>
        /// <returns>Returns an instance of the loaded catalog</returns>
        /// <exception cref="ArgumentException">If the catalogPath is null or empty</exception>
        IObjectStore LoadAczCatalog([NotNull] string catalogPath);

        /// <summary>
        ///     This method opens the package as a zip archive, extracts the acz catalog from the package and loads it.
        /// </summary>
        /// <param name="packagePath">Path of the package.</param>
        /// <returns>Returns an instance of the loaded catalog</returns>
        /// <exception cref="ArgumentException">If the packagePath is null or empty</exception>
        IObjectStore LoadAczCatalogFromPackage([NotNull] string packagePath);

        /// <summary>
        ///     Loads the catalog(.afc) of an optionpackage that is provided as file (existing).
        /// </summary>
        /// <param name="catalogPath">Path to the catalog file.</param>
        /// <returns>Returns an instance of the loaded catalog</returns>
        /// <exception cref="ArgumentException">If the catalogPath is null or empty</exception>
        IObjectStore LoadAfcCatalog([NotNull] string catalogPath);

        /// <summary>
        ///     This method opens the package as a zip archive, extracts the catalog from the package and loads it.
        /// </summary>
        /// <param name="packagePath">Path of the package.</param>
        /// <param name="catalogPath">Path where the path to the .afc catalog is returned.</param>
        /// <returns>Returns an instance of the loaded catalog</returns>
        /// <exception cref="ArgumentException">If the packagePath is null or empty</exception>
        IObjectStore LoadCatalogFromPackage([NotNull] string packagePath, out string catalogPath);
    }
}
