/*
 * Builds the component's command table and implements the handlers behind many of its commands.
 * InitializeCommands pairs each command name with an execute delegate and, for most entries, a
 * state callback; it then appends workspace-mediator and recent-file commands and stores the
 * result in commands. The handlers open solution dialogs once ranOnce is set, show help and the
 * extension manager, and activate option profiles. Profile activation may save and close the open
 * project, then reopen it. Other helpers load version-matched catalogs for a device controller,
 * parse controller parameters, and finish an asynchronous project download by opening the file and
 * then running the load-missing-controllers command.
 */
namespace BelneVel.BrisaLio
{
    using Syritia.Atom;
    using Syritia.Components;
    using MessageSeverity = Syritia.Components.MessageSeverity;
    using Syritia.ObjectStore;
    using Syritia.SignalConnection;
    using Syritia.UIFramework;
    using BelneVel.AFApplicationCore;
    using BelneVel.AFApplicationCore.Contracts;
    using BelneVel.AFApplicationCore.OptionHandling;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.Interfaces.FileDelete;
    using BelneVel.AtomsServices.Interfaces.FileManipulation;
    using BelneVel.AtomsServices.Interfaces.FileUpdate;
    using BelneVel.AtomsServices.OptionHandling.Contracts;
    using BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress;
    using BelneVel.Common.ApplicationServices.Configuration;
    using BelneVel.Common.ApplicationServices.Dialogs;
    using BelneVel.Common.OptionPackage;
    using BelneVel.Common.ResourceAccess;
    using BelneVel.Common.WorkVisual;
    using BelneVel.AtomsServices.ExtensionMethods;
    using BelneVel.Contracts.DeviceInfoService;
    using BelneVel.DeploymentPackage.OptionPackage.CatalogAccess;
    using BelneVel.DeploymentPackage.OptionPackage.Dependencies;
    using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
    using Controls;
    using CoreUtil.Diagnostics;
    using CoreUtil.IO;
    using CoreUtil.Logging;
    using DeploymentPackage.OptionPackage;
    using BrisaLio.Commands;
    using BrisaLio.OptionPackages;
    using BrisaLio.OptionPackages.Logic;
    using BrisaLio.OptionPackages.ViewModels;
    using BrisaLio.OptionPackages.Views;
    using BrisaLio.ProjectManager;
    using BrisaLio.WorkspaceMediator;
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using Syritia.Fdt.Container;
    using Dtms.Base;
    using OnlineServicesFacade;
    using System.Collections.Generic;
    using System.IO.Compression;
    using System.Windows;
    using System.Windows.Forms;
    using Systemnamespace = System;
    using BelneVel.Templates;
    using BelneVel.WorkVisualCommonUI;
    using ProjectManager;

