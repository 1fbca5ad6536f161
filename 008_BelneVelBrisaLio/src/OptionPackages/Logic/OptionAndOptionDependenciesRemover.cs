/*
 * Uninstalls a chosen option package together with the installed packages that the dependency
 * checkers place in its hierarchy. RemoveOptionAndDependencies builds that hierarchy from the
 * options not already leaving, reverses the checker's flattened package list and appends the
 * chosen package last. RemoveAllOptionPackages then walks this order. For each package it raises
 * and logs RemoveRequested and optionally backs up the file. It then either registers the package
 * for uninstall on restart or deletes it through a kop file installer, synchronously or
 * asynchronously depending on waitForOptionPackageRemoval. Installer callbacks run FinishRemove
 * and raise RemoveCompleted. The InstalledOptionData entries serve as shared state: their
 * PreparationState, Status and UninstallationTriggered are changed in place and steer later
 * lookups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.Common.OptionPackage;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;
using BelneVel.DeploymentPackage.OptionPackage.Common.OptionPackageEventsImplementation;
using BelneVel.DeploymentPackage.OptionPackage.Dependencies;
using BelneVel.BrisaLio.OptionPackages.ViewModels;
using BelneVel.BrisaLio.Properties;
using BelneVel.BrisaLio.OptionPackages.Resources;

namespace BelneVel.BrisaLio.OptionPackages.Logic
{
    /// <summary>
    /// Represents a remover which uninstalls a option package and all of its dependencies.
    /// </summary>
    public class OptionAndOptionDependenciesRemover : IOptionAndOptionDependenciesRemover
    {
        private readonly IDependencyChecker dependencyChecker;
        private readonly IExtensionManager extensionManager;
        private readonly IExtensionManagerDependencyChecker extensionManagerDependencyChecker;
        private readonly IFileSystemAccess fileSystemAccess;
        private readonly IKopFileInfoBuilder kopFileInfoBuilder;
        private readonly IKopFileInstallerFactory kopFileInstallerFactory;
        /// <summary>
        /// Set only by the second and third constructors, so an instance built with the first one
        /// stays false and always deletes through DeleteAsync.
        /// </summary>
        private readonly bool waitForOptionPackageRemoval;
        /// <summary>
        /// Not injected: every instance takes the shared OptionPackageEventsHandler.Instance, so
        /// all removers raise their events through the same handler.
        /// </summary>
        private readonly IOptionPackageEventsHandler optionPackageEventsHandler;
        /// <summary>
        /// Stays null unless the third constructor is called with createBackup true;
        /// BackupOptionPackage reads null as backups switched off.
        /// </summary>
        private readonly string backupFolder;

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionAndOptionDependenciesRemover"/> class.
        /// </summary>
        /// <param name="dependencyChecker">The dependency checker.</param>
        /// <param name="extensionManager">The extension manager.</param>
        /// <param name="extensionManagerDependencyChecker">The dependency checker for either extension manager dependencies.</param>
        /// <param name="landaliaMessageBoxLauncher">The message box launcher.</param>
        /// <param name="kopFileInstallerFactory">The kop file installer factory</param>
        /// <param name="kopFileInfoBuilder">The kop file info builder.</param>
        /// <param name="fileSystemAccess">The file system access.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown if <paramref name="dependencyChecker"/> or <paramref name="extensionManager"/> is null.
        /// </exception>
        public OptionAndOptionDependenciesRemover(
            [NotNull] IDependencyChecker dependencyChecker,
            [NotNull] IExtensionManager extensionManager,
            [NotNull] IExtensionManagerDependencyChecker extensionManagerDependencyChecker,
            ILandaliaMessageBoxLauncher landaliaMessageBoxLauncher,
            [NotNull] IKopFileInstallerFactory kopFileInstallerFactory,
            [NotNull] IKopFileInfoBuilder kopFileInfoBuilder,
            [NotNull] IFileSystemAccess fileSystemAccess)
        {
            // Every injected dependency except the message box launcher is checked here, before
            // any field is assigned, so a failing call leaves no partly set instance.
            if (dependencyChecker == null)
            {
                throw new ArgumentNullException("dependencyChecker");
            }

            if (extensionManager == null)
            {
                throw new ArgumentNullException("extensionManager");
            }

            if (extensionManagerDependencyChecker == null)
            {
                throw new ArgumentNullException("extensionManagerDependencyChecker");
            }

            if (kopFileInstallerFactory == null)
            {
                throw new ArgumentNullException("kopFileInstallerFactory");
            }

            if (kopFileInfoBuilder == null)
            {
                throw new ArgumentNullException("kopFileInfoBuilder");
            }

            if (fileSystemAccess == null)
            {
                throw new ArgumentNullException("fileSystemAccess");
            }

            this.dependencyChecker = dependencyChecker;
            this.extensionManager = extensionManager;
            this.extensionManagerDependencyChecker = extensionManagerDependencyChecker;
            this.kopFileInstallerFactory = kopFileInstallerFactory;
            this.kopFileInfoBuilder = kopFileInfoBuilder;
            this.fileSystemAccess = fileSystemAccess;
            this.optionPackageEventsHandler = OptionPackageEventsHandler.Instance;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionAndOptionDependenciesRemover"/> class.
        /// </summary>
        /// <param name="dependencyChecker">The dependency checker.</param>
        /// <param name="extensionManager">The extension manager.</param>
        /// <param name="extensionManagerDependencyChecker">The dependency checker for extension manager dependencies.</param>
        /// <param name="kopFileInstallerFactory">The kop file installer factory.</param>
        /// <param name="kopFileInfoBuilder">The kop file info builder.</param>
        /// <param name="fileSystemAccess">The file system access.</param>
        /// <param name="waitForOptionPackageRemoval">If set to <c>true</c> all option packages will be uninstalled in a synchronous order.</param>
        public OptionAndOptionDependenciesRemover(
            [NotNull] IDependencyChecker dependencyChecker,
            [NotNull] IExtensionManager extensionManager,
            [NotNull] IExtensionManagerDependencyChecker extensionManagerDependencyChecker,
            [NotNull] IKopFileInstallerFactory kopFileInstallerFactory,
            [NotNull] IKopFileInfoBuilder kopFileInfoBuilder,
            [NotNull] IFileSystemAccess fileSystemAccess,
            bool waitForOptionPackageRemoval)
            : this(
                dependencyChecker,
                extensionManager,
                extensionManagerDependencyChecker,
                null,
                kopFileInstallerFactory,
                kopFileInfoBuilder,
                fileSystemAccess)
        {
            // Assigned after the chained constructor has validated and stored the other
            // dependencies; the message box launcher is always passed as null on this path.
            this.waitForOptionPackageRemoval = waitForOptionPackageRemoval;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OptionAndOptionDependenciesRemover"/> class that can
        /// keep a copy of every option package it removes.
        /// </summary>
        /// <param name="createBackup">If set to <c>true</c> each removed package file is copied first into
        /// the "Recovered Options" folder under the temporary folder of <paramref name="fileSystemAccess"/>.</param>
        public OptionAndOptionDependenciesRemover(
            [NotNull] IDependencyChecker dependencyChecker,
            [NotNull] IExtensionManager extensionManager,
            [NotNull] IExtensionManagerDependencyChecker extensionManagerDependencyChecker,
            [NotNull] IKopFileInstallerFactory kopFileInstallerFactory,
            [NotNull] IKopFileInfoBuilder kopFileInfoBuilder,
            [NotNull] IFileSystemAccess fileSystemAccess,
            bool waitForOptionPackageRemoval = false,
            bool createBackup = false)
            : this(
                dependencyChecker,
                extensionManager,
                extensionManagerDependencyChecker,
                kopFileInstallerFactory,
                kopFileInfoBuilder,
                fileSystemAccess,
                waitForOptionPackageRemoval)
        {
            // The temporary folder is only queried when a backup is wanted; for a temporary folder
            // T, copies go to T\Recovered Options, which BackupOptionPackage creates on first use.
            if (createBackup)
            {
                this.backupFolder = Path.Combine(fileSystemAccess.GetTemporaryFolder(), "Recovered Options");
            }
        }

        /// <summary>
        /// Removes the option and its dependencies from file system.
        /// </summary>
        /// <param name="optionToRemove">The option to remove.</param>
        /// <param name="installedOptions">The list of all installed options.</param>
        public void RemoveOptionAndDependencies(InstalledOptionData optionToRemove, IList<InstalledOptionData> installedOptions)
        {
            // Build the hierarchy first, then flatten and reverse it, then append the selected
            // package; if the checker returns [A, B], the removal order becomes [B, A, selected].
            OptionPackageDependency optionDependencies = GetOptionDependencies(optionToRemove, installedOptions);
            List<LandaliaOptionPackage> allOptionPackagesToRemove = new List<LandaliaOptionPackage>();
            var reversedOptionPackageDependencies = GetReversedOptionPackageDependenciesToRemove(optionDependencies);
            allOptionPackagesToRemove.AddRange(reversedOptionPackageDependencies);
            // Added even if the hierarchy already listed it; the second pass over the same entry
            // is skipped in RemoveAllOptionPackages by its state or UninstallationTriggered flag.
            allOptionPackagesToRemove.Add(optionToRemove.Package);

            RemoveAllOptionPackages(allOptionPackagesToRemove, installedOptions);
        }

        private static IEnumerable<InstalledOptionData> GetOptionPackagesNotRegisteredForUninstall(IEnumerable<InstalledOptionData> installedOptions)
        {
            // Packages already registered for uninstall or already uninstalled are left out, so
            // they are not counted as dependencies again; ToList fixes the result when this runs.
            return installedOptions
                .Where(x => x.PreparationState != PreparationState.RegisteredForUninstall && x.PreparationState != PreparationState.Uninstalled)
                .ToList();
        }

        private static void UpdateMessageOnOptionPackageAdapter(InstalledOptionData landaliaOptionPackageAdapter)
        {
            // Maps each state to its resource text; None and any state not listed here clear the
            // status to an empty string.
            switch (landaliaOptionPackageAdapter.PreparationState)
            {
                case PreparationState.RegisteredForUninstall:
                    landaliaOptionPackageAdapter.Status = ExtensionManagerResources.uninstallPreparedOption;
                    break;

                case PreparationState.RegisteredForUpdate:
                    landaliaOptionPackageAdapter.Status = ExtensionManagerResources.updatePrepared;
                    break;

                case PreparationState.RegisteredForInstall:
                    landaliaOptionPackageAdapter.Status = ExtensionManagerResources.installPrepared;
                    break;

                case PreparationState.Uninstalled:
                    landaliaOptionPackageAdapter.Status = ExtensionManagerResources.uninstalledOption;
                    break;

                case PreparationState.None:
                default:
                    landaliaOptionPackageAdapter.Status = string.Empty;
                    break;
            }
        }

        private void FinishRemove(InstalledOptionData landaliaOptionPackageViewModel)
        {
            LandaliaOptionPackage landaliaOptionPackage = landaliaOptionPackageViewModel.Package;

            // The extension manager is only told to uninstall when the package file is still on
            // disk when the installer finishes; in either case the entry ends as Uninstalled with
            // a matching status.
            if (fileSystemAccess.FileExists(landaliaOptionPackage.Path))
            {
                extensionManager.UninstallExtension(landaliaOptionPackage.Path, landaliaOptionPackage.Name, landaliaOptionPackage.Version.ToString());
            }

            landaliaOptionPackageViewModel.PreparationState = PreparationState.Uninstalled;
            UpdateMessageOnOptionPackageAdapter(landaliaOptionPackageViewModel);
        }

        private OptionPackageDependency GetOptionDependencies(
            InstalledOptionData selectedOption,
            IEnumerable<InstalledOptionData> installedOptions)
        {
            // The selected option becomes the root node; both checkers fill its hierarchy in place
            // and this same node is returned.
            var selectedOptionAsDependency = new OptionPackageDependency(
                selectedOption.Name,
                selectedOption.Package.Version,
                true);

            // Materialised once so both checkers below see the same set; the Select on the next
            // line reads lazily from this list.
            var landaliaDependencies = GetOptionPackagesNotRegisteredForUninstall(installedOptions).ToList();
            var negligableDependencies = landaliaDependencies.Select(x => x.Package);

            // The package-based checker runs before the either-option checker, which gets the
            // InstalledOptionData entries rather than the bare packages.
            this.dependencyChecker.FillDependencyHierarchy(selectedOptionAsDependency, negligableDependencies);
            this.extensionManagerDependencyChecker.FillEitherOptionDependencyHierarchy(selectedOptionAsDependency, landaliaDependencies);

            return selectedOptionAsDependency;
        }

        private IEnumerable<LandaliaOptionPackage> GetReversedOptionPackageDependenciesToRemove(OptionPackageDependency dependencyHierarchy)
        {
            // The flattened list from the checker is returned in reverse order, and the caller
            // removes it in that reversed order.
            return this.dependencyChecker.GetLandaliaOptionPackages(dependencyHierarchy).Reverse();
        }

        private void PrepareManagerForRestart(InstalledOptionData landaliaOptionPackageAdapter)
        {
            // Nothing is deleted here; the package is only registered for uninstall, and the
            // RegisteredForUninstall state keeps it out of later hierarchies and out of the lookup
            // in RemoveAllOptionPackages.
            this.extensionManager.RegisterExtensionForUnInstallation(
                landaliaOptionPackageAdapter.Package.Path,
                landaliaOptionPackageAdapter.Package.Name,
                landaliaOptionPackageAdapter.Package.Version.ToString());
            landaliaOptionPackageAdapter.PreparationState = PreparationState.RegisteredForUninstall;
            UpdateMessageOnOptionPackageAdapter(landaliaOptionPackageAdapter);
        }

        private void RemoveAllOptionPackages(IEnumerable<LandaliaOptionPackage> allOptionPackagesToRemove, IEnumerable<InstalledOptionData> installedOptions)
        {
            // The caller's sequence is read once into a list before the loop.
            List<InstalledOptionData> copiedOptions = installedOptions.ToList();
            foreach (LandaliaOptionPackage optionPackageToRemove in allOptionPackagesToRemove)
            {
                // Matched by name only, ignoring version, taking the first entry not registered
                // for uninstall; a package with no such entry is skipped silently.
                InstalledOptionData landaliaOptionPackageAdapter = copiedOptions.FirstOrDefault(
                    viewModel => viewModel.Package.Name == optionPackageToRemove.Name
                                 && !(viewModel.PreparationState == PreparationState.RegisteredForUninstall));

                // UninstallationTriggered is set before any deletion starts, so a package met
                // twice in the order (e.g. the selected one also inside its own hierarchy) is
                // deleted only once.
                if ((landaliaOptionPackageAdapter != null) && !landaliaOptionPackageAdapter.UninstallationTriggered)
                {
                    // The version is parsed from the entry's version string with System.Version,
                    // which throws on text it cannot parse.
                    OptionPackageEventsArgs removeRequestedEvent = new OptionPackageEventsArgs(
                        OptionPackageEventTypes.RemoveRequested,
                        optionPackageToRemove.Name,
                        new Version(landaliaOptionPackageAdapter.Version));
                    // Listeners get the event before it is logged, and both happen before any
                    // backup or removal of this package.
                    this.optionPackageEventsHandler.RaiseOptionPackageEvents(this, removeRequestedEvent);
                    removeRequestedEvent.GetTextAndLog(OptionPackageEventTypes.RemoveRequested);

                    // Backup runs ahead of both branches, so packages deferred to a restart are
                    // copied as well.
                    this.BackupOptionPackage(landaliaOptionPackageAdapter.Package);
                    // The extension manager decides per package name whether removal must wait for
                    // a restart; only when it does not is the file deleted now.
                    if (this.extensionManager.IsRestartNeededForUninstall(landaliaOptionPackageAdapter.Package.Name))
                    {
                        this.PrepareManagerForRestart(landaliaOptionPackageAdapter);
                    }
                    else
                    {
                        // Chooses between the installer's Delete and DeleteAsync; both paths set
                        // UninstallationTriggered and finish through the same TaskCompleted
                        // handling.
                        if (this.waitForOptionPackageRemoval)
                        {
                            this.AwaitRemoveOptionPackageFromDisk(landaliaOptionPackageAdapter);
                        }
                        else
                        {
                            this.RemoveOptionPackageFromDisk(landaliaOptionPackageAdapter);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the package file into the backup folder (overwriting an earlier copy) when backups
        /// are on and the file still exists.
        /// </summary>
        private void BackupOptionPackage(LandaliaOptionPackage optionPackage)
        {
            // Returns without copying when backups are off or the package file is already gone.
            if (this.backupFolder == null || !this.fileSystemAccess.FileExists(optionPackage.Path))
            {
                return;
            }

            this.fileSystemAccess.CreateDirectory(this.backupFolder);
            // Only the file name is kept, so packages in different folders with the same file name
            // share one backup slot and the later copy wins.
            var target = Path.Combine(this.backupFolder, Path.GetFileName(optionPackage.Path));
            // An earlier copy is removed first so that Copy writes into a free target path.
            if (this.fileSystemAccess.FileExists(target))
            {
                this.fileSystemAccess.DeleteFile(target);
            }

            this.fileSystemAccess.Copy(optionPackage.Path, target);
        }

        private void AwaitRemoveOptionPackageFromDisk(InstalledOptionData landaliaOptionPackageAdapter)
        {
            // A new installer is created for each package, so handlers attached below belong to
            // this package alone.
            IKopFileInstaller kopFileInstaller = this.kopFileInstallerFactory.GetKopFileInstaller(this.kopFileInfoBuilder, false);

            // Subscribed before Delete is called so a completion raised during the call is still
            // handled; this path attaches no TaskAborted handler, so an aborted delete leaves the
            // entry's state unchanged apart from UninstallationTriggered.
            kopFileInstaller.TaskCompleted += (kop, rebootNeeded) =>
            {
                this.FinishRemove(landaliaOptionPackageAdapter);
                this.RaiseRemoveCompleted(landaliaOptionPackageAdapter);
            };

            landaliaOptionPackageAdapter.UninstallationTriggered = true;
            kopFileInstaller.Delete(landaliaOptionPackageAdapter.Package.Path);
        }

        private void RemoveOptionPackageFromDisk(InstalledOptionData landaliaOptionPackageAdapter)
        {
            IKopFileInstaller kopFileInstaller = this.kopFileInstallerFactory.GetKopFileInstaller(this.kopFileInfoBuilder, false);

            // On abort the entry is still finished as uninstalled unless the message equals the
            // cancellation text; no RemoveCompleted event is raised on either abort path.
            kopFileInstaller.TaskAborted += (o, e) =>
            {
                if (e.Message != Properties.Resources.TxtDeinstallationCanceled)
                {
                    this.FinishRemove(landaliaOptionPackageAdapter);
                }
            };

            kopFileInstaller.TaskCompleted += (kop, rebootNeeded) =>
            {
                this.FinishRemove(landaliaOptionPackageAdapter);
                this.RaiseRemoveCompleted(landaliaOptionPackageAdapter);
            };

            landaliaOptionPackageAdapter.UninstallationTriggered = true;
            // Nothing here waits on DeleteAsync; finishing is left to the TaskAborted and
            // TaskCompleted handlers attached above.
            kopFileInstaller.DeleteAsync(landaliaOptionPackageAdapter.Package.Path);
        }

        private void RaiseRemoveCompleted(InstalledOptionData landaliaOptionPackageAdapter)
        {
            // RemoveCompleted uses the package name and the entry's version string, the same
            // sources as the RemoveRequested event, so the two events carry matching identity.
            OptionPackageEventsArgs removeCompletedEvent = new OptionPackageEventsArgs(
                OptionPackageEventTypes.RemoveCompleted,
                landaliaOptionPackageAdapter.Package.Name,
                new Version(landaliaOptionPackageAdapter.Version));
            this.optionPackageEventsHandler.RaiseOptionPackageEvents(this, removeCompletedEvent);
            removeCompletedEvent.GetTextAndLog(OptionPackageEventTypes.RemoveCompleted);
        }
    }
}
