/*
 * Serves as the component's service provider, creates its helper services on first use, and runs
 * the startup work of the application shell. GetService answers a few interfaces with separate
 * helper objects, answers the interfaces in ImplementedTypes with the component itself, and passes
 * everything else to the base class. Initialize only registers framework event handlers.
 * DoStartUpActions then logs the installed options and, on the first interactive run after
 * install, converts option catalogs and offers to recover options from earlier installations.
 * After that it reads the command-line parameters to open a solution, start a conversion wizard or
 * handle a TCI call, and otherwise shows the project manager dialog.
 */
namespace BelneVel.BrisaLio
{
    using Syritia.Components;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Mediator;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.Model;
    using Syritia.ObjectStoreUI;
    using Syritia.UIFramework;
    using BelneVel.AFApplicationCore;
    using BelneVel.AFApplicationCore.Contracts;
    using BelneVel.AFApplicationCore.ExtensionHandling.DataContracts;
    using BelneVel.AtomsServices;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.AtomsServices.Interfaces.FileDelete;
    using BelneVel.AtomsServices.Interfaces.FileManipulation;
    using BelneVel.AtomsServices.Interfaces.FileUpdate;
    using BelneVel.AtomsServices.OptionHandling.FileManipulations.Progress;
    using BelneVel.Common.ApplicationServices.Dialogs;
    using BelneVel.Common.WorkVisual;
    using BelneVel.Controls.MessageBox;
    using BelneVel.DeploymentPackage.OptionPackage;
    using BelneVel.DeploymentPackage.OptionPackage.OptionProfile;
    using BelneVel.DeploymentPackage.Recovery;
    using BelneVel.Interfaces.ImportExportWizard;
    using BelneVel.BrisaLio.CredentialsProvider;
    using BelneVel.BrisaLio.Dialogs.DtmSelectionDialog;
    using BelneVel.BrisaLio.OptionPackages.Logic.InstallationActions;
    using BelneVel.BrisaLio.ProjectManager;
    using BelneVel.BrisaLio.Properties;
    using BelneVel.OnlineServicesFacade;
    using BelneVel.WorkVisualCommonUI.Dialogs.Options.ViewModels;
    using BelneVel.WorkVisualCommonUI.Dialogs.Options.Views;
    using BelneVel.WorkVisualCommonUI.Progress;
    using BelneVel.CoreUtil;
    using BelneVel.CoreUtil.ExtensionMethods;
    using BelneVel.CoreUtil.IO;
    using BelneVel.CoreUtil.Logging;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.Remoting.Messaging;
    using System.Text;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Interop;
    /// <summary>
    /// The LANDALIA User Interface component
    /// </summary>
    public partial class BrisaLioComponent : SyritiaComponent, IOptionFileDeleteService, IOptionFileUpdateService, IOptionFileManipulationService, IFileManipulationProgressReporterCreator, IMessageLogs2, IServiceProvider, IDialogManager, IDialogService, IImportExportFactory
    {
        #region IServiceProvider Members

        /// <summary>
        /// Checks five explicitly handled interfaces first and returns their lazily created helper
        /// objects. Because that check runs first, a request for IProjectExplorerUtilitiesProvider
        /// returns the separate provider object, not this component, even though that type is also
        /// listed in ImplementedTypes.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IUpdateManager))
            {
                return UpdateManager;
            }
            if (serviceType == typeof(IDtmSelectionService))
            {
                return DtmSelectionService;
            }

            if (serviceType == typeof(IProjectRepairer))
            {
                return ProjectRepairer;
            }

            if (serviceType == typeof(ICredentialProvider))
            {
                return NetworkCredentialsProvider;
            }

            if (serviceType == typeof(IProjectExplorerUtilitiesProvider))
            {
                return ProjectExplorerUtilitiesProvider;
            }

            // The match uses exact type equality, so an interface the class implements but
            // ImplementedTypes does not list goes to base.GetService. IDialogService is one such
            // interface.
            return ImplementedTypes.Any(service => service == serviceType) ? this : base.GetService(serviceType);
        }

        #endregion