    /// <summary>
    /// BrisaLio component.
    /// </summary>
    public partial class BrisaLioComponent : SyritiaComponent, IOptionFileDeleteService, IOptionFileUpdateService, IOptionFileManipulationService, IFileManipulationProgressReporterCreator, IMessageLogs2, IServiceProvider, BelneVel.Common.WorkVisual.IDialogManager, IDialogService, BelneVel.Interfaces.ImportExportWizard.IImportExportFactory
    {
        #region private methods
        /// <summary>
        /// Each GlobalSyritiaCommand takes a name, an execute delegate and an optional state
        /// callback that decides availability. The initial capacity of 15 is below the number of
        /// entries listed, so the list grows; the value only affects allocation.
        /// </summary>
        private void InitializeCommands()
        {
            var commandsList = new List<Command>(15)
            {
                new KUISaveCommand("BrisaLio.File.SaveSolution", SaveSolution, SolutionDirtyState),
                new KUISaveWorkspaceCommand(WorkspaceManager, CommandManager, base.ConfigurationService),
                new KUISaveAsCommand("BrisaLio.File.SaveSolutionAs", SaveSolutionAs, SolutionOpenAndCorrectWorkspace),
                new KUIFileCloseCommand("BrisaLio.File.CloseSolution", ObjectStore, WorkspaceManager),
                new GlobalSyritiaCommand("BrisaLio.File.NewSolution", () =>
                {
                    // Until ranOnce is set, executing this command does nothing, and the state
                    // callback does not reflect that.
                    if (ranOnce)
                    {
                        ShowProjectManagerDialog(ProjectManagerFunction.New);
                    }
                }, IdleInProgrammingWorkspace),
                new GlobalSyritiaCommand("BrisaLio.File.RecentSolution", () =>
                {
                    ShowProjectManagerDialog(ProjectManagerFunction.Recent);
                }, IdleInProgrammingWorkspace),
                new GlobalSyritiaCommand("BrisaLio.File.OpenSolution", OpenSolution, IdleInProgrammingWorkspace),
                new GlobalSyritiaCommand("BrisaLio.File.TemplateSolution", () =>
                {
                    // Unlike its neighbours, this entry uses Idle rather than
                    // IdleInProgrammingWorkspace as its state callback.
                    ShowProjectManagerDialog(ProjectManagerFunction.NewFromTemplate);
                }, Idle),
                new GlobalSyritiaCommand("BrisaLio.File.BrowseSolution", () =>
                {
                    ShowProjectManagerDialog(ProjectManagerFunction.Browse);
                }, IdleInProgrammingWorkspace),
                new GlobalSyritiaCommand("BrisaLio.Extras.ProjectProperties", ChangeProjectProperties, SolutionOpenAndCorrectWorkspace),
                new GlobalSyritiaCommand("BrisaLio.Help.About", () =>
                {
                    BelneVel.BrisaLio.Dialogs.AboutBox aboutBox = new BelneVel.BrisaLio.Dialogs.AboutBox();
                    aboutBox.ShowDialog(TheApplication.MainUIParent);
                }, AlwaysActiveState),
                new GlobalSyritiaCommand("BrisaLio.Help.Help", OpenHelp, AlwaysActiveStateWithParams),
                new GlobalSyritiaCommand("BrisaLio.ApplicationExit", DoExit),
                new GlobalSyritiaCommand("RefreshView", RefreshView),
                new GlobalSyritiaCommand("View.FullScreen", DoFullScreen, CanDoFullScreen),
                new GlobalSyritiaCommand("Edit.ClearSelection", ClearSelection, ClearSelectionCommandState),
                new GlobalSyritiaCommand("Edit.SelectAll", () => {}, () => CommandStates.Unavailable),
                new GlobalSyritiaCommand("BrisaLio.ResetActiveWorkspace", ResetActiveWorkspace, ResetActiveWorkspaceCommandState),
                new GlobalSyritiaCommand("BrisaLio.ResetAllWorkspaces", ResetAllWorkspaces, ResetActiveWorkspaceCommandState),
                new GlobalSyritiaCommand("BrisaLio.ResetConfiguration", ResetConfiguration, ResetConfigurationCommandState),
                new GlobalSyritiaCommand("BrisaLio.EditMadas", EditMadas, GetEditMadasCommandState),
                new GlobalSyritiaCommand("BrisaLio.ClearAllMessages", ClearAllMessageLogs, AlwaysActiveState),
                new KUICloseActiveEditor(Site),
                new GlobalSyritiaCommand("BrisaLio.CloseAllEditors", () =>
                {
                    // Only visible editors are closed; the query is materialised with ToList
                    // before CloseEditors receives it, so closing editors does not change the
                    // sequence being passed.
                    CloseEditors(UiFramework2.Editors.Where(e => e.Visible).ToList(), false);
                }, GetCloseAllEditorsState),
                new GlobalSyritiaCommand("BelneVel.SetControllerOptions", SetControllerFirmwareVersion, SetControllerFirmwareVersionCommandState),
                new GlobalSyritiaCommand("Options.OpenExtensionManager", OpenExtensionManager),
                new GlobalSyritiaCommand("BrisaLio.HandleCatalogs", AddCatalog, SolutionOpenAndCorrectWorkspace),
                new GlobalSyritiaCommand("BrisaLio.GenerateErrorReport", GenerateErrorReport, () => CommandStates.Enabled),
                new GlobalSyritiaCommand("BrisaLio.ActivateOptionProfile", ActivateProfileCommand)
            };

            // Mediator commands are appended after the built-in ones; with no mediator the table
            // holds only the built-in commands.
            if (workspaceMediator != null)
            {
                commandsList.AddRange(workspaceMediator.Commands);
            }

            // CreateRecentFilesCommand may return null, in which case no recent-files entry is
            // registered.
            var recentFilesCommand = CreateRecentFilesCommand();
            if (recentFilesCommand != null)
            {
                commandsList.Add(recentFilesCommand);
            }

            // The array is a snapshot, so commands added to commandsList after this line would not
            // be registered.
            commands = commandsList.ToArray();
        }
        #endregion

