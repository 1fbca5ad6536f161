using System;
using System.IO;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.IO;

namespace BelneVel.DeploymentPackage.OptionPackage.CatalogAccess.WorkVisual
{
  /// <summary>
  /// Implements the <see cref="IWorkVisualOptionCatalogLoader"/> interface.
  /// </summary>
  public class WorkVisualOptionCatalogLoader : OptionCatalogLoader, IWorkVisualOptionCatalogLoader, IDisposable
  {
    #region private readonly members
    /// <summary>
    /// Only the package paths use the converter; direct afc loads never touch it.
    /// </summary>
    private readonly IAczCatalogConverter catalogConverter;
    private readonly IOptionPackageAccess optionPackageAccess;
    #endregion

    #region constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="WorkVisualOptionCatalogLoader"/> class.
    /// </summary>
    /// <param name="objectStoreManager">The access to object stores.</param>
    /// <param name="catalogConverter">The converter for aczcatalogs to afc.</param>
    /// <param name="fileSystemAccess">The file system access service.</param>
    /// <param name="optionPackageAccess">The option package access service.</param>
    /// <exception cref="System.ArgumentNullException">
    /// <paramref name="objectStoreManager"/>, <paramref name="catalogConverter"/> or <paramref name="optionPackageAccess"/> is
    /// <see langword="null"/>.
    /// </exception>
    public WorkVisualOptionCatalogLoader([NotNull] IObjectStoreManager objectStoreManager,
      [NotNull] IAczCatalogConverter catalogConverter, IFileSystemAccess fileSystemAccess,
      [NotNull] IOptionPackageAccess optionPackageAccess)
      : base(objectStoreManager, fileSystemAccess)
    {
      // The file system access is passed to the base class unchecked, while these two are
      // validated here.
      this.catalogConverter = catalogConverter ?? throw new ArgumentNullException("catalogConverter");
      this.optionPackageAccess = optionPackageAccess ?? throw new ArgumentNullException("optionPackageAccess");
    }
    #endregion

    #region implementation of IWorkVisualOptionCatalogLoader
    /// <summary>
    /// Loads the specified WorkVisual aczcatalog.
    /// </summary>
    /// <param name="catalogPath">The path of the catalog which should be loaded.</param>
    /// <returns>The loaded catalog.</returns>
    /// <exception cref="System.ArgumentException">
    /// <paramref name="catalogPath"/> is <see langword="null"/> or empty.
    /// </exception>
    /// <exception cref="BaseException">
    /// The catalog could not be loaded.
    /// </exception>
    public IObjectStore LoadAczCatalog([NotNull] string catalogPath)
    {
      // The check is repeated in each public entry point so the caller sees this method's
      // parameter name rather than a failure inside the protected loader.
      if (String.IsNullOrEmpty(catalogPath))
      {
        throw new ArgumentException(@"Value cannot be null or empty.", "catalogPath");
      }

      return this.LoadAczCatalogProtected(catalogPath);
    }

    /// <summary>
    /// Loads the specified WorkVisual afccatalog.
    /// </summary>
    /// <param name="catalogPath">The path of the catalog which should be loaded.</param>
    /// <returns>The loaded catalog.</returns>
    /// <exception cref="System.ArgumentException">
    /// <paramref name="catalogPath"/> is <see langword="null"/> or empty.
    /// </exception>
    /// <exception cref="BaseException">
    /// The catalog could not be loaded.
    /// </exception>
    public IObjectStore LoadAfcCatalog([NotNull] string catalogPath)
    {
      if (String.IsNullOrEmpty(catalogPath))
      {
        throw new ArgumentException(@"Value cannot be null or empty.", "catalogPath");
      }

      return this.LoadAfcCatalogProtected(catalogPath);
    }

