/*
 * Hosts the trace configuration editor and builds its object graph when the editor is opened. The
 * Commands property exposes one global command bound to Open. When the view model is not
 * connected, Open builds a service provider, creates the trigger, IO and user page view models,
 * and registers the collectors, initializers, update-instruction builders, loader and saver that
 * capture those pages. It then creates the common page, fills its controller versions and sources,
 * and selects the first version. Registration order matters, because each constructor pulls
 * earlier services out of the same provider. On close, BaseRequestClose may show a save dialog
 * using the provider and launcher kept from Open; on success, ResetTraceConfigurationViewModel
 * clears the pages, drops both fields and disposes the view model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Input;
using BelneVel.AtomsServices;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Common.ApplicationServices.Dialogs;
using BelneVel.Common.ResourceAccess;
using BelneVel.Online;
using BelneVel.OnlineServicesFacade;
using BelneVel.WorkVisual.Trace.Config.DataContracts;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Model.Configuration;
using BelneVel.WorkVisual.Trace.Config.Logic;
using BelneVel.WorkVisual.Trace.Config.Logic.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.Properties;
using BelneVel.WorkVisual.Trace.Config.Util;
using Constants = BelneVel.WorkVisual.Trace.Config.Util.Constants;
using BelneVel.WorkVisual.Trace.Config.Util.Extensions;
using BelneVel.WorkVisual.Trace.Config.View;
using BelneVel.WorkVisual.Trace.Config.ViewModel;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Adapters;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.ChannelPage;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.CommonPage;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.CreateFileDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.Dialogs.SaveAsDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.IoPage;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.TriggerPage;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Commands.UserPage;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Contracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ConfigSaverDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.SaveAsDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.Dialogs.ServiceNotRespondingDialog;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.OperationContracts;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfigurationUpdate;
using BelneVel.Common.ViewModel;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Discovery;
using BelneVel.Contracts.Trace.Model.Features;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.Trace.Config.util;
using BelneVel.WorkVisualCommonUI;
using Syritia.Components;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.Collectors;
using BelneVel.WorkVisual.Trace.Config.ViewModel.TraceConfiguration.UpdaterInstructionBuilders;

namespace BelneVel.WorkVisual.Trace.Config
{
    /// <summary>
    /// A component of the Trace configuration dialog.
    /// </summary>
    public class TraceConfigComponent : WpfEditorComponentBase<TraceConfigView>
    {
        #region fields ----------------------------------------------------------------

        /// <summary>
        /// Filled lazily on the first read of Commands and reused afterwards; it holds exactly one
        /// command.
        /// </summary>
        private IList<GlobalSyritiaCommand> commands;
        /// <summary>
        /// Taken from the provider in Open and used only by BaseRequestClose.
        /// ResetTraceConfigurationViewModel sets it back to null, so a close with unsaved changes
        /// depends on Open having run since the last reset.
        /// </summary>
        private IConfigSaveDialogLauncher configSaveDialogLauncher;

        /// <summary>
        /// Never set back to true, so the legacy-names info message is logged once per component
        /// instance, however often the editor is reopened.
        /// </summary>
        private bool firstTimeLoaded = true;

        //Is set in the Open method and is used for the rest of the time this component will be used.
        private TraceConfigurationServiceProvider traceConfigurationServiceProvider;

        #endregion ----------------------------------------------------------------

        #region properties ----------------------------------------------------------------

        /// <summary>
        /// Gets the commands.
        /// </summary>
        /// <value>The commands.</value>
        public override IEnumerable Commands
        {
            // Builds the list on first access only; later reads return the same list instance.
            get
            {
                if (this.commands == null)
                {
                    // The command identifier is this class's full name followed by ".Command".
                    // Running the command calls Open, and its enabled state comes from
                    // GetOpenCommandState.
                    this.commands = new List<GlobalSyritiaCommand>
                    {
                        new GlobalSyritiaCommand(typeof(TraceConfigComponent).FullName + ".Command",
                                             Open, GetOpenCommandState)
                    };
                }

                return this.commands;
            }
        }

        /// <summary>
        /// Gets the ViewModel of the TraceConfigView.
        /// </summary>
        /// <value>The ViewModel of the TraceConfigView.</value>
        public TraceConfigurationViewModel ViewModel
        {
            get
            {
                // The type test is false for null as well, so every member that reads ViewModel
                // throws until the base holds a TraceConfigurationViewModel.
                if (base.ViewModel is TraceConfigurationViewModel)
                    return base.ViewModel as TraceConfigurationViewModel;
                throw new NotSupportedException("This kind of ViewModel is not supported!");
            }
        }

        #endregion ----------------------------------------------------------------

        #region constructor ----------------------------------------------------------------

        /// <summary>
        /// Passes the view model's full type name, a one-entry array and an icon resource key to
        /// the base constructor, together with false.
        /// </summary>
        public TraceConfigComponent() : base(false, typeof(TraceConfigurationViewModel).FullName, new[] { "WorkspaceAdministration" }, "WindowTraceConfig.Icon")
        {
        }

        #endregion ----------------------------------------------------------------

        #region protected methods ----------------------------------------------------------------

        /// <summary>
        /// The base calls this before closing a view; returning false keeps the view open.
        /// </summary>
        protected override bool CanCloseView(IView view)
        {
            // Returns true immediately when nothing changed; otherwise it asks the user and
            // returns false only for Cancel.
            bool canCloseView = this.BaseRequestClose();

            // The reset runs only when closing is allowed, so a cancelled close keeps the pages,
            // the provider and the unsaved edits.
            if (canCloseView)
                ResetTraceConfigurationViewModel(ViewModel);

            return canCloseView;
        }

        /// <summary>
        /// All setup is guarded by IsConnected. When the view model is already connected, only the
        /// one-time log message and base.Open run, and the existing pages and provider are kept.
        /// </summary>
        protected override void Open()
        {
            if (!this.ViewModel.IsConnected)
            {
                // Must come first, because every following step fetches services from this
                // provider.
                this.traceConfigurationServiceProvider = CreateServiceProvider(ViewModel);
                this.InitializeTraceOptionConfiguration(ViewModel);
                // The three page view models have to exist before
                // RegisterViewModelDependentTraceComponents, because the collectors, initializers
                // and builders registered there receive these instances in their constructors.
                this.ViewModel.TriggerPageVM = new TriggerPageViewModel(ViewModel, this.traceConfigurationServiceProvider);
                this.ViewModel.IOPageVM = new IOPageViewModel(ViewModel, this.traceConfigurationServiceProvider);
                this.ViewModel.UserViewPageVM = new UserPageViewModel(ViewModel, this.traceConfigurationServiceProvider);

                // Copies the tooltip flag from the options just loaded into the shared
                // TraceOptionViewModel instance, so the option also reaches code that does not
                // hold this view model.
                TraceOptionViewModel.Instance.IsLegacyNamesTooltipActive = this.ViewModel.TraceOptionConfiguration.IsLegacyNamesTooltipActive;

                //Register all components that need ViewModels of the GUI.
                RegisterViewModelDependentTraceComponents(this.traceConfigurationServiceProvider, ViewModel);

                IDictionary<string, IList<string>> allSupportedControllerVersions = GetAllSupportedControllerVersions();

                //This Service is only used once to open the ConfigSaverDlg.
                this.configSaveDialogLauncher = this.traceConfigurationServiceProvider.GetService<IConfigSaveDialogLauncher>();

                // Created only after the page-dependent registrations. CommonPageCollector and
                // CommonPageInitializer get the parent view model rather than this page, so they
                // do not need it yet.
                this.ViewModel.CommonPageVM = new CommonPageViewModel(ViewModel, this.traceConfigurationServiceProvider);

                //Register components that need the CommonPageVM.
                RegisterCommonPageViewModelDependentTraceComponents(this.traceConfigurationServiceProvider, this.ViewModel.CommonPageVM);
                // Receives the validator registered in CreateServiceProvider, together with the
                // parent and common page view models.
                this.ViewModel.PageSelectionChangedCommand = new PageSelectionChangedCommand(ViewModel,
                                                                                             this.ViewModel.CommonPageVM,
                                                                                             this.traceConfigurationServiceProvider.GetService<ITraceConfigurationValidator>());

                // Replaces AvailableControllerVersions with the versions the controller version
                // manager finds in the feature/template directory, given the supported versions
                // gathered above.
                PrepareControllerVersionsForCommonPageViewModel(this.traceConfigurationServiceProvider,
                                                                this.ViewModel.CommonPageVM,
                                                                allSupportedControllerVersions);


                // Adds the local host source and then refreshes the online sources through the
                // ISourcesManager registered during the view-model-dependent registration.
                this.LoadSources(this.ViewModel.CommonPageVM,
                            this.traceConfigurationServiceProvider.GetService<ISourcesManager>());

                ControllerVersionAdapter version = this.ViewModel.CommonPageVM.AvailableControllerVersions.First();
                // Sets both the version object and its display text on the selected container, so
                // the stored version and the editable text start out equal.
                this.ViewModel.CommonPageVM.SelectedConfigurationContainer.Version = version;
                // EditableVersion takes the adapter's DisplayVersion string, not the adapter
                // itself.
                this.ViewModel.CommonPageVM.SelectedConfigurationContainer.EditableVersion = version.DisplayVersion;
            }

            // Runs whether or not the setup branch ran, but only on the first Open of this
            // instance.
            if (this.firstTimeLoaded)
            {
                //Write info to messages log if not yet done.
                MessageLogger.WriteInfo("General", Resources.LegacyNamesMessage);
                // Cleared right after logging, so reopening the editor does not write the message
                // again.
                this.firstTimeLoaded = false;
            }
            // Called on every path, after any setup, so the view opens with a fully wired view
            // model.
            base.Open();
        }

        #endregion ----------------------------------------------------------------

        #region private methods ----------------------------------------------------------------

        #region startup methods ----------------------------------------------------------------

        /// <summary>
        /// Creates all services that are needed for this component.
        /// Some of them are dependent the viewmodel and get this as a parameter.
        /// </summary>
        /// <remarks>
        /// Other components are registered later, in method RegisterViewModelDependentTraceComponents.
        /// </remarks>
        /// <param name="traceConfigurationViewModel">The viewmodel.</param>
        /// <returns> Returns the created TraceConfigurationServiceProvider.</returns>
        private static TraceConfigurationServiceProvider CreateServiceProvider(TraceConfigurationViewModel traceConfigurationViewModel)
        {
            // Each registration below may fetch a service registered on an earlier line, so moving
            // a line above its dependencies would hand a missing service to a constructor.
            TraceConfigurationServiceProvider serviceProvider = new TraceConfigurationServiceProvider();

            serviceProvider.RegisterService<ICloner>(new Cloner());
            // ChannelManager gets the cloner registered on the line above.
            serviceProvider.RegisterService<IChannelManager>(new ChannelManager(serviceProvider.GetService<ICloner>()));
            serviceProvider.RegisterService<IInstanceManager>(new InstanceManager());
            // The view model's own resources serve as the indexed resource accessor. Later lines
            // pass this instance to the validator, and its Strings to the dialog service.
            serviceProvider.RegisterService<IIndexedResourceAccessor>(traceConfigurationViewModel.Resources);
            // Two separate TraceAccess instances exist, one for configurations and one for feature
            // data. Each provider below gets the matching one plus the shared file system access.
            serviceProvider.RegisterService<ITraceAccess<TraceConfiguration>>(new TraceAccess<TraceConfiguration>());
            serviceProvider.RegisterService<ITraceAccess<TraceFeatureData>>(new TraceAccess<TraceFeatureData>());
            serviceProvider.RegisterService<IFileSystemAccess>(new FileSystemAccess());

            serviceProvider.RegisterService<ITraceConfigurationProvider>(new TraceConfigurationProvider(serviceProvider.GetService<ITraceAccess<TraceConfiguration>>(),
                                                                                                        serviceProvider.GetService<IFileSystemAccess>()));
            serviceProvider.RegisterService<ITraceFeatureProvider>(new TraceFeatureProvider(serviceProvider.GetService<ITraceAccess<TraceFeatureData>>(),
                                                                                            serviceProvider.GetService<IFileSystemAccess>()));

            serviceProvider.RegisterService<ITraceConfigurationUpdater>(new TraceConfigurationUpdater());
            // The validator holds the view model itself, so it checks the live editor state.
            serviceProvider.RegisterService<ITraceConfigurationValidator>(
                new TraceConfigurationValidator(traceConfigurationViewModel,
                                                serviceProvider.GetService<IIndexedResourceAccessor>()));
            // Two message providers share one interface and are told apart by a key equal to their
            // type name. TraceDataLoader later asks for the UpdateDialogLoadMessageProvider key.
            serviceProvider.RegisterService<IUpdateDialogMessageProvider>(new UpdateDialogMessageProvider(), typeof(UpdateDialogMessageProvider).ToString());
            serviceProvider.RegisterService<IUpdateDialogMessageProvider>(new UpdateDialogLoadMessageProvider(), typeof(UpdateDialogLoadMessageProvider).ToString());

            // Reuses the AllDeviceWatcher of the IOnlineDevices service that the view model
            // supplies, rather than creating a new watcher.
            serviceProvider.RegisterService<IDeviceWatcher>(traceConfigurationViewModel.GetService<IOnlineDevices>().AllDeviceWatcher);
            // Online access combines the configuration TraceAccess with the view model's
            // credential provider.
            serviceProvider.RegisterService<IOnlineTraceAccess>(new OnlineTraceAccess(serviceProvider.GetService<ITraceAccess<TraceConfiguration>>(),
                                                                                      traceConfigurationViewModel.GetService<ICredentialProvider>()));
            // The dialog service gets its strings from the resource accessor and shows its dialogs
            // through the view model's UI service.
            serviceProvider.RegisterService<IDialogService>(new DialogServiceCommon(serviceProvider.GetService<IIndexedResourceAccessor>().Strings,
                                                                                    traceConfigurationViewModel.UIService));
            serviceProvider.RegisterService<IZipFileAccess>(new ZipFileAccess());
            // The controller version manager gets the zip file access registered on the line
            // above.
            serviceProvider.RegisterService<IControllerVersionManager>(new ControllerVersionManager(serviceProvider.GetService<IZipFileAccess>()));
            serviceProvider.RegisterService<ICellsFilterExecutor>(new CellsFilterExecutor());
            serviceProvider.RegisterService<ISuspendTraceStateProviderAutoUpdateFactory>(new SuspendTraceStateProviderAutoUpdateFactory());
            serviceProvider.RegisterService<IServiceNotRespondingDialogLauncher>(new ServiceNotRespondingDialogLauncher());

            // Services that need page view models are still missing here; Open adds them after
            // creating the pages.
            return serviceProvider;
        }

        /// <summary>
        /// Performs an Atom service method that collects all supported controller versions as a dictionary.
        /// </summary>
        /// <remarks>
        /// Note, that the search directory is later added.
        /// </remarks>
        /// <returns>A dictionary with the controller versions as a key and releases as values.</returns>
        private IDictionary<string, IList<string>> GetAllSupportedControllerVersions()
        {
            //Performs operation to get all supported controller versions.
            IAtomsServices atoms = ComponentFramework.GetService(typeof(IAtomsServices)) as IAtomsServices;

            // Without the atoms service, the method falls back to an empty dictionary instead of
            // failing.
            if (atoms == null)
            {
                return new Dictionary<string, IList<string>>();
            }

            // The null-coalescing fallback means callers never receive null, even when the service
            // returns none.
            return atoms.GetAllSupportedVersions() ?? new Dictionary<string, IList<string>>();
        }

        /// <summary>
        /// Retrieves the trace configuration options for e.g. prefetch and trigger limitation.
        /// Warns the user if retrieval was not successful and sets default values instead.
        /// </summary>
        /// <param name="traceConfigurationViewModel">The view model.</param>
        private void InitializeTraceOptionConfiguration(TraceConfigurationViewModel traceConfigurationViewModel)
        {
            // With no configuration service, nothing is read and any value already on the view
            // model is left as it is.
            if (traceConfigurationViewModel.ConfigurationService != null)
            {
                // The explicit cast throws InvalidCastException if the section returns another
                // type, while a null result passes through to the fallback below.
                traceConfigurationViewModel.TraceOptionConfiguration =
                    (TraceOptionConfiguration) traceConfigurationViewModel.ConfigurationService.ReadConfiguration(
                        TraceOptionConfiguration.SectionName);
            }

            // Covers both a missing configuration service and a section that read as null.
            if (traceConfigurationViewModel.TraceOptionConfiguration == null)
            {
                // Fallback defaults: a pre-trigger of 50, trigger limitation switched on, and the
                // tooltip flag taken from Constants.
                traceConfigurationViewModel.TraceOptionConfiguration = new TraceOptionConfiguration
                {
                    DefaultPreTrigger = 50,
                    IsTriggerLimitationActive = true,
                    IsLegacyNamesTooltipActive = Constants.DefaultIsLegacyNamesTooltipActive
                };
                // The warning is written only when the defaults were used.
                MessageLogger.WriteWarning("General", Constants.TraceConfigurationOptionNotFound);
            }
        }

        /// <summary>
        /// Registers all components that are dependent on certain page viewmodels.
        /// Also the TraceConfigSaver this way.
        /// </summary>
        /// <param name="traceConfigurationServiceProvider">The service provider.</param>
        /// <param name="traceConfigurationViewModel">The view model TraceConfigurationViewModel.</param>
        private static void RegisterViewModelDependentTraceComponents(
            TraceConfigurationServiceProvider traceConfigurationServiceProvider,
            TraceConfigurationViewModel traceConfigurationViewModel)
        {
            traceConfigurationServiceProvider.RegisterServices(new List<ViewModel.TraceConfiguration.OperationContracts.ITraceConfigurationCollector>
            {
                new CommonPageCollector(traceConfigurationViewModel),
                new TriggerPageCollector(traceConfigurationViewModel.TriggerPageVM),
                new IoPageCollector(traceConfigurationViewModel.IOPageVM, traceConfigurationServiceProvider.GetService<IChannelManager>()),
                new UserPageCollector(traceConfigurationViewModel.UserViewPageVM)
            });

            // The trigger and user page initializers each get a selection-changed command that
            // holds the whole provider. IO and user initializers share the channel manager.
            traceConfigurationServiceProvider.RegisterServices(new List<ITraceConfigurationViewModelInitializer>
            {
                new IoPageInitializer(traceConfigurationViewModel.IOPageVM, traceConfigurationServiceProvider.GetService<IChannelManager>()),
                new CommonPageInitializer(traceConfigurationViewModel),
                new TriggerPageInitializer(traceConfigurationViewModel, traceConfigurationViewModel.TriggerPageVM,
                                           new SelectedTraceFeatureChangedCommand(traceConfigurationViewModel.TriggerPageVM,
                                                                                  traceConfigurationServiceProvider)),
                new UserPageInitializer(traceConfigurationViewModel, traceConfigurationViewModel.UserViewPageVM,
                                        new SelectedChannelTraceFeatureChangedCommand(traceConfigurationViewModel.UserViewPageVM,
                                                                                      traceConfigurationServiceProvider),
                                        traceConfigurationServiceProvider.GetService<IChannelManager>())
            });

            // The saver combines the collectors with services from CreateServiceProvider. Every
            // argument must already be registered at this point.
            traceConfigurationServiceProvider.RegisterService<ITraceConfigurationSaver>(
                new TraceConfigurationSaver(traceConfigurationServiceProvider.GetServices<ITraceConfigurationCollector>().ToList(),
                                            traceConfigurationServiceProvider.GetService<ITraceAccess<TraceConfiguration>>(),
                                            traceConfigurationServiceProvider.GetService<ITraceConfigurationValidator>(),
                                            traceConfigurationServiceProvider.GetService<IOnlineTraceAccess>(),
                                            traceConfigurationServiceProvider.GetService<IDialogService>(),
                                            traceConfigurationServiceProvider.GetService<IFileSystemAccess>(),
                                            traceConfigurationServiceProvider.GetService<IIndexedResourceAccessor>()));

            // Open fetches this launcher right after this method returns and keeps it for
            // BaseRequestClose.
            traceConfigurationServiceProvider.RegisterService<IConfigSaveDialogLauncher>(new ConfigSaveDialogLauncher());
            traceConfigurationServiceProvider.RegisterService<ISaveAsDialogLauncher>(new SaveAsDialogLauncher());
            traceConfigurationServiceProvider.RegisterService<ICreateFileDialogLauncher>(new CreateFileDialogLauncher());

            //Used in Loading and Validation after loading.
            traceConfigurationServiceProvider.RegisterService<ITraceConfigUpdateInstructionBuilder>
                                (new TraceConfigurationUpdateInstructionBuilder(traceConfigurationViewModel,
                                                                                traceConfigurationViewModel.TriggerPageVM,
                                                                                traceConfigurationViewModel.IOPageVM,
                                                                                traceConfigurationViewModel.UserViewPageVM,
                                                                                traceConfigurationServiceProvider.GetService<IChannelManager>()),
                                 typeof(TraceConfigurationUpdateInstructionBuilder).ToString());

            // The per-page builders are registered as an unkeyed list, apart from the keyed
            // overall builder registered just above, which TraceDataLoader requests by its
            // type-name key.
            traceConfigurationServiceProvider.RegisterServices(new List<ITraceConfigUpdateInstructionBuilder>
            {
                new TriggerPageUpdateInstructionBuilder(traceConfigurationViewModel.TriggerPageVM),
                new IoPageUpdateInstructionBuilder(traceConfigurationViewModel, traceConfigurationViewModel.IOPageVM, traceConfigurationServiceProvider),
                new UserPageUpdateInstructionBuilder(traceConfigurationViewModel, traceConfigurationViewModel.UserViewPageVM,
                                                     traceConfigurationServiceProvider)
            });

            // Placed late because the loader needs the keyed load message provider, the keyed
            // overall builder, all registered initializers, online access, the feature provider
            // and the version manager.
            traceConfigurationServiceProvider.RegisterService<ITraceDataLoader>(new TraceDataLoader(traceConfigurationViewModel,
                                                                                                    traceConfigurationServiceProvider.
                                                                                                        GetService<ITraceConfigurationProvider>(),
                                                                                                    traceConfigurationServiceProvider.
                                                                                                        GetService<IUpdateDialogMessageProvider>(
                                                                                                             typeof(UpdateDialogLoadMessageProvider).ToString()),
                                                                                                    traceConfigurationServiceProvider.
                                                                                                        GetService<ITraceConfigUpdateInstructionBuilder>(
                                                                                                             typeof
                                                                                                                 (TraceConfigurationUpdateInstructionBuilder).
                                                                                                                 ToString()),
                                                                                                    traceConfigurationServiceProvider.
                                                                                                        GetService<ITraceConfigurationValidator>(),
                                                                                                    traceConfigurationServiceProvider.
                                                                                                        GetServices
                                                                                                        <ITraceConfigurationViewModelInitializer>().ToList
                                                                                                        (),
                                                                                                    traceConfigurationServiceProvider.
                                                                                                        GetService<IOnlineTraceAccess>(),
                                                                                                    traceConfigurationServiceProvider.
                                                                                                        GetService<ITraceFeatureProvider>(),
                                                                                                    traceConfigurationServiceProvider.
                                                                                                        GetService<IControllerVersionManager>()));

            // SourcesManager receives the whole provider; Open passes it to LoadSources.
            traceConfigurationServiceProvider.RegisterService<ISourcesManager>(new SourcesManager(traceConfigurationServiceProvider));
        }


        /// <summary>
        /// Registers components that are dependend on the CommonPageVM.
        /// </summary>
        private static void RegisterCommonPageViewModelDependentTraceComponents(TraceConfigurationServiceProvider serviceProvider, ICommonPageViewModel commonPageViewModel)
        {
            // Registered separately because TraceStateProvider needs the common page view model,
            // which is created only after the other page-dependent services.
            serviceProvider.RegisterService<ITraceStateProvider>(new TraceStateProvider(serviceProvider.GetService<IOnlineTraceAccess>(), commonPageViewModel));
        }

        /// <summary>
        /// Updates the controller version of the common page viewmodel.
        /// Gets, if exist, all known controller versions from the entries of AvailableControllerVersion
        /// and calls the controller version manager to update the controller version objects.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="commonPageViewModel">The viewmodel of the common page.</param>
        /// <param name="allSupportedControllerVersions">A dictionary with all supported controller versions.</param>
        private static void PrepareControllerVersionsForCommonPageViewModel(ITraceConfigurationServiceProvider serviceProvider,
                                                                            ICommonPageViewModel commonPageViewModel,
                                                                            IDictionary<string, IList<string>> allSupportedControllerVersions)
        {
            // Uses the manager registered in CreateServiceProvider, which relies on zip file
            // access.
            IControllerVersionManager controllerVersionManager = serviceProvider.GetService<IControllerVersionManager>();

            // The search directory comes from the parent view model's feature and template
            // directory, not from the supported-versions dictionary.
            string searchPath = commonPageViewModel.Parent.TraceFeatureAndTemplateDirectory;

            // Combines the directory contents with the supported versions; an empty dictionary
            // from GetAllSupportedControllerVersions is passed on unchanged.
            IEnumerable<ControllerVersionAdapter> loadedControllerVersions =
                 controllerVersionManager.GetAvailableControllerVersions(searchPath, allSupportedControllerVersions);

            // Clearing first means a repeated call replaces the list instead of appending
            // duplicates.
            commonPageViewModel.AvailableControllerVersions.Clear();
            foreach (ControllerVersionAdapter loadedControllerVersion in loadedControllerVersions)
            {
                commonPageViewModel.AvailableControllerVersions.Add(loadedControllerVersion);
            }
        }

        /// <summary>
        /// Resets the trace configuration ViewModel for later relaunch of the TraceConfigComponent.
        /// </summary>
        /// <param name="traceConfigurationViewModel">The viewmodel.</param>
        private void ResetTraceConfigurationViewModel(TraceConfigurationViewModel traceConfigurationViewModel)
        {
            // A null view model leaves the component's fields untouched as well.
            if (traceConfigurationViewModel == null)
                return;

            // Clears the features in place rather than replacing the collection.
            traceConfigurationViewModel.AvailableTraceFeatures.Clear();

            //ConfigChanged needs to be false, so that if this component is reused, no save dialog will appear.
            traceConfigurationViewModel.ConfigChanged = false;
            // Drops the loaded configuration so a later Open starts without the previous one.
            traceConfigurationViewModel.LoadedConfigurationContainer.TraceConfiguration = null;
            // The four page references are set to null, so a later Open rebuilds them from
            // scratch.
            traceConfigurationViewModel.CommonPageVM = null;
            traceConfigurationViewModel.UserViewPageVM = null;
            traceConfigurationViewModel.TriggerPageVM = null;
            traceConfigurationViewModel.IOPageVM = null;
            // Clearing the provider and launcher forces the next Open to build a fresh service
            // graph; until then, BaseRequestClose cannot show its dialog.
            this.traceConfigurationServiceProvider = null;
            this.configSaveDialogLauncher = null;
            // Dispose is called last, after all references on the view model have been cleared.
            traceConfigurationViewModel.Dispose();
        }

        #endregion ----------------------------------------------------------------

        #region requestclose methods ----------------------------------------------------------------

        /// <summary>
        /// Checks conditions for closing, performs save dialogs if necessary.
        /// </summary>
        /// <returns>True if component can be closed. False otherwise.</returns>
        private bool BaseRequestClose()
        {
            //If configChanged is false, it can be closed without a message box.
            if (!ViewModel.ConfigChanged)
                return true;

            //Prepare dialog for save modifications.
            SaveDialogSettings settings = new SaveDialogSettings
            {
                IsDiscardVisible = true,
                SelectConfigurationAfterSaving = false,
                IsOverwriteCheckedInitially = true
            };

            // The dialog lists the display names of user-specific configurations and receives the
            // provider, the loaded container and the settings: Discard is shown, overwrite is
            // preselected, and nothing is selected after saving.
            ConfigSaveDialogViewModel configSaveDialogViewModel =
                new ConfigSaveDialogViewModel(ViewModel.CommonPageVM.TraceConfigurations.SelectDisplayNamesOfUserSpecificConfigurations(),
                                              this.traceConfigurationServiceProvider, ViewModel.LoadedConfigurationContainer, settings);

            // The launcher fetched in Open shows the dialog; each result decides whether closing
            // may continue.
            switch (this.configSaveDialogLauncher.ShowDialog(configSaveDialogViewModel))
            {
                // The current connection mode's save command runs with a null parameter. The
                // loaded configuration is then dropped and the view closes.
                case DialogResult.Save:
                    //Save modifications, delete the configuration loaded before and close this window.
                    ViewModel.CommonPageVM.CurrentConnectionModeViewModel.
                              SaveTraceConfigurationCommand.Execute(null);
                    ViewModel.LoadedConfigurationContainer.TraceConfiguration = null;
                    return true;
                // Drops the loaded configuration without saving, so the changes are lost and the
                // view closes.
                case DialogResult.Discard:
                    //Do not save modifications, delete the configuration loaded before and close this window.
                    ViewModel.LoadedConfigurationContainer.TraceConfiguration = null;
                    return true;
                // Cancel is the only result that keeps the view open and leaves the view model
                // untouched.
                case DialogResult.Cancel:
                    //Do not close this window.
                    return false;
                // Any other dialog result is treated like a close without saving or clearing the
                // loaded configuration.
                default:
                    return true;
            }
        }

        /// <summary>
        /// Performed to extend the available sources with online controllers and selects
        /// the first online controller if no configuration is there. Else it will be selected
        /// when a trace configuration will be validated.
        /// </summary>
        private void LoadSources(ICommonPageViewModel commonPageViewModel, ISourcesManager onlineSourcesRefresher)
        {
            // first add local host
            ConfigurationSource configurationSource = new ConfigurationSource(new FullDeviceInfo()
            {
                HostName = Environment.MachineName,
                Name = Resources.Local,
                BaseAddress = IPAddress.Loopback.ToString(),
                CellName = Resources.Local,
                CellId = Resources.Local
            }, false) { IsCurrentlyAvailable = true };

            // The local source is marked available and added before the refresh, so a source is
            // already selected even if no online controllers are found.
            commonPageViewModel.AvailableSources.Add(configurationSource);
            // Selecting the local host first gives the common page a valid source while the online
            // refresh is still running.
            commonPageViewModel.SetSelectedSource(configurationSource);

            // update sources
            Mouse.OverrideCursor = Cursors.Wait; //Show hourglasses
            // The wait cursor covers this synchronous refresh, which adds the online controllers
            // found to the common page's sources.
            onlineSourcesRefresher.RefreshSources(commonPageViewModel);
            // Setting the override back to null restores the normal cursor.
            Mouse.OverrideCursor = null; //Remove hourglasses
        }

        #endregion ----------------------------------------------------------------

        #endregion ----------------------------------------------------------------
    }
}