        [CLSCompliant(false)]
        private void LoadConfiguredCatalogs(IDeviceController deviceController)
        {
            // A controller that reports no supply voltage is treated as 400, which leaves the
            // configured catalog paths unchanged below.
            int supplyVoltage = deviceController.GetSupplyVoltage() ?? 400;

            // The section is cast with as, so a missing section or one of another type yields null
            // and no catalog is loaded.
            var catalogsToVersionConfiguration = base.ConfigurationService.ReadConfiguration(CatalogsToVersionConfiguration.SectionName) as CatalogsToVersionConfiguration[];
            if (catalogsToVersionConfiguration == null)
            {
                return;
            }
            // The first entry whose non-empty Version is a prefix of the controller firmware wins;
            // otherwise the first entry with an empty Version is the fallback. For firmware
            // "8.3.12", an entry "8.3" matches and "8.2" does not. Because the first match wins,
            // an earlier entry "8" would shadow a later "8.3".
            var catalogsToVersion = catalogsToVersionConfiguration.FirstOrDefault(x => !string.IsNullOrEmpty(x.Version) && deviceController.FirmwareVersion.StartsWith(x.Version)) ?? catalogsToVersionConfiguration.FirstOrDefault(x => string.IsNullOrEmpty(x.Version));
            if (catalogsToVersion == null)
            {
                return;
            }


            // GetEntryAssembly can return null, which gives a null Location and a null
            // catalogDirectory; the last resolution step is then skipped.
            var catalogDirectory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly()?.Location);
            foreach (var configuredCatalog in catalogsToVersion.Catalogs)
            {
                var catalogPath = configuredCatalog.Path;
                if (string.IsNullOrEmpty(catalogPath))
                {
                    continue;
                }

                // The voltage is substituted as text. With 230, a path containing "400V" becomes
                // "230V"; a path without "400V" is left as it is.
                if (supplyVoltage != 400)
                {
                    catalogPath = catalogPath.Replace("400V", supplyVoltage.ToString() + "V");
                }

                // A relative path is resolved against the configured default catalog directory
                // first.
                if (!System.IO.Path.IsPathRooted(catalogPath))
                {
                    catalogPath = Path.Combine(ObjectStore.Configuration.DefaultCatalogDirectory, catalogPath);
                }

                // If the default catalog directory was itself relative, the path is still not
                // rooted and is resolved against the entry assembly's directory.
                if (!Path.IsPathRooted(catalogPath) && catalogDirectory != null)
                {
                    catalogPath = Path.Combine(catalogDirectory, catalogPath);
                }

                // A catalog that cannot be opened as a file is reported to the user with its
                // resolved path, while other failures only reach the debug log. In both cases the
                // loop moves on to the next catalog.
                try
                {
                    ObjectStore.Solution.AddCatalog(catalogPath);
                }
                catch (System.IO.IOException)
                {
                    GetMessageLog(BrisaLioComponent.AllMessages).LocalizableMessage("MessageOutput.ConfiguredCatalogNotFound@BelneVel.BrisaLio.Common", MessageSeverity.Error, new object[] { catalogPath });
                }
                catch (System.Exception ex)
                {
                    DebugLogger.WriteError(ex);
                }
            }
        }