        /// <summary>
        /// Initializes the component: adapts the application name and subscribes to the framework events.
        /// </summary>
        public override void Initialize()
        {
            try
            {
                // The direct cast throws if the stored configuration is of another type, and the
                // catch below handles that case as well.
                var configuration = (UIFrameworkConfiguration)ConfigurationService.ReadConfiguration("Syritia.UIFramework");
                // Replaces the literal placeholder with the Windows Forms product name, so a
                // configured name such as "%ProductName% Editor" gets the product name in front of
                // " Editor".
                configuration.ApplicationName = configuration.ApplicationName.Replace("%ProductName%", System.Windows.Forms.Application.ProductName);
            }
            catch (Exception exception)
            {
                // A failure here is only traced, and initialization continues with the event
                // subscriptions.
                Trace.WriteLine("Cannot change the ApplicationName configuration. " + System.Environment.NewLine + exception);
            }

            // Only registers the handlers; the framework calls them later. Calling Initialize a
            // second time would attach every handler again, so each event would run its handler
            // twice.
            ComponentFramework.StartupCompleted += OnComponentFrameworkStartupCompleted;
            ComponentFramework.StartupCompleting += OnComponentFrameworkStartupCompleting;
            ComponentFramework.Terminating += OnComponentFrameworkTermination;
        }

        #region Public Methods and Operators

        /// <summary>
        /// Every lazy property below caches its first result in a backing field. When the framework
        /// has no such service, the `as` cast gives null, the field stays null and the lookup runs
        /// again on the next access.
        /// </summary>
        public IProgress ProgressService
            => progressService
               ?? (progressService = ComponentFramework.GetService(typeof(IProgress)) as IProgress);

        /// <summary>
        /// Built locally instead of looked up, so once created this provider is never null.
        /// </summary>
        public IProjectExplorerUtilitiesProvider ProjectExplorerUtilitiesProvider
            =>
                utilitiesProvider
                ?? (utilitiesProvider = new ProjectExplorerUtilitiesProvider(ComponentFramework));

        public IProjectTemplatesManager ProjectTemplatesManager
            =>
                projectTemplatesManager
                ?? (projectTemplatesManager = ComponentFramework.GetService(typeof(IProjectTemplatesManager)) as IProjectTemplatesManager);

        public IUIFramework2 UiFramework2 => uiFramework2 
            ?? (uiFramework2 = ComponentFramework.GetService(typeof(IUIFramework2)) as IUIFramework2);

        /// <summary>
        /// Created locally from the component framework, so it is never null, unlike the looked-up
        /// services.
        /// </summary>
        public IUpdateManager UpdateManager => updateManager 
            ?? (updateManager = new UpdateManagerService(ComponentFramework));

        public IWorkspaceManagement WorkspaceManager => workspaceManager
            ?? (workspaceManager = ComponentFramework.GetService(typeof(IWorkspaceManagement)) as IWorkspaceManagement);
        public ICommandProvider CommandProvider => commandProvider 
            ?? (commandProvider = ComponentFramework.GetService(typeof(ICommandProvider)) as ICommandProvider);

        /// <summary>
        /// Gets the dtm selection service
        /// </summary>
        public IDtmSelectionService DtmSelectionService
            => dtmSelectionService ?? (dtmSelectionService = new DtmSelectionService());

        public IFdtMediator2 FdtMediator => fdtMediator ??
            (fdtMediator = ComponentFramework.GetService(typeof(IFdtMediator2)) as IFdtMediator2);

        public ISyritiaFdtContainer FdtContainer => fdtContainer ?? 
            (fdtContainer = ComponentFramework.GetService(typeof(ISyritiaFdtContainer)) as ISyritiaFdtContainer);

        /// <summary>
        /// Always built with a null constructor argument and cached for the life of the component.
        /// </summary>
        public IProjectRepairer ProjectRepairer => projectRepairer
            ?? (projectRepairer = new ProjectRepairer(null));

        /// <summary>
        /// Built on first use from the dialog manager resolved through the framework, the
        /// application's synchronizing invoker, the framework itself and a new
        /// DefaultCredentialProvider.
        /// </summary>
        public ICredentialProvider NetworkCredentialsProvider =>
            networkCredentialsProvider
            ?? (networkCredentialsProvider =
                    new NetworkCredentialsProvider(
                        ((IServiceProvider)ComponentFramework).GetService<IDialogManager>(),
                        BelneVel.AFApplicationCore.TheApplication.SynchronizeInvoke,
                        ComponentFramework,
                        new DefaultCredentialProvider()));