    /// <summary>
    /// Loads the catalog from the specified option package and converts it to afc.
    /// </summary>
    /// <param name="packagePath">
    /// The path of the option package.
    /// </param>
    /// <param name="catalogPath">
    /// The output variable to retrieve the path of the extracted catalog.
    /// </param>
    /// <returns>The loaded catalog.</returns>
    /// <exception cref="ArgumentException">
    /// <paramref name="packagePath"/> is <see langword="null"/> or empty.
    /// </exception>
    /// <exception cref="BaseException">
    /// The catalog could not be loaded.
    /// </exception>
    public IObjectStore LoadCatalogFromPackage([NotNull] string packagePath, out string catalogPath)
    {
      if (String.IsNullOrEmpty(packagePath))
      {
        throw new ArgumentException(@"Value cannot be null or empty.", "packagePath");
      }

      // The package is read first because its name and version select the catalog folder on both
      // paths below.
      var package = this.optionPackageAccess.GetOptionPackage(packagePath);

      // The prefix test ignores case because Windows paths are case-insensitive; a package outside
      // this folder always goes through extraction and conversion.
      if (packagePath.StartsWith(Path.Combine(TheApplication.ApplicationDataPath, TheApplication.OptionPackagesProfileFolderName),
        StringComparison.InvariantCultureIgnoreCase))
      {
        // the package is in the profile folder --> the content was preinstalled with all other user data (catalogs)
        var includedCatalogFile = Path.Combine(Path.GetDirectoryName(packagePath), Path.GetFileNameWithoutExtension(packagePath)) + ".afc";

        // A preinstalled afc sits beside the package with the same base name, e.g. a package named
        // "Gripper" next to "Gripper.afc".
        if (File.Exists(includedCatalogFile))
        {
          // preinstalled afc found, copy it in the profile and load it directly
          var newCatalogFolder = CreateCatalogFolder(package.Name, package.Version);
          // The copy keeps the afc file name, so the out path points into the new catalog folder,
          // not to the preinstalled file.
          catalogPath = Path.Combine(newCatalogFolder, Path.GetFileName(includedCatalogFile));
          // Copying before loading leaves the preinstalled file untouched by whatever the loaded
          // store does to its file.
          FileSystemAccess.Copy(includedCatalogFile, catalogPath);

          // Conversion is skipped entirely here; if the afc is absent, control falls through to
          // extraction even for profile packages.
          return this.LoadAfcCatalog(catalogPath);
        }
      }

      // A catalog folder is created for this package version and the archived catalog is extracted
      // into it.
      var pathOfExtractedCatalog = this.ExtractCatalogFromPackage(packagePath, this.CreateCatalogFolder(package.Name, package.Version));
      // convert from aczcatalog to afccatalog
      catalogPath = this.catalogConverter.ConvertCatalog(pathOfExtractedCatalog, package.Name, package.Version);

      // catalogPath is assigned on every path that returns, as the out parameter requires; it is
      // the converted afc, not the extracted acz.
      return this.LoadAfcCatalog(catalogPath);
    }

    /// <summary>
    /// Loads the specified WorkVisual aczcatalog from the specified option package.
    /// </summary>
    /// <param name="packagePath">
    /// The path to the package.
    /// </param>
    /// <returns>
    /// The loaded catalog.
    /// </returns>
    /// <exception cref="ArgumentException">
    /// <paramref name="packagePath"/> is <see langword="null"/> or empty.
    /// </exception>
    /// <exception cref="BaseException">
    /// The catalog could not be loaded.
    /// </exception>
    public IObjectStore LoadAczCatalogFromPackage([NotNull] string packagePath)
    {
      if (String.IsNullOrEmpty(packagePath))
      {
        throw new ArgumentException(@"Value cannot be null or empty.", "packagePath");
      }

      var package = this.optionPackageAccess.GetOptionPackage(packagePath);
      // Unlike LoadCatalogFromPackage, this never checks for a preinstalled afc and never
      // converts, so profile packages are also extracted.
      var pathOfExtractedCatalog = this.ExtractCatalogFromPackage(packagePath, this.CreateCatalogFolder(package.Name, package.Version));

      // Loading goes through the public method, so the extracted path is checked again for null or
      // empty.
      return this.LoadAczCatalog(pathOfExtractedCatalog);
    }
    #endregion
  }
}