        /// <summary>
        /// Returns without doing anything if the configuration service is missing, automatic
        /// project update is None, or no LoadMissingControllers command is registered.
        /// </summary>
        private void LoadMissingControllers()
        {
            var commandManager = this.Site.GetService(typeof(ISyritiaCommandManager)) as ISyritiaCommandManager;
            var samConfigService = GetService(typeof (ISyritiaConfigurationService)) as ISyritiaConfigurationService;

            if (samConfigService == null)
            {
                return;
            }

            var projectHandlingSettings = new ProjectHandlingConfiguration(samConfigService);

            if (projectHandlingSettings.AutomaticProjectUpdate == AutoProjectUpdateType.None)
            {
                return;
            }
            
            var command = commandManager?.GetCommandInfo("CellConfiguration.LoadMissingControllers");

            if (command?.Command == null)
            {
                return;
            }

            if (projectHandlingSettings.AutomaticProjectUpdate == AutoProjectUpdateType.RoboTeam)
            {
                // In RoboTeam mode the command runs only when there are controllers to update, and
                // they are passed as its parameters.
                var controllersToUpdate = GetRoboTeamControllersToUpdate().ToArray();

                if (controllersToUpdate.Any())
                {
                    TheApplication.Synchronize(command.Command.Execute, new object(), controllersToUpdate);
                }
            }
            else
            {
                // In every other non-None mode the command runs with a null context and null
                // parameters.
                TheApplication.Synchronize<object, object[]>(command.Command.Execute, null, null);
            }
        }

        /// <summary>
        /// If the new solution name equals a catalog name an error will be logged and set focus to
        /// all messages.
        /// </summary>
        /// <param name="newFileName">the new file name W/O extension</param>
        /// <returns><c>true</c> if the name equals a used catalog name.</returns>
        private bool LogErrorIfNewSolutionNameEqualsUsedCatalogName(string newFileName)
        {
            // Only the first catalog path of each globally installed option package is compared,
            // and packages without catalog paths are skipped. For newFileName "C:\x\Robot.wvs" the
            // compared name is "Robot". The first match logs an error and stops the search.
            var packageAccess = OptionPackageAccess.Instance;
            var newSolutionName = Path.GetFileNameWithoutExtension(newFileName);
            foreach (var kop in packageAccess.GetOptionPackages(RepositoryLocation.Global))
            {
                var kopCatalogPath = kop.CatalogPaths.FirstOrDefault();
                if (kopCatalogPath != null)
                {
                    var catalogName = Path.GetFileNameWithoutExtension(kopCatalogPath);
                    if (SolutionNameEqualsCatalogName(catalogName, newSolutionName))
                    {
                        LogError("SavingErrorSolutionEqualsUsedCatalogName", catalogName, newSolutionName + ObjectStore.Configuration.ProjectExtension);
                        return true;
                    }
                }
            }
            return false;
        }

