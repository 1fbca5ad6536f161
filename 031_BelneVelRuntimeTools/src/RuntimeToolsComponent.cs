/*
 * Plugs a large set of diagnostic and maintenance commands into the host UI framework. It also
 * offers a device description export filter to an import/export wizard and forwards credential
 * lookups for a smart pad service. Most dependencies sit in private fields and are fetched lazily
 * through properties, such as the active device controller context and the atoms services, so they
 * are resolved on first read rather than at construction. The Commands property builds a fresh
 * array of command objects on every read, each pairing a command name with an action delegate and,
 * in most entries, a state callback that decides whether the command is enabled. The class ends
 * with one command action, which clears the display name of a selected external file inside a
 * transaction.
 */
namespace BelneVel.RuntimeTools
{
    using Syritia.Components;
    using Syritia.Fdt.Container;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.UIFramework;
    using BelneVel.AFApplicationCore;
    using BelneVel.Atoms;
    using BelneVel.Atoms.Device;
    using BelneVel.AtomsServices.Interfaces;
    using BelneVel.AtomsServicesInterfaces;
    using BelneVel.CoreUtil.FeatureFlags;
    using BelneVel.CoreUtil.Misc;
    using BelneVel.CoreUtil.Misc.Interfaces;
    using BelneVel.RuntimeTools.CatalogsCommand;
    using BelneVel.RuntimeTools.DeviceDescriptionExport;
    using BelneVel.RuntimeTools.ExternalTools;
    using BelneVel.RuntimeTools.Interfaces;
    using BelneVel.RuntimeTools.SmartPadService;
    using BelneVel.TransformationService;
    using Microsoft.Win32;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Security;
    using ImportExportWizard = BelneVel.Interfaces.ImportExportWizard;
    using BelneVel.Common.WorkVisual;
    using BelneVel.SignalConnection.Common;

    /// <summary>
    /// Components.RuntimeTools for Work Visual.
    /// </summary>
    [ToolboxItem(false)]
    public partial class RuntimeToolsComponent : SyritiaComponent, ImportExportWizard.IImportExportFactory, ISmartPadService, IServiceProvider
    {
        /// <summary>
        /// Readonly and created once in the constructor. The same instance is handed to every
        /// ExportDefaultFilesCommand that Commands creates, so all those command objects share it.
        /// </summary>
        private readonly IActiveDirectoryManager activeDirectoryManager;

        /// <summary>
        /// Backing store for ActiveDeviceControllerContext. It stays null until that property is
        /// first read, and stays null after a read if the framework returns no context.
        /// </summary>
        private IContext activeDeviceControllerContext;
        /// <summary>
        /// Backing store for AtomsServices, filled by the first successful service lookup.
        /// </summary>
        private IAtomsServices atomsServices;
        private ICommonResourceService2 commonResourceService;
        private ISyritiaFdtContainer fdtContainer;
        private IFeatureFlagManager featureFlagManager;
        private IDialogManager dialogManager;
        /// <summary>
        /// Nullable, so it can hold a third state besides true and false.
        /// </summary>
        private bool? isValidDomain;
        private IObjectStore objectStore;
        private Syritia.SignalConnection.ISignalConnectionService signalConnectionService;
        private ISmartPadService smartPadService;
        private ITransactionService transactionService;
        private ITransformationService transformationService;
        private IUIFramework2 uIFramework;
        private IXmlGenerationService xmlGenerationService;
        private BelneVel.AFApplicationCore.Contracts.ITheApplication theApplicationService;
        private IEditorFrame2 kinematicPropertiesQuickView;

        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeToolsComponent" /> class.
        /// </summary>
        public RuntimeToolsComponent()
        {
            // The constructor eagerly creates only this manager; the other dependencies are left
            // for the lazy properties to resolve.
            this.activeDirectoryManager = new ActiveDirectoryManager();
        }

