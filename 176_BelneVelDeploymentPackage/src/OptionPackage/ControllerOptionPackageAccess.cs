/*
 * Manages option packages on a controller, where installed options are read from the registry and
 * package files sit in a repository directory. Installed options are read lazily, one subkey per
 * option under the Options key in HKLM. TryCreateOptionDataFromRegistry and
 * FillRegistryDependencies turn each subkey into OptionData. Add and Remove keep the package copy
 * in the repository and the option's installation folder in step, using the base class for path
 * calculation. The activation queries match names recorded by the injected option marker against
 * installed options or downloaded packages, ignoring case. Reinstall history is recognized by a
 * REINST folder or a history XML file under the per-option controller folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.OptionHandling.Enums;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.IO;
using BelneVel.Atoms.Device;
using BelneVel.Common.Configuration;
using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;
using Version = BelneVel.Contracts.Version;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Controller variant of OptionPackageAccess. The activation queries and GetUseOptionsHistory
    /// read from the marker passed to the first two constructors.
    /// </summary>
    internal class ControllerOptionPackageAccess : OptionPackageAccess
    {
        internal const string PathOfLandaliaOptionPackages = @"C:\LandaliaOptionPackages";

        private const string DefaultInstallationDirectory = @"D:\LANDALIA_OPT";

        private readonly string optionPackageDirectory;

        private readonly IRegistrySetupOptionMarker optionMarker;

        /// <summary>
        /// Uses the fixed repository directory. The marker is null-checked only after the chained
        /// constructor has stored the directory.
        /// </summary>
        internal ControllerOptionPackageAccess([NotNull] IRegistrySetupOptionMarker optionMarker)
            : this(PathOfLandaliaOptionPackages)
        {
            if (optionMarker == null)
            {
                throw new ArgumentNullException("optionMarker");
            }

            this.optionMarker = optionMarker;
        }

        /// <summary>
        /// Same as the constructor above, but the caller chooses the repository directory, which is
        /// stored unchanged.
        /// </summary>
        internal ControllerOptionPackageAccess(string kopRepository, [NotNull] IRegistrySetupOptionMarker optionMarker)
            : this(kopRepository)
        {
            if (optionMarker == null)
            {
                throw new ArgumentNullException("optionMarker");
            }

            this.optionMarker = optionMarker;
        }

        /// <summary>
        /// Sets only the repository directory and assigns no marker.
        /// </summary>
        internal ControllerOptionPackageAccess(string kopRepository)
        {
            this.optionPackageDirectory = kopRepository;
        }

        /// <summary>
        /// This value is fixed whichever constructor was used; only OptionPackageDirectory varies
        /// between instances.
        /// </summary>
        public override string InstallationDirectory => DefaultInstallationDirectory;

        public override string OptionPackageDirectory => this.optionPackageDirectory;

        /// <summary>
        /// Replaces an existing package by removing it first, then copies the source to the package
        /// path computed by the base class through FileExtended.CopyIfExisting.
        /// </summary>
        public override void Add(OptionData option, string kopSourcePath)
        {
            if (option == null)
            {
                throw new ArgumentNullException("option");
            }

            // Remove also deletes the option's installation folder, so re-adding an option clears
            // what its earlier package installed.
            if (this.IsPackageContained(option))
            {
                this.Remove(option);
            }

            string optionPackagePath = this.GetOptionPackagePath(option);
            FileExtended.CopyIfExisting(kopSourcePath, optionPackagePath);
        }

        /// <summary>
        /// Lazy iterator: the registry is opened only when enumeration starts, and the keys are
        /// disposed when it ends or is abandoned. Subkeys that cannot be opened, or that lack a
        /// Version or Name, are skipped without error.
        /// </summary>
        public override IEnumerable<OptionData> GetInstalledOptionData()
        {
            using (var rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\BelneVel GmbH\Options\"))
            {
                // A missing Options key, or one with no subkeys, gives an empty sequence instead
                // of an exception.
                if (rk == null || rk.SubKeyCount <= 0)
                {
                    yield break;
                }

                foreach (string installedOptionName in rk.GetSubKeyNames())
                {
                    using (var optionSubKey = rk.OpenSubKey(installedOptionName))
                    {
                        if (optionSubKey == null)
                        {
                            continue;
                        }

                        OptionData installedOption;
                        if (TryCreateOptionDataFromRegistry(optionSubKey, out installedOption))
                        {
                            yield return installedOption;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the registry again on every call, because the underlying iterator is not cached.
        /// </summary>
        public override IEnumerable<OptionData> GetInstalledIntegratedOptions()
        {
            return this.GetInstalledOptionData().Where(o => o.InstalledIntegrated);
        }

        public override IEnumerable<OptionData> GetOptionsToDeleteFromProjectDuringProjectActivation()
        {
            // Materialized once, so the registry is read a single time while every marked name is
            // matched against it.
            var installedOptionData = this.GetInstalledOptionData().ToList();

            foreach (var optionToDelete in this.optionMarker.GetOptionsToDelete())
            {
                // Names are compared ignoring case in the current culture. A marked name with no
                // installed match is skipped, and if several installed options share a name, only
                // the first is returned.
                var optionData = installedOptionData.FirstOrDefault(
                    installedOption => string.Equals(installedOption.Name, optionToDelete, StringComparison.CurrentCultureIgnoreCase));

                if (optionData != null)
                {
                    yield return optionData;
                }
            }
        }

        public override IEnumerable<OptionData> GetOptionsToAddIntoProjectDuringProjectActivation()
        {
            // Candidates come from the download repository location, not the controller
            // repository, so a name marked for adding is returned only if that package is present
            // there.
            var availableOptions = this.GetOptionPackages(RepositoryLocation.WorkVisualDownloadDirectory)
                .Select(optionPackage => optionPackage.OptionData).ToList();

            foreach (var optionToAdd in this.optionMarker.GetOptionsToAdd())
            {
                var optionData = availableOptions.FirstOrDefault(
                    installedOption => string.Equals(installedOption.Name, optionToAdd, StringComparison.CurrentCultureIgnoreCase));

                if (optionData != null)
                {
                    yield return optionData;
                }
            }
        }

        /// <summary>
        /// An option has history when either its REINST directory or its
        /// FileManipulationHistories.xml exists. The identifier is upper-cased invariantly to build
        /// the path. The filter is deferred, so the file system is checked only during enumeration.
        /// </summary>
        public override IEnumerable<IOptionDescription> GetOptionsWithHistoryOnController(IEnumerable<IOptionDescription> preparedOptionsForInstallation)
        {
            return preparedOptionsForInstallation.Where(option =>
                    Directory.Exists(
                        $@"C:\KRC_OPTION\{option.Identifier.ToUpperInvariant()}\REINST") // User files: optionname/reinst
                    || File.Exists($@"C:\KRC_OPTION\{option.Identifier.ToUpperInvariant()}\FileManipulationHistories.xml"));
        }

        /// <summary>
        /// Always throws. On this class HasInstalledUserAccessibleDirs always returns false.
        /// </summary>
        public override string GetUserAccessibleDirectory(OptionData option)
        {
            throw new InvalidOperationException("Installing user accessible data is not defined on a controller");
        }

        public override bool HasInstalledUserAccessibleDirs(OptionData option)
        {
            // does not yet exist on controller
            return false;
        }

        public override void Remove(OptionData option)
        {
            if (option == null)
            {
                throw new ArgumentNullException("option");
            }

            // An empty path from the base class means the option data cannot be mapped to a
            // package, and it is reported as an argument error.
            string optionPackagePath = this.GetOptionPackagePath(option);
            if (string.IsNullOrEmpty(optionPackagePath))
            {
                throw new ArgumentException("OptionData is not valid!", "option");
            }

            // When the package file is absent nothing is deleted, including the installation
            // folder.
            if (!File.Exists(optionPackagePath))
            {
                return;
            }

            // Recursively deletes the whole folder that holds the package file, then the
            // installation folder, both through the fail-safe helper.
            DirectoryExtended.DeleteFailSafe(Path.GetDirectoryName(optionPackagePath), true);
            DirectoryExtended.DeleteFailSafe(this.GetOptionInstallationPath(option), true);
        }

        /// <summary>
        /// None and MainInstallation give an empty string, Kxr gives the Data folder under the KRC
        /// directory, and Kfd is read from the registry.
        /// </summary>
        public override string GetOptionPartInstallationPath([NotNull] OptionData option, OptionPart part)
        {
            if (option == null)
            {
                throw new ArgumentNullException("option");
            }

            switch (part)
            {
                case OptionPart.None:
                    return string.Empty;

                case OptionPart.MainInstallation:
                    return string.Empty;

                case OptionPart.Kxr:
                    return
                       Path.Combine(ApplicationEnvironment.Current.KRCDirectory, @"Data");

                case OptionPart.Kfd:
                    {
                        string valueOfKfdKUKATPUSER;
                        using (var kfdKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\BelneVel GmbH\Options\KFD"))
                        {
                            // Without the KFD options key there is no path, so an empty string is
                            // returned.
                            if (kfdKey == null)
                            {
                                return string.Empty;
                            }

                            // A missing value defaults to an empty string, while a non-string
                            // value becomes null through the as-cast. The result is then
                            // macro-expanded by the application environment.
                            valueOfKfdKUKATPUSER = kfdKey.GetValue("KUKATPUSER", string.Empty) as string;
                        }

                        return
                            ApplicationEnvironment.Current.ExpandMacroPath(valueOfKfdKUKATPUSER);
                    }

                default:
                    // Any enum value not handled above is rejected.
                    throw new ArgumentOutOfRangeException("part");
            }
        }

        /// <summary>
        /// Returns the active project's options that depend on the option being removed and are not
        /// already in the uninstallation queue, comparing names ordinally and ignoring case. Each
        /// result is new OptionData that carries only the identifier and a Version built from the
        /// minimum version. The query is deferred, so it is evaluated when enumerated.
        /// </summary>
        public override IEnumerable<OptionData> GetActiveProjectDependentOptions(IOptionDescription optionToRemove, ICollection<OptionData> uninstallationQueue)
        {
            return ProjectAccess.Instance.GetOptionsFromActiveProject().Where(
                        projectOption => !uninstallationQueue.Any(queueOption => string.Equals(queueOption.Name, projectOption.Identifier, StringComparison.OrdinalIgnoreCase)) &&
                            projectOption.IsDependentTo(optionToRemove.Identifier))
                 .Select(projectOption => new OptionData
                 {
                     Name = projectOption.Identifier,
                     Version = new Version(projectOption.MinVersion)
                 });
        }

        public override IOptionCatalogAccess CreateInstalledOptionCatalogAccess(IEnumerable<OptionData> installedOptions, IObjectStoreManager objectStoreManager)
        {
            // The catalog is given this instance as its source of option data.
            return new ControllerInstalledOptionCatalogAccess(this, objectStoreManager);
        }

        public override IOptionCatalogAccess CreateControllerRepositoryOptionCatalogAccess(IObjectStoreManager objectStoreManager)
        {
            // The catalog reads from the repository directory chosen at construction.
            return new ControllerRepositoryOptionCatalogAccess(this.OptionPackageDirectory, objectStoreManager);
        }

        public override HistoryRestoreType GetUseOptionsHistory()
        {
            return optionMarker.GetUseOptionsHistory();
        }

        /// <summary>
        /// Returns the history XML path, or null when the file does not exist. The name is
        /// upper-cased the same way as in GetOptionsWithHistoryOnController, so both methods check
        /// the same file.
        /// </summary>
        public override string GetOptionFileManipulationHistoriesXml(OptionData optionData)
        {
            string historyFile =
                $@"C:\KRC_OPTION\{optionData.Name.ToUpperInvariant()}\FileManipulationHistories.xml";

            return File.Exists(historyFile) ? historyFile : null;
        }

        /// <summary>
        /// Fails without creating data when Version or Name is empty or missing. Version and Build
        /// are combined by Version.ExtendedParse, which also returns the version appendix.
        /// </summary>
        private static bool TryCreateOptionDataFromRegistry(Microsoft.Win32.RegistryKey optionSubKey, out OptionData optionData)
        {
            optionData = null;
            var version = optionSubKey.GetValue("Version", string.Empty) as string;
            var build = optionSubKey.GetValue("Build", string.Empty) as string;
            // Unlike the neighbouring reads this is a direct cast, so a non-string Name value
            // throws InvalidCastException instead of counting as missing.
            var name = (string)optionSubKey.GetValue("Name", string.Empty);
            var integrated = optionSubKey.GetValue("IntegratedInstallation", string.Empty) as string;

            if (string.IsNullOrEmpty(version) || string.IsNullOrEmpty(name))
            {
                return false;
            }

            string versionAppendix;
            var versionObject = Version.ExtendedParse(version, build, out versionAppendix);
            // Only the exact string "1" marks an integrated installation. A numeric value reads as
            // null through the as-cast and counts as not integrated.
            var isIntegratedInstalled = integrated != null && integrated.Equals("1");
            optionData = new OptionData
            {
                Name = name,
                Version = versionObject,
                VersionAppendix = versionAppendix,
                InstalledIntegrated = isIntegratedInstalled,
            };
            FillRegistryDependencies(optionData, optionSubKey);

            return true;
        }

        /// <summary>
        /// Each value under the optional Dependencies subkey names a dependency. Only values whose
        /// text is "1" are added: a DWORD 1 or a string "1" adds the name, while 0 does not.
        /// </summary>
        private static void FillRegistryDependencies(OptionData optionData, Microsoft.Win32.RegistryKey optionSubKey)
        {
            using (var dependenciesKey = optionSubKey.OpenSubKey("Dependencies"))
            {
                if (dependenciesKey == null)
                {
                    return;
                }

                foreach (string dependencyValueName in dependenciesKey.GetValueNames())
                {
                    object value = dependenciesKey.GetValue(dependencyValueName);
                    // Formatting turns a null value into empty text, which never matches "1".
                    if (string.Equals("1", string.Format("{0}", value), StringComparison.InvariantCultureIgnoreCase))
                    {
                        optionData.DependentOptions.Add(dependencyValueName);
                    }
                }
            }
        }
    }
}