        #region Commands
        /// <summary>
        /// Returns silently if no dialog manager service is available. The catalog cache is shared
        /// by the dependency checker and the profile utilities, and it is disposed only after the
        /// modal dialog closes.
        /// </summary>
        private void OpenExtensionManager(object context, params object[] parameters)
        {
            var dialogManager = this.GetService(typeof(BelneVel.Common.WorkVisual.IDialogManager)) as BelneVel.Common.WorkVisual.IDialogManager;
            if (dialogManager == null)
            {
                return;
            }

            using (var catalogManager = new OptionCatalogStoreCache(this.Site.GetService<IObjectStoreManager>()))
            {
                var kopInstallerFactory = new KopFileInstallerFactory(Site);
                var dependencyChecker = new DependencyChecker();
                var optionProfileManager = new OptionProfileManager(OptionProfileSelector.GetInstance(), FileSystemAccess, OptionPackageAccess.Instance);
                var objectStore = Site.GetService<IObjectStore>();

                var extensionManager = Site.GetService<IExtensionManager>();
                var launcher = new LegacyMessageBoxLauncher(dialogManager);

                var extensionManagerResourceAccessor = new SimpleResourceAccessor(BrisaLio.OptionPackages.Resources.ExtensionManagerResources.ResourceManager, true);
                var nameValidator = new OptionProfileNameValidator(extensionManagerResourceAccessor);
                var extensionManagerChecker = new ExtensionManagerDependencyChecker(catalogManager);
                var optionRemover = new OptionAndOptionDependenciesRemover(dependencyChecker, extensionManager, extensionManagerChecker, launcher, kopInstallerFactory, new KopFileInfoBuilder(), FileSystemAccess);
                var adapterCreator = new OptionProfileAdapterCreator();
                var profileUtils = new OptionProfileUtils(optionProfileManager, nameValidator, adapterCreator, optionRemover, catalogManager);

                var viewModel = new ProfileManagerViewModel(Site, objectStore, extensionManager, dialogManager, extensionManagerResourceAccessor, launcher, profileUtils);
                // Profiles are created before the view is built, so the view is bound to a
                // populated view model.
                viewModel.CreateProfiles();
                var view = new ProfileManagerView(viewModel);
                // The launcher's owner is set to the view before it is shown, so message boxes
                // raised through the launcher while the dialog is open can use the view as their
                // owner.
                launcher.OwnerWindow = view;
                dialogManager.ShowDialog(view, BrisaLio.OptionPackages.Resources.ExtensionManagerResources.extensionManagerTitle);
            }

            // Runs after the using block, once the dialog has closed and the cache has been
            // disposed.
            DumpInstalledOptions();
        }

        /// <summary>
        /// Success starts true and is ANDed after each step, so any failing step makes the overall
        /// result false. The steps still run in the order uninstall, install, show, whatever the
        /// earlier outcome.
        /// </summary>
        private void ExecuteKopActionWithoutUi(KopManagementActions kopActions)
        {
            kopActions.Success = true;

            using (var catalogCache = new OptionCatalogStoreCache(this.Site.GetService<IObjectStoreManager>()))
            {
                var installer = new SynchronousScriptingOptionInstaller(catalogCache, Site, kopActions);

                // Uninstall is skipped for a null or empty list, while install below runs for any
                // non-null list, including an empty one.
                if (kopActions.KopsPathsToUninstall != null && kopActions.KopsPathsToUninstall.Any())
                {
                    installer.Uninstall(kopActions.KopsPathsToUninstall);
                    kopActions.Success &= installer.Success;
                }

                if (kopActions.KopPathsToInstall != null)
                {
                    installer.Install(kopActions.KopPathsToInstall);
                    kopActions.Success &= installer.Success;
                }

                if (kopActions.Show)
                {
                    installer.ShowAll();
                    kopActions.Success &= installer.Success;
                }
            }

            DumpInstalledOptions();
        }

        /// <summary>
        /// The first parameter is taken as the help topic only if it is a string; otherwise the
        /// topic is null. A non-Control MainUIParent gives a null parent.
        /// </summary>
        private void OpenHelp(object context, object[] parameters)
        {
            Control parent = TheApplication.MainUIParent as Control;
            string topicId = null;
            if (parameters != null && parameters.Length > 0)
            {
                topicId = parameters[0] as string;
            }

            System.Windows.Forms.Help.ShowHelp(parent, Properties.Resources.FileHelpFile, HelpNavigator.Topic, topicId);
        }

        private void OpenSolution(object context, object[] parameters)
        {
            if (ranOnce)
            {
                // Only string parameters are forwarded as paths; null parameters pass null on to
                // DoStartUpActions.
                DoStartUpActions(parameters?.OfType<string>().ToArray(), ProjectManagerFunction.Open);
            }
        }

