/*
 * Acts as the application component that serves option file delete, update and manipulation
 * requests and prepares solutions as they are opened. Each service interface call is forwarded to
 * a service object that is built on first use and then cached in a field. Opening a compressed
 * project copies it to a temporary deployed file, runs it through a helper object store and copies
 * the produced project file to its target path. A solution with another platform version is
 * updated before it is opened again. After a solution opens, catalogs are added, checked and
 * removed in a fixed order. Cell and controller data is then aligned with an online device, but
 * only when a compressed or downloaded file is being opened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using System.Windows.Threading;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.CatalogServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.FileDelete;
using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.Interfaces.FileUpdate;
using BelneVel.AtomsServices.OptionHandling.DependencyNode;
using BelneVel.AtomsServices.OptionHandling.FileDelete;
using BelneVel.AtomsServices.OptionHandling.FileManipulations;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Collect;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Extract;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress;
using BelneVel.AtomsServices.OptionHandling.FileUpdate;
using BelneVel.AtomsServices.OptionHandling.Logging;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Common.ApplicationServices.Dialogs;
using BelneVel.Common.WorkVisual;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
using BelneVel.Interfaces.ImportExportWizard;
using BelneVel.BrisaLio.FileManipulations;
using BelneVel.BrisaLio.OptionHandling;
using BelneVel.BrisaLio.OptionPackages.FeaturesAccess;
using BelneVel.BrisaLio.Properties;
using BelneVel.BrisaLio.ProjectManager;
using BelneVel.Online;
using BelneVel.OnlineServicesFacade;
using BelneVel.WorkVisualCommonUI.Progress;

using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI;
using Syritia.UIFramework;
using Syritia.Fdt.Mediator;

namespace BelneVel.BrisaLio
{
    /// <summary>
    ///     BrisaLioComponent class.
    /// </summary>
    public partial class BrisaLioComponent : SyritiaComponent, IOptionFileDeleteService, IOptionFileUpdateService, IOptionFileManipulationService, IFileManipulationProgressReporterCreator, IMessageLogs2, IServiceProvider, IDialogManager, IDialogService, IImportExportFactory
    {
        #region Fields

        private IOptionFileDeleteService optionFileDeleteService;
        private IOptionFileUpdateService optionFileUpdateService;
        private IOptionFileManipulationService optionFileManipulationService;

        private const int FilePathMaxLength = 240;
        internal const string AllMessages = "AllMessages";

        private IMessageLogs2 originalLogs2Implementation;

        private const string RecoveredOptionsFolderName = "Recovered Options";

        private const int SwShowmaximized = 3;
        private const short SwpNosize = 0x0001;
        private const short SwpNozorder = 0x0004;

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        private static extern IntPtr SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int y,
            int cx, int cy, int wFlags);

        private IContext activeControllerContext;
        private IAtomsServices atomsServices;
        private IList<string> catalogsToAdd;
        private List<ICatalog> catalogsToRemoveAtSolutionOpen;
        private ISyritiaCommandManager commandManager;
        private bool commandsAvailable;
        private IExtensionManager extensionManager;
        private HelpProvider helpProvider;
        private bool mainFormClosed;
        private IObjectStore objectStore;
        private IObjectStoreUI2 objectStoreUi2;
        private IOnlineDevices onlineDevices;
        private IProgress progressService;
        private IProjectTemplatesManager projectTemplatesManager;
        private IUIFramework2 uiFramework2;
        private IUpdateManager updateManager;
        private IProjectExplorerUtilitiesProvider utilitiesProvider;
        private IWorkspaceManagement workspaceManager;
        private WorkspaceMediator.WorkspaceMediator workspaceMediator;
        private ICommandProvider commandProvider;
        private IDtmSelectionService dtmSelectionService;
        private const string defaultTitle = "WorkVisual";
        private const string ActiveControllerContextName = "BelneVel.ActiveDeviceController";
        private const string ResetConfigurationName = "ResetConfiguration";
        private Command[] commands;
        private static Version assemblyPlatformVersion;
        private IFdtMediator2 fdtMediator;
        private ISyritiaFdtContainer fdtContainer;
        private IProjectRepairer projectRepairer;
        private ICredentialProvider networkCredentialsProvider;
        private LimitedAccessFeaturesController featuresController;
        private IOptionProfileManager optionProfileManager;
        private Dispatcher dispatcher;
        private ILandaliaMessageBoxLauncher messageBoxLauncher;
        private ITheApplication thisApplication;
        private IFileSystemAccess fileSystemAccess;

        /// <summary>
        ///     Version for the current open project.
        /// </summary>
        private Version currentProjectInternalPlatformVersion;

        private IWorkspace fullScreenWorkspace;
        private IEnumerable<IImportExportFilter> importExportFilters;
        private MethodInfo innerRemoveCatalog;
        private IWorkspace originalWorkspaceBeforeFullScreen;
        private ISyritiaApplicationPathService pathService;
        private ProjectManagerForm projectManagerForm;
        private bool resetConfiguration;
        private bool ranOnce;
        private SaveDialog saveDialog;

        #endregion

        #region Properties

        /// <summary>
        /// Passes the request straight to the lazily built delete service, so the first call here
        /// also constructs that service.
        /// </summary>
        public IFileDeleteResult Delete(FileDeleteContext context)
        {
            return OptionFileDeleteService.Delete(context);
        }

        public void Restore(FileDeleteContext context)
        {
            OptionFileDeleteService.Restore(context);
        }

        /// <summary>
        /// Built on first get and cached, so every later caller gets the same instance. The service
        /// gets a new file history manager, a new logger and an editor closer bound to
        /// UiFramework2, which must therefore be available on first access.
        /// </summary>
        public IOptionFileDeleteService OptionFileDeleteService
        {
            get
            {
                if (optionFileDeleteService != null)
                {
                    return optionFileDeleteService;
                }

                FileHistoryManager fileHistoryManager = new FileHistoryManager(new DependencyFileInfoBuilder());

                EditorControlCloser editorControlCloser = new EditorControlCloser(UiFramework2);

                OptionHandlingLogger dependencyLogger = new OptionHandlingLogger();

                optionFileDeleteService = new OptionFileDeleteService(fileHistoryManager, editorControlCloser,
                    dependencyLogger);

                return optionFileDeleteService;
            }
        }

        /// <summary>
        /// Prepare, Execute and Finalize all forward to the same cached update service. Prepare and
        /// Execute return results that later calls take as input, so callers are expected to run
        /// them in that order.
        /// </summary>
        public FileUpdatePreparationResult Prepare(FileUpdateDataContext context)
        {
            return OptionFileUpdateService.Prepare(context);
        }

        public FileUpdateExecutionResult Execute(FileUpdateDataContext context)
        {
            return OptionFileUpdateService.Execute(context);
        }

        public void Finalize(FileUpdateExecutionResult result, FileUpdateDataContext context)
        {
            OptionFileUpdateService.Finalize(result, context);
        }

        /// <summary>
        /// Same lazy pattern as the delete service. This component itself is passed as the first
        /// dependency, so the update service can call back into the interfaces it implements.
        /// </summary>
        public IOptionFileUpdateService OptionFileUpdateService
        {
            get
            {
                if (optionFileUpdateService != null)
                {
                    return optionFileUpdateService;
                }

                ProjectFileUpdateExternalFilesExtractor optionFileUpdateExternalFileExtractor =
                    new ProjectFileUpdateExternalFilesExtractor(
                        new EditorControlCloser(UiFramework2));

                FileUpdateExternalFilesCollector optionFileUpdateExternalFilesCollector =
                    new FileUpdateExternalFilesCollector();

                // The updater gets its own executor factory and log parser, separate from the ones
                // the manipulation service creates.
                FileUpdater fileUpdater =
                    new FileUpdater(new XchgExecutorFactory(new FileManipulationToolsLocation()), new LogFileParser());

                OptionHandlingLogger optionHandlingLogger =
                    new OptionHandlingLogger();

                this.optionFileUpdateService =
                    new OptionFileUpdateService(this, optionFileUpdateExternalFileExtractor,
                        optionFileUpdateExternalFilesCollector,
                        fileUpdater, optionHandlingLogger);

                return this.optionFileUpdateService;
            }
        }

        /// <summary>
        /// Built on first get and cached. It wires an extractor, a collector and a file manipulator
        /// that shares one history manager with its differ and path resolver parts.
        /// </summary>
        public IOptionFileManipulationService OptionFileManipulationService
        {
            get
            {
                if (optionFileManipulationService != null)
                {
                    return optionFileManipulationService;
                }

                ProjectFileManipulationExternalFilesExtractor optionFileManipulationExternalFileExtractor =
                    new ProjectFileManipulationExternalFilesExtractor(
                        new EditorControlCloser(UiFramework2), new DependencyFileInfoBuilder());

                ProjectFileManipulationExternalFilesCollector optionFileManipulationExternalFilesCollector =
                    new ProjectFileManipulationExternalFilesCollector();

                FileManipulationHistoryManager fileManipulationHistoryManager =
                    new FileManipulationHistoryManager();

                FileManipulationHistoryDifferFactory fileManipulationHistoryDifferFactory =
                    new FileManipulationHistoryDifferFactory();

                FileManipulationPathResolver fileManipulationPathResolver =
                    new FileManipulationPathResolver(new SearchPathComparer());

                FileManipulator fileManipulator =
                    new FileManipulator(new XchgExecutorFactory(new FileManipulationToolsLocation()),
                        fileManipulationHistoryManager,
                        fileManipulationHistoryDifferFactory,
                        fileManipulationPathResolver,
                        new LogFileParser());

                // This factory gets a second FileManipulationHistoryManager instance, not the one
                // handed to fileManipulator above.
                OptionFileManipulationFactory optionFileManipulationFactory =
                    new OptionFileManipulationFactory(new FileManipulationHistoryManager());

                this.optionFileManipulationService =
                    new OptionFileManipulationService(this, optionFileManipulationExternalFileExtractor,
                        optionFileManipulationExternalFilesCollector,
                        fileManipulator,
                        optionFileManipulationFactory);

                return this.optionFileManipulationService;
            }
        }

        /// <summary>
        /// Each call returns a new adapter around a new status bar reporter labelled with the given
        /// name. Nothing is cached here, so repeated calls with the same name give separate
        /// reporters.
        /// </summary>
        public IFileManipulationProgressReporterAdapter Create(string name)
        {
            return new FileManipulationProgressReporterAdapter(new StatusBarProgressReporter(name, false));
        }

        public IFileManipulationPreparationResult Prepare(FileManipulationDataContext context)
        {
            return OptionFileManipulationService.Prepare(context);
        }

        public void Apply(IFileManipulationPreparationResult result, FileManipulationDataContext context)
        {
            OptionFileManipulationService.Apply(result, context);
        }

        /// <summary>
        /// When set, this marks the current open as a download from a device. It also supplies the
        /// remote data used by AdjustCellName and AdjustLocalControllerNetworkInformation.
        /// </summary>
        public FullDeviceInfo DeviceInfoForDownload { get; private set; }

        public bool IsOpeningCompressedFile { get; private set; }

        /// <summary>
        ///     Gets a value indicating whether this is opening downloaded file.
        /// </summary>
        public bool IsOpeningDownloadedFile
        {
            get
            {
                return DeviceInfoForDownload != null;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Adjusts the local controller network information.
        /// </summary>
        /// <param name="localController">The local controller.</param>
        /// <param name="remoteController">The remote controller.</param>
        /// <exception cref="System.ArgumentNullException">objectStore</exception>
        internal static void AdjustLocalControllerNetworkInformation(IDeviceController localController, FullDeviceInfo remoteController, [NotNull] IObjectStore objectStore)
        {
            // A missing local or remote controller ends the method before objectStore is checked.
            // A null store therefore only throws when both controllers are present.
            if ((localController == null) || (remoteController == null))
            {
                return;
            }

            if (objectStore == null)
            {
                throw new ArgumentNullException("objectStore");
            }

            // All three property changes run in one object store transaction. EndUpdate is reached
            // only when no earlier step throws.
            using (OsTrans objectStoreTransaction = new OsTrans(objectStore, "AdjustControllerNetworkInformation"))
            {
                // The identifier comparison ignores case, so "ABC" and "abc" count as equal and
                // cause no write. A null identifier always takes the remote Id.
                if ((localController.Identifier == null) || !localController.Identifier.Equals(remoteController.Id, StringComparison.InvariantCultureIgnoreCase))
                {
                    localController.Identifier = remoteController.Id;
                    // The controller id is also written into the solution metadata, but only when
                    // the store has a solution.
                    if (objectStore.Solution != null)
                    {
                        SolutionMetadataManager.SetExtendedInfoField(objectStore.Solution, SolutionMetadataManager.PredefinedFields.ControllerId, remoteController.Id, true);
                    }
                }

                // string.Equals here is ordinal and case-sensitive, so a difference in case alone
                // still overwrites the local value.
                if (!string.Equals(localController.BaseAddress, remoteController.BaseAddress))
                {
                    localController.BaseAddress = remoteController.BaseAddress;
                }

                if (!string.Equals(localController.DisplayName, remoteController.Name))
                {
                    localController.DisplayName = remoteController.Name;
                }
                
                objectStoreTransaction.EndUpdate();
            }
        }

        internal static bool IsMissingOptionCatalog(string catalogPath, string applicationDataPath)
        {
            // Strips the folder part of applicationDataPath from the catalog path before matching.
            // For example, an application data path of C:\Data\App\file.cfg removes C:\Data\App,
            // which turns C:\Data\App\1.2\OptionPackages\Foo\Foo.afc into
            // \1.2\OptionPackages\Foo\Foo.afc.
            catalogPath = catalogPath.Replace(Path.GetDirectoryName(applicationDataPath), string.Empty);

            // The pattern is not anchored and its parts around \OptionPackages can match zero
            // characters. So any remaining path that contains \OptionPackages, with that exact
            // casing, returns true.
            return Regex.IsMatch(catalogPath, @"[0-9_.$]*\\OptionPackages[\\[a-zA-Z0-9 .]*]*");
        }

        /// <summary>
        ///     Determines whether the catalog for an option is missing in newer version.
        /// </summary>
        /// <param name="catalogName"> Name of the catalog. </param>
        /// <param name="optionsDirectory">The options directory.</param>
        /// <returns>
        ///     <c> true </c> if missing; otherwise, <c> false </c>.
        /// </returns>
        internal static bool IsMissingOptionCatalogInNewVersion(string catalogName, string optionsDirectory)
        {
            // Returns true when the file <optionsDirectory>\<catalogName>\<catalogName>.afc
            // exists. For catalogName "Foo" it checks optionsDirectory\Foo\Foo.afc.
            return File.Exists(Path.Combine(optionsDirectory, Path.Combine(catalogName, "{0}.afc".FormatInvariant(catalogName))));
        }

        /// <summary>
        /// Returns true without asking when the file does not exist or is already writable.
        /// Otherwise it asks the user for leave to clear the read-only attribute.
        /// </summary>
        private static bool EnsureFileIsNotReadOnly(FileInfo fileToLoad)
        {
            if (!fileToLoad.Exists || (fileToLoad.Exists && !fileToLoad.IsReadOnly))
            {
                return true;
            }

            DialogResult result = MessageBox.Show(
                Form.ActiveForm,
                string.Format(Resources.AskToRemoveReadOnlyAttrib,
                    fileToLoad.FullName),
                Resources.TxtCaptionProjectManager,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);
            // Declining the dialog returns false and leaves the attribute unchanged.
            if (result != DialogResult.Yes)
            {
                return false;
            }

            // A failure to change the attribute is logged and not rethrown. The return value below
            // then reports whether the file still reads as read-only.
            try
            {
                fileToLoad.IsReadOnly = false;
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }

            return !fileToLoad.IsReadOnly;
        }

        /// <summary>
        /// Logs the exception for debugging and also adds a user-facing error to the log, formatted
        /// from the resource key with the file path.
        /// </summary>
        private static void HandleOpenError(Exception ex, string resourceKey, string filePath)
        {
            DebugLogger.WriteError(ex);
            BrisaLioLog.AddError(resourceKey, filePath);
        }

        /// <summary>
        /// Renames the cell to the name held by the remote controller, and returns early when there
        /// is no local controller.
        /// </summary>
        private void AdjustCellName()
        {
            IDeviceController localController = AtomsServices.LocalDeviceController;
            if (localController == null)
            {
                return;
            }

            try
            {
                // Device info from a download takes precedence. Only when none is set is the
                // online target device for the local controller looked up.
                FullDeviceInfo remoteController = DeviceInfoForDownload ?? OnlineDevices.GetTargetDevice(localController);
                if (remoteController == null)
                {
                    return;
                }

                ICell cell = AtomsServices.TheCell;

                // Nothing changes when the remote cell name is empty or already equals the current
                // display name. This comparison is case-sensitive.
                if (string.IsNullOrEmpty(remoteController.CellName) ||
                    cell.DisplayName.Equals(remoteController.CellName))
                {
                    return;
                }

                // The name, the identifier and the cleared user-renamed flag are written in one
                // transaction. This marks the name as coming from the device and not from the
                // user.
                using (OsTrans objectStoreTransaction = new OsTrans(ObjectStore, "RenamingCellToOnlineName"))
                {
                    cell.DisplayName = remoteController.CellName;
                    cell.Identifier = remoteController.CellId;
                    cell.SetIsRenamedByUserFlag(false);
                    objectStoreTransaction.EndUpdate();
                }
            }
            catch (Exception exception)
            {
                DebugLogger.WriteError(exception);
            }
        }

        private void CheckKrcOptionDependencies()
        {
            ICell theCell = this.AtomsServices.TheCell;
            if (theCell == null)
            {
                return;
            }

            // Only controllers with a non-empty firmware version are checked for incompatible
            // options.
            foreach (var controller in theCell.DeviceControllers.Where(dev => !string.IsNullOrEmpty(dev.FirmwareVersion)))
            {
                CheckAndLogNotCompatibleOptions(controller);
            }
        }

        /// <summary>
        /// The lease time is written only when the cell has a controller whose type starts with "V"
        /// and the solution is open.
        /// </summary>
        private void CheckVkrcLeaseTime()
        {
            if (!CellHasVkrc())
            {
                return;
            }

            if (!ObjectStore.Solution.IsOpen)
            {
                return;
            }

            SetVkrcLeaseTime();
        }

        private void SetVkrcLeaseTime()
        {
            // Stores the fixed value 86400, converted to a string, in the solution metadata field,
            // with the last argument set to true.
            SolutionMetadataManager.SetExtendedInfoField(ObjectStore.Solution,
                SolutionMetadataManager.PredefinedFields.VkrcLeaseTime, 86400.ToString(),
                true);
        }

        private bool CellHasVkrc()
        {
            ICell cell = AtomsServices.TheCell;
            if (cell == null)
            {
                return false;
            }

            // The prefix test is case-sensitive, so a lower-case "v" does not count.
            return cell.DeviceControllers.Any(x => x.ControllerType.StartsWith("V"));
        }

        /// <summary>
        /// Setting DialogResult on a form shown modally closes it. DoEvents then pumps pending
        /// messages so the close is processed before this method returns.
        /// </summary>
        private void CloseOpenedProjectManagerForm()
        {
            try
            {
                if (!Pmf.Visible)
                {
                    return;
                }

                Pmf.DialogResult = DialogResult.Cancel;
                System.Windows.Forms.Application.DoEvents();
            }
            catch (Exception exception)
            {
                DebugLogger.WriteError(exception);
            }
        }

        /// <summary>
        /// Returns the path of the converted project file, or null when the user cancels the save
        /// dialog. With explicitConversion set, the user picks the target. Otherwise the project
        /// file is placed beside the compressed file with the project extension.
        /// </summary>
        private string ConvertCompressedFile(
            [NotNull] string compressedFilePath, bool explicitConversion)
        {
            EnsureDefaultSolutionsDir();

            string convertedFilePath;


            if (explicitConversion)
            {
                // Sets the suggested file name for the next dialog showing only, taken from the
                // compressed file name without its extension.
                SaveDialog.DefaultFileNameOnce = Path.GetFileNameWithoutExtension(compressedFilePath);
                

                // show the dialog
                if (SaveDialog.ShowDialog(TheApplication.MainUIParent) != DialogResult.OK)
                {
                    return null;
                }

                // Joins the chosen folder and file name, then forces the project extension
                // whatever extension the user typed.
                convertedFilePath = Path.Combine(SaveDialog.SelectedDirectory, SaveDialog.FilePath);
                convertedFilePath = Path.ChangeExtension(convertedFilePath, ObjectStore.Configuration.ProjectExtension);
            }
            else
            {
                convertedFilePath = Path.ChangeExtension(compressedFilePath,
                    ObjectStore.Configuration.ProjectExtension);
            }

            // GetTempPath ends with a directory separator, so plain concatenation gives a unique
            // temporary file with the deployed extension.
            string deployedPath = Path.GetTempPath() + Guid.NewGuid() + ObjectStore.Configuration.DeployedProjectExtension;

            File.Copy(compressedFilePath, deployedPath, true);

            // Opening and closing the copy in a separate helper store leaves a project file next
            // to the deployed copy, and the next lines read that file. Doing this in a separate
            // store leaves the main store untouched.
            using (IObjectStore helpStore = GetHelperStore())
            {
                helpStore.Solution.Open(deployedPath);
                helpStore.Solution.Close();
            }

            string projectFile = Path.ChangeExtension(deployedPath, ObjectStore.Configuration.ProjectExtension);

            // Overwrites any existing file at the target path. The two temporary files are deleted
            // only if every earlier step succeeded.
            File.Copy(projectFile, convertedFilePath, true);

            File.Delete(deployedPath);
            File.Delete(projectFile);

            return convertedFilePath;
        }

        /// <summary>
        /// Returns true only when the solution is finally opened from the file, and false in every
        /// other update outcome. An unknown result value throws.
        /// </summary>
        private bool HandleSolutionVersionError(SolutionVersionException ex)
        {
            string solutionName = ex.SolutionName;

            // An empty Version() in the exception means no version was reported, so the version is
            // read from the solution file through the update manager.
            Version solutionPlatformVersion = ex.SolutionVersion != new Version() ? ex.SolutionVersion : UpdateManagerService.GetInternalPlatformVersion(solutionName, ObjectStore);

            // When the versions already match, no update is needed and the file is simply opened
            // again.
            if (solutionPlatformVersion == ex.PlatformVersion)
            {
                return OpenSolutionFromFile(solutionName);
            }

            DebugLogger.WriteInfo("General",
                "Solution {0} Version {1} will be updated to Version {2}.".FormatInvariant(solutionName,
                    solutionPlatformVersion, ex.PlatformVersion));

            // The last two flags are false while a compressed file is being opened and true
            // otherwise.
            switch (UpdateManagerService.UpdateProject(ObjectStore, ProgressService, solutionName, solutionPlatformVersion, AssemblyPlatformVersion, !IsOpeningCompressedFile, !IsOpeningCompressedFile))
            {
                // Only a successful update leads to a second open. Each failure case logs a
                // different message and falls through to return false.
                case UpdateResult.Successful:
                    BrisaLioLog.AddInfo("SuccessfullyUpdated", solutionName);
                    return OpenSolutionFromFile(solutionName);
                case UpdateResult.SolutionInFutureVersion:
                    BrisaLioLog.AddError("SolutionNewerThanApplication", solutionPlatformVersion, AssemblyPlatformVersion);
                    break;
                case UpdateResult.UnsupportedUpdateVersion:
                    BrisaLioLog.AddInfo("UpdateNotSupported", solutionPlatformVersion, AssemblyPlatformVersion);
                    break;
                case UpdateResult.Error:
                    MessageLogger.WriteError("General", "SolutionVersionException",
                        "Syritia.ObjectStore.Properties.Resources", ex.SolutionName,
                        solutionPlatformVersion, ex.ApplicationName, AssemblyPlatformVersion);
                    break;
                case UpdateResult.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return false;
        }

        /// <summary>
        /// Runs once a solution has opened. Catalogs queued for removal are removed first, then the
        /// queue is cleared and set to null so the next open starts with no pending removals.
        /// </summary>
        private void InitializeOpenedSolution(object sender, EventArgs e)
        {
            RemoveCatalogs(catalogsToRemoveAtSolutionOpen);
            catalogsToRemoveAtSolutionOpen?.Clear();
            catalogsToRemoveAtSolutionOpen = null;

            // Option dependency and lease checks run before any catalogs are added, so they only
            // see what the opened solution already contains.
            CheckKrcOptionDependencies();
            CheckVkrcLeaseTime();
            AddContainerCatalog("AllOptionsContainer", "AllOptionsContainer.afc");
            CheckAvailableOptions(); // check if the solution uses only allowed option packages
            // Adds the option catalogs and any missing catalogs with fileSuccessfullyOpened set to
            // false, then checks that all catalogs loaded.
            AddAllOptionCatalogsAndMissedCatalogs(fileSuccessfullyOpened: false);
            CheckAllCatalogsAreLoaded();

            // ToList takes a snapshot of the legacy catalogs first, so removing them does not
            // change the collection being read.
            List<ICatalog> legacyXCompCatalogs = KinematicCatalogs.GetAllLegacyCatalogs(ObjectStore.Solution.Catalogs.Values).ToList();
            RemoveCatalogs(legacyXCompCatalogs);
            CheckVersionConflicts();

            // Everything below applies only to compressed or downloaded files. A plain project
            // open stops here.
            if (!IsOpeningCompressedFile && !IsOpeningDownloadedFile)
            {
                return;
            }

            if (DeviceInfoForDownload != null)
            {
                // Refreshes the downloaded device info from the online devices. The result is kept
                // only if it is a FullDeviceInfo, otherwise the earlier info stays in use.
                FullDeviceInfo fullDeviceInfo = this.OnlineDevices.Refresh(DeviceInfoForDownload) as FullDeviceInfo;

                if (fullDeviceInfo != null)
                {
                    DeviceInfoForDownload = fullDeviceInfo;
                }
            }

            AdjustCellName();

            // When only a compressed file is being opened, DeviceInfoForDownload is null and this
            // call returns at once without changing the controller.
            AdjustLocalControllerNetworkInformation(AtomsServices.LocalDeviceController, DeviceInfoForDownload,
                ObjectStore);

            // Marks the controller as out of date and runs pending imports, after the cell and
            // controller data have been aligned with the device.
            SetOutOfDateController();

            DoImports();
        }
        #endregion
    }
}
