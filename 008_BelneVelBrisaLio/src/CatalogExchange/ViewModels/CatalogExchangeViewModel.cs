/*
 * Builds its state at construction by reading the version from each catalog archive's metadata
 * entry. It then keeps the button flags in step with the selections and with the list of paths to
 * replace. The commands receive this instance and call its helpers to read an archive's version,
 * create a repository folder and copy files. Every property setter raises PropertyChanged. The
 * selection setters re-run EnableButtons themselves, but after changing CatalogsPathsToReplace or
 * an entry's IsSelected flag, EnableButtons must be called for the buttons to follow.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Linq;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AFApplicationCore.View;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.BrisaLio.CatalogExchange.Command;
using BelneVel.BrisaLio.CatalogExchange.Resources;

namespace BelneVel.BrisaLio.CatalogExchange.ViewModels
{
    /// <summary>
    /// View model of the catalog exchange dialog. It lists the installed Robots and
    /// ExternalKinematics catalogs (from the catalog directory) and the versions kept in its
    /// repository (<c>Repository/&lt;type&gt;/&lt;version&gt;/&lt;type&gt;.afc</c>), and holds the
    /// commands that import a catalog into the repository, remove one, pick the versions to use and
    /// exchange them with a restart.
    /// </summary>
    public class CatalogExchangeViewModel : ICatalogExchangeViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Folder that holds the installed catalogs; the repository is a subfolder of it.
        /// </summary>
        private readonly string catalogDirectory;
        private readonly IFileSystemAccess fileSystemAccess;
        private readonly Lazy<ICommand> importNewCatalogCommand;
        private readonly Lazy<ICommand> exchangeAndRestartCommand;
        private CatalogVersionViewModel selectedRobotCatalogVersion;
        private CatalogVersionViewModel selectedExternalKinematicsCatalogVersion;
        /// <summary>
        /// Version of the catalog to apply, per type; it starts as the installed version and is
        /// replaced by ReadZippedFileForVersion.
        /// </summary>
        private Version robotCatalogVersion;
        private Version externalKinematicsVersion;
        private bool applyChangesButtonEnabled;
        private bool removeRobotsCatalogButtonEnabled;
        private bool removeExternalKinematicsCatalogButtonEnabled;
        private bool exchangeButtonEnabled;
        /// <summary>
        /// Cancel starts enabled; the other flags stay false until EnableButtons runs at the end of
        /// construction.
        /// </summary>
        private bool cancelEnabled = true;

        public CatalogExchangeViewModel([NotNull] string catalogDirectory, string openedProject,
            [NotNull] ITheApplication theApplication,
            [NotNull] IFileSystemAccess fileSystemAccess,
            [NotNull] IDirectoryInfoFactory directoryInfoFactory,
            [NotNull] IFileInfoFactory fileInfoFactory,
            [NotNull] IOpenFileDialog openFileDialog,
            [NotNull] ILandaliaMessageBoxLauncher messageBoxLauncher)
        {
            // Only these two arguments are null-checked here; the others are captured by the lazy
            // command factories and used only when a command is first created.
            this.catalogDirectory = catalogDirectory ?? throw new ArgumentNullException(nameof(catalogDirectory));
            this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException(nameof(fileSystemAccess));
            this.OpenedProject = openedProject;

            this.ApplyChangesCommand = new ApplyChangesCommand(this);
            this.RemoveSelectedCatalogCommand = new RemoveSelectedCatalogCommand(this, fileSystemAccess);

            // The application is asked for only by the import (its dialogs) and the exchange (its restart): these
            // commands are made when first bound, on the dialog's thread, whose context the import posts back to.
            this.importNewCatalogCommand = new Lazy<ICommand>(() => new ImportNewCatalogCommandWithParameter(this, openFileDialog, messageBoxLauncher, fileSystemAccess, directoryInfoFactory, theApplication, fileInfoFactory));
            this.exchangeAndRestartCommand = new Lazy<ICommand>(() => new RestartAfterExchange(this, fileSystemAccess, directoryInfoFactory, messageBoxLauncher, theApplication, fileInfoFactory));

            // Loading fills both lists before the active entries are looked up below. The
            // installed entry is added first, so FirstOrDefault(IsActive) picks it, or gives null
            // when no catalog is installed.
            this.CurrentRobotCatalogVersion = this.LoadVersions(CatalogTypeEnums.Robots, this.AvailableRobotsVersions);
            this.CurrentExternalKinematicsVersion = this.LoadVersions(CatalogTypeEnums.ExternalKinematics, this.AvailableExternalKinematicsVersions);
            this.selectedRobotCatalogVersion = this.AvailableRobotsVersions.FirstOrDefault(x => x.IsActive);
            this.selectedExternalKinematicsCatalogVersion = this.AvailableExternalKinematicsVersions.FirstOrDefault(x => x.IsActive);
            // The versions to apply start equal to the installed ones, which may be null.
            this.robotCatalogVersion = this.CurrentRobotCatalogVersion;
            this.externalKinematicsVersion = this.CurrentExternalKinematicsVersion;
            this.EnableButtons();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ICommand ApplyChangesCommand { get; }

        /// <summary>
        /// Takes the <see cref="CatalogTypeEnums"/> to import as parameter.
        /// </summary>
        public ICommand ImportNewCatalogCommand => this.importNewCatalogCommand.Value;

        /// <summary>
        /// Takes the <see cref="CatalogTypeEnums"/> whose selected version is removed as parameter.
        /// </summary>
        public ICommand RemoveSelectedCatalogCommand { get; }

        public ICommand ExchangeAndRestartCommand => this.exchangeAndRestartCommand.Value;

        public ObservableCollection<CatalogVersionViewModel> AvailableRobotsVersions { get; } = new ObservableCollection<CatalogVersionViewModel>();

        public ObservableCollection<CatalogVersionViewModel> AvailableExternalKinematicsVersions { get; } = new ObservableCollection<CatalogVersionViewModel>();

        public CatalogVersionViewModel SelectedRobotCatalogVersion
        {
            get { return this.selectedRobotCatalogVersion; }
            set
            {
                // Re-evaluates every button, since both remove and apply depend on the selection.
                this.Set(ref this.selectedRobotCatalogVersion, value);
                this.EnableButtons();
            }
        }

        public CatalogVersionViewModel SelectedExternalKinematicsCatalogVersion
        {
            get { return this.selectedExternalKinematicsCatalogVersion; }
            set
            {
                this.Set(ref this.selectedExternalKinematicsCatalogVersion, value);
                this.EnableButtons();
            }
        }

        public Version RobotCatalogVersion
        {
            get { return this.robotCatalogVersion; }
            set { this.Set(ref this.robotCatalogVersion, value); }
        }

        public Version ExternalKinematicsVersion
        {
            get { return this.externalKinematicsVersion; }
            set { this.Set(ref this.externalKinematicsVersion, value); }
        }

        public Version CurrentRobotCatalogVersion { get; }

        public Version CurrentExternalKinematicsVersion { get; }

        /// <summary>
        /// Set only after a successful read in ReadZippedFileForVersion, whatever catalog type the
        /// file name indicates.
        /// </summary>
        public Version VersionFromCatalogFile { get; private set; }

        /// <summary>
        /// EnableButtons ignores null entries here and enables exchange only while some entry
        /// differs, ignoring case, from every active catalog path.
        /// </summary>
        public List<string> CatalogsPathsToReplace { get; } = new List<string>();

        public bool ApplyChangesButtonEnabled
        {
            get { return this.applyChangesButtonEnabled; }
            set { this.Set(ref this.applyChangesButtonEnabled, value); }
        }

        public bool RemoveRobotsCatalogButtonEnabled
        {
            get { return this.removeRobotsCatalogButtonEnabled; }
            set { this.Set(ref this.removeRobotsCatalogButtonEnabled, value); }
        }

        public bool RemoveExternalKinematicsCatalogButtonEnabled
        {
            get { return this.removeExternalKinematicsCatalogButtonEnabled; }
            set { this.Set(ref this.removeExternalKinematicsCatalogButtonEnabled, value); }
        }

        /// <summary>
        /// True when an applied version differs from the installed one, so exchanging (with the
        /// restart) has something to do.
        /// </summary>
        public bool ExchangeButtonEnabled
        {
            get { return this.exchangeButtonEnabled; }
            set { this.Set(ref this.exchangeButtonEnabled, value); }
        }

        public bool CancelEnabled
        {
            get { return this.cancelEnabled; }
            set { this.Set(ref this.cancelEnabled, value); }
        }

        public object View { get; set; }

        public string OpenedProject { get; }

        /// <summary>
        /// Remove is possible for a saved repository version that is not the installed one; apply
        /// for a selected version that is not the one applied yet; exchange once a path to replace
        /// is not the installed catalog.
        /// </summary>
        public void EnableButtons()
        {
            this.RemoveRobotsCatalogButtonEnabled = CanRemove(this.SelectedRobotCatalogVersion);
            this.RemoveExternalKinematicsCatalogButtonEnabled = CanRemove(this.SelectedExternalKinematicsCatalogVersion);
            // IsSelected marks the version already applied. With the installed robots entry
            // selected (IsSelected true), apply stays disabled; picking an archived entry, whose
            // IsSelected is false, enables it.
            this.ApplyChangesButtonEnabled = (this.SelectedRobotCatalogVersion != null && !this.SelectedRobotCatalogVersion.IsSelected)
                                             || (this.SelectedExternalKinematicsCatalogVersion != null && !this.SelectedExternalKinematicsCatalogVersion.IsSelected);
            // Example: the paths null and the installed robots catalog path leave exchange
            // disabled; adding an archived version's path enables it.
            this.ExchangeButtonEnabled = this.CatalogsPathsToReplace.Any(x => x != null && !this.IsInstalledPath(x));
        }

        public void RefreshUi()
        {
            // An empty property name tells WPF bindings that every property may have changed, so
            // all of them are read again.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
        }

        public bool ReadZippedFileForVersion(string catalogFilePath)
        {
            // Throws if the file is not a readable archive or has no parsable version; nothing is
            // assigned in that case.
            var version = ReadCatalogVersion(catalogFilePath);
            this.VersionFromCatalogFile = version;

            var nameWithoutExtension = Path.GetFileNameWithoutExtension(catalogFilePath);
            // The type comes only from the file name, compared case-sensitively: Robots with any
            // extension matches, while robots.afc does not.
            if (nameWithoutExtension == CatalogTypeEnums.Robots.ToString())
            {
                this.RobotCatalogVersion = version;
                return this.AvailableRobotsVersions.Any(x => x.Version == version);
            }

            if (nameWithoutExtension == CatalogTypeEnums.ExternalKinematics.ToString())
            {
                this.ExternalKinematicsVersion = version;
                return this.AvailableExternalKinematicsVersions.Any(x => x.Version == version);
            }

            // Any other file name leaves both per-type versions unchanged and reports no match,
            // although VersionFromCatalogFile is already set.
            return false;
        }

        public string GetDefaultCatalogDirectory()
        {
            return this.catalogDirectory;
        }

        public string CreateRepositoryStructure(string catalogFilePath, string repositoryDirectory, string catalogTypeDirectory, string version)
        {
            // No installed file to archive: there is nothing to place in the repository.
            if (string.IsNullOrEmpty(catalogFilePath))
            {
                return null;
            }

            var versionDirectory = Path.Combine(catalogTypeDirectory, version ?? new Version(0, 0, 0, 0).ToString());
            // Each CreateDirectory call also succeeds when the folder already exists.
            Directory.CreateDirectory(repositoryDirectory);
            Directory.CreateDirectory(catalogTypeDirectory);
            Directory.CreateDirectory(versionDirectory);
            // Returns the target path inside the version folder; no file is copied here.
            return Path.Combine(versionDirectory, Path.GetFileName(catalogFilePath));
        }

        public void CopyCatalogFile(string sourcePath, string destinationPath)
        {
            // A null or empty path, which CreateRepositoryStructure returns when there is no
            // installed file, turns the copy into a no-op.
            if (string.IsNullOrEmpty(sourcePath) || string.IsNullOrEmpty(destinationPath))
            {
                return;
            }

            this.fileSystemAccess.Copy(sourcePath, destinationPath);
        }

        public Task<bool> CopyCatalogFileAsync(string sourcePath, string destinationPath)
        {
            // Runs the copy on a pool thread. IO and access failures are logged and returned as
            // false; any other exception faults the task.
            return Task.Run(() =>
            {
                try
                {
                    this.CopyCatalogFile(sourcePath, destinationPath);
                    return true;
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
                {
                    DebugLogger.WriteError(e);
                    return false;
                }
            });
        }

        /// <summary>
        /// The version in the catalog archive's metadata entry: the root's <c>Version</c> attribute
        /// or element.
        /// </summary>
        /// <exception cref="InvalidDataException">The archive holds no metadata or no version.</exception>
        private static Version ReadCatalogVersion(string catalogFilePath)
        {
            using (var archive = ZipFile.OpenRead(catalogFilePath))
            {
                // Entry names are compared after converting backslashes to slashes and ignoring
                // case, so either separator is found; the first match wins.
                var entry = archive.Entries.FirstOrDefault(x => string.Equals(x.FullName.Replace('\\', '/'), CatalogExchangeConstants.MetadataFileName, StringComparison.OrdinalIgnoreCase));
                if (entry == null)
                {
                    throw new InvalidDataException(CatalogExchangeConstants.MetadataFileName);
                }

                using (var stream = entry.Open())
                {
                    var root = XDocument.Load(stream).Root;
                    // The attribute takes precedence over a child element. With neither present
                    // the text is null, TryParse fails, and the same exception as for a missing
                    // entry is thrown. Example: a root Version attribute of 3.0.1 yields major 3,
                    // minor 0, build 1 and revision -1.
                    var text = root?.Attribute("Version")?.Value ?? root?.Element("Version")?.Value;
                    if (!Version.TryParse(text, out var version))
                    {
                        throw new InvalidDataException(CatalogExchangeConstants.MetadataFileName);
                    }

                    return version;
                }
            }
        }

        private static bool CanRemove(CatalogVersionViewModel version)
        {
            // Only saved entries that are not installed can be removed; a null selection disables
            // remove.
            return version != null && !version.IsActive && version.IsSaved;
        }

        private bool IsInstalledPath(string path)
        {
            // Both lists are searched, so a path counts as installed if it is the active catalog
            // of either type.
            return this.AvailableRobotsVersions.Concat(this.AvailableExternalKinematicsVersions)
                       .Any(x => x.IsActive && string.Equals(x.Path, path, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Lists the installed catalog of the type (active and selected) and the versions in its
        /// repository directory.
        /// </summary>
        /// <returns>The installed version, or null when the catalog directory has none.</returns>
        private Version LoadVersions(CatalogTypeEnums catalogType, ICollection<CatalogVersionViewModel> versions)
        {
            // Archived copies keep the installed file name, so one name serves both the catalog
            // folder and each version folder.
            var fileName = catalogType + CatalogExchangeConstants.CatalogExtension;
            var installedPath = Path.Combine(this.catalogDirectory, fileName);
            Version installedVersion = null;
            if (this.fileSystemAccess.FileExists(installedPath))
            {
                // An installed file with unreadable metadata is still listed, with a null version,
                // and the method then returns null.
                installedVersion = this.TryReadCatalogVersion(installedPath);
                versions.Add(new CatalogVersionViewModel { Version = installedVersion, Path = installedPath, IsActive = true, IsSelected = true, IsSaved = true });
            }

            var typeDirectory = Path.Combine(this.catalogDirectory, CatalogExchangeConstants.CatalogRepositoryDirectoryName, catalogType.ToString());
            if (!Directory.Exists(typeDirectory))
            {
                return installedVersion;
            }

            foreach (var versionDirectory in Directory.GetDirectories(typeDirectory).OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
            {
                var archivedPath = Path.Combine(versionDirectory, fileName);
                if (!this.fileSystemAccess.FileExists(archivedPath))
                {
                    continue;
                }

                var version = this.TryReadCatalogVersion(archivedPath);
                // Skips unreadable archives and the copy of the installed version, so the
                // installed version is listed only once; Version's == compares by value.
                if (version == null || version == installedVersion)
                {
                    continue;
                }

                // Archived entries are neither active nor selected.
                versions.Add(new CatalogVersionViewModel { Version = version, Path = archivedPath, IsSaved = true });
            }

            return installedVersion;
        }

        private Version TryReadCatalogVersion(string path)
        {
            try
            {
                return ReadCatalogVersion(path);
            }
            catch (Exception e) when (e is IOException || e is InvalidDataException || e is UnauthorizedAccessException || e is System.Xml.XmlException)
            {
                // A read failure is logged and returned as null, so one broken archive does not
                // stop the list from loading; other exception types still propagate.
                MessageLogger.WriteError("General", string.Format(Properties.Resources.CatalogExchangeNoMetaDataFoundError, path));
                return null;
            }
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Raises PropertyChanged on every assignment, even when the value is unchanged;
            // CallerMemberName supplies the calling property's name.
            field = value;
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