        /// <summary>
        /// Activates the option profile whose name is given as first parameter.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="parameters">The parameters.</param>
        /// <exception cref="ArgumentException"></exception>
        private void ActivateProfileCommand(object context, object[] parameters)
        {
            // An empty array throws, while a non-string first parameter returns silently without
            // activating anything.
            if (parameters.Length < 1)
            {
                throw new ArgumentException("No option profile given as parameter");
            }

            var profileToChangeTo = parameters[0];
            if (!(profileToChangeTo is string profileToActivate))
            {
                return;
            }

            // SingleOrDefault throws if two profiles share the requested name.
            var foundProfile =
                optionProfileManager.GetProfiles().SingleOrDefault(x => x.Name == profileToActivate);

            if (foundProfile == null)
            {
                throw new ArgumentException(profileToActivate + " is not an option profile!");
            }

            DebugLogger.WriteInfo("General", "Trying to active option profile " + foundProfile.Name);

            if (foundProfile.IsActive)
            {
                DebugLogger.WriteWarning("General", "Option profile " + foundProfile.Name + " is already active. Aborting activation.");
                return;
            }

            // The restart decision is made against the currently active profile, before the
            // project is closed and the new profile is activated.
            var isRestartNeeded = IsRestartNeeded(foundProfile);

            // The path is captured before closing, because it is needed to reopen the project
            // afterwards.
            var projectPath = ObjectStore.Solution.IsOpen ? ObjectStore.Solution?.ConnectionString : null;

            var projectOpenBeforeActivation = CloseProjectIfOpen();
                
            // The third argument is true only when the switch can happen without a restart.
            optionProfileManager.ActivateProfile(foundProfile, projectPath, !isRestartNeeded);

            // The project is reopened only if it was open before and no restart is required.
            if (!isRestartNeeded && projectOpenBeforeActivation)
            {
                DebugLogger.WriteInfo("General", "Attempting to reopen project " + projectPath);
                ObjectStore.Solution.Open(projectPath);
                DebugLogger.WriteInfo("General", "Project " + projectPath + " has been reopened successfully");
            }
            DebugLogger.WriteInfo("General", "Option profile activation has finished successfully");
        }

        /// <summary>
        /// A dirty project is saved first. SpinWait then blocks the calling thread until IsSaving
        /// turns false, so the project is not closed mid-save. Returns whether a project was open.
        /// </summary>
        private bool CloseProjectIfOpen()
        {
            var projectOpen = false;
            if (ObjectStore.Solution.IsOpen)
            {
                if (ObjectStore.Solution.IsDirty)
                {
                    DebugLogger.WriteInfo("General","Saving project for option profile activation");
                    ObjectStore.Solution.Save();
                    SpinWait.SpinUntil(() => !ObjectStore.Solution.IsSaving);
                    DebugLogger.WriteInfo("General", "Project saved for option profile activation");
                }

                ObjectStore.Solution.Close();
                DebugLogger.WriteInfo("General", "Project closed for option profile activation");
                projectOpen = true;
            }

            return projectOpen;
        }

        /// <summary>
        /// With no active profile a restart is always assumed; otherwise the profile manager
        /// decides for the pair of profiles.
        /// </summary>
        private bool IsRestartNeeded(ExtendedOptionProfile optionProfile)
        {
            var currentProfile = optionProfileManager.GetProfiles().SingleOrDefault(x => x.IsActive);

            if (currentProfile == null)
            {
                return true;
            }

            var restartNeeded =
                !optionProfileManager.CanActivateProfileWithoutRestart(currentProfile, optionProfile);

            return restartNeeded;
        }
        #endregion

