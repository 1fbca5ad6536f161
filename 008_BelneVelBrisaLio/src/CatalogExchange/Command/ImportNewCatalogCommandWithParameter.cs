/*
 * Imports a catalog file picked by the user into the catalog repository for the type given as the
 * command parameter (robots or external kinematics). Execute starts an async flow and returns at
 * once. The flow shows the file dialog, checks the extension and asks the view model on a pool
 * thread whether the repository already has that version. If it does not, it builds the repository
 * folder, adds a new unsaved entry to the matching list and copies the file. On success the entry
 * is selected; on copy failure the entry and its folder are removed. Work after each
 * ConfigureAwait(false) may run on a pool thread, so view-model and message-box updates are posted
 * to the context captured at construction.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AFApplicationCore.View;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.BrisaLio.CatalogExchange.Resources;
using BelneVel.BrisaLio.CatalogExchange.ViewModels;
using BelneVel.BrisaLio.Properties;

namespace BelneVel.BrisaLio.CatalogExchange.Command
{
    public class ImportNewCatalogCommandWithParameter : TypedCommandBase<CatalogTypeEnums>
    {
        private readonly ICatalogExchangeViewModel catalogExchangeMainViewModel;
        private readonly IDirectoryInfoFactory directoryInfoFactory;
        private readonly IFileInfoFactory fileInfoFactory;
        private readonly IFileSystemAccess fileSystemAccess;
        private readonly ILandaliaMessageBoxLauncher messageBoxLauncher;
        private readonly IOpenFileDialog openFileDialog;
        private readonly ITheApplication theApplication;
        /// <summary>
        /// Captured from the constructing thread, so the command must be created on a thread that
        /// has a synchronization context, normally the UI thread; every RunOnUiContext call posts
        /// to it.
        /// </summary>
        private readonly SynchronizationContext originalContext;
        /// <summary>
        /// Written by DetermineVersion and read in TryCopyFile; a file name matching neither
        /// catalog type leaves the value from an earlier import.
        /// </summary>
        private string versionNumber;

        public ImportNewCatalogCommandWithParameter(
            [NotNull] ICatalogExchangeViewModel catalogExchangeMainViewModel,
            [NotNull] IOpenFileDialog openFileDialog,
            [NotNull] ILandaliaMessageBoxLauncher messageBoxLauncher,
            [NotNull] IFileSystemAccess fileSystemAccess,
            [NotNull] IDirectoryInfoFactory directoryInfoFactory,
            [NotNull] ITheApplication theApplication,
            [NotNull] IFileInfoFactory fileInfoFactory)
        {
            this.catalogExchangeMainViewModel = catalogExchangeMainViewModel ??
                                                throw new ArgumentNullException("catalogExchangeMainViewModel");
            this.openFileDialog = openFileDialog ?? throw new ArgumentNullException("openFileDialog");
            this.messageBoxLauncher = messageBoxLauncher ?? throw new ArgumentNullException("messageBoxLauncher");
            this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException("fileSystemAccess");
            this.directoryInfoFactory = directoryInfoFactory ?? throw new ArgumentNullException("directoryInfoFactory");
            this.theApplication = theApplication ?? throw new ArgumentNullException("theApplication");
            this.fileInfoFactory = fileInfoFactory ?? throw new ArgumentNullException("fileInfoFactory");
            originalContext = SynchronizationContext.Current;
        }

        public override void Execute(CatalogTypeEnums parameter)
        {
            // The task is not awaited, so Execute returns while the dialog and copy are still
            // pending; failures are handled inside GetCatalogToImport.
            GetCatalogToImport(parameter).ConfigureAwait(false);
        }

        /// <summary>
        /// The entry is returned at once, but adding it to the list is only queued on the UI
        /// context, so the list may not contain it yet when this returns.
        /// </summary>
        private CatalogVersionViewModel AddCatalogToRepo(CatalogTypeEnums parameter, string newPath)
        {
            switch (parameter)
            {
                case CatalogTypeEnums.Robots:
                    // The new entry takes the version the view model currently holds in
                    // RobotCatalogVersion, with IsSaved false until the copy finishes.
                    var newRobotCatalog = CreateNewCatalogVersionViewModel(
                        catalogExchangeMainViewModel.RobotCatalogVersion, newPath);
                    RunOnUiContext(() =>
                    {
                        catalogExchangeMainViewModel.AvailableRobotsVersions.Add(newRobotCatalog);
                    });
                    return newRobotCatalog;
                case CatalogTypeEnums.ExternalKinematics:
                    var newExternalCatalog = CreateNewCatalogVersionViewModel(
                        catalogExchangeMainViewModel.ExternalKinematicsVersion, newPath);
                    RunOnUiContext(() => { catalogExchangeMainViewModel.AvailableExternalKinematicsVersions.Add(newExternalCatalog); });
                    return newExternalCatalog;
                default:
                    throw new ArgumentOutOfRangeException(nameof(parameter));
            }
        }

        private static CatalogVersionViewModel CreateNewCatalogVersionViewModel(Version version, string filePath)
        {
            return new CatalogVersionViewModel
            {
                Version = version,
                IsSelected = false,
                Path = filePath,
                IsSaved = false
            };
        }

        /// <summary>
        /// Chooses the version by file name rather than by the command parameter: "Robots" maps to
        /// RobotCatalogVersion and "ExternalKinematics" to ExternalKinematicsVersion, because the
        /// names are compared with the enum members' ToString values.
        /// </summary>
        private void DetermineVersion(string nameWithoutExtension)
        {
            if (nameWithoutExtension == CatalogTypeEnums.Robots.ToString())
            {
                versionNumber = catalogExchangeMainViewModel.RobotCatalogVersion.ToString();
            }

            if (nameWithoutExtension == CatalogTypeEnums.ExternalKinematics.ToString())
            {
                versionNumber = catalogExchangeMainViewModel.ExternalKinematicsVersion.ToString();
            }
        }

        private async Task GetCatalogToImport(CatalogTypeEnums parameter)
        {
            openFileDialog.Reset();
            switch (parameter)
            {
                case CatalogTypeEnums.Robots:
                    openFileDialog.Filter =
                        CatalogExchangeConstants.RobotsCatalogFilter;
                    break;
                case CatalogTypeEnums.ExternalKinematics:
                    openFileDialog.Filter =
                        CatalogExchangeConstants.ExternalKinematicsCatalogFilter;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(parameter));
            }

            openFileDialog.MultiSelect = false;
            openFileDialog.Title = Properties.Resources.CatalogExchangeBrowseDialogTitle;

            var result = openFileDialog.ShowDialog();

            // A null or false dialog result means the user cancelled, so nothing is read or
            // copied.
            if (result != true) return;

            var catalogToImportPath = openFileDialog.FileName;

            // The comparison is exact and case-sensitive: "Robots.AFC" yields ".AFC", which
            // differs from ".afc", so that file is rejected.
            if (Path.GetExtension(catalogToImportPath) != CatalogExchangeConstants.CatalogExtension)
            {
                var message = string.Format(Properties.Resources.InvalidCatalogFileFormat, catalogToImportPath);
                // Shown directly because no await has run yet, so this still runs on the calling
                // thread.
                messageBoxLauncher.Show(message, Properties.Resources.CatalogExchangeImportErrorTitle, LandaliaMessageBoxMessageType.Error, LandaliaMessageBoxButton.OK);
                return;
            }

            try
            {
                MessageLogger.WriteInfo("General", Properties.Resources.CatalogExchangeReadingCatalog);

                // Reading the archive runs on a pool thread so the UI stays responsive; a true
                // result means this version is already in the repository.
                var repoAlreadyContains =
                    await Task.Run(() => catalogExchangeMainViewModel.ReadZippedFileForVersion(catalogToImportPath)).ConfigureAwait(false);

                if (!repoAlreadyContains)
                {
                    CopyStartedMessage(parameter);
                    // Buttons are enabled and the UI refreshed only after the copy, whether it
                    // succeeded or failed, since TryCopyFile returns normally in both cases.
                    await TryCopyFile(catalogToImportPath, parameter).ConfigureAwait(false);

                    RunOnUiContext(() => { catalogExchangeMainViewModel.EnableButtons(); });
                    RunOnUiContext(() => { catalogExchangeMainViewModel.RefreshUi(); });
                }
                else
                {
                    // A duplicate is only logged as an error; no message box is shown and no entry
                    // is added.
                    RepoAlreadyContainsMessage(parameter);
                }
            }
            catch (IOException ex)
            {
                // An IOException, for example when the source file cannot be read or written, gets
                // the access-denied message instead of the generic one below.
                DebugLogger.WriteError(ex);
                // Posted through RunOnUiContext because this may run on a pool thread.
                RunOnUiContext(() => { messageBoxLauncher.Show(Properties.Resources.CatalogExchangeAccessDenied, Properties.Resources.CatalogExchangeImportErrorTitle, LandaliaMessageBoxMessageType.Error, LandaliaMessageBoxButton.OK); });
                RunOnUiContext(() => { catalogExchangeMainViewModel.EnableButtons(); });
            }
            catch (Exception)
            {
                // if the file is corrupted, it could not be extracted
                var message = string.Format(Properties.Resources.CatalogExchangeNoMetaDataFoundError, catalogToImportPath);
                // Any other exception, including one thrown by the view model while reading the
                // file, ends up here and names the selected file in the message.
                RunOnUiContext(() => { messageBoxLauncher.Show(message, LandaliaMessageBoxMessageType.Error); });
                RunOnUiContext(() => { catalogExchangeMainViewModel.EnableButtons(); });
            }
        }

        /// <summary>
        /// Clears the read-only attribute on the source file, so a read-only source no longer
        /// blocks the later steps.
        /// </summary>
        private void RemoveReadOnly(string importingFilePath)
        {
            IFileInfo robotCatalogInfo = fileInfoFactory.Create(importingFilePath);
            if (robotCatalogInfo.IsReadOnly)
            {
                robotCatalogInfo.IsReadOnly = false;
            }
        }

        private void RepoAlreadyContainsMessage(CatalogTypeEnums parameter)
        {
            var message = string.Format(Properties.Resources.CatalogExchangeSameVersionExistsInRepoErrorMessage,
                parameter.ToString(), catalogExchangeMainViewModel.VersionFromCatalogFile);
            MessageLogger.WriteError("General", message);
        }

        private void CopyStartedMessage(CatalogTypeEnums parameter)
        {
            var message = string.Format(Properties.Resources.CatalogExchangeCopyStartedStarted, parameter.ToString(),
                catalogExchangeMainViewModel.VersionFromCatalogFile);
            MessageLogger.WriteInfo("General", message);
        }

        private void SetSelectOnImportedVersion(CatalogTypeEnums parameter, CatalogVersionViewModel newCatalog)
        {
            switch (parameter)
            {
                case CatalogTypeEnums.Robots:
                    catalogExchangeMainViewModel.SelectedRobotCatalogVersion = newCatalog;
                    return;
                case CatalogTypeEnums.ExternalKinematics:
                    catalogExchangeMainViewModel.SelectedExternalKinematicsCatalogVersion = newCatalog;
                    return;
                default:
                    throw new ArgumentOutOfRangeException(nameof(parameter));
            }
        }

        private void SuccessfulCopiedToRepo(CatalogTypeEnums parameter)
        {
            var message = string.Format(Properties.Resources.CatalogExchangeCopySuccess, parameter.ToString(),
                catalogExchangeMainViewModel.VersionFromCatalogFile);
            MessageLogger.WriteInfo("General", message);
        }

        private async Task TryCopyFile(string importFrom, CatalogTypeEnums parameter)
        {
            RemoveReadOnly(importFrom);

            // Example: with default catalog directory D and source "C:\in\Robots.afc",
            // repositoryDirectory is "D\Repository" and catalogContentDirectory is
            // "D\Repository\Robots".
            var repositoryDirectory =
                Path.Combine(catalogExchangeMainViewModel.GetDefaultCatalogDirectory(),
                    CatalogExchangeConstants.CatalogRepositoryDirectoryName);
            var catalogContentDirectory = Path.Combine(repositoryDirectory, Path.GetFileNameWithoutExtension(importFrom));
            var nameWithoutExtension = Path.GetFileNameWithoutExtension(importFrom);

            // Must run before CreateRepositoryStructure, which receives versionNumber.
            DetermineVersion(nameWithoutExtension);
            var newPath = catalogExchangeMainViewModel.CreateRepositoryStructure(importFrom, repositoryDirectory,
                catalogContentDirectory, versionNumber);

            // The entry is added before the copy starts, so it shows up in the list while the copy
            // is still running.
            var addedCatalog = AddCatalogToRepo(parameter, newPath);

            RunOnUiContext(() => { catalogExchangeMainViewModel.EnableButtons(); });

            // The result is checked only after IsSaved and the button states are updated, so these
            // run on both success and failure.
            var result = await catalogExchangeMainViewModel.CopyCatalogFileAsync(importFrom, newPath).ConfigureAwait(false);

            addedCatalog.IsSaved = true;

            RunOnUiContext(() => { catalogExchangeMainViewModel.CancelEnabled = true; });

            RunOnUiContext(() => { catalogExchangeMainViewModel.EnableButtons(); });

            // On failure the entry added above is removed again, together with the folder holding
            // its path, so the list matches the repository.
            if (!result)
            {
                MessageLogger.WriteError("General", Properties.Resources.CatalogExchangeCopyFailed);
                await DeleteFromRepo(parameter, addedCatalog).ConfigureAwait(false);
                return;
            }

            // Runs only after a successful copy; the new entry becomes the selected version for
            // its type.
            SetSelectOnImportedVersion(parameter, addedCatalog);
            SuccessfulCopiedToRepo(parameter);
        }

        private async Task DeleteFromRepo(CatalogTypeEnums parameter, CatalogVersionViewModel toRemove)
        {
            // Deletes the folder first, then queues removal of the list entry on the UI context.
            await DeleteCatalogFileAsync(toRemove?.Path).ConfigureAwait(false);
            switch (parameter)
            {
                case CatalogTypeEnums.Robots:
                    RunOnUiContext(() =>
                    {
                        catalogExchangeMainViewModel.AvailableRobotsVersions.Remove(toRemove);
                    });
                    break;
                case CatalogTypeEnums.ExternalKinematics:
                    RunOnUiContext(() => { catalogExchangeMainViewModel.AvailableExternalKinematicsVersions.Remove(toRemove); });
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(parameter));
            }
        }

        private async Task DeleteCatalogFileAsync(string path)
        {
            // A null or empty path, for example from a null entry, skips the deletion.
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            // Deletes the whole parent folder of the file: for "A\B\Robots.afc" it removes "A\B"
            // and everything in it.
            await Task.Run(() => { fileSystemAccess.DeleteDirectory(Path.GetDirectoryName(path), recursive: true); }).ConfigureAwait(false);
        }

        private void RunOnUiContext(Action actionToRun)
        {
            // Post queues the action and does not wait, so callers continue before the action has
            // run.
            originalContext.Post(o => { actionToRun.Invoke(); }, null);
        }
    }
}