        /// <summary>
        /// Establishes a connection to a shared network resource.
        /// </summary>
        /// <param name="uncServerName">The UNC name of the server.</param>
        /// <param name="level">The information level of the data.</param>
        /// <param name="buf">The connection information.</param>
        /// <param name="parmError">The index of the first invalid parameter.</param>
        /// <returns>Zero on success; otherwise, an error code.</returns>
        [DllImport("NetApi32.dll", EntryPoint = "NetUseAdd", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern uint NetUseAdd(string uncServerName, uint level, ref UseInfo2 buf, out uint parmError);

        /// <summary>
        /// If the filter does not specify a project import implementation, null will be returned.
        /// </summary>
        /// <returns>IEnumerable of <see cref="ImportExportWizard.IImportExportFilter" />. A filter that specifies a project import implementation for WorkVisual or null.</returns>
        public IEnumerable<ImportExportWizard.IImportExportFilter> GetImportExportFilter()
        {
            // Both branches return a list. When the domain check fails, the result is an empty
            // list rather than null, so callers can enumerate it without a null check and simply
            // see no filters.
            if (!this.IsValidDomain)
            {
                return new List<ImportExportWizard.IImportExportFilter>();
            }

            // Exactly one filter is offered, and this component is passed to its constructor.
            var factoryInstance = new List<ImportExportWizard.IImportExportFilter>
                                      {
                                          new DeviceDescriptionExportFilter(this)
                                      };
            return factoryInstance;
        }

        /// <summary>
        /// Gets the credentials for the named host.
        /// </summary>
        /// <param name="hostname">The hostname.</param>
        /// <returns>The <see cref="Credentials" /> for the named host.</returns>
        Credentials ISmartPadService.GetCredentials(string hostname)
        {
            // This is an explicit interface implementation, so it can only be called through an
            // ISmartPadService reference. It passes this component and the host name to the static
            // helper, which produces the result.
            return SmartPadServiceComponent.GetCredentials(this, hostname);
        }

        /// <summary>
        /// Gets the active device controller.
        /// </summary>
        /// <value>The active device controller.</value>
        public IDeviceController ActiveDeviceController
        {
            get
            {
                // The as cast yields null when the context value is null or is an object that is
                // not an IDeviceController, so callers must null-check the result.
                return this.ActiveDeviceControllerContext.Value as IDeviceController;
            }
        }

        /// <summary>
        /// Gets the active device controller context.
        /// </summary>
        /// <value>The active device controller context.</value>
        public IContext ActiveDeviceControllerContext
        {
            get
            {
                // A null field means the context has not been looked up yet, or an earlier lookup
                // returned nothing. In either case the lookup is tried again.
                if (this.activeDeviceControllerContext == null)
                {
                    // The context is found by a fixed key. After the first non-null result, the
                    // same object is returned on every later read.
                    this.activeDeviceControllerContext = this.UiFramework.GetContext(@"BelneVel.ActiveDeviceController");
                }

                return this.activeDeviceControllerContext;
            }
        }

        /// <summary>
        /// Gets the atoms services.
        /// </summary>
        /// <value>
        /// The atoms services.
        /// </value>
        public IAtomsServices AtomsServices
        {
            get
            {
                if (this.atomsServices == null)
                {
                    // The lookup goes through this component's own IServiceProvider
                    // implementation. The cast throws InvalidCastException if the provider returns
                    // an object of another type, while a null result passes and is tried again on
                    // the next read.
                    this.atomsServices = (IAtomsServices)this.GetService(typeof(IAtomsServices));
                }

                return this.atomsServices;
            }
        }

        /// <summary>
        /// Gets the commands.
        /// </summary>
        /// <value>
        /// The commands.
        /// </value>
        public override IEnumerable Commands
        {
            get
            {
                // A new array and new command objects are created on every read of this property.
                // Most entries are RuntimeToolsCommand objects built from a name, the method to
                // run and a callback that returns the command state. A few entries pass no state
                // callback, and a few are separate command classes built from this component's
                // services. The Open… entries always report Enabled and only open a folder or file
                // path in the explorer.
                return new Command[]
                           {
                               new RuntimeToolsCommand(@"RuntimeTools.FastDeploy", this.FastDeploy, FastDeployCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.DtmRegistryViewer", this.DtmRegistryViewer, DtmRegistryViewerCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.InstallDeviceDescriptionFiles", this.InstallDeviceDescriptionFiles, this.InstallDeviceDescriptionFilesCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.CheckMD5", this.CheckMd5, CheckMd5CommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.SaveMD5", this.SaveMd5, SaveMd5CommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.RemoveMD5", this.RemoveMd5, RemoveMD5CommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.IncludeToCodeGeneration", this.IncludeToCodeGeneration, this.IncludeToCodeGenerationCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.CompileFdt", this.CompileFdt, this.CompileFdtCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.FizExport", this.FizExport, this.FizExportCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.FizExportWoV", this.FizExportWoV, this.FizExportWoVCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.Fiz2ExportWoV", this.Fiz2ExportWoV, this.Fiz2ExportWoVCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.DeviceDescriptionExport", this.DeviceDescriptionExport, this.DeviceDescriptionExportCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.FdtProjectExport", this.FdtProjectExport, this.FdtProjectExportCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.FdtProjectDelete", this.FdtProjectDelete, this.FdtProjectDeleteCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.GetParameters", this.GetParameters, this.GetParametersCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.OpenWorkVisualDirectory", () => RuntimeToolsComponent.OpenExplorer(TheApplication.ApplicationStartupPath), () => CommandStates.Enabled),
                               new RuntimeToolsCommand(@"RuntimeTools.OpenDeviceDescriptionsDirectory", () => RuntimeToolsComponent.OpenExplorer(FdtPaths.DeviceDescriptionPath), () => CommandStates.Enabled),
                               new RuntimeToolsCommand(@"RuntimeTools.OpenWorkVisualLog", () => RuntimeToolsComponent.OpenExplorer(TheApplication.ApplicationLogFile), () => CommandStates.Enabled),
                               new RuntimeToolsCommand(@"RuntimeTools.OpenReportsLocation", () => RuntimeToolsComponent.OpenExplorer(Path.Combine(TheApplication.UserAppDataPath, @"Reports")), () => CommandStates.Enabled),
                               new RuntimeToolsCommand(@"RuntimeTools.DeleteAllProjects", this.DeleteAllProjects, DeleteAllProjectsCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.DtmProxyInfo", this.DtmProxyInfo, this.DtmProxyInfoCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.DtmParameterEditor", this.DtmParameterEditor, this.DtmParameterEditorCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.DtmPlcToolAnnexEditor", this.DtmPlcToolAnnexEditor, this.DtmPlcToolAnnexEditorCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.WatchEditor", this.WatchEditor, this.WatchEditorCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.EniViewer", this.EniViewer, this.EniViewerCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.EniViewerOpenFile", EniViewerOpenFile, EniViewerOpenFileCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.LdbViewer", this.LdbViewer, this.LdbViewerCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.LdbViewerOpenFile", LdbViewerOpenFile, LdbViewerOpenFileCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.Ldb2Xml", Ldb2Xml, Ldb2XmlCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.Ippnio2Kdml", Ippnio2Kdml, Ippnio2KdmlCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.FormatEniFile", FormatEniFile, FormatEniFileCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.FdtWatchEditor", this.FdtWatchEditor, this.FdtWatchEditorCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.DtmChannelParameterEditor", this.DtmChannelParameterEditor, this.DtmChannelParameterEditorCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.CreateCatalog", CreateCatalog, CanCreateCatalog),
                               new RuntimeToolsCommand(@"RuntimeTools.BackToModel", this.BackToModel, this.CanPerformBackToModel),
                               new RuntimeToolsCommand(@"RuntimeTools.ExportToCatalog", this.ExportToCatalog, this.CanExportToCatalog),
                               new RuntimeToolsCommand(@"RuntimeTools.ImportCatalog", this.ImportCatalog, this.CanImportCatalog),
                               new RuntimeToolsCommand(@"RuntimeTools.ImportCatalogAdvanced", this.ImportCatalogAdvanced, this.CanImportCatalog),
                               new RuntimeToolsCommand(@"RuntimeTools.ShowKinematicDetails", this.ShowKinematicDetails, this.CanPerformActionOnKinematicMachine),
                               new RuntimeToolsCommand(@"RuntimeTools.ValidateCurrentKinematic", this.ValidateCurrentKinematic, this.CanPerformActionOnKinematicMachine),
                               new RuntimeToolsCommand(@"RuntimeTools.ValidateCurrentCatalog", this.ValidateCurrentCatalog, this.CanImportCatalog),
                               new RuntimeToolsCommand(@"RuntimeTools.ValidateNameLength", this.ValidateNameLength, this.CanImportCatalog),
                               new RuntimeToolsCommand(@"RuntimeTools.PropertiesNodeEditor",this.PropertiesNodeEditor, this.CanPropertiesNodeEditor),
                               new RuntimeToolsCommand(@"RuntimeTools.ProfinetKdmlExport", this.ProfinetKdmlExport, this.ProfinetKdmlExportCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.ExcludeFromCodeGeneration", this.ExcludeFromCodeGeneration, this.ExcludeFromCodeGenerationCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.IncludeToCodeGeneration", this.IncludeToCodeGeneration, this.IncludeToCodeGenerationCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.FSoECreator", FsoECreator, FSoeCreatorCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.FdtClearDtmCatalog", this.FdtClearDtmCatalog, this.FdtClearDtmCatalogCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.FdtContainerEventLogger", this.FdtContainerEventLogger, this.FdtContainerEventLoggerCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.FdtDomGenerator", FdtDomGenerator, FdtDomGeneratorCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.Crash", this.Crash, () => CommandStates.Enabled),
                               new RuntimeToolsCommand(@"RuntimeTools.FeatureFlags", this.ShowFeatureFlagSelector),
                               new RuntimeToolsCommand(@"RuntimeTools.CleanController", this.CleanController, this.CleanControllerCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.CleanProject", this.CleanProject, this.CleanProjectCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.DtmCatalogViewer", this.DtmCatalogViewer, this.DtmCatalogViewerCommandState),
                               new CompareCommand(this.ObjectStore, this.UiFramework, this.ConfigurationService),
                               
                               // ReSharper disable once ArgumentsStyleAnonymousFunction
                               new RuntimeToolsCommand(@"RuntimeTools.GarbageCollectorCollect", () =>
                                   {
                                       // Forces a full collection of all generations.
                                       GC.Collect();
                                       // Blocks until the finalizer queue filled by the collection
                                       // above has run. Objects with finalizers survive the first
                                       // collection, so their memory is only reclaimed by a later
                                       // collection.
                                       GC.WaitForPendingFinalizers();
                                   }, () => CommandStates.Enabled), 
                               new RuntimeToolsCommand(@"RuntimeTools.RobotExchange", this.ExecuteRobotExchange, this.CanExecuteRobotEchangeCommand),
                               new RuntimeToolsCommand(@"RuntimeTools.SafetyConfigXmlExport", this.SafetyConfigXmlExport, this.GetSafetyConfigXmlExportState),
                               new RuntimeToolsCommand(@"RuntimeTools.SafetyConfigDelete", this.SafetyConfigDelete, this.GetSafetyConfigDeleteState),
                               new RuntimeToolsCommand(@"RuntimeTools.CreatePatch", this.CreatePatch, this.CanCreatePatch),
                               new RuntimeToolsCommand(@"RuntimeTools.ShowProjectHistory", this.ShowProjectHistory, () => this.ObjectStore.Solution.IsOpen ? CommandStates.Enabled : CommandStates.Disabled),
                               new RuntimeToolsCommand(@"RuntimeTools.ShowOwner", this.ShowOwner, this.CanShowOwner),
                               new RuntimeToolsCommand(@"RuntimeTools.ProfinetImport", this.ProfinetImport, this.ProfinetImportCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.ValidateActionParameter",this.ValidateActionParameter,this.ValidateActionParameterCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.SignalProviderWatchWindow", this.SignalProviderWatchWindow, SignalProviderWatchWindowCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.ExportCatalogAsAcz", this.ExportCatalogAsAcz, this.CanImportCatalog),
                               new RuntimeToolsCommand(@"RuntimeTools.ConvertToTool", this.ConvertToTool, this.CanDefineCompatibility),
                               new RuntimeToolsCommand(@"RuntimeTools.ConvertToToolhost", this.ConvertToToolhost, this.CanConvertToToolhost),
                               new RuntimeToolsCommand(@"RuntimeTools.Restore", () => this.SetOutOfDate(false), this.CanRestore),
                               new RuntimeToolsCommand(@"RuntimeTools.Unload", () => this.SetOutOfDate(true), this.CanUnload),
                               new RuntimeToolsCommand(@"RuntimeTools.CopyDtmInfoListToClipboard", this.CopyDtmInfoListToClipboard, () => CommandStates.Enabled),
                               new RuntimeToolsCommand(@"RuntimeTools.CRDB00057200", this.RescanDtmCatalogRepeatedly, RescanDtmCatalogRepeatedlyCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.ExportMadaDatabase", ExportMadaDatabase, ExportMadaDatabaseCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.TraceMotorExpressions", this.TraceMotorExpressions, this.CanTraceMotorExpressions),
                               new RuntimeToolsCommand(@"RuntimeTools.RemoveOptionsUpdatingEventDemoHandler", RemoveOptionsUpdatingEventDemoHandler, RemoveOptionsUpdatingEventDemoHandlerCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.AddOptionsUpdatingEventDemoHandler", this.AddOptionsUpdatingEventDemoHandler, AddOptionsUpdatingEventDemoHandlerCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.RemoveOptionsUpdatedEventDemoHandler", RemoveOptionsUpdatedEventDemoHandler, RemoveOptionsUpdatedEventDemoHandlerCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.AddOptionsUpdatedEventDemoHandler", this.AddOptionsUpdatedEventDemoHandler, AddOptionsUpdatedEventDemoHandlerCommandState),
                               new RuntimeToolsCommand(@"RuntimeTools.CatalogsToText", this.CatalogsToText, this.CanExecuteCatalogsToText),
                               new ExportDefaultFilesCommand(this, this.activeDirectoryManager),
                               new RuntimeToolsCommand(@"RuntimeTools.CreateGLueTech", this.CreateGlueTech),
                               new RuntimeToolsCommand(@"RuntimeTools.ResetProjectHistoryRestore", this.ResetProjectHistoryRestore, () => this.GetSelectedDomainObjects().Count() == 1 && (this.GetSelectedDomainObjects().Single() is ICell || this.GetSelectedDomainObjects().Single() is IDeviceController) ? CommandStates.Enabled : CommandStates.Disabled),
                               new RuntimeToolsCommand(@"RuntimeTools.RemoveDisplayName", this.RemoveDisplayName)
                           };
            }
        }

        /// <summary>
        /// Executed by the "RuntimeTools.RemoveDisplayName" command to remove the name of an IExternalFile,
        /// like it is done during export to the robot ftp client. This can happen within a transaction.
        /// </summary>
        private void RemoveDisplayName()
        {
            // Count() is checked before Single(), so Single() never throws here.
            // GetSelectedDomainObjects is called twice, once for each check. The as cast yields
            // null when the single selected object is not an IExternalFile.
            var file = this.GetSelectedDomainObjects().Count() == 1 ? this.GetSelectedDomainObjects().Single() as IExternalFile : null;
            // Nothing is done unless exactly one domain object is selected, it is an
            // IExternalFile, and it still has a display name. An empty or multiple selection
            // yields null, so those cases exit here too. Running the command twice is therefore
            // harmless: the second run finds the name already null.
            if (file == null || file.DisplayName == null)
            {
                // The method returns before any transaction is started, so these cases leave the
                // transaction domain untouched.
                return;
            }

            // The returned handle is what gets passed to commit or rollback in the catch blocks
            // below.
            var foreignTransaction = this.ObjectStore.CurrentTransactionDomain.StartTransactionIf("DisplayNameRemoval");

            // The assignment below is the only change made inside the transaction.
            try
            {
                // Setting the property to null is what removes the display name. The early return
                // above ensures this line only runs when a name is present.
                file.DisplayName = null;
            }
            catch (System.NullReferenceException)
            {
                // hack: part of the objectstore becomes invalid
                this.ObjectStore.CurrentTransactionDomain.CommitTransaction(foreignTransaction);
            }
            catch (System.Exception)
            {
                // Any other exception rolls the transaction back and is then swallowed, so the
                // command never passes an exception to its caller. This catch must come after the
                // NullReferenceException catch, because C# rejects a specific catch that follows a
                // general one.
                this.ObjectStore.CurrentTransactionDomain.RollbackTransaction(foreignTransaction);
            }
        }
    }
}