        /// <summary>
        /// Created on first use and reused afterwards.
        /// </summary>
        public ILandaliaMessageBoxLauncher MessageBoxLauncher
            => messageBoxLauncher ?? (messageBoxLauncher = new LandaliaMessageBoxLauncher());

        public ITheApplication ThisApplication
            =>
                thisApplication
                ?? (thisApplication = ComponentFramework.GetService(typeof(ITheApplication)) as ITheApplication);

        /// <summary>
        /// Gets or sets the option profile manager. The option profile manager is used to handle a repository that contains all installed as well
        /// as all not installed option packages. It also holds all loaded option libraries and knows, which are configured.
        /// </summary>
        /// <value>The option profile manager.</value>
        public IOptionProfileManager OptionProfileManager
        {
            // A plain field with no lazy creation, so it stays null until something assigns it.
            get { return optionProfileManager; }
            set { optionProfileManager = value; }
        }

        /// <summary>
        /// Private and lazily created; the same instance is reused for all file system access
        /// through this property.
        /// </summary>
        private IFileSystemAccess FileSystemAccess
            => fileSystemAccess ?? (fileSystemAccess = new FileSystemAccess());

        /// <summary>
        /// Gets the master file version. WorkVisual assemblies can use this to identify the current
        /// revision of the builder.
        /// </summary>
        /// <value>The master file version.</value>
        internal static Version AssemblyPlatformVersion
        {
            get
            {
                // The static cache means the attribute is read at most once after it succeeds;
                // later calls return the stored value.
                if (assemblyPlatformVersion != null)
                {
                    return assemblyPlatformVersion;
                }

                Version temporaryPlatformVersion;
                if (!AssemblyPlatformVersionAttribute.TryGetPlatformVersion(out temporaryPlatformVersion))
                {
                    temporaryPlatformVersion = new Version(5, 0, 0, 0);
                }

                assemblyPlatformVersion = temporaryPlatformVersion;
                return assemblyPlatformVersion;
            }
        }

