/*
 * Installs a single option package file and shows its progress and result through properties that
 * raise change notifications. TryGetKopFileInfo must run first, because the checks read
 * kopFileInfo without testing it for null. InstallAsync or InstallSync then runs, in order:
 * metadata dependencies, either-option dependencies, detection of an update, and registration for
 * a later restart. If those allow it, Install creates a fresh installer whose events drive the
 * final state. When an update needs the user's consent, the flow stops with ShowQuestion set, and
 * it resumes through ValidUpdateCommand using the stored install action. InstallationFinished
 * marks each outcome that needs no further answer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AtomsServices.Interfaces.EitherOptionDependency;
using BelneVel.Contracts.DeviceInfo;
using BelneVel.Contracts.OptionPackage;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;
using BelneVel.DeploymentPackage.OptionPackage.ExternalTools;
using BelneVel.DeploymentPackage.OptionPackage.KopConfiguration;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using BelneVel.BrisaLio.OptionPackages.Logic;
using BelneVel.BrisaLio.OptionPackages.Resources;
using BelneVel.Common.OptionPackage;
using BelneVel.Common.OptionPackage.Contracts;
using BelneVel.BrisaLio.Properties;

namespace BelneVel.BrisaLio.OptionPackages.ViewModels
{
    [DebuggerDisplay("{" + nameof(OptionName) + "}")]
    public class OptionPackageInstallItem : NotifyPropertyChanged
    {
        /// <summary>
        /// Used only as the display name passed to GetHumanReadableVersionsList in the LanviTix
        /// messages. Matching against dependency identifiers uses LanviTixDependencyId.
        /// </summary>
        private const string LanviTixDependencyName = "LANDALIA.Sim";

        /// <summary>
        /// The enum member's name as a string. GetHumanReadableVersionsList compares it
        /// case-insensitively with Tool-type dependency identifiers.
        /// </summary>
        private static readonly string LanviTixDependencyId = DependencyApplication.LanviTix.ToString();

        private readonly IConsistencyChecker consistencyChecker;
        private readonly IDependencyChecker dependencyChecker;
        private readonly IExtensionManagerDependencyChecker extensionManagerDependencyChecker;
        private readonly IExtensionManager extensionManager;
        private readonly IKopFileInfoBuilder kopFileInfoBuilder;
        private readonly IKopFileInstallerFactory kopFileInstallerFactory;
        private readonly IOptionPackageAccess optionPackageAccess;
        /// <summary>
        /// Every check calls ToList on this sequence afresh. Some checks first drop entries whose
        /// PreparationState is Uninstalled or RegisteredForUninstall.
        /// </summary>
        private readonly IEnumerable<InstalledOptionData> installedOptions;
        private readonly IOptionProfileManager optionProfileManager;
        private readonly IOptionAndOptionDependenciesRemover optionAndOptionDependenciesRemover;
        private string errorMessage;
        private bool installationInProgress;
        private string installationMessage;
        private int installationProgress;
        private InstallationState installationStatus;
        private bool isBusy;
        /// <summary>
        /// Null until TryGetKopFileInfo succeeds, and reset to null at the start of each call to
        /// it. Nearly every check dereferences it directly.
        /// </summary>
        private IKopFileInfo kopFileInfo;
        /// <summary>
        /// Replaced by a new instance on each Install call. CancelInstallation uses it only while
        /// the status is Installing.
        /// </summary>
        private IKopFileInstaller kopFileInstaller;
        private string optionName;
        /// <summary>
        /// Built by CheckInstalledDependenciesCompatibilityWhenUpdating and read later by
        /// RemoveDependencies, so the update check must run before any removal.
        /// </summary>
        private OptionPackageDependency optionPackageDependency;
        /// <summary>
        ///     <c>true</c> if a restart is needed after installing. Happens, when a dependency of the option
        ///     is installed during the installation of this option.
        /// </summary>
        private bool restartNeeded;
        /// <summary>
        /// True only while an answer is awaited in the QuestionUpdatePackage or
        /// QuestionRemoveDependencies state.
        /// </summary>
        private bool showQuestion;
        /// <summary>
        /// Stored by InstallAsync or InstallSync so that an install resumed from a command answer
        /// keeps the same sync or async choice.
        /// </summary>
        private Action kopFileInstallerInstallAction;

        public OptionPackageInstallItem([NotNull] IConsistencyChecker consistencyChecker,
            [NotNull] IOptionPackageAccess optionPackageAccess,
            [NotNull] IKopFileInfoBuilder kopFileInfoBuilder,
            [NotNull] IExtensionManagerDependencyChecker extensionManagerDependencyChecker,
            [NotNull] IExtensionManager extensionManager,
            [NotNull] IKopFileInstallerFactory kopFileInstallerFactory,
            [NotNull] IDependencyChecker dependencyChecker,
            [NotNull] IOptionProfileManager optionProfileManager,
            IEnumerable<InstalledOptionData> installedOptions,
            [NotNull] IOptionAndOptionDependenciesRemover optionAndOptionDependenciesRemover)
        {
            // Every collaborator is required. installedOptions is null-checked too, even though it
            // has no NotNull annotation.
            this.consistencyChecker = consistencyChecker ?? throw new ArgumentNullException(nameof(consistencyChecker));
            this.optionPackageAccess = optionPackageAccess ?? throw new ArgumentNullException(nameof(optionPackageAccess));
            this.kopFileInfoBuilder = kopFileInfoBuilder ?? throw new ArgumentNullException(nameof(kopFileInfoBuilder));
            this.extensionManagerDependencyChecker = extensionManagerDependencyChecker ?? throw new ArgumentNullException(nameof(extensionManagerDependencyChecker));
            this.extensionManager = extensionManager ?? throw new ArgumentNullException(nameof(extensionManager));
            this.kopFileInstallerFactory = kopFileInstallerFactory ?? throw new ArgumentNullException(nameof(kopFileInstallerFactory));
            this.dependencyChecker = dependencyChecker ?? throw new ArgumentNullException(nameof(dependencyChecker));
            this.optionProfileManager = optionProfileManager ?? throw new ArgumentNullException(nameof(optionProfileManager));
            this.installedOptions = installedOptions ?? throw new ArgumentNullException(nameof(installedOptions));
            this.optionAndOptionDependenciesRemover = optionAndOptionDependenciesRemover ?? throw new ArgumentNullException(nameof(optionAndOptionDependenciesRemover));

            // Neither command is given a can-execute predicate. ValidUpdateCommandExecute checks
            // the current status itself and throws on unexpected states.
            this.ValidUpdateCommand = new RelayCommand(this.ValidUpdateCommandExecute);
            this.CancelUpdateCommand = new RelayCommand(this.CancelUpdateCommandExecute);
        }

        /// <summary>
        /// Raised for consistency errors, restart registration, already-installed, skipped, aborted
        /// and completed outcomes. It is not raised while a question is pending, or when
        /// CancelInstallation runs in the Pending or Checking state.
        /// </summary>
        public event EventHandler<EventArgs> InstallationFinished;

        /// <summary>
        /// Set to true when the install is deferred to a restart, or taken from the installer's
        /// completion arguments.
        /// </summary>
        public bool ApplicationRestartNeeded { get; private set; }

        public ICommand CancelUpdateCommand { get; }

        /// <summary>
        ///     If an installation fails: the error message.
        /// </summary>
        public string ErrorMessage
        {
            get => this.errorMessage;
            set
            {
                // String equality means assigning the same text again fires no notification; every
                // notifying setter below follows this same pattern.
                if (this.errorMessage == value)
                {
                    return;
                }

                this.errorMessage = value;
                this.FirePropertyChanged(nameof(this.ErrorMessage));
            }
        }

        /// <summary>
        ///     The file that should be used for installation.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        ///     The state of the installation process.
        /// </summary>
        public bool InstallationInProgress
        {
            get => this.installationInProgress;
            set
            {
                if (this.installationInProgress == value)
                {
                    return;
                }

                this.installationInProgress = value;
                this.FirePropertyChanged(nameof(this.InstallationInProgress));
            }
        }

        /// <summary>
        ///     The message that the installation currently reports.
        /// </summary>
        public string InstallationMessage
        {
            get => this.installationMessage;
            set
            {
                if (this.installationMessage == value)
                {
                    return;
                }

                this.installationMessage = value;
                this.FirePropertyChanged(nameof(this.InstallationMessage));
            }
        }

        /// <summary>
        ///     The progress of the installation.
        /// </summary>
        public int InstallationProgress
        {
            // Fed by TaskProgressChanged from the installer's ProgressPercentage, so it stays at
            // its last value after an abort.
            get => this.installationProgress;
            set
            {
                if (this.installationProgress == value)
                {
                    return;
                }

                this.installationProgress = value;
                this.FirePropertyChanged(nameof(this.InstallationProgress));
            }
        }

        /// <summary>
        ///     The state of the installation process.
        /// </summary>
        public InstallationState InstallationStatus
        {
            get => this.installationStatus;
            set
            {
                if (this.installationStatus == value)
                {
                    return;
                }

                this.installationStatus = value;
                this.FirePropertyChanged(nameof(this.InstallationStatus));
            }
        }

        /// <summary>
        ///     If the item is busy (installing).
        /// </summary>
        public bool IsBusy
        {
            get => this.isBusy;
            set
            {
                if (this.isBusy == value)
                {
                    return;
                }

                this.isBusy = value;
                this.FirePropertyChanged(nameof(this.IsBusy));
            }
        }

        /// <summary>
        ///     The name of the option that is to be installed.
        /// </summary>
        public string OptionName
        {
            get => this.optionName;
            set
            {
                if (this.optionName == value)
                {
                    return;
                }

                this.optionName = value;
                this.FirePropertyChanged(nameof(this.OptionName));
            }
        }

        /// <summary>
        ///     If this item is successfully installed,
        ///     contains the specification of the installed option package.
        /// </summary>
        public LandaliaOptionPackage OptionPackage { get; private set; }

        /// <summary>
        /// RegisteredForInstall when the install is deferred to a restart; reset to None when the
        /// installer completes.
        /// </summary>
        public PreparationState PreparationState { get; private set; }

        /// <summary>
        /// Filled only by ReadMissingDependencies, which appends to it. The install path itself
        /// formats the checker's result directly and does not use this list.
        /// </summary>
        internal IList<Dependency> MissingDependencies { get; } = new List<Dependency>();

        internal IList<EitherOptionDependency> MissingEitherOptionDependencies { get; } = new List<EitherOptionDependency>();

        /// <summary>
        ///     Returns if a reboot is needed after installation (in this case no branding service restart).
        /// </summary>
        public bool RebootNeeded { get; private set; }

        /// <summary>
        /// Shown together with ErrorMessage, which holds the question text while a question is
        /// pending.
        /// </summary>
        public bool ShowQuestion
        {
            get => this.showQuestion;
            set
            {
                if (this.showQuestion == value)
                {
                    return;
                }

                this.showQuestion = value;
                this.FirePropertyChanged(nameof(this.ShowQuestion));
            }
        }

        /// <summary>
        /// The command for updating an option package.
        /// </summary>
        public ICommand ValidUpdateCommand { get; }

        public void InstallAsync()
        {
            // The lambda reads kopFileInstaller and FileName when it runs, not when it is created.
            // It must therefore run only through Install, which assigns the installer just before
            // invoking it.
            this.kopFileInstallerInstallAction = () => this.kopFileInstaller.InstallAsync(this.FileName);
            this.DoPreconditionChecksAndInstall(this.kopFileInstallerInstallAction);
        }

        public void InstallSync()
        {
            // Same as InstallAsync, but the installer works synchronously, so the completion
            // handlers can run before this call returns.
            this.kopFileInstallerInstallAction = () => this.kopFileInstaller.Install(this.FileName);
            this.DoPreconditionChecksAndInstall(this.kopFileInstallerInstallAction);
        }

        /// <summary>
        /// Each failing step sets its own status and message. The restart branch depends on
        /// restartNeeded, which CheckMetaDataDependencies has just refreshed, so the order of these
        /// steps matters.
        /// </summary>
        private void DoPreconditionChecksAndInstall(Action kopInstallerAction)
        {
            // First of all: a kop file with a DependencyAssembly that cannot be handled (thus not installable) is useless.
            if (!this.CheckMetaDataDependencies())
            {
                // ConsistencyError covers both dependency failures; the check has already set
                // ErrorMessage to the specific reason.
                this.InstallationStatus = InstallationState.ConsistencyError;
                this.FireInstallationFinished();
                return;
            }

            if (!this.CheckEitherOptionDependencies())
            {
                this.InstallationStatus = InstallationState.ConsistencyError;
                this.FireInstallationFinished();
                return;
            }

            // If there is an update involved, the check of installed dependencies belongs here
            if (this.IsOptionUpdate())
            {
                // IsOptionUpdate has already set the status. Either it raised
                // InstallationFinished, or it left a question open that ValidUpdateCommand or
                // CancelUpdateCommand will resolve.
                return;
            }

            // If a restart is needed, then it has to be installed as registered for installation, so that it is installed during restart
            if (this.restartNeeded)
            {
                // Identifiers of option dependencies that declare at least one supported version.
                // The query is lazy and is enumerated by RegisterExtensionForInstallation.
                IEnumerable<string> toolIdentifiers = this.kopFileInfo
                    .OptionDependencies
                    .Where(d => d.Versions.Any(v => v.IsSupported))
                    .Select(s => s.Identifier);
                // The extension manager records the file for installation during the restart and
                // returns the path of the registered package file, which is then read back as an
                // option package.
                var optionPackageFilePath = this.extensionManager.RegisterExtensionForInstallation
                (
                    this.kopFileInfo.FullFileName,
                    this.kopFileInfo.Name,
                    this.kopFileInfo.Version.ToString(),
                    toolIdentifiers
                );
                this.OptionPackage = this.optionPackageAccess.GetOptionPackage(optionPackageFilePath, false);
                this.PreparationState = PreparationState.RegisteredForInstall;
                // Reported as Installed even though the files are put in place after the restart;
                // PreparationState tells the two cases apart.
                this.InstallationStatus = InstallationState.Installed;
                this.ApplicationRestartNeeded = true;
                this.FireInstallationFinished();
                return;
            }

            Install(kopInstallerAction);
        }

        /// <summary>
        ///     Cancels the installation.
        /// </summary>
        internal void CancelInstallation()
        {
            // Only the Installing case leaves the final status to the installer's TaskAborted or
            // TaskCompleted events. Any state not listed here, such as Installed, is left
            // unchanged.
            switch (this.InstallationStatus)
            {
                case InstallationState.Installing:
                    this.kopFileInstaller.Cancel();
                    break;
                case InstallationState.Pending:
                case InstallationState.Checking:
                    // No InstallationFinished is raised here, because no install chain has begun
                    // for this item yet.
                    this.InstallationStatus = InstallationState.Skipped;
                    this.ErrorMessage = Properties.Resources.MultiFileInstaller_InstallationCanceled;
                    break;
                case InstallationState.QuestionUpdatePackage:
                case InstallationState.QuestionRemoveDependencies:
                    this.ShowQuestion = false;
                    this.InstallationStatus = InstallationState.Skipped;
                    this.ErrorMessage = Properties.Resources.MultiFileInstaller_InstallationCanceled;
                    // The event must be raised here, because a pending question would otherwise
                    // never finish the item.
                    this.FireInstallationFinished();
                    break;
            }
        }

        /// <summary>
        ///     Checks consistency of the package.
        /// </summary>
        /// <returns>true, if checking consistency was successful. Otherwise false.</returns>
        internal bool CheckConsistency()
        {
            bool isConsistent;
            try
            {
                // Any error flag other than None counts as inconsistent. An exception from the
                // checker is handled the same way as an inconsistent result.
                isConsistent = this.consistencyChecker.GetPackageConsistency(this.FileName) == OptionPackageConsistencyErrors.None;
            }
            catch (Exception)
            {
                this.ErrorMessage = string.Format(CultureInfo.CurrentUICulture,
                    Properties.Resources.ConsistencyCheckFailed, this.FileName);
                MessageLogger.WriteWarning("General", "ConsistencyCheckFailed",
                    "BelneVel.BrisaLio.Properties.Resources", this.FileName);
                return false;
            }

            if (!isConsistent)
            {
                this.ErrorMessage = string.Format(CultureInfo.CurrentUICulture,
                    Properties.Resources.ConsistencyCheckFailed, this.FileName);
                MessageLogger.WriteWarning("General", "ConsistencyCheckFailed",
                    "BelneVel.BrisaLio.Properties.Resources", this.FileName);
                return false;
            }

            return true;
        }

        internal bool CheckForExistingInstallationsOfSameOption([CanBeNull] out IEnumerable<string> affectedProfiles)
        {
            // Looks only at options in profiles that are not active, matching the name
            // case-insensitively. If nothing matches, the method returns true with no affected
            // profiles.
            List<LandaliaOptionPackage> optionsWithSameName = this.optionProfileManager.GetOptions(
                    option => option.Name.Equals(this.kopFileInfo.Name, StringComparison.InvariantCultureIgnoreCase),
                    profile => !profile.IsActive)
                .ToList();
            if (!optionsWithSameName.Any())
            {
                affectedProfiles = null;
                return true;
            }

            // WorkVisual options without external tools as installed options can be updated all the time
            optionsWithSameName = this.GetOptionsWithWoVExternalTools(optionsWithSameName).ToList();

            // All returns true on an empty list, so options with no such tool never block the
            // install. For example, matches 1.2 and 1.3 against a kop file of 1.3 return false.
            bool isSameVersion = optionsWithSameName.All(option => option.Version.Equals(this.kopFileInfo.Version));
            // Searches every profile, active or not, by option name. The query is lazy and is only
            // run when the caller enumerates it.
            affectedProfiles = this.optionProfileManager.GetProfiles()
                .Where(profile => profile.Options.Any(option => option.Name.Equals(this.kopFileInfo.Name, StringComparison.InvariantCultureIgnoreCase)))
                .Select(profile => profile.Name);
            return isSameVersion;
        }

        /// <summary>
        ///     Tests if the running version of products.exe can handle the option.
        /// </summary>
        /// <returns>true, if the version matches, otherwise false.</returns>
        internal bool CheckApplicationCompatibility()
        {
            // An empty embedding version selects the WorkVisual check. Otherwise the text is
            // parsed with Version.Parse, which throws on a malformed version string.
            string embeddedProductVersion = TheApplication.EmbeddingApplicationVersion;
            if (string.IsNullOrWhiteSpace(embeddedProductVersion))
            {
                return this.CheckWorkVisualCompatibility();
            }

            var productVersion = Version.Parse(embeddedProductVersion);
            return this.CheckLanviTixCompatibility(productVersion);
        }

        private bool CheckLanviTixCompatibility(Version lanviTixVersion)
        {
            // A direct match against the LanviTix dependency ranges returns at once without
            // touching ErrorMessage.
            if (DependencyVersionChecker.IsVersionValid(DependencyApplication.LanviTix, lanviTixVersion, 
                this.kopFileInfo.Metadata.Dependencies))
            {
                return true;
            }
            string supportedVersions = GetHumanReadableVersionsList(this.kopFileInfo, LanviTixDependencyId, LanviTixDependencyName, true);
            string unsupportedVersions = GetHumanReadableVersionsList(this.kopFileInfo, LanviTixDependencyId, LanviTixDependencyName, false);
            string message;
            var versionText = lanviTixVersion.NormalizeVersion().ToString(3);
            // If the file lists no LanviTix Tool dependency at all, both lists are empty and this
            // first branch is chosen with an empty list.
            if (string.IsNullOrEmpty(supportedVersions))
            {
                message = string.Format(Properties.Resources.LanviTixOnlyNotCompatibleMessage, 
                    versionText, 
                    unsupportedVersions);
            }
            else if (string.IsNullOrEmpty(unsupportedVersions))
            {
                message = string.Format(Properties.Resources.LanviTixOnlyCompatibleMessage, 
                    versionText,
                    supportedVersions);
            }
            else
            {
                message = string
                    .Format(Properties.Resources.LanviTixBothCompatiblesMessage, 
                        versionText,
                        supportedVersions,
                        unsupportedVersions);
            }
            this.ErrorMessage = message;
            return false;
        }

        private bool CheckWorkVisualCompatibility()
        {
            Version fullWovVersion = TheApplication.FullProductVersion;
            var wovDependency = DependencyApplication.Wov.ToString();
            // The full running product version is tried first; the legacy mapping is only a
            // fallback when it fails.
            if (DependencyVersionChecker.IsVersionValid(DependencyApplication.Wov, fullWovVersion, this.kopFileInfo.Metadata.Dependencies))
            {
                return true;
            }
            // Legacy rules let an option written for older releases pass on a newer one; see
            // IsCompatibleWithLegacyVersions.
            if (this.IsCompatibleWithLegacyVersions(fullWovVersion))
            {
                return true;
            }
            // For WorkVisual, the enum name serves as both the identifier to match and the display
            // name in the message.
            string supportedVersions = GetHumanReadableVersionsList(this.kopFileInfo, wovDependency, wovDependency, true);
            string unsupportedVersions = GetHumanReadableVersionsList(this.kopFileInfo, wovDependency, wovDependency, false);
            string message;
            string versionText = fullWovVersion.NormalizeVersion().ToString(3);
            if (string.IsNullOrEmpty(supportedVersions))
            {
                message = string.Format(Properties.Resources.WorkVisualOnlyNotCompatibleMessage,
                    versionText,
                    unsupportedVersions);
            }
            else if (string.IsNullOrEmpty(unsupportedVersions))
            {
                message = string.Format(Properties.Resources.WorkVisualOnlyCompatibleMessage,
                    versionText,
                    supportedVersions);
            }
            else
            {
                message = string
                    .Format(Properties.Resources.WorkVisualBothCompatiblesMessage,
                        versionText,
                        supportedVersions,
                        unsupportedVersions);
            }
            this.ErrorMessage = message;
            return false;
        }

        /// <summary>
        ///     Compatible with legacy dependencies for options
        /// </summary>
        /// <param name="fullProductVersion">The version of the running products.exe</param>
        /// <returns>Returns <c>true</c> if the option is compatible with legacy versions of products.exe, otherwise <c>false</c></returns>
        private bool IsCompatibleWithLegacyVersions(Version fullProductVersion)
        {
            // WOV 5.0
            if (fullProductVersion.Major.Equals(5))
            {
                // A running 5.0.x accepts an option if the option's Wov dependency accepts version
                // 4.0.
                if (fullProductVersion.Minor.Equals(0))
                {
                    return DependencyVersionChecker.IsVersionValid(
                        DependencyApplication.Wov, new Version(4, 0),
                        this.kopFileInfo.Metadata.Dependencies
                    );
                }
            }

            // WOV 6.0
            if (fullProductVersion.Major.Equals(6))
            {
                if (fullProductVersion.Minor.Equals(0))
                {
                    // A running 6.0.x accepts 4.0.99 or 5.0.99. For example, an option whose range
                    // covers 5.0.99 installs on 6.0.
                    return DependencyVersionChecker.IsVersionValid(
                               DependencyApplication.Wov, new Version(4, 0, 99), 
                               this.kopFileInfo.Metadata.Dependencies
                           ) 
                           || DependencyVersionChecker.IsVersionValid(
                               DependencyApplication.Wov, new Version(5, 0, 99),
                               this.kopFileInfo.Metadata.Dependencies
                           );
                }
            }

            // WOV 8.0
            if (fullProductVersion.Major.Equals(8))
            {
                if (fullProductVersion.Minor.Equals(0))
                {
                    // A running 8.0.x accepts any of 4.0.99, 5.0.99 or 6.0.99; no legacy rule is
                    // defined for 7.0 here.
                    return DependencyVersionChecker.IsVersionValid(
                               DependencyApplication.Wov, new Version(4, 0, 99), 
                               this.kopFileInfo.Metadata.Dependencies
                           ) 
                           || DependencyVersionChecker.IsVersionValid(
                               DependencyApplication.Wov, new Version(5, 0, 99),
                               this.kopFileInfo.Metadata.Dependencies
                           ) 
                           || DependencyVersionChecker.IsVersionValid(
                               DependencyApplication.Wov, new Version(6, 0, 99),
                               this.kopFileInfo.Metadata.Dependencies
                           );
                }
            }

            // Any other major and minor pair, such as 6.1 or 7.0, has no legacy fallback.
            return false;
        }

        internal void ReadMissingDependencies()
        {
            // Runs the same metadata check as the install path but without building a message. It
            // also refreshes restartNeeded as a side effect.
            var result = this.extensionManagerDependencyChecker.CheckMetaDataDependencies(
                this.kopFileInfo,
                this.installedOptions.ToList());
            this.restartNeeded = result.RestartNeeded;

            foreach (var dependency in result.MissingDependencies)
            {
                this.MissingDependencies.Add(dependency);
            }

            // The either-option check is read from the file path, whereas the metadata check above
            // is read from the parsed kop file info.
            foreach (var dependency in this.extensionManagerDependencyChecker.CheckEitherOptionDependencies(
                             this.FileName,
                             this.installedOptions.ToList())
                         .MissingEitherOptionDependencies)
            {
                this.MissingEitherOptionDependencies.Add(dependency);
            }
        }

        /// <summary>
        ///     Recursive determination of the ability to install the current option package, considering option packages
        ///     that are already installed or currently being installed. We need to check circular dependencies as the following
        ///     recursion
        ///     might take forever otherwise.
        /// </summary>
        /// <param name="currentlyInstalling">
        ///     All option packages that are currently marked for installation but not yet completely installed.
        /// </param>
        /// <returns>Returns <c>true</c> if <paramref name="currentlyInstalling"/> contains at least one circular dependency.</returns>
        internal bool CheckForCircularDependencies([CanBeNull]IEnumerable<OptionPackageInstallItem> currentlyInstalling)
        {
            // Loads the kop file info on demand. If loading fails, the caller gets an exception
            // rather than a false result.
            if (this.kopFileInfo == null && !this.TryGetKopFileInfo())
            {
                throw new InvalidOperationException("kopFileInfo is missing");
            }

            if (this.OptionPackage == null)
            {
                // TryInitializeDependencies wraps any read failure in an
                // InvalidOperationException.
                this.TryInitializeDependencies();
            }

            // The list is copied because the recursive check adds this item to it; the caller's
            // sequence stays unchanged, and a null sequence is treated as empty.
            List<OptionPackageInstallItem> currentlyInstallingList = currentlyInstalling?.ToList() ?? new List<OptionPackageInstallItem>();
            currentlyInstallingList.ForEach(x =>
            {
                // Reloading resets each item's kopFileInfo and OptionName. Its boolean result is
                // ignored, but TryInitializeDependencies throws if the package cannot be read.
                x.TryGetKopFileInfo();
                x.TryInitializeDependencies();
            });

            // Options in active profiles whose DisplayName equals an identifier among this
            // package's dependencies, that is, the installed packages it directly depends on.
            var dependentOptions = this.optionProfileManager.GetOptions(
                    x => this.kopFileInfo.Dependencies.Any(y => y.Identifier == x.DisplayName),
                    x => x.IsActive)
                .Select(x => new OptionPackage(x)).ToList();
            return this.CheckCircularDependenciesRecursively(dependentOptions, currentlyInstallingList);
        }

        /// <summary>
        ///     Reads the kop file info based on the set <see cref="FileName"/> and stores it in the internal datastructure.
        /// </summary>
        /// <returns>Returns whether the process was successful or not.</returns>
        internal bool TryGetKopFileInfo()
        {
            // Cleared first, so a failed build leaves kopFileInfo null rather than stale.
            this.kopFileInfo = null;
            try
            {
                this.kopFileInfo = this.kopFileInfoBuilder.BuildKopFileInfo(this.FileName);
                // For example, a kop file named Gripper with version 2.1 yields "Gripper (V2.1)".
                this.OptionName = string.Format("{0} (V{1})", this.kopFileInfo.Name, this.kopFileInfo.Version);
                return true;
            }
            catch (Exception e)
            {
                MessageLogger.WriteError("General", "UnableToLoadOptionLogMessage",
                    "BelneVel.BrisaLio.Properties.Resources", e.ToString());
                // The full exception goes to the log; the user only sees the generic resource
                // text.
                this.ErrorMessage = Properties.Resources.UnableToLoadOption;
                return false;
            }
        }

        /// <summary>
        ///     Initialize option package with kop file info.
        /// </summary>
        private void TryInitializeDependencies()
        {
            // Does nothing once a package is already set, so calling it repeatedly is cheap.
            if (this.OptionPackage != null)
            {
                return;
            }
            try
            {
                this.OptionPackage = this.optionPackageAccess.GetOptionPackage(this.kopFileInfo.FullFileName, false);
            }
            catch (Exception)
            {
                throw new InvalidOperationException("kopFileInfo is missing");
            }
        }

        private bool CheckCircularDependenciesRecursively(IEnumerable<OptionPackage> dependentOptions,
            List<OptionPackageInstallItem> currentlyInstalling)
        {
            // Adding this item makes the new version of this package part of the state after the
            // install.
            currentlyInstalling.Add(this);
            // A null option predicate, together with the active-profile filter, takes every option
            // that is currently active.
            var alreadyInstalled = this.optionProfileManager.GetOptions(null, x => x.IsActive)
                .Select(x => new OptionPackage(x))
                .ToList();
            List<OptionPackage> afterInstall = this.CalculateAfterInstall(alreadyInstalled, currentlyInstalling);
            // Direct dependencies made of the installed ones plus the items being installed that
            // this package names and whose version it supports.
            var dependants = dependentOptions
                .Union(currentlyInstalling
                    .Where(installing => this.OptionPackage.OptionData.Dependencies.Any(myDependency => myDependency.Identifier == installing.OptionPackage.DisplayName))
                    .Select(x => new OptionPackage(x.OptionPackage))
                    .Where(dependency => new OptionPackage(this.OptionPackage).IsSupportedDependency(dependency)))
                .ToList();
            var dependencies = this.GatherDependencies(dependants, afterInstall);
            // A cycle exists when this package's own DisplayName turns up among the dependencies
            // gathered from its own dependencies.
            return dependencies.Any(x => x.Identifier == this.OptionPackage.DisplayName);
        }

        private List<OptionPackage> CalculateAfterInstall(IEnumerable<OptionPackage> alreadyInstalled,
            IEnumerable<OptionPackageInstallItem> currentlyInstalling)
        {
            // Items being installed replace an installed entry with the same identifier, or are
            // appended. For example, [A 1.0, B 2.0] plus [A 1.1, C 1.0] gives [A 1.1, B 2.0, C
            // 1.0].
            var afterInstall = new List<OptionPackage>(alreadyInstalled);
            foreach (OptionPackageInstallItem optionPackageInstallItem in currentlyInstalling)
            {
                if (afterInstall.Any(x => x.Identifier == optionPackageInstallItem.OptionPackage.DisplayName))
                {
                    var index = afterInstall.FindIndex(x => x.Identifier == optionPackageInstallItem.OptionPackage.DisplayName);
                    afterInstall[index] = new OptionPackage(optionPackageInstallItem.OptionPackage);
                }
                else
                {
                    afterInstall.Add(new OptionPackage(optionPackageInstallItem.OptionPackage));
                }
            }
            return afterInstall;
        }

        private IEnumerable<OptionPackage> GatherDependencies(IReadOnlyCollection<OptionPackage> dependentOptions,
            IEnumerable<OptionPackage> afterInstall)
        {
            // Expansion stops once this package itself is among the options being expanded.
            if (dependentOptions.Any(x => x.Identifier == this.OptionPackage.DisplayName))
            {
                return Enumerable.Empty<OptionPackage>();
            }
            // A private pool that shrinks as packages are matched, so each package is expanded at
            // most once and the recursion ends even on cycles.
            List<OptionPackage> afterInstallAdaptable = afterInstall.ToList();
            List<OptionPackage> dependencies = new List<OptionPackage>();
            List<OptionPackage> includedDependencies = new List<OptionPackage>();
            foreach (OptionPackage dependentOption in dependentOptions)
            {
                // Matches a pool package by its identifier against the dependency name, and only
                // if the dependent option supports that package's version.
                dependencies = afterInstallAdaptable.Where(x => dependentOption.OptionDependencies.Any(y => y.Name == x.Identifier &&
                    dependentOption.IsSupportedDependency(x))).ToList();
                afterInstallAdaptable.RemoveAll(x => dependencies.Any(y => y.Identifier == x.Identifier));
                includedDependencies = this.GatherDependencies(dependencies, afterInstallAdaptable).ToList();
            }
            return dependencies.Union(includedDependencies);
        }

        /// <summary>
        /// Joins the descriptions with ", ". For example, two dependencies give "X 1.0 or later, Y
        /// (any version)", with the wording coming from the parser and resources.
        /// </summary>
        private static string FormatMissingDependenciesDescription(IEnumerable<Dependency> missingDependencies)
        {
            var missingDependencyDescriptions = new List<string>();
            foreach (var dependency in missingDependencies)
            {
                var dependencyDescription = GetMissingDependencyDescription(dependency);
                missingDependencyDescriptions.Add(dependencyDescription);
            }
            return string.Join(", ", missingDependencyDescriptions);
        }

        private static string GetHumanReadableVersionsList(
            IKopFileInfo kopFileInfo, 
            string dependencyId, 
            string dependencyName,
            bool isSupported)
        {
            // Only Tool-type dependencies are considered, matched case-insensitively, and only the
            // first match is used. A missing entry yields an empty string, which selects the
            // message variant in the compatibility checks.
            Dependency dependency = kopFileInfo.Metadata.Dependencies.FirstOrDefault(d => 
                d.DependencyType == DependencyType.Tool && d.Identifier.Equals(dependencyId, StringComparison.OrdinalIgnoreCase)
            );
            if (dependency == null)
            {
                return string.Empty;
            }

            var humanReadableList = new List<string>();
            // Versions are sorted by the minimum version of their parsed NuGet-style range, so the
            // list reads from oldest to newest.
            foreach (var version in dependency.Versions.Where(v => v.IsSupported == isSupported).OrderBy(v => new Version(NuGetVersionParser.Parse(v.Version).MinimumVersion)))
            {
                ParsedDependencyVersion parsedVersion = NuGetVersionParser.Parse(version.Version);
                humanReadableList.Add(parsedVersion.ToHumanReadableString(dependencyName));
            }

            return string.Join(", ", humanReadableList);
        }

        private static string GetMissingDependencyDescription(Dependency missingDependency)
        {
            List<string> supportedVersions = missingDependency.Versions.Where(v => v.IsSupported).Select(v => v.Version).ToList();
            // Renders only the ranges flagged as supported. If none are flagged, whether the list
            // is empty or all unsupported, the identifier is shown with the any-version text.
            if (supportedVersions.Any())
            {
                return string.Join(", ", supportedVersions
                    .Select(v => NuGetVersionParser.Parse(v).ToHumanReadableString(missingDependency.Identifier))
                    .ToArray());
            }
            return missingDependency.Identifier + " (" + Properties.Resources.AnyVersion + ")";
        }

        private static void ShowFolderInExplorer(string folderPath)
        {
            // Opens explorer.exe from the system folder and passes the folder path as its
            // command-line argument.
            Process.Start(new ProcessStartInfo
            {
                FileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "explorer.exe"),
                Arguments = folderPath
            });
        }

        private IEnumerable<LandaliaOptionPackage> GetOptionsWithWoVExternalTools(IEnumerable<LandaliaOptionPackage> options)
        {
            // A new configuration reader is created for each call, and it loads every option's
            // configuration from its path.
            KopConfigurationAccess kopConfigurationAccess = new KopConfigurationAccess();
            return options.Where(option => this.GetWoVExternalTools(option, kopConfigurationAccess).Any());
        }

        private IEnumerable<ExternalToolMetaData> GetWoVExternalTools(LandaliaOptionPackage option, IKopConfigurationAccess kopConfigurationAccess)
        {
            // Keeps only external tools that have at least one execution of the WorkVisual
            // execution metadata type.
            return kopConfigurationAccess
                .Load(option.Path, option.OptionData.SchemaVersion, true)
                .ExternalTools
                .Where(tool => tool.ExternalToolExecutions
                    .Any(execution => execution is WorkVisualExternalToolExecutionMetaData));
        }

        private void CancelUpdateCommandExecute(object obj)
        {
            // Works from any state, unlike ValidUpdateCommandExecute; it always finishes the item
            // as Skipped.
            this.InstallationStatus = InstallationState.Skipped;
            this.ErrorMessage = Properties.Resources.UpdateOptionPackageSkipped;
            this.ShowQuestion = false;
            this.FireInstallationFinished();
        }

        private bool CheckEitherOptionDependencies()
        {
            // Each missing group means none of its alternatives is present. One line per group is
            // built, so two groups give "- A or B" and "- C or D", with the localized word used
            // for "or".
            var result = this.extensionManagerDependencyChecker.CheckEitherOptionDependencies(
                this.FileName,
                this.installedOptions.ToList());
            if (!result.MissingEitherOptionDependencies.Any())
            {
                return true;
            }

            var dependencyToResolveListBuilder = new StringBuilder();

            foreach (var eitherOptionDependency in result.MissingEitherOptionDependencies)
            {
                dependencyToResolveListBuilder.Append("- ");
                var missingDependencies = eitherOptionDependency.Dependencies.Select(GetMissingDependencyDescription).ToArray();
                dependencyToResolveListBuilder.AppendLine(string.Join(ExtensionManagerResources.or, missingDependencies));
            }

            this.ErrorMessage = string.Format(Properties.Resources.EitherOptionDependencyForOptionPackageMissing, dependencyToResolveListBuilder);
            DebugLogger.WriteInfo("Debug", this.ErrorMessage);
            return false;
        }

        private void CheckInstalledDependenciesCompatibilityWhenUpdating()
        {
            // The root node stands for the new version of this package; the checker attaches
            // installed options that would become invalid under it.
            this.optionPackageDependency =
                new OptionPackageDependency(this.kopFileInfo.Name, this.kopFileInfo.Version, true);

            IEnumerable<InstalledOptionData> optionsToCheck = this.installedOptions.Where(x =>
                x.PreparationState != PreparationState.RegisteredForUninstall &&
                x.PreparationState != PreparationState.Uninstalled);

            this.dependencyChecker.FillDependencyHierarchyWithInvalidOptionPackages(
                this.optionPackageDependency,
                optionsToCheck.Select(x => x.Package).ToList()
            );
            // With no invalid dependents the question is cleared and the install starts straight
            // away with the stored action.
            if (!this.optionPackageDependency.DependentChildren.Any())
            {
                this.ShowQuestion = false;
                this.ErrorMessage = null;
                this.Install(this.kopFileInstallerInstallAction);
                return;
            }

            // Depth 0 formats the hierarchy from the root.
            var invalidPackagesText = this.dependencyChecker.GetInvalidOptionsText(optionPackageDependency, depth: 0);
            this.ErrorMessage = string.Format(
                CultureInfo.CurrentCulture,
                ExtensionManagerResources.removeDependentChildrenOnBaseUpdate,
                this.kopFileInfo.Name,
                invalidPackagesText);
            // Leaves the item waiting; ValidUpdateCommand then runs RemoveDependencies, and
            // CancelUpdateCommand skips the item.
            this.InstallationStatus = InstallationState.QuestionRemoveDependencies;
            this.ShowQuestion = true;
        }

        private bool CheckMetaDataDependencies()
        {
            var result = this.extensionManagerDependencyChecker.CheckMetaDataDependencies(
                this.kopFileInfo,
                this.installedOptions.ToList());
            // Stored before the success test, so a later call to DoPreconditionChecksAndInstall
            // sees the current value even when this check fails.
            this.restartNeeded = result.RestartNeeded;
            if (result.Successful)
            {
                return true;
            }

            string missingDependencyListText;
            try
            {
                // A failure while rendering version ranges is reported as a consistency failure of
                // the file rather than as a missing dependency.
                missingDependencyListText = FormatMissingDependenciesDescription(result.MissingDependencies);
            }
            catch (Exception)
            {
                this.ErrorMessage = string.Format(CultureInfo.CurrentUICulture,
                    Properties.Resources.ConsistencyCheckFailed, this.FileName);
                MessageLogger.WriteWarning("General", "ConsistencyCheckFailed",
                    "BelneVel.BrisaLio.Properties.Resources", this.FileName);
                return false;
            }
            this.ErrorMessage = string.Format(Properties.Resources.DependencyForOptionPackageMissing, missingDependencyListText);
            DebugLogger.WriteInfo("Debug", this.ErrorMessage);
            return false;
        }

        private void FireInstallationFinished()
        {
            this.InstallationFinished?.Invoke(this, EventArgs.Empty);
        }

        private void Install(Action kopInstallerAction)
        {
            // Handlers are attached before the install action runs, so even a synchronous install
            // cannot complete before they are in place.
            this.kopFileInstaller = this.kopFileInstallerFactory.GetKopFileInstaller(this.kopFileInfoBuilder, false);
            this.kopFileInstaller.TaskProgressChanged += this.TaskProgressChanged;
            this.kopFileInstaller.TaskAborted += this.TaskAborted;
            this.kopFileInstaller.TaskCompleted += this.PackageInstallationCompleted;
            // The busy flags are set before invoking. With a synchronous install, the completion
            // or abort handler can clear them again before this method returns.
            this.IsBusy = true;
            this.InstallationInProgress = true;
            this.InstallationStatus = InstallationState.Installing;
            kopInstallerAction.Invoke();
        }

        private bool IsOptionUpdate()
        {
            // Two sources are checked: the package store by Name, and the installed list by
            // DisplayName, with entries that are already Uninstalled ignored.
            var isContained = this.optionPackageAccess.IsPackageContained(this.kopFileInfo.Name);
            var andalusiteInstalledOption = this.installedOptions.FirstOrDefault(x =>
                x.Name.Equals(this.kopFileInfo.DisplayName, StringComparison.InvariantCultureIgnoreCase));
            var isAndalusiteContained = andalusiteInstalledOption != null &&
                                        andalusiteInstalledOption.PreparationState != PreparationState.Uninstalled;
            if (!isContained && !isAndalusiteContained)
            {
                // Returning false lets the install go ahead as a new install. This also happens
                // when only the package store knows the name.
                return false;
            }

            // If removing the installed version would itself need a restart, the update is refused
            // outright instead of asking the user.
            if (this.extensionManager.IsRestartNeededForUninstall(this.kopFileInfo.Name) && isAndalusiteContained)
            {
                this.InstallationStatus = InstallationState.ConsistencyError;
                this.ErrorMessage = string.Format(
                    CultureInfo.InvariantCulture,
                    ExtensionManagerResources.updatePackageNotPossibleUninstallPackage,
                    andalusiteInstalledOption.Name,
                    andalusiteInstalledOption.Version,
                    this.kopFileInfo.DisplayName,
                    this.kopFileInfo.Version);
                this.FireInstallationFinished();
                return true;
            }

            // The installed version text is parsed with new Version, which throws on a malformed
            // string; equal versions end as AlreadyInstalled.
            if (isAndalusiteContained && new Version(andalusiteInstalledOption.Version).Equals(this.kopFileInfo.Version))
            {
                this.InstallationStatus = InstallationState.AlreadyInstalled;
                this.ErrorMessage = string.Format(
                    Properties.Resources.OptionPackageAlreadyInstalledSameVersion,
                    this.kopFileInfo.DisplayName,
                    this.kopFileInfo.Version);
                this.FireInstallationFinished();
                return true;
            }

            // A different installed version leads to a question; ErrorMessage carries the old and
            // the new version numbers.
            if (isAndalusiteContained)
            {
                this.InstallationStatus = InstallationState.QuestionUpdatePackage;
                this.ShowQuestion = true;
                this.ErrorMessage = string.Format(
                    Properties.Resources.UpdateOptionPackageQuestion,
                    andalusiteInstalledOption.Version,
                    this.kopFileInfo.Version);
                return true;
            }

            // Only reached when the store contains the package but the installed list has no
            // active entry for it.
            return false;
        }

        private void PackageInstallationCompleted(object sender, TaskCompletedEventArgs e)
        {
            // The installer's completion arguments override the restart, reboot and package values
            // that any earlier path may have set.
            this.PreparationState = PreparationState.None;
            ApplicationRestartNeeded = e.ApplicationRestartNeeded;
            RebootNeeded = e.RebootNeeded;
            OptionPackage = e.OptionPackage;
            this.InstallationStatus = InstallationState.Installed;
            this.IsBusy = false;
            this.InstallationInProgress = false;
            // Listeners are notified before the folder opens, so they run before Explorer is
            // launched.
            this.FireInstallationFinished();
            if (this.optionPackageAccess.HasInstalledUserAccessibleDirs(e.OptionPackage.OptionData))
            {
                ShowFolderInExplorer(this.optionPackageAccess.GetUserAccessibleDirectory(e.OptionPackage.OptionData));
            }
        }

        private void RemoveDependencies()
        {
            this.ShowQuestion = false;
            this.ErrorMessage = null;

            // Packages are visited in reverse of the order the checker returns. Entries already
            // registered for uninstall, or whose uninstallation has been triggered, are skipped.
            foreach (var childToRemove in this.dependencyChecker.GetLandaliaOptionPackages(this.optionPackageDependency).Reverse())
            {
                var viewModelToRemove = this.installedOptions.FirstOrDefault(viewModel =>
                    viewModel.Name == childToRemove.Name &&
                    viewModel.PreparationState != PreparationState.RegisteredForUninstall);
                if (viewModelToRemove != null && !viewModelToRemove.UninstallationTriggered)
                {
                    this.optionAndOptionDependenciesRemover.RemoveOptionAndDependencies(viewModelToRemove, this.installedOptions.ToList());
                }
            }
            // Installs with the action stored by InstallAsync or InstallSync once the dependents
            // have been handed to the remover.
            this.Install(this.kopFileInstallerInstallAction);
        }

        private void TaskAborted(object sender, TaskAbortedEventArgs e)
        {
            if (e.Exception != null)
            {
                // An ExtensionInstallerException wrapped as the inner exception gives the message
                // shown. Without an exception, the previous ErrorMessage is kept.
                var exception = e.Exception.InnerException as ExtensionInstallerException ?? e.Exception;
                this.ErrorMessage = exception.Message;
            }
            this.InstallationStatus = InstallationState.InstallationError;
            this.IsBusy = false;
            this.InstallationInProgress = false;
            this.FireInstallationFinished();
        }

        private void TaskProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            this.InstallationProgress = e.ProgressPercentage;
            // Becomes null when the installer reports a state that is not a string.
            this.InstallationMessage = e.UserState as string;
        }

        private void ValidUpdateCommandExecute(object obj)
        {
            // Two-step consent: the update question leads to the dependency check, which may ask a
            // second question that this same command then answers by removing the dependents.
            switch(this.InstallationStatus)
            {
                case InstallationState.QuestionUpdatePackage:
                    this.CheckInstalledDependenciesCompatibilityWhenUpdating();
                    break;
                case InstallationState.QuestionRemoveDependencies:
                    this.RemoveDependencies();
                    break;
                default:
                    throw new InvalidOperationException($"Unexpected InstallationStatus {this.InstallationStatus}");
            }
        }
    }
}
