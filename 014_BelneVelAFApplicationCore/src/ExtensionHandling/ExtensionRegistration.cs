namespace BelneVel.AFApplicationCore.ExtensionHandling
{
    using Syritia.Components;
    using Syritia.Internal;
    using Syritia.Internal.Components;
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using BelneVel.AFApplicationCore;
    using BelneVel.AFApplicationCore.Contracts;
    using BelneVel.AFApplicationCore.Properties;
    using BelneVel.AFApplicationCore.ExtensionHandling.DataContracts;

    /// <summary>
    /// implements registration for the options
    /// </summary>
    internal class ExtensionRegistration
    {
        #region Constants and Fields

        /// <summary>
        /// The name of the section " to install" in the xml data of the config file.
        /// </summary>
        private const string ExtensionsToInstallSectionName = "BelneVel.ExtensionsToInstall";

        /// <summary>
        /// The name of the section " to uninstall" in the xml data of the config file.
        /// </summary>
        private const string ExtensionsToUninstallSectionName = "BelneVel.ExtensionsToUninstall";

        /// <summary>
        /// The file extension for a kop file.
        /// </summary>
        private const string KopFileExtension = ".kop";

        /// <summary>
        /// The configuration service to read and write the configuration of the configuration-xml-file.
        /// </summary>
        private ISyritiaConfigurationService configurationService;

        /// <summary>
        /// True if this instance is initailized, otherwise False.
        /// </summary>
        private bool isInitailized;

        /// <summary>
        ///   All extensions which runs to be installed after the framework are already loaded.
        /// </summary>
        private readonly IList<ExtensionToInstall> extensionsToInstallOnFrameworkLoaded = new List<ExtensionToInstall>();

        /// <summary>
        ///   The container for all extensions which to be installed at the next begin of the application.
        /// </summary>
        private readonly IList<ExtensionToInstall> plannedExtensionsToInstallAfterRestart = new List<ExtensionToInstall>();

        /// <summary>
        ///   The container for all extension which to be uninstalled after the next start of the application.
        /// </summary>
        private readonly IList<ExtensionToUninstall> plannedExtensionsToUninstallAfterRestart = new List<ExtensionToUninstall>();

        #endregion Constants and Fields

        #region Properties

        /// <summary>
        ///   Gets a readonly collection of all extensions which to be installed after the framework is initialized.
        /// </summary>
        internal IEnumerable<ExtensionToInstall> ExtensionsToInstallOnFrameworkLoaded
        {
            // The list is returned as its own instance, so a caller that casts it back can change
            // it.
            get { return this.extensionsToInstallOnFrameworkLoaded; }
        }

        /// <summary>
        ///   Gets a readonly collection of all extension which to be installed at the next begin of the application.
        /// </summary>
        internal IEnumerable<ExtensionToInstall> PlannedExtensionsToInstallAfterRestart
        {
            get { return this.plannedExtensionsToInstallAfterRestart; }
        }

        /// <summary>
        ///   Gets a readonly collection of all extension which to be uninstalled at the next begin of the application.
        /// </summary>
        internal IEnumerable<ExtensionToUninstall> PlannedExtensionsToUninstallAfterRestart
        {
            get { return this.plannedExtensionsToUninstallAfterRestart; }
        }

        /// <summary>
        ///   Gets a value indicating if a restart is needed or not.
        /// </summary>
        internal bool RestartNeeded { get; set; }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// The get extension to install from user config.
        /// </summary>
        /// <param name="userConfigPath">
        /// The user config path.
        /// </param>
        /// <returns>
        /// </returns>
        internal static IEnumerable<ExtensionToInstall> GetExtensionToInstallFromUserConfig(string userConfigPath)
        {
            if (!File.Exists(userConfigPath))
            {
                return Enumerable.Empty<ExtensionToInstall>();
            }

            var elements = new List<ExtensionToInstall>();
            try
            {
                var mappedMachineConfiguration = new ConfigurationFileMap(userConfigPath);
                // Opening the user file as a mapped machine configuration reads it as a standalone
                // file, without merging in other configuration levels.
                var config = ConfigurationManager.OpenMappedMachineConfiguration(mappedMachineConfiguration);

                // read configured extensions to install
                var section = (ConfigurationSectionHandler)config.GetSection(ExtensionsToInstallSectionName);
                if (section == null)
                {
                    return elements;
                }

                foreach (SyritiaConfigElement item in section.Elements)
                {
                    var element = item.Data as ExtensionToInstall;
                    // Entries whose package file no longer exists are skipped, so a stale setting
                    // cannot start an install.
                    if (element == null || !File.Exists(element.ExtensionFileName))
                    {
                        continue;
                    }

                    elements.Add(element);
                }
            }
            catch (Exception)
            {
                // in case of any error we don't want to break the installation and allow to installed what's possible
            }

            return elements;
        }

        /// <summary>
        /// The get extension to uninstall from user config.
        /// </summary>
        /// <param name="userConfigPath">
        /// The user config path.
        /// </param>
        /// <returns>
        /// </returns>
        internal static IEnumerable<ExtensionToUninstall> GetExtensionToUninstallFromUserConfig(string userConfigPath)
        {
            if (!File.Exists(userConfigPath))
            {
                return Enumerable.Empty<ExtensionToUninstall>();
            }

            var elements = new List<ExtensionToUninstall>();
            var mappedMachineConfiguration = new ConfigurationFileMap(userConfigPath);
            try
            {
                var config = ConfigurationManager.OpenMappedMachineConfiguration(mappedMachineConfiguration);

                // read configured extensions to uninstall
                var section = (ConfigurationSectionHandler)config.GetSection(ExtensionsToUninstallSectionName);
                if (section == null)
                {
                    return elements;
                }

                foreach (SyritiaConfigElement item in section.Elements)
                {
                    // The cast throws for data of another type, which the catch below turns into
                    // returning the entries read before it.
                    elements.Add((ExtensionToUninstall)item.Data);
                }
            }
            catch
            {
                // if any extensions corrupts the config we dont want a exception but this case will be ignored.
            }

            return elements;
        }

        /// <summary>
        /// This method checks if a certain Extension has a parent which is corrupted.
        /// This is the case if a certain extension (parent) has been updated and failed to install. So this extension needs to be updated as well otherwise it might cause problems because
        /// the basic functions may not be extended correctly.
        /// </summary>
        /// <param name="extensionToInstall">
        /// </param>
        /// <param name="extensionInstallationErrors">
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        internal static bool HasExtensionCorruptParent(ExtensionToInstall extensionToInstall, IEnumerable<InstallationExtensionError> extensionInstallationErrors)
        {
            // First check: Check if the extension is dependent from an extension which is corrupt.
            return extensionInstallationErrors.Any(x => extensionToInstall.Dependencies.Any(dp => dp == x.ExtensionName));
        }

        /// <summary>
        /// This method initializes the ExtensionRegistration.
        /// </summary>
        /// <param name="syritiaConfigurationService">
        /// The service to get the exiting configurations.
        /// </param>
        internal void Initialize(ISyritiaConfigurationService syritiaConfigurationService)
        {
            if (syritiaConfigurationService == null)
            {
                throw new ArgumentNullException("syritiaConfigurationService");
            }

            this.configurationService = syritiaConfigurationService;
            this.isInitailized = true;

            // Saving right after initialization writes any registrations made before the service
            // was set.
            this.SaveConfiguration();
            this.UpdateRestartIsNeeded();
        }

        /// <summary>
        /// This method prepare the needed extension for the installation process after the framework is loaded.
        /// </summary>
        /// <param name="extensionsToInstall">
        /// All extensions which to be installed.
        /// </param>
        /// <param name="extensionInstallationErrors">
        /// Errors which are proceeded by the current installation process.
        /// </param>
        /// <param name="extensionManager">
        /// extensionManager
        /// </param>
        /// <returns>
        /// The <see cref="IEnumerable"/>.
        /// </returns>
        internal IEnumerable<InstallationExtensionError> PrepareExtensionsForInstallationAfterFrameworkIsLoaded(IEnumerable<ExtensionToInstall> extensionsToInstall, IEnumerable<InstallationExtensionError> extensionInstallationErrors, IExtensionManager extensionManager)
        {
            var extensionInstallationErrorsTemp = new List<InstallationExtensionError>();

            foreach (ExtensionToInstall extensionToInstall in extensionsToInstall)
            {
                // First check: Check if the extension installation has an error and this installation error affect the processed extension in this step of the installation.
                if (HasExtensionInstallationError(extensionToInstall, extensionInstallationErrors))
                {
                    // Try to reinstall in at next start.
                    this.RegisterExtensionForInstallation(extensionToInstall.ExtensionFileName, extensionToInstall.ExtensionName, extensionToInstall.Version, extensionToInstall.Dependencies);
                    // Later extensions in the list are still checked and prepared.
                    continue;
                }

                // Second check: Check if the extension is dependent from an extension which is corrupt. If it has been the next steps in the installation process doesnt make sense.
                if (HasExtensionCorruptParent(extensionToInstall, extensionInstallationErrors))
                {
                    // Extensions depending on a name that appears in any error are deferred, since
                    // their parent may not have been installed correctly.
                    extensionInstallationErrorsTemp.Add(new InstallationExtensionError(Resources.ExtensionInstallerErrorUnableToInstallOptionBecauseOfCorruptParent, extensionToInstall.ExtensionName, InstallationMode.Install));

                    // Try to reInstall in at next start.
                    this.RegisterExtensionForInstallation(extensionToInstall.ExtensionFileName, extensionToInstall.ExtensionName, extensionToInstall.Version, extensionToInstall.Dependencies);
                    continue;
                }

                // Third check: Check if the kop file of the extension is still there - otherwise re-install the old one.
                if (!KopFileExists(extensionToInstall))
                {
                    extensionInstallationErrorsTemp.Add(new InstallationExtensionError(Resources.ExtensionInstallerErrorUnableToInstallOptionBecauseOfNotExistingKopFile, extensionToInstall.ExtensionName, InstallationMode.Install));

                    // Try to reInstall in at next start.
                    this.RegisterExtensionForInstallation(extensionToInstall.ExtensionFileName, extensionToInstall.ExtensionName, extensionToInstall.Version, extensionToInstall.Dependencies);
                    continue;
                }

                // is this called from WV? => in this case we already install the extension
                if (TheApplication.IsWorkVisualApplication)
                {
                    // Outside this application mode the checks still run, but nothing is extracted
                    // or copied.
                    this.PrepareExtensionForInstallationAfterFrameworkIsLoaded(extensionToInstall, extensionManager);
                }
            }

            return extensionInstallationErrorsTemp;
        }

        /// <summary>
        /// This method registers an extension for installation after a restart.
        /// </summary>
        /// <param name="extensionFileName">
        /// file name of the kop file.
        /// </param>
        /// <param name="extensionName">
        /// The extension Name.
        /// </param>
        /// <param name="version">
        /// The version.
        /// </param>
        /// <param name="dependencies">
        /// The dependencies.
        /// </param>
        /// <returns>
        /// name of the installer file.
        /// </returns>
        internal string RegisterExtensionForInstallation(string extensionFileName, string extensionName, string version, IEnumerable<string> dependencies)
        {
            // copy kop file to temp directory
            var installerFileName = CopyKopFileToTempDirectory(extensionFileName, extensionName);

            // First clean up uninstall register  & a possible existing regsitration for the same extension.
            this.plannedExtensionsToInstallAfterRestart.Remove(this.plannedExtensionsToInstallAfterRestart.FirstOrDefault(x => x.ExtensionName == extensionName));

            this.plannedExtensionsToInstallAfterRestart.Add(
                new ExtensionToInstall
                {
                    ExtensionFileName = installerFileName,
                    ExtensionName = extensionName,
                    Version = version,
                    Dependencies = dependencies.ToList()
                });

            this.SaveConfiguration();

            this.UpdateRestartIsNeeded();
            return installerFileName;
        }

        /// <summary>
        /// This method registers an extension for uninstallation after a restart.
        /// </summary>
        /// <param name="extensionFileName">
        /// file name of the installed kop file.
        /// </param>
        /// <param name="extensionName">
        /// The extension Name.
        /// </param>
        /// <param name="extensionVersion">
        /// The Version of the extension.
        /// </param>
        internal void RegisterExtensionForUnInstallation(string extensionFileName, string extensionName, string extensionVersion)
        {
            // Validate the input.
            if (string.IsNullOrEmpty(extensionFileName))
            {
                throw new ArgumentException("extensionFileName");
            }

            // A package pending install and then uninstalled before the restart is dropped from
            // the install list, matched by file name without extension and ignoring case.
            if (CleanUpInstallationList(extensionFileName, this.plannedExtensionsToInstallAfterRestart))
            {
                this.SaveConfiguration();

                this.UpdateRestartIsNeeded();
            }

            // First clean up uninstall register & a possible existing regsitration for the same extension.
            this.plannedExtensionsToUninstallAfterRestart.Remove(this.plannedExtensionsToUninstallAfterRestart.FirstOrDefault(x => x.ExtensionName == extensionName));

            this.plannedExtensionsToUninstallAfterRestart.Add(
                new ExtensionToUninstall
                {
                    ExtensionFileName = extensionFileName,
                    ExtensionName = extensionName,
                    Version = extensionVersion
                });

            this.SaveConfiguration();

            this.UpdateRestartIsNeeded();
        }

        /// <summary>
        /// The method saves an actual the configuration at the xml user configurations files.
        /// </summary>
        internal void SaveConfiguration()
        {
            // Before Initialize there is no configuration service, so changes stay in memory;
            // Initialize then saves them once.
            if (!this.isInitailized)
            {
                return;
            }

            this.configurationService.WriteConfiguration(ExtensionsToUninstallSectionName, this.plannedExtensionsToUninstallAfterRestart.ToArray());

            // prepare a list with existing files only -> delete option packages from user config xml if the file has not been found on the disk!
            var existingExtensionToInstall = new List<ExtensionToInstall>();
            if (this.plannedExtensionsToInstallAfterRestart != null)
            {
                foreach (ExtensionToInstall extensionToInstall in this.plannedExtensionsToInstallAfterRestart)
                {
                    // Entries whose package file is gone are left out of the saved section but
                    // kept in the in-memory list.
                    if (extensionToInstall == null || !File.Exists(extensionToInstall.ExtensionFileName))
                    {
                        continue;
                    }

                    existingExtensionToInstall.Add(extensionToInstall);
                }
            }

            this.configurationService.WriteConfiguration(ExtensionsToInstallSectionName, existingExtensionToInstall.ToArray());
            ((ISyritiaConfigurationManagementService)this.configurationService).SaveUserConfiguration();
        }

        #endregion Public Methods

        #region Methods

        /// <summary>
        /// The method cleans up the installation list of installations for a given extension file name to uninstall. We have to take the case into account that an
        /// extension isn't installed when the application starts because the start of an WV is besides other things mandatory for the installation process.
        /// What can happen here is that the user install and uninstall an kop while the installation is pending for the next start (which does not yet take place). In
        /// order to avoid the kop to be installed the next time in the WHF we check if the kop to uninstall
        /// is found in the installation collection and then remove the kop from the collection of extensions to install.
        /// </summary>
        /// <param name="extensionToUninstall">
        /// The extension To Uninstall.
        /// </param>
        /// <param name="extensionToInstalls">
        /// The extension To Installs.
        /// </param>
        private static bool CleanUpInstallationList(string extensionToUninstall, ICollection<ExtensionToInstall> extensionToInstalls)
        {
            string kopFileNameToUninstall = Path.GetFileNameWithoutExtension(extensionToUninstall);
            ExtensionToInstall extensionToRemove = extensionToInstalls.FirstOrDefault(
                 extension =>
                 {
                     string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(extension.ExtensionFileName);
                     return kopFileNameToUninstall.Equals(fileNameWithoutExtension, StringComparison.InvariantCultureIgnoreCase);
                 });

            if (extensionToRemove != null)
            {
                extensionToInstalls.Remove(extensionToRemove);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Copies the kop file to a temporary directory. This is needed if a kop file was moved in the HMI with a direct file access.
        /// </summary>
        /// <param name="extensionFileName">
        /// The kop file to move.
        /// </param>
        /// <param name="extensionName">
        /// The name of the extensions to be installed
        /// </param>
        /// <returns>
        /// name of the installer file om the temporary directory.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// The exception is thrown if the name of the file is empty or null.
        /// </exception>
        public static string CopyKopFileToTempDirectory(string extensionFileName, string extensionName)
        {
            // A fresh random folder per call keeps two pending packages with the same file name
            // from overwriting each other.
            var tempDirectoryPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            Directory.CreateDirectory(tempDirectoryPath);

            var extensionDir = Path.Combine(tempDirectoryPath, extensionName);

            // The folder was just created under a random name, so this subfolder should not exist
            // yet; the delete covers a leftover if it does.
            if (Directory.Exists(extensionDir))
            {
                BelneVel.CoreUtil.IO.DirectoryExtended.DeleteFailSafe(extensionDir, true);
            }

            Directory.CreateDirectory(extensionDir);
            var installationPackegePath = Path.Combine(extensionDir, new FileInfo(extensionFileName).Name);

            // File.Copy without overwrite throws if the target exists, and any exception here
            // reaches the caller before the planned list is changed.
            File.Copy(extensionFileName, installationPackegePath);

            return installationPackegePath;
        }

        /// <summary>
        /// return if the kop file for the option name is still there, otherwise re-install.
        /// </summary>
        /// <returns>
        /// </returns>
        private static bool KopFileExists(ExtensionToInstall extensionToInstall)
        {
            // The format repeats the name as folder and file, e.g. "Foo" gives "Foo\Foo.kop".
            var kopFileExists = File.Exists(Path.Combine(TheApplication.OptionPackagesPath, string.Format("{0}\\{0}{1}", extensionToInstall.ExtensionName, KopFileExtension)));

            // True when the new package file is present or a kop is already installed under
            // OptionPackagesPath\Name\Name.kop.
            return File.Exists(extensionToInstall.ExtensionFileName) || kopFileExists;
        }

        /// <summary>
        /// Gets a value indicating whether the installation of the current installed extension had an error because of update, install or uninstall not possible
        /// due to Rights or loading failed into the Workvisual.
        /// </summary>
        /// <param name="extensionToInstall">
        /// </param>
        /// <param name="extensionInstallationErrors">
        /// </param>
        private static bool HasExtensionInstallationError(ExtensionToInstall extensionToInstall, IEnumerable<InstallationExtensionError> extensionInstallationErrors)
        {
            return extensionInstallationErrors.Any(
                extensionError => extensionError.ExtensionName == extensionToInstall.ExtensionName
                                  && (extensionError.InstallationMode == InstallationMode.Update
                                      || extensionError.InstallationMode == InstallationMode.Uninstall));
        }

        /// <summary>
        /// This method installs an extension for installation after the framework has been initialized copy the extension and unregister it.
        /// </summary>
        /// <param name="extensionToInstall">
        /// </param>
        /// <param name="extensionManager">
        /// </param>
        private void PrepareExtensionForInstallationAfterFrameworkIsLoaded(ExtensionToInstall extensionToInstall, IExtensionManager extensionManager)
        {
            var extensionName = extensionToInstall.ExtensionName;
            var kopPathForExtension = Path.Combine(TheApplication.OptionPackagesPath, extensionName);
            var optionFileName = extensionToInstall.ExtensionFileName;

            // Extraction goes into the option folder first, and then the package itself is copied
            // there, replacing an older copy.
            extensionManager.ExtractKop(optionFileName, kopPathForExtension);

            var actualKopFilePath = Path.Combine(kopPathForExtension, new FileInfo(optionFileName).Name);
            File.Copy(optionFileName, actualKopFilePath, true);

            // The entry now points at the installed copy, because the temporary folder holding the
            // original is deleted next.
            extensionToInstall.ExtensionFileName = actualKopFilePath;

            this.extensionsToInstallOnFrameworkLoaded.Add(extensionToInstall);

            // Deletes the random temporary folder made by CopyKopFileToTempDirectory, i.e. the
            // parent of the copied package.
            BelneVel.CoreUtil.IO.DirectoryExtended.DeleteFailSafe(Directory.GetParent(optionFileName).FullName, true);
        }

        /// <summary>
        /// This method updates the RestarIsNeeded Flag.
        /// </summary>
        private void UpdateRestartIsNeeded()
        {
            this.RestartNeeded = false;

            // The flag is rebuilt from both lists, so it drops back to false once both are empty.
            this.RestartNeeded |= this.plannedExtensionsToUninstallAfterRestart.Any();

            this.RestartNeeded |= this.plannedExtensionsToInstallAfterRestart.Any();
        }

        #endregion Methods
    }
}