        /// <summary>
        /// An iterator, so each enumeration yields the six types again. GetService walks it until
        /// the first match.
        /// </summary>
        private static IEnumerable<Type> ImplementedTypes
        {
            get
            {
                yield return typeof(IMessageLogs2);
                yield return typeof(IDialogManager);
                yield return typeof(IOptionFileManipulationService);
                yield return typeof(IOptionFileUpdateService);
                yield return typeof(IOptionFileDeleteService);
                yield return typeof(IProjectExplorerUtilitiesProvider);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the active controller context.
        /// </summary>
        /// <value>The active controller context.</value>
        private IContext ActiveControllerContext 
            =>
                activeControllerContext
                ?? (activeControllerContext = UiFramework2.GetContext(ActiveControllerContextName));

        /// <summary>
        /// Builds a list of <see cref="RecoverOptionsWorkVisualVersionAdapter"/>
        /// based on the given <paramref name="recoveredOptionPackages"/>.
        /// </summary>
        /// <param name="recoveredOptionPackages"></param>
        /// <returns></returns>
        internal static ICollection<RecoverOptionsWorkVisualVersionAdapter> BuildRecoveredOptionsList(
            IEnumerable<RecoveredOptionPackage> recoveredOptionPackages)
        {
            // Turns flat recovered packages into one adapter per WorkVisual version, each holding
            // adapters for its options.
            var returnCollection = new List<RecoverOptionsWorkVisualVersionAdapter>();

            // Groups by version and orders the groups by key. For packages with versions 6.0, 5.1
            // and 6.0 this gives two groups, 5.1 first and then 6.0 with two entries.
            var sortedWorkVisualVersions =
                recoveredOptionPackages
                .GroupBy(x => x.WorkVisualVersion)
                .ToList()
                .OrderBy(group => group.Key);

            foreach (var recoveredOptionPackagesOfSameVersion in sortedWorkVisualVersions)
            {
                var workVisualVersionAdapter =
                    new RecoverOptionsWorkVisualVersionAdapter()
                    {
                        WorkVisualIdentifier = "WorkVisual V" + recoveredOptionPackagesOfSameVersion.Key
                    };

                // Options within one version are listed alphabetically by name.
                foreach (var recoveredOptionPackage in recoveredOptionPackagesOfSameVersion.OrderBy(option => option.OptionName))
                {
                    var optionAdapter =
                        new RecoverOptionsOptionAdapter()
                        {
                            OptionIdentifier =
                                "{0} (V{1})".FormatInvariant(recoveredOptionPackage.OptionName, recoveredOptionPackage.OptionVersion)
                        };

                    // When the icon file is missing, ImageSource stays unset and the option still
                    // appears in the list.
                    if (System.IO.File.Exists(recoveredOptionPackage.IconPath))
                    {
                        // Opens the icon read-only and lets other readers open it at the same
                        // time.
                        using (var fileStream = new FileStream(recoveredOptionPackage.IconPath, FileMode.Open, FileAccess.Read, FileShare.Read))
                        { 
                            // BitmapCacheOption.OnLoad decodes the whole image at once, so the
                            // bitmap stays usable after the using block closes the stream.
                            optionAdapter.ImageSource = System.Windows.Media.Imaging.BitmapFrame.Create(fileStream, System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat, System.Windows.Media.Imaging.BitmapCacheOption.OnLoad);
                        }
                    }

                    workVisualVersionAdapter.Options.Add(optionAdapter);
                }

                returnCollection.Add(workVisualVersionAdapter);
            }

            return returnCollection;
        }

        /// <summary>
        /// These three helpers forward a resource message key and its format arguments to the
        /// component's message log.
        /// </summary>
        internal static void LogError(string messageKey, params object[] parameters) => BrisaLioLog.AddError(messageKey, parameters);

        internal static void LogInfo(string messageKey, params object[] parameters) => BrisaLioLog.AddInfo(messageKey, parameters);

        internal static void LogWarning(string messageKey, params object[] parameters) => BrisaLioLog.AddWarning(messageKey, parameters);

        /// <summary>
        /// Writes the option profile path to the debug log, then either a "none installed" line or
        /// one line per installed package.
        /// </summary>
        private static void DumpInstalledOptions()
        {
            DebugLogger.WriteInfo("General", $"°°°°°°°  Options profile path = '{TheApplication.OptionPackagesPath}'");
            var installedPackages = OptionPackageAccess.Instance.GetOptionPackages(RepositoryLocation.InstalledOnUserComputer);
            // An empty installed repository logs a single message and stops before the list
            // header.
            if (!installedPackages.Any())
            {
                DebugLogger.WriteInfo("General", $"°°°°°°°  No options installed in WorkVisual  °°°°°°°");
                return;
            }

            DebugLogger.WriteInfo("General", $"°°°°°°°  Installed options in WorkVisual:  °°°°°°°");

            // Sorting by name keeps the log order the same from run to run.
            foreach (var package in installedPackages.OrderBy(package => package.Name))
            {
                DebugLogger.WriteInfo("General", $" - {package.Name} V{package.Version}");
            }
        }

        /// <summary>
        /// A null array or null entries are skipped. Each value is followed by a space, so
        /// {"a.wvs", null, "x"} logs "CommandLine parameters: a.wvs x ".
        /// </summary>
        private static void DumpParameters(IEnumerable<object> parameters)
        {
            var dumpParameter = new StringBuilder();

            if (parameters != null)
            {
                foreach (var parameter in parameters)
                {
                    if (parameter != null)
                    {
                        dumpParameter.AppendFormat("{0} ", parameter);
                    }
                }
            }

            DebugLogger.WriteInfo("General", "CommandLine parameters: " + dumpParameter);
        }

        /// <summary>
        /// Components that a System.Version leaves unset are -1 and are shown as 0 here. new
        /// Version(5, 1) gives "5.1.0", and the revision is never shown.
        /// </summary>
        private static string GetVersionConflictVersion(Version version)
            =>
                "{0}.{1}.{2}".FormatInvariant(version.Major < 0 ? 0 : version.Major, version.Minor < 0 ? 0 : version.Minor, version.Build < 0 ? 0 : version.Build);

        private static void LogExtensionInstallationError(InstallationExtensionError installationExtensionInstallationError)
        {
            // Each mode writes the error twice, once to the message log by key and once to the
            // debug log as formatted resource text. Modes not listed here log nothing.
            switch (installationExtensionInstallationError.InstallationMode)
            {
                case InstallationMode.Uninstall:
                    BrisaLioLog.AddError("ErrorExtensionUnInstallationWithReason", installationExtensionInstallationError.ExtensionName, installationExtensionInstallationError.ErrorMessage);
                    DebugLogger.WriteError("General", string.Format(CultureInfo.InvariantCulture, Resources.ErrorExtensionUnInstallationWithReason, installationExtensionInstallationError.ExtensionName, installationExtensionInstallationError.ErrorMessage));
                    break;
                case InstallationMode.Install:
                    BrisaLioLog.AddError("ErrorExtensionInstallationWithReason", installationExtensionInstallationError.ExtensionName, installationExtensionInstallationError.ErrorMessage);
                    DebugLogger.WriteError("General", string.Format(CultureInfo.InvariantCulture, Resources.ErrorExtensionInstallationWithReason, installationExtensionInstallationError.ExtensionName, installationExtensionInstallationError.ErrorMessage));
                    break;
                case InstallationMode.Update:
                    BrisaLioLog.AddError("ErrorExtensionUpdateWithReason", installationExtensionInstallationError.ExtensionName, installationExtensionInstallationError.ErrorMessage);
                    DebugLogger.WriteError("General", string.Format(CultureInfo.InvariantCulture, Resources.ErrorExtensionUpdateWithReason, installationExtensionInstallationError.ExtensionName, installationExtensionInstallationError.ErrorMessage));
                    break;
            }
        }

        /// <summary>
        /// Called when catalog version conflicts.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="args">The event arguments.</param>
        private void OnCatalogVersionConflict(object sender, CatalogVersionConflictEventArgs args)
        {
            // Only major or minor differences count. Current 3.2.1 against expected 3.2.7 is
            // ignored, while 3.2 against 3.3 is collected in versionConflicts for later handling.
            if (args.CurrentVersion.Major != args.ExpectedVersion.Major
                || args.CurrentVersion.Minor != args.ExpectedVersion.Minor)
            {
                versionConflicts.Add(args);
            }
        }

        /// <summary>
        /// Handles a module version conflict. Displays (if necessary) and info log when the catalog conflicts our expectations.
        /// </summary>
        /// <param name="sender"> The event sender. </param>
        /// <param name="e"> The event arguments. </param>
        private static void OnModuleVersionConflict(object sender, ModuleVersionConflictEventArgs e)
        {
            var moduleType = e.Module.ModuleType;
            // Uses the same major/minor rule as catalog conflicts but writes an info entry at once
            // instead of collecting the conflict.
            if (moduleType.Version.Major != e.ExpectedVersion.Major || moduleType.Version.Minor != e.ExpectedVersion.Minor)
            {
                BrisaLioLog.AddInfo("InfoCatalogVersionConflict", moduleType.SimpleName, GetVersionConflictVersion(moduleType.Version), GetVersionConflictVersion(e.ExpectedVersion));
            }
        }

        /// <summary>
        /// Updates catalogs of installed options.
        /// </summary>
        private void UpdateCatalogsOfInstalledOptions()
        {
            // Converts every catalog of every installed option in parallel inside a modal progress
            // dialog.
            using (new MonitoredActivity("Converting option catalogs"))
            {
                // No cancel button is offered, so the work below always ends with Cancelled set to
                // false.
                var progressReporter =
                    new ModalProgressReporter(
                        Resources.OptimizeOptionsProgress,
                        new ProgressDialogSettings { ShowCancelButton = false });

                var optionPackages =
                    OptionPackageAccess.Instance.GetOptionPackages(RepositoryLocation.InstalledOnUserComputer);

                var allOptionsCount = optionPackages.Count;
                // Keyed by catalog path. Dictionary.Add throws on a repeated key, so each path may
                // occur only once across all packages.
                var asyncResults = new Dictionary<string, IAsyncResult>(allOptionsCount);
                var reported = new List<string>(allOptionsCount);

                progressReporter.Execute(
                    reporter =>
                    {
                        foreach (var optionPackage in optionPackages)
                        {
                            foreach (var catalogPath in optionPackage.CatalogPaths)
                            {
                                // BeginInvoke runs each conversion on a pool thread. The package
                                // display name is passed as the async state and later shown as
                                // progress text.
                                asyncResults.Add(catalogPath, new Action(() => InstallationCatalogs.ConvertCatalog(catalogPath)).BeginInvoke(
                                    ar =>
                                    {
                                        // EndInvoke rethrows any exception from ConvertCatalog.
                                        // Catching it here logs the failed option without stopping
                                        // the other conversions.
                                        try
                                        {
                                            ((Action)((AsyncResult)ar).AsyncDelegate).EndInvoke(ar);
                                        }
                                        catch (Exception exception)
                                        {
                                            DebugLogger.WriteError(exception);
                                            LogError("OptionConversionFailed", optionPackage.DisplayName);
                                        }
                                    },
                                    optionPackage.DisplayName));
                            }
                        }

                        // We only get the result when all catalogs are converted (or a converter throws an exception).
                        while (asyncResults.Values.Any(x => !x.IsCompleted))
                        {
                            foreach (var completedAsyncResult in asyncResults.Where(a => a.Value.IsCompleted && !reported.Contains(a.Key)))
                            {
                                reported.Add(completedAsyncResult.Key);
                                // Progress is based on the package count, not the catalog count.
                                // With 4 packages the first completion reports (1+1)*25 = 50, and
                                // Math.Min caps later values at 100 when packages have several
                                // catalogs. With no packages the loop never runs.
                                progressReporter.Progress(
                                    Math.Min((reported.Count + 1) * (100.0 / allOptionsCount), 100),
                                    completedAsyncResult.Value.AsyncState);
                            }
                        }

                        return new ProgressResult { Cancelled = false };
                    });
            }
        }

        /// <summary>
        /// Looks for option packages left by earlier WorkVisual installations and offers them in a
        /// dialog.
        /// </summary>
        private void RecoverOptionsFromOtherWorkVisualInstallations()
        {
            var commonAppDataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            // Builds the search folder under the common application data folder from the company
            // folder and defaultTitle. The version string "8.0" is passed on to the recovery
            // object unchanged.
            var workVisualAppDataFolder = StringExtensions.PathCombine(new[] { commonAppDataFolder, "BelneVel GmbH", defaultTitle });
            var recoveredOptionsFolder =
                StringExtensions.PathCombine(new[] { ObjectStore.Configuration.DefaultSolutionDirectory, RecoveredOptionsFolderName });
            var preivouslyInstalledOptions =
                new PreviouslyInstalledOptionPackageRecovery(
                    @workVisualAppDataFolder,
                    "8.0",
                    recoveredOptionsFolder,
                    BrisaLioLog,
                    this.ProgressService);

            // RecoverPreviouslyInstalledOptionPackages runs only after this check passes, so
            // nothing is recovered and no dialog appears when there is nothing to recover.
            if (!preivouslyInstalledOptions.HasPreviouslyInstalledOptionPackageToRecover())
                return;

            var viewmodel = new RecoverOptionsDialogViewModel(
                BuildRecoveredOptionsList(
                    preivouslyInstalledOptions.RecoverPreviouslyInstalledOptionPackages()),
                    recoveredOptionsFolder,
                    RecoveredOptionsFolderName);

            bool? dialogResult =
                TheApplication.ShowWpfDialog(
                    new RecoverOptionsDialog
                    {
                        DataContext = viewmodel
                    });

            // Both true and null open the extension manager on the recovered folder; only an
            // explicit false skips it.
            if (dialogResult != false)
            {
                OpenExtensionManager(recoveredOptionsFolder);
            }
        }

        private void AssignHelpProvider()
        {
            try
            {
                // Help is attached to the main window, which is cast to a Windows Forms control. A
                // failed cast or setup is only written to the debug log.
                this.helpProvider = new HelpProvider();
                this.helpProvider.SetShowHelp(
                    (System.Windows.Forms.Control)TheApplication.MainUIParent.Window,
                    true);

                this.helpProvider.HelpNamespace = Resources.FileHelpFile;
            }
            catch (Exception exception)
            {
                BelneVel.CoreUtil.Logging.DebugLogger.WriteError(exception);
            }
        }

        /// <summary>
        ///  This encapsulates some activities that are performed on startup or on new/open solution of the ObjectStore.
        /// </summary>
        /// <param name="parameters">
        ///  The parameters.
        /// </param>
        /// <param name="defaultFunction">
        ///  The default function.
        /// </param>
        private void DoStartUpActions(string[] parameters, ProjectManagerFunction defaultFunction)
        {
            // always log the installed options at startup
            DumpInstalledOptions();
            // These two steps run on every call, including the recursive calls further down.
            HandleProjectManagerStartup(defaultFunction);
            HandleWindowSizeParameters(parameters);

            // The first-run work happens only once per process, only right after install and only
            // when the user can interact.
            if (!ranOnce && TheApplication.IsFirstRunAfterInstall && ComponentFramework.UserInteractive)
            {
                UpdateCatalogsOfInstalledOptions();
                RecoverOptionsFromOtherWorkVisualInstallations();
            }

            // Set before parameters are handled, so the recursive calls below never repeat the
            // first-run work.
            ranOnce = true;
            DumpParameters(parameters);
            // The first parameter is treated as the solution path. If it is unusable, a second
            // parameter is tried.
            if (parameters != null && parameters.Length > 0)
            {

                var solutionArg = parameters[0];

                if (!string.IsNullOrEmpty(solutionArg))
                {
                    // A path that is valid and exists is either converted, when it has the
                    // deployed-project extension (checked case-insensitively), or opened. In both
                    // cases the method returns without showing the project manager.
                    if (Syritia.ObjectStore.Model.FileTypes.IsValidFile(solutionArg))
                    {
                        if (File.Exists(solutionArg))
                        {
                            if (Path.GetExtension(solutionArg)
                                .Equals(ObjectStore.Configuration.DeployedProjectExtension, StringComparison.OrdinalIgnoreCase))
                            {
                                StartConversionWizard(solutionArg);
                            }
                            else
                            {
                                OpenSolutionFromFile(solutionArg, false);
                            }

                            return;
                        }

                        // A valid path that does not exist is logged, and control falls through to
                        // the second parameter.
                        BrisaLioLog.AddError("ErrorFileNotFound", solutionArg);
                    }

                    // Handled like the first parameter, except that a missing file here is not
                    // logged.
                    if (parameters.Length > 1)
                    {
                        solutionArg = parameters[1];

                        if (!string.IsNullOrEmpty(solutionArg))
                        {
                            if (Syritia.ObjectStore.Model.FileTypes.IsValidFile(solutionArg) && File.Exists(solutionArg))
                            {
                                if (Path.GetExtension(solutionArg)
                                    .Equals(ObjectStore.Configuration.DeployedProjectExtension, StringComparison.OrdinalIgnoreCase))
                                {
                                    StartConversionWizard(solutionArg);
                                }
                                else
                                {
                                    OpenSolutionFromFile(solutionArg, false);
                                }

                                return;
                            }

                            // A second parameter ending in "tci" (checked case-insensitively),
                            // followed by a third parameter, is a TCI call. If HandleTCICall
                            // returns false, the project manager opens in Open mode.
                            if (solutionArg.ToLowerInvariant().EndsWith("tci") && parameters.Length > 2)
                            {
                                if (HandleTCICall(parameters[2]))
                                {
                                    return;
                                }

                                defaultFunction = ProjectManagerFunction.Open;
                            }
                        }
                    }
                }
            }

            // In StartUP mode, nothing is shown unless a workspace manager exists, the active
            // workspace is "WorkspaceProgramming" and ObjectStoreUi2 is available.
            if (defaultFunction == ProjectManagerFunction.StartUP)
            {
                if (this.WorkspaceManager == null)
                    return;

                if (WorkspaceManager.ActiveWorkspace?.SystemName != "WorkspaceProgramming")
                    return;

                if (ObjectStoreUi2 == null)
                {
                    return;
                }

                // The configured startup choice picks the function. OpenProject and unknown values
                // re-enter this method with the last opened solution.
                switch (ObjectStoreUi2.Configuration.SolutionStartup)
                {
                    case SolutionStartup.RecentProject:
                        defaultFunction = ProjectManagerFunction.Recent;
                        break;
                    case SolutionStartup.EmptyProject:
                        defaultFunction = ProjectManagerFunction.New;
                        break;
                    case SolutionStartup.OpenProject:
                        // The recursive call passes New instead of StartUP, so it cannot recurse
                        // again. If the last solution can no longer be opened, the dialog appears
                        // in New mode.
                        this.DoStartUpActions(new[] { ObjectStoreUi2.Configuration.LastOpenedSolution }, ProjectManagerFunction.New);
                        return;
                    default:
                        this.DoStartUpActions(new[] { ObjectStoreUi2.Configuration.LastOpenedSolution }, ProjectManagerFunction.Recent);
                        return;
                }
            }

            // HandleProjectManagerRecent may still change the chosen function before the dialog is
            // shown with it.
            defaultFunction = this.HandleProjectManagerRecent(defaultFunction);
            this.ShowProjectManagerDialog(defaultFunction);
        }
        #endregion
    }
}
