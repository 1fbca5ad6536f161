/*
 * Supports opening a solution file and keeping its option profiles, catalogs and message logs
 * consistent. OpenSolutionFromFile checks the file, closes the current solution, converts
 * compressed files, asks before repairing, hides the option catalogs and opens the solution
 * through the object store. While a solution opens, missing catalogs are resolved in
 * OnMissingCatalog, which fills the shared catalogsToAdd list from the catalog directory or a file
 * dialog. CheckOptionProfiles compares the options of every device controller with each stored
 * option profile and then activates a matching one or offers a choice. The IMessageLogs2 members
 * wrap the framework's message logs and cache one wrapper per category, folding several categories
 * into AllMessages. Services are fetched on first use and kept in backing fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Syritia.Components;
using MessageSeverity = Syritia.Components.MessageSeverity;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI;
using Syritia.UIFramework;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AFApplicationCore.OptionHandling;
using BelneVel.AFApplicationCore.OptionHandling.DataContracts;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using CatalogServices = BelneVel.AtomsServices.CatalogServices;
using OptionPackageEventsImplementation = BelneVel.DeploymentPackage.OptionPackage.Common.OptionPackageEventsImplementation;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Common.OptionPackage.Helper;
using BelneVel.Common.WorkVisual;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.Configuration;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.Logging;
using BelneVel.BrisaLio.OptionPackages.Logic;
using BelneVel.BrisaLio.OptionPackages.Logic.BestMatchingProfileInspection;
using BelneVel.BrisaLio.OptionPackages.ViewModels;
using BelneVel.BrisaLio.OptionPackages.Views;
using BelneVel.BrisaLio.OptionPackages.ViewModels.BestMatchingProfileInspection;
using BelneVel.BrisaLio.OptionPackages.Views.BestMatchingProfileInspection;
using BelneVel.BrisaLio.SafetyHandling;
using BelneVel.Online;
using StringExtensions = BelneVel.CoreUtil.ExtensionMethods.StringExtensions;
using BelneVel.DeploymentPackage.OptionPackage;
using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;
using BelneVel.DeploymentPackage.OptionPackage.Common;
using BelneVel.DeploymentPackage.OptionPackage.Common.Interfaces;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using BelneVel.BrisaLio.Properties;

namespace BelneVel.BrisaLio
{
    /// <summary>
    ///     The BRISALIO Component is responsible for showing the main window
    ///     and creates the necessary message logs.
    ///     Additionally, it implements service provider application. The
    ///     service provider presents a list of all interfaces, the provider implements.
    /// </summary>
    public partial class BrisaLioComponent : SyritiaComponent
        , IOptionFileDeleteService
        , IOptionFileUpdateService
        , IOptionFileManipulationService
        , IFileManipulationProgressReporterCreator
        , IMessageLogs2
        , IServiceProvider
        , IDialogManager
        , BelneVel.Common.ApplicationServices.Dialogs.IDialogService
        , BelneVel.Interfaces.ImportExportWizard.IImportExportFactory
    {
        #region Option Profiles

        /// <summary>
        /// Exits early if the inspection is disabled, the framework is not user interactive, or no
        /// atoms services exist. A profile matches only when SmartZip yields all true for it.
        /// Because of ConfigureAwait(false), the code after the await may run off the UI thread, so
        /// the switch and the dialog are sent back through dispatcher.InvokeAsync.
        /// </summary>
        private async Task CheckOptionProfiles()
        {
            var profileSwitchConfiguration = ReadProfileSwitchConfiguration();
            if (profileSwitchConfiguration.IsBestProfileInspectionDisabled)
            {
                return;
            }
            // if component framework is not user interactive, we may not display any dialogs
            // for some reason this happens sometimes fpr Syritia.ConsoleHost
            if (!ComponentFramework.UserInteractive)
            {
                return;
            }

            // The null-conditional operator makes the whole chain null when AtomsServices is null,
            // and only in that case.
            var deviceControllers = AtomsServices?.TheCell.DeviceControllers.ToList();
            if (deviceControllers == null)
            {
                return;
            }

            // DistinctBy keeps the first option per Identifier. If two controllers carry the same
            // option with different MinVersion values, only the first one's version takes part in
            // the comparison.
            var optionsInProject = deviceControllers
                .SelectMany(x => x.Options)
                .DistinctBy(x => x.Identifier)
                .ToList();

            // Reading and checking the profiles runs on a thread-pool task so the caller is not
            // blocked while profiles are loaded.
            var correctOptionProfiles = await Task.Run(() => optionProfileManager.GetProfiles()
                .Where(profile =>
                {
                    // Profile options are deduplicated by DisplayName, because SmartZip matches
                    // DisplayName against the project's Identifier and expects each name once.
                    var optionsInProfile = profile.Options.DistinctBy(x => x.DisplayName).ToList();
                    var correctOptions = SmartZip(optionsInProfile, optionsInProject);
                    return correctOptions.All(x => x);
                })
                .ToList()).ConfigureAwait(false);

            // With no match there is nothing to offer. If any matching profile is already active,
            // the current state already fits the project, so no switch or dialog is shown.
            if (correctOptionProfiles.Count == 0 || correctOptionProfiles.Any(x => x.IsActive))
            {
                return;
            }

            // Automatic activation takes the first matching profile in the order GetProfiles
            // returned them, at Send priority so it runs ahead of other queued dispatcher work.
            if (profileSwitchConfiguration.IsAutomaticActivationEnabled)
            {
                await dispatcher.InvokeAsync(
                        () => SwitchToOptionProfile(correctOptionProfiles.First()),
                        DispatcherPriority.Send);
            }
            else
            {
                await dispatcher.InvokeAsync(() => ShowSwitchDialog(correctOptionProfiles));
            }
        }

        #region Option Profile Switch

        /// <summary>
        /// A missing configuration section, or one of another type, gives a configuration with the
        /// inspection disabled, so CheckOptionProfiles then does nothing.
        /// </summary>
        private ProfileSwitchConfiguration ReadProfileSwitchConfiguration()
        {
            var profileSwitchConfiguration = ConfigurationService.ReadConfiguration(ProfileSwitchConfiguration.SectionName) as ProfileSwitchConfiguration;
            return profileSwitchConfiguration ?? new ProfileSwitchConfiguration { IsBestProfileInspectionDisabled = true };
        }

        private void SwitchToOptionProfile(OptionProfile optionProfile)
        {
            // Switching goes through the registered command, and the profile name is passed as its
            // only argument.
            CommandManager.GetCommandInfo("BrisaLio.ActivateOptionProfile")
                .Command
                .Execute(null, new object[] { optionProfile.Name });
        }

        /// <summary>
        /// Single throws unless exactly one profile is active. CheckOptionProfiles calls this only
        /// when no matching profile is active, so the active one is always a different profile. All
        /// adapters share one catalog cache. The cache and view model are disposed when the dialog
        /// closes.
        /// </summary>
        private void ShowSwitchDialog(List<ExtendedOptionProfile> correctOptionProfiles)
        {
            var activeProfile = optionProfileManager.GetProfiles().Single(x => x.IsActive);

            using (var viewModel = new ProfileSwitcherViewModel(Site, activeProfile, MessageBoxLauncher, optionProfileManager))
            using (var cache = new OptionCatalogStoreCache(Site.GetService<IObjectStoreManager>()))
            {
                foreach (var optionProfile in correctOptionProfiles)
                {
                    var adapter = new OptionProfileAdapterUtils
                    {
                        OptionCatalogStoreCache = cache,
                        PreparationState = PreparationState.None
                    };

                    var profileData = new ProfileData(optionProfile, adapter);

                    viewModel.Profiles.Add(profileData);
                }

                // The list is never empty here, because the caller returns when no profile
                // matched. The first matching profile is therefore preselected.
                viewModel.SelectedProfile = viewModel.Profiles.First();
                var view = new ProfileSwitcher { DataContext = viewModel };

                // Only an explicit true result switches. A false or absent result leaves the
                // active profile unchanged.
                var dialogResult = ThisApplication.ShowWpfDialog(view);
                if (dialogResult == true)
                {
                    SwitchToOptionProfile(viewModel.SelectedProfile.Profile);
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns a single false when the profile cannot match; otherwise returns one bool per
        /// project option after pairing both lists by sorted name. Example: project {A 1.0, B 2.0}
        /// and profile {A 1.0, B 2.0, C 1.0}: 3 ≥ 2, the subset {A, B} has 2 entries, and the pairs
        /// give true, true, so the profile matches. B 2.1 in the profile gives false. With an empty
        /// project, Zip yields nothing and All returns true for every profile.
        /// </summary>
        [NotNull]
        private static IEnumerable<bool> SmartZip([NotNull] ICollection<LandaliaOptionPackage> profile, [NotNull] ICollection<IOptionDescription> project)
        {
            if (profile.Count < project.Count)
            {
                return new[] { false };
            }

            // Profile options that the project does not use are ignored. Extra options in a
            // profile therefore do not prevent a match.
            var subsetProfile = profile
                .Where(option => project.Any(x => x.Identifier == option.DisplayName))
                .ToList();

            // A count lower than the project's means some project option is absent from the
            // profile.
            if (subsetProfile.Count != project.Count)
            {
                return new[] { false };
            }

            // Both sides are sorted with the same default string ordering, so equal names land at
            // the same position for Zip. Versions are compared only after NormalizeVersion on both
            // sides.
            subsetProfile = subsetProfile.OrderBy(x => x.DisplayName).ToList();
            var orderedProject = project.OrderBy(x => x.Identifier);

            return subsetProfile.Zip(orderedProject,
                (optionInProfile, optionInProject) =>
                    optionInProfile.DisplayName == optionInProject.Identifier &&
                    optionInProfile.Version.NormalizeVersion() == optionInProject.MinVersion.NormalizeVersion());
        }

        #endregion

        /// <summary>
        ///     Checks, whether there are any catalog version conflicts in the solution. If version conflicts exist, they are logged.
        /// </summary>
        private void CheckVersionConflicts()
        {
            // versionConflicts is filled elsewhere and cleared at the end, so each collected
            // conflict is logged once.
            if (!versionConflicts.Any())
            {
                return;
            }

            var catalogs = ObjectStore.Solution.Catalogs;
            foreach (var versionConflict in versionConflicts)
            {
                ICatalog solutionCatalog;
                // A conflict is reported only when the catalog is absent from the solution or is
                // an option catalog. Conflicts on other catalogs present in the solution are
                // dropped without a message.
                if (!catalogs.TryGetValue(versionConflict.Name, out solutionCatalog) ||
                    CatalogHandler.IsOptionCatalog(solutionCatalog))
                {
                    var expectedVersionString = GetVersionConflictVersion(versionConflict.CurrentVersion);
                    var currentVersionString = GetVersionConflictVersion(versionConflict.ExpectedVersion);
                    BrisaLioLog.AddInfo(
                        nameof(Resources.InfoCatalogVersionConflict),
                        versionConflict.Name,
                        expectedVersionString,
                        currentVersionString);
                }
            }

            versionConflicts.Clear();
        }

        /// <summary>
        ///     Removes the catalogs using private method of object store.
        /// </summary>
        /// <param name="catalogsToRemove">The catalogs to remove.</param>
        private void RemoveCatalogs([CanBeNull] IEnumerable<ICatalog> catalogsToRemove)
        {
            if (catalogsToRemove != null)
            {
                // The non-public instance method InnerRemoveCatalog is looked up on the runtime
                // type of the solution once. It is then invoked once per catalog. A null argument
                // does nothing.
                var method = ObjectStore.Solution.GetType().GetMethod("InnerRemoveCatalog",
                    BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (var catalog in catalogsToRemove)
                {
                    method.Invoke(ObjectStore.Solution, new object[] { catalog });
                }
            }
        }

        /// <summary>
        /// Handles a catalog that cannot be found while a solution loads. A file found in the
        /// default catalog directory is queued in catalogsToAdd, and a file path already queued is
        /// not added again. Option catalogs in the package or application data folders are not
        /// asked about, and the user is asked only when the framework is interactive. The event is
        /// cancelled on every path.
        /// </summary>
        private void OnMissingCatalog(object sender, MissingCatalogEventArgs args)
        {
            var catalogDirectory = GetCatalogDirectory();
            var matchingCatalogFile = GetMatchingCatalogFile(args, catalogDirectory);
            if (matchingCatalogFile != null)
            {
                // if an existing catalog file was found for the missing catalog name, add it to the list of catalogs to be added later
                if (!catalogsToAdd.Contains(matchingCatalogFile))
                {
                    // Contains uses ordinary case-sensitive string equality, so the same path
                    // written in different case is queued twice.
                    catalogsToAdd.Add(matchingCatalogFile);
                }
            }
            else if (!IsMissingOptionCatalogInNewVersion(args.CatalogName, OptionPackageAccess.Instance.OptionPackageDirectory) &&
                     !IsMissingOptionCatalog(args.CatalogPath, TheApplication.ApplicationDataPath) &&
                     ComponentFramework.UserInteractive)
            {
                SelectMissingCatalog(args.CatalogName, args.CatalogPath);
            }
            args.Cancel = true;
        }

        private void SelectMissingCatalog(string catalogName, string catalogPath)
        {
            // The dialog opens in the folder of the missing catalog's path with its file name
            // preset, so the user can confirm a moved copy quickly.
            var openFileDlg = new System.Windows.Forms.OpenFileDialog
            {
                Title = string.Format(Resources.OpenCatalog, catalogName),
                Filter = Resources.CatalogAFCFileDialogFilter,
                FileName = Path.GetFileName(catalogPath),
                InitialDirectory = Path.GetDirectoryName(catalogPath)
            };
            if (openFileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The list is created lazily, and the chosen path is appended without a duplicate
                // check.
                if (catalogsToAdd == null)
                {
                    catalogsToAdd = new List<string>();
                }
                catalogsToAdd.Add(openFileDlg.FileName);
            }
        }

        [CanBeNull]
        private static string GetMatchingCatalogFile(MissingCatalogEventArgs missingCatalogEventArgs, string catalogDirectory)
        {
            // pattern used to search for matching catalog files, e.g. KrcRobotics.afc
            var searchPattern = $"{missingCatalogEventArgs.CatalogName}.afc";
            // Legacy robot and legacy external kinematics catalog names are both redirected to the
            // single all-robots container file.
            if (CatalogServices.KinematicCatalogs.IsLegacyLandaliaRobotsCatalog(missingCatalogEventArgs.CatalogName))
            {
                searchPattern = CatalogServices.KinematicCatalogs.AllRobotsContainerCatalogFileName;
            }

            if (CatalogServices.KinematicCatalogs.IsLegacyLandaliaExternalKinematicsCatalog(missingCatalogEventArgs.CatalogName))
            {
                searchPattern = CatalogServices.KinematicCatalogs.AllRobotsContainerCatalogFileName;
            }

            // find matching catalogs, prefer the shortest path
            var catalogFiles = Directory.GetFiles(catalogDirectory, searchPattern);
            // Directory.GetFiles searches only the top directory here and throws if that directory
            // does not exist. FirstOrDefault returns null when nothing matches, which sends
            // OnMissingCatalog to its other branches.
            return catalogFiles.OrderBy(s => s.Length).FirstOrDefault();
        }

        /// <summary>
        /// A relative setting such as "Catalogs" with startup path "D:\App" resolves to
        /// "D:\App\Catalogs"; a rooted setting is returned unchanged.
        /// </summary>
        private string GetCatalogDirectory()
        {
            // x: where to look for missing catalogs
            if (!Path.IsPathRooted(ObjectStore.Configuration.DefaultCatalogDirectory))
            {
                // catalog directory from settings is relative, the path has to be made absolute with the installation path
                return Path.Combine(AFApplicationCore.TheApplication.ApplicationStartupPath,
                    ObjectStore.Configuration.DefaultCatalogDirectory);
            }
            // catalog directory from settings is absolute, we may use it as it is
            return ObjectStore.Configuration.DefaultCatalogDirectory;
        }

        /// <summary>
        /// Opens the solution.
        /// </summary>
        /// <param name="filePath">file name</param>
        /// <param name="explicitConversion">if <c>false</c> conversion will happen silently, if <c>true</c> confirmation will be asked</param>
        /// <returns>true if solution is/will be opened otherwise false</returns>
        private bool OpenSolutionFromFile([NotNull] string filePath, bool explicitConversion = false)
        {
            // Commands are disabled and a wait cursor is shown. DoEvents lets the UI repaint
            // before the long work starts. The finally block undoes all of this on every return
            // and every exception.
            var oldCursor = System.Windows.Forms.Cursor.Current;
            commandsAvailable = false;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            System.Windows.Forms.Application.DoEvents();

            try
            {
                // Close ProjectManager. ProjectManager is cleared, but contributions are not removed. Therefore, it needs to be closed before closing the solution.
                CloseOpenedProjectManagerForm();

                // Check availability of targetFile
                var fileInfo = new FileInfo(filePath);

                if (!fileInfo.Exists)
                {
                    HandleOpenError(new FileNotFoundException(string.Format(Resources.ErrorFileNotFound, filePath)), nameof(Resources.ErrorFileNotFound), filePath);
                    return false;
                }

                // Check for path length too long
                if (filePath.Length > FilePathMaxLength)
                {
                    HandleOpenError(new PathTooLongException(string.Format(Resources.ErrorPathTooLong, filePath)), nameof(Resources.ErrorPathTooLong), filePath);
                    return false;
                }

                if (!EnsureFileIsNotReadOnly(fileInfo))
                {
                    return false;
                }

                // The current solution is closed before the new file is checked further. From here
                // on, a failure leaves no solution open.
                if (!CloseCurrentSolution())
                {
                    return false;
                }

                // The file counts as compressed when its extension equals the configured
                // deployed-project extension, ignoring case.
                IsOpeningCompressedFile = fileInfo.Extension.Equals(ObjectStore.Configuration.DeployedProjectExtension, StringComparison.OrdinalIgnoreCase);

                // Compressed files are only read for conversion, so only plain solution files must
                // be writable.
                if (!IsOpeningCompressedFile && !EnsureFileIsWritable(fileInfo))
                {
                    return false;
                }

                if (IsOpeningCompressedFile)
                {
                    // ConvertCompressedFile returns the path of the solution to open. A null or
                    // empty result means the conversion failed or was declined, and opening stops.
                    filePath =ConvertCompressedFile(filePath, explicitConversion);
                    if (string.IsNullOrEmpty(filePath))
                    {
                        return false;
                    }
                }

                // Open only, if solution is valid
                if (ProjectRepairer.ProjectNeedsRepair(filePath))
                {
                    // If no dialog manager is available, the null-conditional result is not Yes,
                    // so opening is cancelled instead of repairing without asking.
                    var manager = GetService(typeof(IDialogManager)) as IDialogManager;
                    if (manager?.AskQuestion(string.Format(Resources.SolutionNeedRepairQuestion), Answer.YesNo) != Answer.Yes)
                    {
                        return false;
                    }

                    BackupSolutionFile(filePath);

                    // The original is renamed, for example "Cell.ext" to "Cell.toRepair", so the
                    // repair can write the fixed solution back under the original name. If the
                    // repair fails, the rename is undone. After a successful repair, the temporary
                    // file is deleted and the backup copy is kept.
                    var newRepairerFile = Path.ChangeExtension(filePath, ".toRepair");
                    File.Move(filePath, newRepairerFile);

                    if (!ProjectRepairer.Repair(newRepairerFile, filePath))
                    {
                        File.Move(newRepairerFile, filePath);
                        BrisaLioLog.AddError(nameof(Resources.SolutionCannotBeRecovered), filePath);
                        return false;
                    }

                    BrisaLioLog.AddWarning(nameof(Resources.SuccessfullyRecovered), filePath);
                    File.Delete(newRepairerFile);
                }

                // The value from the update check is held only while Solution.Open runs and is
                // reset to null right after it.
                currentProjectInternalPlatformVersion = UpdateManagerService.CheckForUpdate(filePath, ObjectStore);
                // The names of internal, user-accessible option packages are passed to
                // HideOptionCatalogs before the solution is opened.
                HideOptionCatalogs(
                    OptionPackageAccess.Instance.GetOptionPackages(RepositoryLocation.InternalUserAccessible).
                        Select(k => k.Name));

                using (new MonitoredActivity("Open solution " + filePath))
                {
                    ObjectStore.Solution.Open(filePath);
                    currentProjectInternalPlatformVersion = null;
                }

                ObjectStore.Validate(true);
                ActivateSolutionViewControlBar();

                // A solution that opened but has an unknown type is closed again. An exception
                // from that close is only written to the debug log, so the method still returns
                // false.
                if (ObjectStore.Solution.IsOpen && ObjectStore.Solution.SolutionType == SolutionType.Unknown)
                {
                    //INFO: a fallback that ensures closure of solution before exiting. e.g. KREA 29666
                    BrisaLioLog.AddError(nameof(Resources.ErrorSolutionTypeUnknown));
                    try
                    {
                        CloseCurrentSolution();
                    }
                    catch (Exception exception)
                    {
                        DebugLogger.WriteError(exception);
                    }
                    return false;
                }

                // IsOpeningCompressedFile is still set here because the finally block resets it
                // only after this point.
                if (IsOpeningCompressedFile)
                {
                    RepairUsedDriveNumbers();
                }

                var extInfo = string.Empty;

                // The robot type is added to the message only when the solution implements
                // ISolutionInfoService; otherwise an empty string is passed.
                if (ObjectStore.Solution is ISolutionInfoService)
                {
                    extInfo = SolutionMetadataManager.GetExtendedInfoField(ObjectStore.Solution, SolutionMetadataManager.PredefinedFields.RobotType);
                }

                GetMessageLog(AllMessages).LocalizableMessage(
                    "MessageOutput.SolutionOpened@BelneVel.BrisaLio.Common", MessageSeverity.Information,
                    Path.GetFileName(ObjectStore.Solution.ConnectionString), extInfo);

                // ConnectionString is used as the project path, so a converted compressed file
                // reports the converted solution's path.
                TheApplication.CurrentProjectPath = ObjectStore.Solution.ConnectionString;

                return true;
            }
            catch (FileNotFoundException exception)
            {
                HandleOpenError(exception, nameof(Resources.ErrorFileNotFound), filePath);
                return false;
            }
            catch (SolutionVersionException exception)
            {
                return HandleSolutionVersionError(exception);
            }
            catch (InvalidDataException invalidDataException)
            {
                HandleOpenError(invalidDataException, nameof(Resources.InvalidProjectFormat), filePath);
                return false;
            }
            catch (Exception exception)
            {
                HandleOpenError(exception, nameof(Resources.ErrorWhenOpeningSolution), filePath);
                return false;
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = oldCursor;
                commandsAvailable = true;
                IsOpeningCompressedFile = false;
                DeviceInfoForDownload = null;
                System.Windows.Forms.Application.DoEvents();
            }
        }

        #region intermediate solution migration

        /// <summary>
        /// Runs only after opening a compressed file. It builds the repairer from the object store,
        /// the local device controller, the services factory and a value setter, and then lets it
        /// fix the drive numbers used.
        /// </summary>
        private void RepairUsedDriveNumbers()
        {
            var madaServicesFactory = GetMadaServicesFactory();

            var usedDriveNumberValueSetter = new UsedDriveNumberValueSetter();
            var usedDriveNumberRepairer = new UsedDriveNumberRepairer(
                ObjectStore, AtomsServices.LocalDeviceController, madaServicesFactory, usedDriveNumberValueSetter);
            usedDriveNumberRepairer.Repair();
        }

        /// <summary>
        /// Throws ServiceNotFoundException instead of returning null, so RepairUsedDriveNumbers
        /// never receives a missing factory.
        /// </summary>
        private BelneVel.MadaConfiguration.Interfaces.IMadaServicesFactory GetMadaServicesFactory()
        {
            return GetService(
                       typeof(BelneVel.MadaConfiguration.Interfaces.IMadaServicesFactory)) as
                   BelneVel.MadaConfiguration.Interfaces.IMadaServicesFactory
                   ?? throw new ServiceNotFoundException(
                       nameof(BelneVel.MadaConfiguration.Interfaces.IMadaServicesFactory));
        }

        #endregion

        /// <summary>
        ///     Validates if a file is writable to have a clean failure before opening.
        /// </summary>
        /// <param name="fileToLoad"></param>
        /// <returns></returns>
        private bool EnsureFileIsWritable(FileInfo fileToLoad)
        {
            try
            {
                // Opening the existing file for writing and closing it at once tests access
                // without changing the content. Any exception, such as a lock or denied access,
                // counts as not writable.
                using (fileToLoad.OpenWrite())
                {
                    return true;
                }
            }
            catch (Exception)
            {
                var text = string.Format(Resources.ProjectFileNotWritableErrorMessage, fileToLoad.FullName);
                DebugLogger.WriteError("General", text);
                BrisaLioLog.AddError(nameof(Resources.ProjectFileNotWritableErrorMessage), fileToLoad.FullName);
                return false;
            }
        }

        /// <summary>Backups the solution file.</summary>
        /// <param name="solutionFileName">Name of the solution file.</param>
        private static void BackupSolutionFile([JetBrains.Annotations.NotNull] string solutionFileName)
        {
            // The counter starts at 0 and is incremented before use. "Cell.ext" is first tried as
            // "Cell_bak1.ext", then "Cell_bak2.ext" and so on, until a name that does not exist
            // yet is found. Earlier backups are therefore never overwritten.
            var extension = Path.GetExtension(solutionFileName);
            var filenameWithoutSf = Path.ChangeExtension(solutionFileName, null);
            FileInfo possibleBackupFile;
            int count = 0;
            do
            {
                var postfix = string.Format("_bak{0}{1}", ++count, extension);
                var nameWithPostfix = filenameWithoutSf + postfix;
                possibleBackupFile = new FileInfo(nameWithPostfix);
            } while (possibleBackupFile.Exists);

            File.Copy(solutionFileName, possibleBackupFile.FullName);
        }

        /// <summary>
        ///     Clear all message logs.
        /// </summary>
        private void ClearAllMessageLogs()
        {
            // The keys are already mapped categories. ClearMessageLog would skip the categories
            // that map to AllMessages, so AllMessages is cleared separately below.
            foreach (var kvp in messageLogs)
            {
                ClearMessageLog(kvp.Key);
            }
            //Must be cleared on its own, because some messages are created for this category directly.
            ClearMessageLog(AllMessages);
        }

        #region IMessageLogs2 Members

        /// <summary> Clears the contents of a handover log collection </summary>
        /// <param name="category">the handover log category</param>
        public void ClearMessageLog(string category)
        {
            // AllMessages is passed straight through. Other categories are mapped first, and any
            // that fold into AllMessages are ignored, so clearing "Online", for instance, does not
            // empty the shared log. Until GetMessageLog has resolved the framework logs, clearing
            // does nothing.
            if (category != AllMessages)
            {
                category = GetMappedMessageCategory(category);
                if (string.Equals(category, AllMessages, StringComparison.InvariantCultureIgnoreCase))
                {
                    //ignore the clearing of AllMessages.
                    return;
                }
            }

            originalLogs2Implementation?.ClearMessageLog(category);
        }

        /// <summary> Initializes a handover log object </summary>
        /// <param name="category">the handover log category</param>
        /// <returns>the IMessageLog2</returns>
        public IMessageLog2 GetMessageLog(string category)
        {
            // The framework's own IMessageLogs2 is resolved through ComponentFramework on first
            // use. If it is unavailable, null is returned and resolution is tried again on the
            // next call.
            if (originalLogs2Implementation == null)
            {
                originalLogs2Implementation =
                    ComponentFramework.GetService(typeof(IMessageLogs2)) as IMessageLogs2;
            }

            if (originalLogs2Implementation == null)
            {
                return null;
            }

            category = GetMappedMessageCategory(category);

            // One wrapper is cached per mapped category, so the four folded categories share the
            // AllMessages wrapper. A null log from the framework is not cached.
            if (messageLogs.ContainsKey(category))
            {
                return messageLogs[category];
            }

            var originalMessageLog = originalLogs2Implementation.GetMessageLog(category);
            if (originalMessageLog == null)
            {
                return null;
            }
            messageLogs.Add(
                category,
                new MessageLog2Implementation(originalMessageLog, category, CommonResourceService));
            return messageLogs[category];
        }

        private static string GetMappedMessageCategory(string category)
        {
            // The match is exact and case-sensitive: "Online" maps to AllMessages, while "online"
            // stays its own category.
            if (category == "General" ||
                category == "FDT" ||
                category == "CodeGeneration" ||
                category == "Online")
            {
                return AllMessages;
            }
            return category;
        }

        private void AsyncShow(string category)
        {
            if (originalLogs2Implementation == null)
            {
                return;
            }

            var invokeShow = new Action<string>(s => originalLogs2Implementation.Show(s));

            // While the main form is open, Show is started through the delegate's BeginInvoke and
            // the caller does not wait. After the main form has closed, it runs synchronously.
            if (!mainFormClosed)
            {
                invokeShow.BeginInvoke(category, null, null);
            }
            else
            {
                invokeShow(category);
            }
        }

        /// <summary> Makes the handover log collection visible </summary>
        public void Show()
        {
            AsyncShow(AllMessages);
        }

        /// <summary> Makes the handover log collection visible </summary>
        public void Show(string category)
        {
            // Mapping first makes a request for a folded category show the AllMessages log.
            AsyncShow(GetMappedMessageCategory(category));
        }

        #endregion

        /// <summary>
        /// Returns the shared singleton handler on each access; nothing is stored in this class.
        /// </summary>
        private IOptionPackageEventsHandler OptionPackageEventsHandlerHandler => OptionPackageEventsImplementation.OptionPackageEventsHandler.Instance;

        #region IServiceProvider implementation

        /// <summary>
        ///     Gets the current atoms services.
        /// </summary>
        /// <value>The atoms services.</value>
        public IAtomsServices AtomsServices => atomsServices ?? (atomsServices = ComponentFramework.GetService(typeof(IAtomsServices)) as IAtomsServices);

        /// <summary>
        ///     Gets the current command manager.
        /// </summary>
        /// <value>The command manager.</value>
        public ISyritiaCommandManager CommandManager => commandManager ?? (commandManager = ComponentFramework.GetService(typeof(ISyritiaCommandManager)) as ISyritiaCommandManager);

        /// <summary>
        ///     Gets the current extension manager.
        /// </summary>
        /// <value>The extension manager.</value>
        public IExtensionManager ExtensionManager => extensionManager ?? (extensionManager = Site.GetService<IExtensionManager>());

        /// <summary>
        ///     Gets the current object store.
        /// </summary>
        /// <value>The object store.</value>
        public IObjectStore ObjectStore => objectStore ?? (objectStore = ComponentFramework.GetService(typeof(IObjectStore)) as IObjectStore);

        /// <summary>
        ///     Gets the current object store UI.
        /// </summary>
        /// <value>The object store UI.</value>
        public IObjectStoreUI2 ObjectStoreUi2 => objectStoreUi2 ?? (objectStoreUi2 = ComponentFramework.GetService(typeof(IObjectStoreUI2)) as IObjectStoreUI2);

        /// <summary>
        /// Gets the current online service.
        /// </summary>
        /// <value>The online service.</value>
        public IOnlineDevices OnlineDevices => onlineDevices ?? (onlineDevices = ComponentFramework.GetService(typeof(IOnlineDevices)) as IOnlineDevices);

        #endregion IServiceProvider implementation
    }
}
