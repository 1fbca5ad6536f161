using System;
using System.Collections.Generic;
using Syritia.ObjectStore;
using BelneVel.AtomsServices.OptionHandling.Enums;
using BelneVel.CoreUtil.IO;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;
using BelneVel.DeploymentPackage.OptionPackage.Helper;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Defines an interface to the OptionPackageAccessImplementation.
    /// </summary>
    public interface IOptionPackageAccess
    {
        #region public properties
        /// <summary>
        /// Gets the installation directory.
        /// </summary>
        string InstallationDirectory { get; }

        /// <summary>
        /// The directory where option package files are kept, as distinct from
        /// InstallationDirectory.
        /// </summary>
        string OptionPackageDirectory { get; }

        #endregion public properties

        #region public methods        

        /// <summary>
        /// Adds the specified package.
        /// </summary>
        void Add(OptionData option, string kopSourcePath);

        /// <summary>
        /// Extracts the icon from the specified option package.
        /// </summary>
        /// <param name="package">The option package.</param>
        /// <returns>Path to icon file.</returns>
        string ExtractIcon(LandaliaOptionPackage package);

        /// <summary>
        /// Extracts all files from the specified option package to the specified destination.
        /// </summary>
        void ExtractSetup(string destinationPath, string kopPath, OptionData optionData);

        /// <summary>
        /// Same operation as the other ExtractSetup overload, with the parameters in a different
        /// order; check the order at each call site because two of them are strings.
        /// </summary>
        void ExtractSetup(OptionData optionData, string optionPackagePath, string destinationPath);

        /// <summary>
        /// Gets information about all available option packages.
        /// </summary>
        /// <returns>A list of option packages and installation information.</returns>
        IList<FullOptionData> GetAllOptions();

        /// <summary>
        /// Returns the metadata of all installed options, whether or not they are integrated.
        /// </summary>
        IEnumerable<OptionData> GetInstalledOptionData();

        /// <summary>
        /// Returns all integrated installed options.
        /// </summary>
        /// <returns>
        /// Returns all integrated installed options.
        /// </returns>
        IEnumerable<OptionData> GetInstalledIntegratedOptions();

        /// <summary>
        /// Gets the options which are available in the option repository but not installed in the option dependent project.
        /// </summary>        
        /// <returns>Enumeration of options which should be added to the project.</returns>
        IEnumerable<OptionData> GetOptionsToAddIntoProjectDuringProjectActivation();

        /// <summary>
        /// Gets the options which are installed but not needed for the current activated option dependent project.
        /// </summary>        
        /// <returns>Enumeration of options which should be deleted from the project.</returns>
        IEnumerable<OptionData> GetOptionsToDeleteFromProjectDuringProjectActivation();

        /// <summary>
        /// Returns the path to the installed option or an empty string if the option is not installed
        /// </summary>
        /// <param name="option">The option</param>
        /// <returns>The path or empty string</returns>
        string GetOptionInstallationPath(OptionData option);

        /// <summary>
        /// Returns the path to the installed option or an empty string if the option is not installed
        /// </summary>
        /// <param name="option">The option</param>
        /// <returns>The path or empty string</returns>
        string GetOptionInstallationPath(IOptionDescription option);

        /// <summary>
        /// Gets the option package of the specified option.
        /// </summary>
        /// <param name="option">The option data.</param>
        /// <returns>The option package.</returns>
        LandaliaOptionPackage GetOptionPackage(OptionData option);

        /// <summary>
        /// Gets the option package which is located at the specified path.
        /// </summary>
        /// <param name="kopFilePath">The option package path.</param>
        /// <returns>The option package.</returns>
        LandaliaOptionPackage GetOptionPackage(string kopFilePath);

        /// <summary>
        /// Gets the option package which is located at the specified path.
        /// </summary>
        /// <param name="kopFilePath">The option package path.</param>
        /// <param name="persistMetadata">Indicates whether the metadata is persisted.</param>
        /// <returns>The option package.</returns>
        LandaliaOptionPackage GetOptionPackage(string kopFilePath, bool persistMetadata);

        /// <summary>
        /// Returns the option package path of the specified option.
        /// </summary>
        /// <param name="option">The option data.</param>
        /// <returns>The option package path or generates a fallback path, if any error occurs.</returns>
        string GetOptionPackagePath(OptionData option);

        /// <summary>
        /// Returns the option package path based on the specified package id.
        /// </summary>
        /// <param name="optionPackageId">The option package id.</param>
        /// <returns>The option package path or generates a fallback path, if any error occurs.</returns>
        string GetOptionPackagePath(string optionPackageId);

        /// <summary>
        /// Returns the option package path based on the specified option root directory an the package id.
        /// </summary>
        /// <param name="optionsRootDirectory">The option root directory.</param>
        /// <param name="optionPackageId">The option package id.</param>
        /// <returns>The option package path or generates a fallback path, if any error occurs.</returns>

        string GetOptionPackagePath(string optionsRootDirectory, string optionPackageId);

        /// <summary>
        /// Gets all option packages defined by the repository path.
        /// </summary>
        /// <param name="repositoryLocation">The repository location.</param>
        /// <returns>The list of option packages.</returns>
        IList<LandaliaOptionPackage> GetOptionPackages(RepositoryLocation repositoryLocation);

        /// <summary>
        /// Gets the options which have an existing history folder on the controller.
        /// </summary>
        /// <param name="preparedOptionsForInstallation">The prepared options for installation.</param>
        /// <returns>Enumeration of option descriptions.</returns>
        IEnumerable<IOptionDescription> GetOptionsWithHistoryOnController(IEnumerable<IOptionDescription> preparedOptionsForInstallation);

        /// <summary>
        /// Returns the UserAccessible directory of the option package.
        /// </summary>
        /// <param name="option">The option data.</param>
        /// <returns>The UserAccessible directory</returns>
        string GetUserAccessibleDirectory(OptionData option);

        /// <summary>
        /// Checks if the option has a user accessible dir (Kxr or Kfd)
        /// </summary>
        /// <param name="option">The option data.</param>
        /// <returns>True if the option has a user accessible dir.</returns>
        bool HasInstalledUserAccessibleDirs(OptionData option);

        /// <summary>
        /// Determines whether the specified package is contained.
        /// </summary>
        /// <param name="option">The option data.</param>
        /// <returns>
        ///   <c>true</c> if the specified package is contained; otherwise, <c>false</c>.
        /// </returns>
        bool IsPackageContained(OptionData option);

        /// <summary>
        /// Determines whether the specified package is contained.
        /// </summary>
        /// <param name="optionId">The option id.</param>
        /// <returns>
        ///   <c>true</c> if the specified package is contained; otherwise, <c>false</c>.
        /// </returns>
        bool IsPackageContained(string optionId);

        /// <summary>
        /// Removes the specified package.
        /// </summary>
        /// <param name="option">The option data.</param>
        void Remove(OptionData option);

        /// <summary>
        /// Marked obsolete, so new code should not call this method.
        /// </summary>
        [Obsolete]
        string GetOptionPartInstallationPath(OptionData option, OptionPart part);

        /// <summary>
        /// Copies the option's package into the repository.
        /// </summary>
        void CopyOptionPackage(OptionData option);

        /// <summary>
        /// Returns the options of the active project that depend on the option being removed,
        /// taking into account what is already queued for uninstall.
        /// </summary>
        IEnumerable<OptionData> GetActiveProjectDependentOptions(IOptionDescription optionToRemove, ICollection<OptionData> uninstallationQueue);

        /// <summary>
        /// The returned catalog accesses are disposable and belong to the caller.
        /// </summary>
        IOptionCatalogAccess CreateInstalledOptionCatalogAccess(IEnumerable<OptionData> installedOptions, IObjectStoreManager objectStoreManager);
        IOptionCatalogAccess CreateControllerRepositoryOptionCatalogAccess(IObjectStoreManager objectStoreManager);
        /// <summary>
        /// Reads the history restore setting, which RegistrySetupOptionMarker writes.
        /// </summary>
        HistoryRestoreType GetUseOptionsHistory();

        /// <summary>
        /// Returns the file manipulation history of the option as XML text.
        /// </summary>
        string GetOptionFileManipulationHistoriesXml(OptionData optionData);

        /// <summary>
        /// Checks the option's files against MD5 hashes; GenerateMd5 produces the hashes from an
        /// extracted package.
        /// </summary>
        Md5ValidationItem CheckMd5(
            IFileSystemAccess fileSystemAccess,
            IOptionDescription optionDescription,
            string kopPath);

        /// <summary>
        /// Extracts every file in the package, with no filtering by option.
        /// </summary>
        void ExtractAllFile(string kopPath, string targetPath);

        /// <summary>
        /// Works on a package that has already been extracted, not on the package file itself.
        /// </summary>
        IEnumerable<string> GenerateMd5(
            IFileSystemAccess fileSystemAccess,
            IOptionDescription optionDescription,
            string extractedKopPath);
        #endregion public methods
    }
}
