/*
 * Gives the option package access its folder locations and answers whether an option has
 * user-accessible folders on disk. The package folder sits under an application data root, taken
 * from ApplicationPaths unless the constructor is given one, and is created when an instance is
 * built. Each option's user folder is built from ApplicationPaths.UserDataPath, the option name
 * and its version, in that order. An option counts as having user folders only when that folder
 * exists and contains at least one subfolder.
 */
using System;
using System.Collections.Generic;

using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;
using Syritia.ObjectStore;
using System.IO;

using BelneVel.AFApplicationCore;
using Syritia.Components;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.OptionHandling.Enums;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    internal class WorkVisualOptionPackageAccess : OptionPackageAccess
    {
        /// <summary>
        /// Passes the application-wide data path to the other constructor. A constructor
        /// initializer cannot use instance members, so the path comes from a static method.
        /// </summary>
        internal WorkVisualOptionPackageAccess() : 
            this(GetApplicationDataDir())
        {
        }

        /// <summary>
        /// Accepts any root folder, so the package folder can be placed somewhere other than the
        /// application data path.
        /// </summary>
        internal WorkVisualOptionPackageAccess(string applicationDataDir)
        {
            // Must be assigned before the next line, because OptionPackageDirectory reads this
            // field; with the field still null, Path.Combine would throw ArgumentNullException.
            this.applicationDataDir = applicationDataDir;
            // Directory.CreateDirectory also creates any missing parent folders and does nothing
            // if the folder already exists, so building an instance more than once is harmless.
            Directory.CreateDirectory(OptionPackageDirectory);
        }

        public override string InstallationDirectory
        {
            // Callers get an empty string, never null.
            get { return string.Empty; }
        }

        public override string OptionPackageDirectory
        {
            // Worked out again on every read from the stored root and the fixed profile folder
            // name.
            get { return Path.Combine(applicationDataDir, TheApplication.OptionPackagesProfileFolderName); }
        }

        public override void Add(OptionData option, string kopSourcePath)
        {
            throw new NotImplementedException("Add");
        }

        public override IEnumerable<OptionData> GetInstalledOptionData()
        {
            throw new NotImplementedException("GetInstalledOptionData");
        }

        public override IEnumerable<OptionData> GetInstalledIntegratedOptions()
        {
            throw new NotImplementedException("GetInstalledIntegratedOptions");
        }

        public override IEnumerable<OptionData> GetOptionsToDeleteFromProjectDuringProjectActivation()
        {
            throw new NotImplementedException("GetOptionsToDeleteFromProjectDuringProjectActivation");
        }

        public override IEnumerable<OptionData> GetOptionsToAddIntoProjectDuringProjectActivation()
        {
            throw new NotImplementedException("GetOptionsToAddIntoProjectDuringProjectActivation");
        }

        public override IEnumerable<IOptionDescription> GetOptionsWithHistoryOnController(IEnumerable<IOptionDescription> preparedOptionsForInstallation)
        {
            throw new NotImplementedException("GetOptionsWithHistoryOnController");
        }

        public override string GetUserAccessibleDirectory(OptionData option)
        {
            // The result is the user data path, then the option name, then the version's string
            // form; e.g. option "Foo" at version "1.2" gives UserDataPath\Foo\1.2.
            return Path.Combine(Path.Combine(ApplicationPaths.UserDataPath, option.Name), option.Version.ToString());
        }

        public override bool HasInstalledUserAccessibleDirs(OptionData option)
        {
            var test = new DirectoryInfo(GetUserAccessibleDirectory(option));
            // Exists is tested first because GetDirectories throws DirectoryNotFoundException for
            // a missing folder. A folder that holds only files still yields false.
            return test.Exists && test.GetDirectories().Length > 0;
        }

        public override void Remove(OptionData option)
        {
            throw new NotImplementedException("Remove");
        }

        public override string GetOptionPartInstallationPath(OptionData option, OptionPart part)
        {
            throw new NotImplementedException("GetOptionPartInstallationPath");
        }

        public override IEnumerable<OptionData> GetActiveProjectDependentOptions(IOptionDescription optionToRemove,
            ICollection<OptionData> uninstallationQueue)
        {
            throw new NotImplementedException("GetActiveProjectDependentOptions");
        }

        public override IOptionCatalogAccess CreateInstalledOptionCatalogAccess(IEnumerable<OptionData> installedOptions, IObjectStoreManager objectStoreManager)
        {
            throw new NotImplementedException("CreateInstalledOptionCatalogAccess");
        }

        public override IOptionCatalogAccess CreateControllerRepositoryOptionCatalogAccess(IObjectStoreManager objectStoreManager)
        {
            throw new NotImplementedException("CreateControllerRepositoryOptionCatalogAccess");
        }

        public override HistoryRestoreType GetUseOptionsHistory()
        {
            throw new NotImplementedException("GetUseOptionsHistory");
        }

        public override string GetOptionFileManipulationHistoriesXml(OptionData optionData)
        {
            throw new NotImplementedException("GetOptionFileManipulationHistoriesXml");
        }

        internal static string GetApplicationDataDir()
        {
            return ApplicationPaths.ApplicationDataPath;
        }

        private readonly string applicationDataDir;
    }
}