        /// <summary>
        /// Parses the command parameters into the device controller, the cancel behaviour and the firmware version.
        /// </summary>
        [CLSCompliant(false)]
        private void ParseParameters(object[] parameters, out IDeviceController deviceController, out bool throwOnCancel, out string firmwareVersion)
        {
            // All outputs are reset first, so every early return leaves them defined. Index 0 is
            // the controller, index 1 a bool and index 2 a string. If index 0 is not a controller,
            // the later parameters are ignored.
            deviceController = null;
            throwOnCancel = false;
            firmwareVersion = null;
            if ((parameters == null) || (parameters.Length <= 0))
            {
                return;
            }

            deviceController = parameters[0] as IDeviceController;

            if (deviceController == null)
            {
                return;
            }

            if ((parameters.Length > 1) && (parameters[1] is bool))
            {
                throwOnCancel = (bool)parameters[1];
            }

            if ((parameters.Length > 2) && (parameters[2] is string))
            {
                firmwareVersion = parameters[2].ToString();
            }
        }

        /// <summary>
        /// This is an asynchronous download callback. A null file means nothing was downloaded, so
        /// the commands are made available again. An exception also re-enables them before it is
        /// rethrown. After a successful download commandsAvailable is not reset here.
        /// </summary>
        private void ProjectDownloaded(IAsyncResult ar)
        {
            try
            {
                var fi = utilitiesProvider.EndDownloadProjectFile(ar);

                if (fi == null)
                {
                    commandsAvailable = true;
                    return; // !downloaded
                }

                // AsyncState is cast with as, so a state of another type leaves
                // DeviceInfoForDownload null.
                DeviceInfoForDownload = ar.AsyncState as FullDeviceInfo;

                var wasOpened = false;
                // wasOpened is set inside the synchronized delegate and decides whether missing
                // controllers are loaded.
                TheApplication.Synchronize(() => { wasOpened = OpenSolutionFromFile(fi.FullName, false); });

                if (wasOpened)
                {
                    LoadMissingControllers();
                }
            }
            catch
            {
                commandsAvailable = true;
                throw;
            }
        }

        private void RefreshView()
        {
            // Only a focused window whose control is a Windows Forms Control is refreshed;
            // otherwise nothing happens.
            var control = UiFramework2.FocusedFrameworkWindow?.Control as Control;
            control?.Refresh();
        }

        #region private commands
        private void ResetActiveWorkspace()
        {
            if (WorkspaceManager?.ActiveWorkspace != null)
            {
                WorkspaceManager.ResetWorkspace(WorkspaceManager.ActiveWorkspace);
            }
        }

        /// <summary>
        /// Also serves as the state callback for ResetAllWorkspaces.
        /// </summary>
        private CommandStates ResetActiveWorkspaceCommandState()
        {
            if (WorkspaceManager?.ActiveWorkspace != null)
            {
                return CommandStates.Enabled;
            }

            return CommandStates.Unavailable;
        }

        /// <summary>
        /// Because it shares the active-workspace state callback, this command is available only
        /// while an active workspace exists.
        /// </summary>
        private void ResetAllWorkspaces()
        {
            WorkspaceManager?.ResetAllWorkspaces();
        }

        /// <summary>
        /// Resets the configuration.
        /// </summary>
        private void ResetConfiguration()
        {
            // Only the first call acts; later calls are no-ops while the flag is set. The flag is
            // set before the registry write, so a failing write is logged but the flag stays true.
            // A null UserAppDataRegistry skips the write, but the info message is still logged.
            try
            {
                if (!resetConfiguration)
                {
                    resetConfiguration = true;
                    System.Windows.Forms.Application.UserAppDataRegistry?.SetValue(ResetConfigurationName, 1);
                    BrisaLioLog.AddInfo("ConfigurationWillBeReset");
                }
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }
        }

        /// <summary>
        /// Determines the command state of the related command. Returns the enabled state, checked while a reset is pending.
        /// </summary>
        /// <returns>The actual command state.</returns>
        private CommandStates ResetConfigurationCommandState()
        {
            // While a reset is pending the state is Enabled combined with Checked, so the command
            // shows as checked; otherwise Unavailable is combined with Enabled.
            return CommandStates.Enabled | (resetConfiguration ? CommandStates.Checked : CommandStates.Unavailable);
        }
        #endregion
    }
}
