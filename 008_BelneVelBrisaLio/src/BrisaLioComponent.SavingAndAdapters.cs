/*
 * Saves the open solution, handles the controller firmware-version command, runs the project
 * manager dialog and the startup sequence, and supplies two adapters: one for progress reporting
 * and one for message logging. SaveSolution and SaveSolutionAs call each other. A failed plain
 * save falls back to a save-as dialog, and a save-as to the current path falls back to a plain
 * save. ShowProjectManagerDialog and the async download callback ProjectDownloaded share the
 * commandsAvailable flag, so only one project-manager action runs at a time.
 * MessageLog2Implementation forwards every message it does not suppress to a wrapped log, and also
 * writes it to DebugLogger when its category maps to AllMessages.
 */
namespace BelneVel.BrisaLio
{
    using Syritia.Components;
    using Syritia.ObjectStore.Model;
    using Syritia.UIFramework;
    using BelneVel.AFApplicationCore;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.Commands;
    using BelneVel.AtomsServices.Interfaces.FileDelete;
    using BelneVel.AtomsServices.Interfaces.FileManipulation;
    using BelneVel.AtomsServices.Interfaces.FileUpdate;
    using BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress;
    using BelneVel.Common.ApplicationServices.Dialogs;
    using BelneVel.Common.WorkVisual;
    using BelneVel.CoreUtil.IO;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.Interfaces.ImportExportWizard;
    using BelneVel.WorkVisualCommonUI.Progress;
    using Dialogs;
    using OptionPackages.Logic;
    using ProjectManager;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    public partial class BrisaLioComponent : SyritiaComponent, IOptionFileDeleteService, IOptionFileUpdateService, IOptionFileManipulationService, IFileManipulationProgressReporterCreator, IMessageLogs2, IServiceProvider, IDialogManager, IDialogService, IImportExportFactory
    {
        /// <summary>
        /// Static logger whose message keys are resolved against the named resource set;
        /// SaveSolutionAs uses it to report its failure.
        /// </summary>
        private static readonly MessageLogger BrisaLioLog = new MessageLogger("General", "BelneVel.BrisaLio.Properties.Resources");
        #region Properties

        /// <summary>
        /// The public setter lets callers replace the default factory instance that is created
        /// here.
        /// </summary>
        public IOptionProfileManagerFactory OptionProfileManagerFactory { get; set; } = new OptionProfileManagerFactory();
        #endregion Properties

        /// <summary>
        ///     Saves the solution if modifications exist.
        /// </summary>
        /// <returns>True, if the solution could be saved, otherwise false. In this case, the caller should close the current
        ///     solution for example, because it is corrupted.</returns>
        private bool SaveSolution()
        {
            // A clean solution has nothing to persist, so true is returned and callers carry on as
            // if a save had happened.
            if (!ObjectStore.Solution.IsDirty)
                return true;

            //if the solution is new, we have to do Save As
            if (ObjectStore.Solution.Unnamed)
                return SaveSolutionAs();

            // Stays true unless the catch block runs and the fallback save-as fails or is
            // cancelled.
            var successful = true;
            try
            {
                // The connection string may name either a file or a directory, so both are checked
                // before saving.
                if (!File.Exists(ObjectStore.Solution.ConnectionString) && !Directory.Exists(ObjectStore.Solution.ConnectionString))
                {
                    // File was renamed or deleted by the file system
                    LogError("ErrorSavingProjectFileNotExist", ObjectStore.Solution.ConnectionString);
                    // This early return skips the ForceSolutionClose step at the end, because the
                    // solution has already been closed here.
                    ObjectStore.Solution.Close();
                    return false;
                }

                // Saving while a transaction is open is refused. Unlike the missing-file case, the
                // solution stays open and false is returned.
                if (ObjectStore.CurrentTransactionDomain.CurrentTransaction != null)
                {
                    //There is an active transaction!
                    LogError("ErrorSavingProjectTransactionStillActive", ObjectStore.CurrentTransactionDomain.CurrentTransaction.Name);
                    return false;
                }

                // The monitored activity scope covers only the Save call and is labelled with the
                // current path.
                using (new MonitoredActivity("Save solution: " + ObjectStore.Solution.ConnectionString))
                    ObjectStore.Solution.Save();
            }
            catch (Exception ex)
            {
                // Any exception from the checks above or from Save is logged, and the user is then
                // offered a save-as dialog as a second attempt.
                DebugLogger.WriteError(ex);
                LogError("ErrorSavingProject", Path.GetFileNameWithoutExtension(ObjectStore.Solution.ConnectionString));
                //try to save the solution again to another place
                successful = SaveSolutionAs();
            }

            // Reached after a normal save, which returns true, or after the catch. A failed or
            // cancelled save-as forces the solution closed.
            if (!successful)
                // if the solution file is corrupted or could not save
                ForceSolutionClose();
            return successful;
        }

        /// <summary>
        ///     Opens a dialog for save solution as.
        /// </summary>
        /// <returns>True, if saved successfully, otherwise false.</returns>
        private bool SaveSolutionAs()
        {
            // Only File.Exists is checked here, so a connection string that names a directory
            // takes this branch and closes the solution.
            if (!File.Exists(ObjectStore.Solution.ConnectionString))
            {
                // File was renamed or deleted by the file system
                LogError("ErrorSavingProjectFileNotExist", ObjectStore.Solution.ConnectionString);
                ObjectStore.Solution.Close();
                return false;
            }

            // The default solutions directory is ensured before the dialog is shown, as is also
            // done in ShowProjectManagerDialog.
            EnsureDefaultSolutionsDir();

            // Any dialog result other than OK returns false. When called from SaveSolution's catch
            // block, this leads to ForceSolutionClose.
            if (SaveDialog.ShowDialog(TheApplication.MainUIParent) != DialogResult.OK)
            {
                return false;
            }

            // The full target path is built from the chosen directory and file name. The overload
            // below then normalises its extension.
            return SaveSolutionAs(Path.Combine(SaveDialog.SelectedDirectory, SaveDialog.FilePath));
        }

        /// <summary>
        ///     Save the opened solution with a new name. The file extension is forced to be the solution file extension.
        /// </summary>
        /// <param name="newFileName">the new full path; if the file already exists, it will be deleted after ask.</param>
        /// <returns>True, if saved successfully, otherwise false.</returns>
        private bool SaveSolutionAs(string newFileName)
        {
            // The normalised name is used for every check and for the save itself, so all
            // comparisons below see the final path.
            newFileName = GetConnectionString(newFileName, ProjectExplorerUtilitiesProvider.ProjectFileExtension);

            // Saving to the current path is treated as a plain save. For example, "C:\P\a" and
            // "c:\p\A" compare equal here and take this branch.
            if (String.Compare(ObjectStore.Solution.ConnectionString, newFileName, StringComparison.OrdinalIgnoreCase) == 0)
                return SaveSolution();

            // this checks, if some application uses the current file e.g. the explorer showing a preview of projects
            if (!EnsureFileIsFree(newFileName))
                return false;

            if (!EnsureDirExists(newFileName))
                return false;

            if (LogErrorIfNewSolutionNameEqualsUsedCatalogName(newFileName))
                return false;

            // This UI context flag is true only during SaveAs and is reset to false on both the
            // success path and the failure path.
            var saveAsContext = UiFramework2.GetContext("BelneVel.SaveSolutionAs");
            try
            {
                // allow open dialog to open the project that is currently open because it is saved already
                saveAsContext.Value = true;
                // SaveAs changes ConnectionString to the new file, so the Save that follows and
                // CurrentProjectPath below both use the new path.
                ObjectStore.Solution.SaveAs(newFileName);
                saveAsContext.Value = false;
                using (new MonitoredActivity("Save solution: " + ObjectStore.Solution.ConnectionString))
                    ObjectStore.Solution.Save();
            }
            catch (Exception ex)
            {
                // On failure, the context flag is cleared and false is returned, and
                // CurrentProjectPath keeps its previous value.
                DebugLogger.WriteError(ex);
                BrisaLioLog.AddError("ErrorWhenSavingSolutionAs");
                saveAsContext.Value = false;
                return false;
            }
            // Updated only after both SaveAs and Save have completed without throwing.
            TheApplication.CurrentProjectPath = ObjectStore.Solution.ConnectionString;
            return true;
        }

        /// <summary>
        ///     Opens the device controller dialog for a device controller
        /// </summary>
        /// <param name="context">not used.</param>
        /// <param name="parameters">must contain one IDeviceController which shall be shown in the dialog.</param>
        private void SetControllerFirmwareVersion(object context, params object[] parameters)
        {
            // ParseParameters fills in the controller, whether the request came from Mcl, and an
            // optional firmware version. If no controller is supplied, the single selected object
            // is used instead.
            IDeviceController deviceController;
            bool wasRequestedFromMcl;
            string firmwareVersion;
            ParseParameters(parameters, out deviceController, out wasRequestedFromMcl, out firmwareVersion);
            if (deviceController == null)
                deviceController = UiFramework2.GetSingleSelectedObject() as IDeviceController;

            if (deviceController == null)
                return;

            // Controllers are matched by Name. Changing the active controller first needs the
            // user's agreement to save and reset it, and declining aborts the command.
            var currentController = ActiveControllerContext.Value as IDeviceController;
            if (currentController != null && deviceController.Name == currentController.Name)
            {
                //  The user want to change the settings of the active controller.
                //  Hence, it is necessary to trigger changes of configured hardware in the transaction context of the active controller.
                if (!UserAgreesToSaveAndResetActiveController("BelneVel.SetControllerOptions"))
                    return;
            }

            // The view model is created before the branch, so the dialog path and the
            // direct-version path both feed the same object into validation.
            var deviceControllerPropertiesViewModel = new DeviceControllerPropertiesViewModel(deviceController, AtomsServices);
            // If no version is passed in, the user enters it in the WPF dialog. If a version is
            // passed in, the dialog is skipped and the version is assigned directly.
            if (string.IsNullOrEmpty(firmwareVersion))
            {
                bool? result = TheApplication.ShowWpfDialog(new Dialogs.DeviceControllerProperties { DataContext = deviceControllerPropertiesViewModel });
                // A cancelled or closed dialog reaches Mcl callers as an
                // OperationCanceledException. For other callers it simply ends the command.
                if (result != true)
                    if (wasRequestedFromMcl)
                        throw new OperationCanceledException();
                    else
                        return;
            }
            else
            {
                deviceControllerPropertiesViewModel.FirmwareVersion = firmwareVersion;
            }

            // CheckErrors logs the reason itself. A true result stops here, before any change is
            // made to the object store.
            if (this.CheckErrors(deviceController, deviceControllerPropertiesViewModel))
                return;

            this.UpdateObjectStore(deviceController, deviceControllerPropertiesViewModel);
            // Runs after the transaction in UpdateObjectStore has been disposed.
            this.CheckAndLogNotCompatibleOptions(deviceController);
        }

        /// <summary>
        /// Returns true at the first failed check and logs exactly one error. The checks run in
        /// this order: compatibility with the controller generation, then version format, then
        /// whether the change is allowed.
        /// </summary>
        private bool CheckErrors(IDeviceController deviceController, DeviceControllerPropertiesViewModel propertiesViewModel)
        {
            if (!DeviceControllerPropertiesViewModel.IsValidForControllerGeneration(deviceController, propertiesViewModel.FirmwareVersion))
            {
                this.GetMessageLog(AllMessages).LocalizableMessage(
                    "MessageOutput.InvalidFirmwareVersionForControllerType@BelneVel.BrisaLio.Common",
                    MessageSeverity.Error,
                    propertiesViewModel.FirmwareVersion,
                    deviceController.ControllerType);
                return true;
            }

            if (!propertiesViewModel.IsValidFirmwareVersion())
            {
                this.GetMessageLog(AllMessages).LocalizableMessage("MessageOutput.InvalidFirmwareVersion@BelneVel.BrisaLio.Common", MessageSeverity.Error);
                return true;
            }

            if (!propertiesViewModel.IsChangeToNewVersionAllowed())
            {
                this.GetMessageLog(AllMessages).LocalizableMessage(
                    "MessageOutput.InvalidChangeOfFirmwareVersion@BelneVel.BrisaLio.Common",
                    MessageSeverity.Error);
                return true;
            }

            return false;
        }

        private void UpdateObjectStore(IDeviceController deviceController, DeviceControllerPropertiesViewModel propertiesViewModel)
        {
            // All updates run inside one object-store transaction. EndUpdate is reached only if
            // none of the steps before it throws.
            using (var change = new OsTrans(this.ObjectStore, "UpdateControllerInformation"))
            {
                // Captured before the version is overwritten, so catalogs are loaded only when a
                // controller goes from an empty version to a value, not when one value replaces
                // another.
                var firmwareVersionEmpty = string.IsNullOrEmpty(deviceController.FirmwareVersion);

                deviceController.FirmwareVersion = propertiesViewModel.FirmwareVersion;
                CommandProvider.GetCommand<ISetDigitalInputsOutputsNumberToDeviceControllerCommand>(this.ObjectStore)
                    .Execute(deviceController, propertiesViewModel.DigitalInputsOutputsNumber);
                if (firmwareVersionEmpty)
                {
                    LoadConfiguredCatalogs(deviceController);
                }

                change.EndUpdate();
            }
        }

        /// <summary>
        ///     Checks if the command can be executed before opening the dialog.
        /// </summary>
        /// <param name="context">not used.</param>
        /// <param name="parameters">must contain one <see cref="IDeviceController" /> which shall be shown in the dialog.</param>
        /// <returns>Enabled if the given IDeviceController is not out of date.</returns>
        private CommandStates SetControllerFirmwareVersionCommandState(object context, params object[] parameters)
        {
            // A controller passed as the first parameter takes precedence over the current
            // selection.
            IDeviceController deviceController;
            if ((parameters != null) && (parameters.Length != 0) && (parameters[0] is IDeviceController))
                deviceController = (IDeviceController)parameters[0];
            else
                deviceController = UiFramework2.GetSingleSelectedObject() as IDeviceController;

            // A missing or out-of-date controller hides the command rather than disabling it.
            if (deviceController == null || deviceController.IsOutOfDate)
                return CommandStates.Invisible;
            else
                return CommandStates.Enabled;
        }

        /// <summary>
        ///     Sets all devices controller out of date except the local control cabinet.
        /// </summary>
        private void SetOutOfDateController()
        {
            // Without a local controller nothing is marked. Otherwise every other controller is
            // compared by reference and flagged as out of date.
            IDeviceController localDeviceController = AtomsServices.LocalDeviceController;
            if (localDeviceController == null)
                return;
            foreach (IDeviceController deviceController in AtomsServices.TheCell.DeviceControllers)
                if (deviceController != localDeviceController)
                    deviceController.IsOutOfDate = true;
        }

        /// <summary>
        ///     The project manager dialog becomes visible.
        /// </summary>
        /// <param name="initialFunction">defines the function with the selected delay property</param>
        private void ShowProjectManagerDialog(ProjectManagerFunction initialFunction)
        {
            // Non-interactive sessions never show the dialog.
            if (!ComponentFramework.UserInteractive)
                return;

            // False while a previous project-manager action is still running, including an async
            // download. The request is logged as unavailable and dropped.
            if (!commandsAvailable)
            {
                MessageLogger.WriteInfo("General", "CommandNotAvailable", "BelneVel.Common");
                return;
            }
            if (AtomsServices == null)
                return;

            // Tells the finally block whether the async ProjectDownloaded callback, rather than
            // this method, will set commandsAvailable back to true.
            var finishedAsync = false;
            // don't allow other project manager commands to be enqueued until we are finished
            commandsAvailable = false;
            EnsureDefaultSolutionsDir();
            try
            {
                // Cancelling the dialog returns at once, and the finally block re-enables
                // commands.
                if (Pmf.ShowDialog(initialFunction, TheApplication.MainUIParent) != DialogResult.OK)
                {
                    return;
                }
                // Pending Windows messages are processed after the dialog closes and before the
                // selected action runs.
                Application.DoEvents();
                switch (Pmf.SelectedFunction)
                {
                    // Recent and Open both open Pmf.FilePath the same way.
                    case ProjectManagerFunction.Recent:
                        OpenSolutionFromFile(Pmf.FilePath, false);
                        break;

                    case ProjectManagerFunction.New:
                        EndNewSolution(Pmf.FilePath);
                        // A new solution also gets all option catalogs and any missing catalogs
                        // added, with the argument true.
                        AddAllOptionCatalogsAndMissedCatalogs(true);
                        break;

                    case ProjectManagerFunction.NewFromTemplate:
                        EndNewSolutionFromTemplate(Pmf.FilePath, Pmf.TemplateDescription);
                        break;

                    case ProjectManagerFunction.Open:
                        OpenSolutionFromFile(Pmf.FilePath, false);
                        break;

                    case ProjectManagerFunction.Browse:
                        // Browse does something only when both a device and a project are
                        // selected. Otherwise it falls through, and commands are re-enabled.
                        if (Pmf.SelectedDeviceInfo != null && Pmf.SelectedProjectInfo != null)
                        {
                            // If the project is already open, or the current solution cannot be
                            // closed, the method returns and the finally block restores
                            // commandsAvailable.
                            if (!utilitiesProvider.CheckProjectToDownloadNotOpened(Pmf.SelectedProjectInfo))
                                return;
                            if (!CloseCurrentSolution())
                                return;
                            // and download the project async
                            utilitiesProvider.BeginDownloadProjectFile(Pmf.SelectedDeviceInfo, Pmf.SelectedProjectInfo, ProjectDownloaded, Pmf.SelectedDeviceInfo);
                            // ProjectDownloaded re-enables project explorer commands
                            finishedAsync = true;
                        }
                        break;
                }
            }
            finally
            {
                if (!finishedAsync)
                    commandsAvailable = true;
            }
        }

        /// <summary>
        /// Shows the command only while the solution has unsaved changes.
        /// </summary>
        private CommandStates SolutionDirtyState()
        {
            if (ObjectStore.Solution.IsDirty)
                return CommandStates.Enabled;
            return CommandStates.Invisible;
        }

        /// <summary>
        ///     Checks if both of them are empty or same (case insensitive).
        /// </summary>
        /// <param name="catalogName">the source to check</param>
        /// <param name="solutionName">the new name for the source</param>
        private bool SolutionNameEqualsCatalogName(string catalogName, string solutionName)
        {
            // Null and empty are normalised the same way, so a null catalog name equals an empty
            // solution name.
            if (string.IsNullOrEmpty(catalogName))
                catalogName = string.Empty;
            if (string.IsNullOrEmpty(solutionName))
                solutionName = string.Empty;

            return solutionName.Equals(catalogName, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        ///     projectexplorer submenu activated only if a solution is open and workspace is correct
        /// </summary>
        /// <returns>the command state</returns>
        private CommandStates SolutionOpenAndCorrectWorkspace()
        {
            // The workspace system name must match exactly, including case, because string.Equals
            // here is ordinal and case-sensitive.
            if (WorkspaceManager.ActiveWorkspace == null || !WorkspaceManager.ActiveWorkspace.SystemName.Equals("WorkspaceProgramming"))
                return CommandStates.Invisible;

            if (!ObjectStore.Solution.IsOpen)
                return CommandStates.Invisible;

            return CommandStates.Enabled;
        }

        /// <summary>
        /// Five is only the initial capacity, and the dictionary grows beyond it as entries are
        /// added.
        /// </summary>
        private readonly IDictionary<string, IMessageLog2> messageLogs = new Dictionary<string, IMessageLog2>(5);
        private readonly List<CatalogVersionConflictEventArgs> versionConflicts = new List<CatalogVersionConflictEventArgs>();
        /// <summary>
        /// Receives scan progress at Verbose level when no progress reporter is available, as in
        /// non-interactive runs.
        /// </summary>
        private readonly TraceSource traceSource = new TraceSource("DTMCatalogScanProgress", SourceLevels.Verbose);

        /// <summary>
        ///     Scans FDT database for changes, the database is newly catched first.
        /// </summary>
        private void HandleAutoCatalogScan(string[] commandLineArgs)
        {
            // Any argument ending in suppressAutoDtmScan, in any case (for example
            // "/SUPPRESSAUTODTMSCAN"), skips the scan. A null argument array compares unequal to
            // true and does not skip it.
            if (commandLineArgs?.Any(s => s.EndsWith("suppressAutoDtmScan", StringComparison.OrdinalIgnoreCase)) == true)
                return;

            // The scan runs only if a new DTM is installed or this is the first run after
            // installation.
            if (!FdtMediator.IsNewDTMInstalled() && !TheApplication.IsFirstRunAfterInstall)
                return;

            // The same work function is used with a modal reporter in interactive sessions and
            // with null otherwise.
            Func<IProgressReporter, ProgressResult> func = progressReporter =>
            {
                EventHandler<Syritia.Fdt.Container.ProgressChangedEventArgs> theDelegate = (sender, args) =>
                {
                    // Null event args fall back to 0 percent and the default scan caption. The
                    // explicit call below uses this to show an initial state before any real
                    // progress arrives.
                    var percent = args?.Percent ?? 0;
                    var nodeName = args?.NodeName ?? Properties.Resources.DTMCatalogScan;
                    if (progressReporter != null)
                    {
                        progressReporter.Progress(percent, nodeName);
                    }
                    else
                    {
                        this.traceSource.TraceData(TraceEventType.Verbose, 0, string.Format("{0}% {1}", percent, nodeName));
                    }
                };
                theDelegate(this, null);
                // The working directory is saved and then restored after the update, so any
                // directory change made during the catalog update does not outlive the scan.
                var currentDir = Directory.GetCurrentDirectory();
                // The handler is attached only for the duration of SilentUpdateCatalog, so
                // progress events outside the scan are not forwarded.
                this.FdtContainer.ProgressChanged += theDelegate;
                FdtMediator.SilentUpdateCatalog(true);
                this.FdtContainer.ProgressChanged -= theDelegate;
                Directory.SetCurrentDirectory(currentDir);
                // Always reports not cancelled, which is consistent with the progress dialog
                // having no cancel button.
                return new ProgressResult { Cancelled = false };
            };
            if (ComponentFramework.UserInteractive)
            {
                new ModalProgressReporter(Properties.Resources.DTMCatalogScan, new ProgressDialogSettings { ShowCancelButton = false, IncludeHeaderTextInProgress = false }).Execute(func);
            }
            else
            {
                // A null reporter sends progress text such as "40% NodeName" to the trace source
                // instead.
                func(null);
            }
        }

        private void HandleFileAssociation()
        {
        }

        /// <summary>
        ///     Reset settings that could be collected from any preceding execution of WorkVisual, if the path has changed.
        /// </summary>
        private void ResetPathDependentSettings()
        {
            // If the application is running from the same path as last time, nothing is deleted.
            if (TheApplication.IsRunningFromSamePathAsLastTime)
                return;

            // Deletes cached device icons and three cache files from the device-description and
            // application-data folders. DTMCatalog.dat is removed before HandleAutoCatalogScan
            // runs in the startup sequence.
            DirectoryExtended.DeleteFailSafe(System.IO.Path.Combine(this.PathService.GetPath("DeviceDescriptions"), "DeviceIcons"), true);
            FileExtended.DeleteIfExisting(System.IO.Path.Combine(this.PathService.GetPath("DeviceDescriptions"), "GSDML.Summary.xml"), true);
            FileExtended.DeleteIfExisting(System.IO.Path.Combine(this.PathService.GetPath("ApplicationData"), "DTMCatalog.dat"), true);
            FileExtended.DeleteIfExisting(System.IO.Path.Combine(this.PathService.GetPath("ApplicationData"), "ESICache.xml"), true);
        }

        /// <summary>
        ///     This method is executed every time the application starts. It will perform important initializations, that is why
        ///     it requires certain sequence.
        /// </summary>
        private void RunStartupSequence()
        {
            //Path changed (e.g.: after fresh installation). Directory structure must be prepared.
            ResetPathDependentSettings();
            // The same argument array is used by the scan suppression check and by
            // DoStartUpActions.
            var args = Environment.GetCommandLineArgs();
            HandleFileAssociation();
            //Launch 'DTMCatalogScan'
            HandleAutoCatalogScan(args);

            // Startup actions run last, after the caches have been reset and any catalog scan has
            // finished.
            DoStartUpActions(args, ProjectManagerFunction.StartUP);
        }

        /// <summary>
        /// Forwards cancellation and progress straight to the wrapped reporter. Disposing the
        /// adapter disposes that reporter too, so the adapter owns it.
        /// </summary>
        private class FileManipulationProgressReporterAdapter : IFileManipulationProgressReporterAdapter, IDisposable
        {
            private readonly IProgressReporter progressReporter;

            public FileManipulationProgressReporterAdapter(IProgressReporter progressReporter)
            {
                this.progressReporter = progressReporter;
            }

            public void Dispose()
            {
                this.progressReporter.Dispose();
            }

            public bool Canceled
            {
                get
                {
                    return this.progressReporter.Canceled;
                }

                set
                {
                    this.progressReporter.Canceled = value;
                }
            }

            public void Progress(double progressPercentage, object userState)
            {
                this.progressReporter.Progress(progressPercentage, userState);
            }
        }

        /// <summary>
        /// Wraps another IMessageLog2. Every overload is funnelled into one full-signature method
        /// per message kind, and each of those forwards to the wrapped log. Messages are also
        /// written to DebugLogger when the mapped category is AllMessages.
        /// </summary>
        private class MessageLog2Implementation : IMessageLog2
        {
            private readonly string category;
            private readonly Syritia.Components.ICommonResourceService2 commonResourceService;
            private readonly IMessageLog2 originalImplementation;
            private readonly string originalCategory;

            public MessageLog2Implementation(IMessageLog2 originalImplementation, string category, Syritia.Components.ICommonResourceService2 commonResourceService)
            {
                this.originalImplementation = originalImplementation;
                this.commonResourceService = commonResourceService;
                // originalCategory holds the mapped category name used in the AllMessages
                // comparisons, while category holds the translated display name.
                this.originalCategory = GetMappedMessageCategory(category);
                this.category = GetTranslatedCategoryName(category);
            }

            public void FormattedMessage(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, params object[] parameters)
            {
                // The debug log is written before the message is forwarded to the wrapped
                // implementation.
                if (this.originalCategory == AllMessages)
                {
                    LogFormattedMessage(messageText, tag, severity, parameters);
                }
                this.originalImplementation.FormattedMessage(messageText, tag, jumpUri, helpUri, severity, parameters);
            }

            public void FormattedMessage(string messageText, MessageSeverity severity, params object[] parameters)
            {
                FormattedMessage(messageText, null, null, null, severity, parameters);
            }

            public void FormattedMessage(string messageText, params object[] parameters)
            {
                FormattedMessage(messageText, null, null, null, MessageSeverity.Info, parameters);
            }

            public void LocalizableMessage(string resourceIdentifier, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity, params object[] parameters)
            {
                // Suppressed identifiers are dropped completely and never reach the wrapped log.
                if (SuppressMessage(resourceIdentifier))
                {
                    return;
                }

                if (this.originalCategory == AllMessages)
                {
                    LogLocalizableMessage(resourceIdentifier, tag, severity, parameters);
                }

                this.originalImplementation.LocalizableMessage(resourceIdentifier, tag, jumpUri, helpUri, severity, parameters);
            }

            public void LocalizableMessage(string resourceIdentifier, MessageSeverity severity, params object[] parameters)
            {
                LocalizableMessage(resourceIdentifier, null, null, null, severity, parameters);
            }

            public void LocalizableMessage(string resourceIdentifier, params object[] parameters)
            {
                LocalizableMessage(resourceIdentifier, null, null, null, MessageSeverity.Info, parameters);
            }

            public void Message(string messageText, object tag, Uri jumpUri, Uri helpUri, MessageSeverity severity)
            {
                if (this.originalCategory == AllMessages)
                {
                    LogMessage(messageText, tag, severity);
                }

                this.originalImplementation.Message(messageText, tag, jumpUri, helpUri, severity);
            }

            public void Message(string messageText, object tag, Uri jumpUri, MessageSeverity severity)
            {
                Message(messageText, tag, jumpUri, null, severity);
            }

            public void Message(string messageText, object tag, MessageSeverity severity)
            {
                Message(messageText, tag, null, null, severity);
            }

            public void Message(string messageText, object tag, Uri jumpUri)
            {
                Message(messageText, tag, jumpUri, null, MessageSeverity.Info);
            }

            public void Message(string messageText, object tag)
            {
                Message(messageText, tag, null, null, MessageSeverity.Info);
            }

            public void Message(string messageText, Uri jumpUri, MessageSeverity severity)
            {
                Message(messageText, null, jumpUri, null, severity);
            }

            public void Message(string messageText, MessageSeverity severity)
            {
                Message(messageText, null, null, null, severity);
            }

            public void Message(string messageText, Uri jumpUri)
            {
                Message(messageText, null, jumpUri, null, MessageSeverity.Info);
            }

            public void Message(string messageText)
            {
                Message(messageText, null, null, null, MessageSeverity.Info);
            }

            /// <summary>
            /// Both conditions are case-sensitive. "SyritiaFdtContainer.Project.Success" is
            /// suppressed, while "SyritiaFdtContainer.Project.Failed" is passed through.
            /// </summary>
            private static bool SuppressMessage(string resourceIdentifier)
            {
                // Suppressing verbose project success message because it produces unusable log entries
                if (resourceIdentifier.StartsWith("SyritiaFdtContainer") && resourceIdentifier.Contains("Project.Success"))
                    return true;
                return false;
            }

            private string GetTranslatedCategoryName(string originalCategoryName)
            {
                // Looks up "OutputWindow." plus the name. A result equal to the key itself,
                // ignoring case, is treated as no translation, and the bare name is looked up
                // instead.
                var translatedMessageCategoryName = this.commonResourceService.GetString("OutputWindow." + originalCategoryName);
                if (string.Compare(translatedMessageCategoryName, "OutputWindow." + originalCategoryName, true) == 0)
                {
                    translatedMessageCategoryName = this.commonResourceService.GetString(originalCategoryName);
                }

                return translatedMessageCategoryName;
            }

            private void LogMessage(string messageText, object tag, MessageSeverity severity)
            {
                // The already-mapped category is mapped again, and only a result of AllMessages is
                // written to the debug log.
                if (GetMappedMessageCategory(this.originalCategory) != AllMessages)
                {
                    return;
                }

                // With messageText "Saved" and a null tag, this produces " - Message: \"Saved\" -
                // Tag: \"\"".
                var logMessage = string.Format(" - Message: \"{0}\" - Tag: \"{1}\"", messageText, tag);
                // Error, Fatal and SchemaError go to WriteError, and both warning kinds go to
                // WriteWarning. Info, Mandatory and any other value go to WriteInfo.
                switch (severity)
                {
                    case MessageSeverity.Error:
                    case MessageSeverity.Fatal:
                    case MessageSeverity.SchemaError:
                        DebugLogger.WriteError(this.originalCategory, logMessage, 0);
                        break;
                    case MessageSeverity.Warning:
                    case MessageSeverity.SchemaWarning:
                        DebugLogger.WriteWarning(this.originalCategory, logMessage, 0);
                        break;
                    case MessageSeverity.Info:
                    case MessageSeverity.Mandatory:
                    default:
                        DebugLogger.WriteInfo(this.originalCategory, logMessage, 0);
                        break;
                }
            }

            private void LogLocalizableMessage(string resourceIdentifier, object tag, MessageSeverity severity, params object[] parameters)
            {
                if (this.originalCategory != AllMessages)
                {
                    return;
                }

                try
                {
                    // The resource identifier doubles as the fallback text, and the invariant
                    // culture is used so debug log entries do not depend on the UI language.
                    var messageText = this.commonResourceService.GetString(resourceIdentifier, resourceIdentifier, System.Globalization.CultureInfo.InvariantCulture);
                    LogFormattedMessage(messageText, tag, severity, parameters);
                }
                catch (Exception ex)
                {
                    // Exceptions are caught here, so a failure while building the log text cannot
                    // stop the message from being forwarded.
                    DebugLogger.WriteError(ex);
                }
            }

            private void LogFormattedMessage(string messageText, object tag, MessageSeverity severity, params object[] parameters)
            {
                try
                {
                    // A null text is logged as "<null>". A format mismatch, such as "{1}" with
                    // only one parameter, throws and ends up in the catch block below.
                    var messageContent = messageText == null ? "<null>" : string.Format(messageText, parameters);
                    LogMessage(messageContent, tag, severity);
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                }
            }
        }
    }
}
