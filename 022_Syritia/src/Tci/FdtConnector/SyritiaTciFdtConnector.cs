/*
 * Connects an FDT container to TCI tool calling. On container catalog events it writes registry
 * entries, a PID file and a catalog extension XML for the DTM types, and rebuilds lookup tables
 * between lowercased device type ids and DTM proxies. StartTciBasedProjectCreation raises create
 * or load events and links each item of a TCI invocation interface to a DTM, by system tag or by a
 * device type id built from its parameters. It then runs a BackgroundWorker that removes stale
 * project nodes and adds and configures the rest. Initialize must run first; the worker and the
 * calling thread share the invocation interface, progress fields and abort flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Security.AccessControl;
using System.Text;
using System.Xml;
using System.ComponentModel;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.ContainerUtil;
using Syritia.Tci.FdtConnector.XmlWrapper;

using Microsoft.Win32;

using Syritia.Internal.Tci.FdtConnector.Manager;
using Syritia.Internal.Tci.FdtConnector.XmlWrapper;

namespace Syritia.Tci.FdtConnector
{
    /// <summary>
    /// Implementation of ISyritiaTciFdtConnector interface
    /// </summary>
    public class SyritiaTciFdtConnector : ISyritiaTciFdtConnector, IDisposable
    {
        //Catalog update specific fields
        private ISyritiaFdtContainer syritiaFdtContainer;
        /// <summary>
        /// Keys are device type ids, always stored lowercased, taken from CreateDeviceTypeId or
        /// from catalog extension entries; each value lists the distinct proxies registered for
        /// that id. This class only adds to it, in UpdateCatalogDependencies and
        /// ReadTciFdtCatalogExtensionFile, and SetItem reads it to choose or validate the DTM for
        /// an item.
        /// </summary>
        private readonly IDictionary<string, IList<IDtmProxy>> deviceTypeIdToListOfDtmProxyTable;
        /// <summary>
        /// Snapshot taken in InitializeCatalogUpdate, keyed by a proxy HashKey with one bus
        /// category value appended. UpdateCatalog strikes out every key still present in the new
        /// catalog, so whatever remains belongs to DTM types whose registry entries are removed.
        /// </summary>
        private readonly IDictionary<string, IDtmProxy> previousDtmCatalogTable;

        //TCI invocation specific fields
        private readonly ResourceManager resourceManager;
        /// <summary>
        /// Filled only by AddToolDescriptionForLanguage; UpdateCatalog throws when it is empty, so
        /// at least one description has to be added before the container finishes a catalog update.
        /// </summary>
        private readonly IList<IToolDescription> toolDescriptions;
        /// <summary>
        /// Set on each call of StartTciBasedProjectCreation and then read by the initialization
        /// helpers on the calling thread and by UpdateProject on the worker thread; several helpers
        /// read this field instead of their own parameter.
        /// </summary>
        private IInvocationInterface invocationInterface;
        /// <summary>
        /// Keys have the form DtmName_DtmVersion_DtmDate_DtmProgId, built in
        /// RetrieveSupportedElementsFromMappingFiles; the Write*Entry methods look them up with a
        /// proxy HashKey cut at its last underscore.
        /// </summary>
        private readonly IDictionary<string, SupportedElement> hashKeyToSupportedElementTable;
        /// <summary>
        /// Inverse of deviceTypeIdToListOfDtmProxyTable, keyed by proxy HashKey; rebuilt from
        /// scratch by UpdateHashKeyToDeviceTypeIdTable after each change of the forward table.
        /// </summary>
        private readonly IDictionary<string, IList<string>> hashKeyToDeviceTypeIdsTable;
        /// <summary>
        /// Created lazily in ExecuteProjectUpdate and reused by later runs; Dispose releases it and
        /// sets the field to null.
        /// </summary>
        private BackgroundWorker updateProjectBackgroundWorker;
        /// <summary>
        /// A count of polling rounds, not milliseconds: AbortTciBasedProjectCreation waits up to 50
        /// × 100 ms = 5 s for the abort flag to take effect, then up to 50 × 10 ms = 0.5 s after
        /// CancelAsync.
        /// </summary>
        private const int AbortTimeOutTime = 50;
        [NonSerialized]
        internal static readonly TraceSource traceSource = new TraceSource("Syritia.Tci.FdtConnector", SourceLevels.Error);
        /// <summary>
        /// The catalog proxy whose ProgId matches the TCI communication DTM case-insensitively;
        /// InitializeInvocationInterface hands it to each invocation interface.
        /// </summary>
        private IDtmProxy tciCommDtmProxy;
        /// <summary>
        /// Starts empty, is replaced by whatever ReadTciFdtCatalogExtensionFile loads, is cleared
        /// and refilled by UpdateCatalog, and is written back to DTMCatalogExtension.xml after a
        /// successful catalog update.
        /// </summary>
        private TciFdtCatalogExtension tciFdtCatalogExtension;

        //Tool specific fields
        private string toolGuid;
        private readonly string applicationName;
        private readonly string applicationPath;
        private readonly string applicationVersion;
        private readonly string vendorName;

        //Progress text fields
        private readonly string progressTitle;
        /// <summary>
        /// Overwritten by ReportProgress on the worker thread and read by the worker's
        /// ProgressChanged handler, which forwards it together with the percentage.
        /// </summary>
        private string progressText;
        private readonly string progressSubSystemText;
        private readonly string progressDeviceText;
        private readonly string progressModuleText;
        private readonly string progressSubModuleText;
        /// <summary>
        /// Name of the item processed most recently; ReportProgress sets it together with
        /// progressText.
        /// </summary>
        private string progressDtmProxyName;

        //Member fields
        private string xmlSchemaDirectoryPath;
        private string projectFileExtension;
        /// <summary>
        /// Guards AttachFdtContainerEvents and DetachFdtContainerEvents so the container handlers
        /// are subscribed at most once, however often Initialize runs.
        /// </summary>
        private EventAttachStatus fdtContainerEventsAttachStatus;
        /// <summary>
        /// Same guard for the worker's DoWork, ProgressChanged and RunWorkerCompleted handlers,
        /// which ExecuteProjectUpdate asks to attach on every run.
        /// </summary>
        private EventAttachStatus projectUpdateBackgroundWorkerEventsAttachStatus;
        /// <summary>
        /// Set by AbortTciBasedProjectCreation on the caller's thread; the Update* loops check it
        /// after each item and stop, and UpdateProject resets it in its finally block.
        /// </summary>
        private bool abortTciBasedProjectCreation;
        /// <summary>
        /// True from the start of StartTciBasedProjectCreation until the run ends: cleared directly
        /// when no worker is started, otherwise in RunWorkerCompleted.
        /// </summary>
        private bool wizardIsRunning;
        /// <summary>
        /// Percentage accumulated by ReportProgress, one step per processed item or removed node.
        /// </summary>
        private float currentProgress;
        /// <summary>
        /// 100 divided by OverallOperationCount, computed at the start of UpdateProject; 0 when
        /// there are no operations, so progress does not advance.
        /// </summary>
        private float progressOfEachStep;
        /// <summary>
        /// Chooses between raising ErrorOccurred and only tracing when a catalog update hits a
        /// registry access violation.
        /// </summary>
        private bool showErrorsAsDlg;

        /// <summary>
        /// Events
        /// </summary>
        private event EventHandler<StartTciProjectCreationAssistantEventArgs> startingTciProjectCreationAssistant;

        /// <summary>
        /// These private delegate fields back the public events below; each On* method tests its
        /// field for null before invoking it.
        /// </summary>
        private event EventHandler<LoadProjectEventArgs> loadProject;

        private event EventHandler<CreateNewProjectEventArgs> createNewProject;

        private event EventHandler<EventArgs> projectCreating;

        private event EventHandler<EventArgs> projectCreated;

        private event EventHandler<ProgressChangedEventArgs> progressChanged;

        private event EventHandler<ErrorOccurredEventArgs> errorOccurred;

        /// <summary>
        /// This event is fired by the container in case of TCI Project Creation to enable starting of the TCI Project Creation Assitant.
        /// </summary>
        public event EventHandler<StartTciProjectCreationAssistantEventArgs> StartingTciProjectCreationAssistant
        {
            // The accessors only forward to the private delegate; with no subscriber
            // OnStartingTciProjectCreationAssistant does nothing and no assistant is shown.
            add
            {
                startingTciProjectCreationAssistant += value;
            }
            remove
            {
                startingTciProjectCreationAssistant -= value;
            }
        }

        /// <summary>
        /// This event is fired by a TCI Project Creation Wizard to load a project.
        /// </summary>
        public event EventHandler<LoadProjectEventArgs> LoadProject
        {
            // A subscriber is mandatory: OnLoadProject throws RequiredEventIsNotAttachedException
            // when an ExistingProject invocation arrives and no handler is attached.
            add
            {
                loadProject += value;
            }
            remove
            {
                loadProject -= value;
            }
        }

        /// <summary>
        /// This event is fired by a TCI Project Creation Wizard to create a new project.
        /// </summary>
        public event EventHandler<CreateNewProjectEventArgs> CreateNewProject
        {
            // A subscriber is mandatory: OnCreateNewProject throws
            // RequiredEventIsNotAttachedException for a NewOrNoProject invocation without a
            // handler.
            add
            {
                createNewProject += value;
            }
            remove
            {
                createNewProject -= value;
            }
        }

        /// <summary>
        /// This event indicates that project updating starts.
        /// </summary>
        public event EventHandler<EventArgs> ProjectCreating
        {
            // Raised from UpdateProject on the worker thread just before stale nodes are removed
            // and new ones added, and only when there is something to change.
            add
            {
                projectCreating += value;
            }
            remove
            {
                projectCreating -= value;
            }
        }

        /// <summary>
        /// This event indicates that project updating is finished.
        /// </summary>
        public event EventHandler<EventArgs> ProjectCreated
        {
            // Raised on the worker thread after the project tree was changed and DTM controls were
            // shown again; an exception escaping the update skips it.
            add
            {
                projectCreated += value;
            }
            remove
            {
                projectCreated -= value;
            }
        }

        /// <summary>
        /// This event is fired every time the progress report advances for any reason
        /// whenever a report has to be send to the container for display.
        /// </summary>
        public event EventHandler<ProgressChangedEventArgs> ProgressChanged
        {
            // Raised from the BackgroundWorker's ProgressChanged and RunWorkerCompleted handlers,
            // so subscribers run wherever BackgroundWorker delivers those events, which is the
            // starting thread when it has a synchronization context.
            add
            {
                progressChanged += value;
            }
            remove
            {
                progressChanged -= value;
            }
        }

        /// <summary>
        /// This event is fired by the container when an unexpected application error happens. 
        /// The error dialog should only be displayed in case of a catalog update error.
        /// </summary>
        public event EventHandler<ErrorOccurredEventArgs> ErrorOccurred
        {
            add
            {
                // Raised only from the CatalogUpdated handler, for a
                // WindowsRegistryAccessRightsViolationException, and only when Initialize was
                // called with showErrorsAsDialog set.
                errorOccurred += value;
            }
            remove
            {
                errorOccurred -= value;
            }
        }

        /// <summary>
        /// Mapping table of DeviceTypeIds to DtmProxies.
        /// A DtmProxy can be linked to more than one DeviceTypeId.
        /// This is the complement dictionary of the HashKeyToDeviceTypeIdsTable.
        /// </summary>
        public IDictionary<string, IList<IDtmProxy>> DeviceTypeIdToListOfDtmProxyTable
        {
            get
            {
                // Returns the live dictionary, not a copy; a caller that changes it also changes
                // what SetItem and UpdateHashKeyToDeviceTypeIdTable see.
                return deviceTypeIdToListOfDtmProxyTable;
            }
        }

        /// <summary>
        /// Mapping table of DtmProxies to DeviceTypeIds.
        /// This is the complement dictionary of the DeviceTypeIdToListOfDtmProxyTable.
        /// </summary>
        public IDictionary<string, IList<string>> HashKeyToDeviceTypeIdsTable
        {
            get
            {
                // Also the live dictionary; it is cleared and refilled on every catalog change, so
                // a held reference sees the new content.
                return hashKeyToDeviceTypeIdsTable;
            }
        }

        /// <summary>
        /// Indicates whether the TCI based project creation is running.
        /// </summary>
        public bool WizardIsRunning
        {
            get
            {
                // Lets a host see whether a TCI run is still in progress; for a worker run it
                // turns false only in RunWorkerCompleted.
                return this.wizardIsRunning;
            }
        }

        #region [Construction and Disposing]

        /// <summary>
        /// Constructor
        /// </summary>
        public SyritiaTciFdtConnector()
            : base()
        {
            // Capacity hints only; the list and dictionaries grow as needed.
            this.toolDescriptions = new List<IToolDescription>(1);
            this.previousDtmCatalogTable = new Dictionary<string, IDtmProxy>(29);
            this.deviceTypeIdToListOfDtmProxyTable = new Dictionary<string, IList<IDtmProxy>>(29);
            this.hashKeyToDeviceTypeIdsTable = new Dictionary<string, IList<string>>(29);
            this.hashKeyToSupportedElementTable = new Dictionary<string, SupportedElement>(29);
            // Starting empty means the first forwarded progress report never carries a null name.
            this.progressDtmProxyName = String.Empty;
            this.currentProgress = 0.0f;
            this.progressOfEachStep = 0.0f;
            this.wizardIsRunning = false;

            //member field initializations
            this.resourceManager = new ResourceManager("Syritia.Tci.FdtConnector.ConnectorResource", Assembly.GetExecutingAssembly());
            if (this.resourceManager == null)
            {
                throw new ArgumentNullException("ResourceManager");
            }

            //retrieve application information
            Assembly executibleAssembly = Assembly.GetEntryAssembly();
            // GetEntryAssembly returns null when the process was not started from a managed
            // executable; the connector then cannot identify the tool and refuses to construct.
            if (executibleAssembly == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.ExecutibleAssembly", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("executibleAssembly");
            }
            // Path of the entry executable; it is registered as the tool's location and its file
            // name becomes applicationName.
            this.applicationPath = executibleAssembly.Location;
            if (this.applicationPath == null || applicationPath.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.ApplicationPath", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("applicationPath");
            }
            AssemblyName assemblyName = AssemblyName.GetAssemblyName(this.applicationPath);
            if (assemblyName == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.AssemblyName", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("assemblyName");
            }
            this.applicationVersion = assemblyName.Version.ToString();
            if (this.applicationVersion == null || this.applicationVersion.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.ApplicationVersion", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("applicationVersion");
            }
            // For a path such as C:\Tools\App.exe this gives "App", which also names the PID file
            // written by UpdateCatalog.
            this.applicationName = Path.GetFileNameWithoutExtension(this.applicationPath);
            if (this.applicationName == null || this.applicationName.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.ApplicationName", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("applicationName");
            }
            //searching for a CompanyAttribute
            object[] companyAttributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
            // Without an AssemblyCompanyAttribute the vendor name stays null; that is only traced,
            // and the null is later passed to the PID file writer.
            if (companyAttributes != null && companyAttributes.Length != 0)
            {
                this.vendorName = ((AssemblyCompanyAttribute)companyAttributes[0]).Company;
            }
            else
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.VendorName", System.Diagnostics.TraceEventType.Error);
            }

            //initialize constant progress texts
            this.progressTitle = this.resourceManager.GetString("Progress_Title");
            // Forwarded as progress text until the first ReportProgress call replaces it.
            this.progressText = this.resourceManager.GetString("Progress_StartText");
            // Prefix texts that the Update* methods hand to ReportProgress for each subsystem,
            // device, module and submodule step.
            this.progressSubSystemText = this.resourceManager.GetString("ProjectUpdate_SubSystemItem_Text");
            this.progressDeviceText = this.resourceManager.GetString("ProjectUpdate_DeviceItem_Text");
            this.progressModuleText = this.resourceManager.GetString("ProjectUpdate_ModuleItem_Text");
            this.progressSubModuleText = this.resourceManager.GetString("ProjectUpdate_SubModuleItem_Text");

            //initialize member fields
            this.tciFdtCatalogExtension = new TciFdtCatalogExtension(this.resourceManager);
        }

        /// <summary>
        /// Releases all native resources.
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) detaches the container handlers and releases the worker; no other
            // resources are held here.
            Dispose(true);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed ressources
        /// <param name="disposing"><c>True</c> to release both managed and unmanaged ressources; <c>False</c> to release only unmanaged ressources.</param>
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribes the three catalog handlers so the container no longer calls back
                // into this connector; nothing happens when they were never attached.
                this.DetachFdtContainerEvents();

                if (this.updateProjectBackgroundWorker != null)
                {
                    updateProjectBackgroundWorker.Dispose();
                    updateProjectBackgroundWorker = null;
                }
            }
        }

        #endregion [Construction and Disposing]

        #region [Methods - ISyritiaTciFdtConnector Members]

        /// <summary>
        /// This method is to be called by the owning application as soon as the TCI container technology is activated.
        /// </summary>
        public void Initialize(ISyritiaFdtContainer syritiaFdtContainer, IStorageHandler storageHandler, string xmlSchemaDirectoryPath, string toolGuid, string projectFileExtension, bool showErrorsAsDialog)
        {
            // Stored before the null check; everything below depends on it: catalog lookups,
            // system tag lookups and changes to the project tree.
            this.syritiaFdtContainer = syritiaFdtContainer;
            if (this.syritiaFdtContainer == null)
            {
                throw new ArgumentNullException("syritiaFdtContainer");
            }
            this.xmlSchemaDirectoryPath = xmlSchemaDirectoryPath;
            // The schema directory is passed to every XML read in this class, for mapping files
            // and for the catalog extension file.
            if (this.xmlSchemaDirectoryPath == null || this.xmlSchemaDirectoryPath.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlSchemaDirectoryPath", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlSchemaDirectoryPath");
            }
            this.toolGuid = toolGuid;
            // The tool GUID identifies this tool in each registry entry that UpdateCatalog writes
            // or removes.
            if (String.IsNullOrEmpty(toolGuid))
            {
                throw new ArgumentNullException("toolGuid");
            }
            this.projectFileExtension = projectFileExtension;
            // CheckForExistingTciFdtProject appends this after a dot: given as "fdt" it yields
            // PLC1.fdt, while a leading dot would double it.
            if (string.IsNullOrEmpty(projectFileExtension))
            {
                throw new ArgumentNullException("projectFileExtension");
            }
            this.showErrorsAsDlg = showErrorsAsDialog;

            //Collect all dependencies to the catalog during the first catalog update. 
            //Next time this method is called only the updates on dependencies are taken over. 
            //Afterall the CatalogChanged-Event is attached after the first method call only.
            UpdateCatalogDependencies(this.syritiaFdtContainer.DtmCatalog);

            //Collect all available informations of the FDT/TCI Catalog Extension
            ReadTciFdtCatalogExtensionFile();

            //Updates the mapping table between hash key and deviceTypeIds
            UpdateHashKeyToDeviceTypeIdTable();

            //attaching the required events for the SYRITIA to FDT/TCI container.
            AttachFdtContainerEvents();
        }

        /// <summary>
        /// The TCI Project Update Wizard calls this method to add the language depending description of the tool.
        /// </summary>
        public void AddToolDescriptionForLanguage(string language, string toolName, string toolDescription)
        {
            // All three arguments must be non-empty; each failure is traced with its own resource
            // key before the exception is thrown.
            if (language == null || language.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Language", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("language");
            }
            if (toolName == null || toolName.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.ToolName", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("toolName");
            }
            if (toolDescription == null || toolDescription.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.ToolDescription", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("ToolDescription");
            }

            // Any culture name CultureInfo accepts works, e.g. "de-DE" or "de"; only the
            // two-letter code, "de" in both cases, is stored, and an unknown name makes the
            // CultureInfo constructor throw.
            CultureInfo cultureInfo = new CultureInfo(language);
            // Each call appends, so two calls for the same language store two descriptions; all of
            // them go into the PID file on the next catalog update.
            this.toolDescriptions.Add(new ToolDescription(this.resourceManager, cultureInfo.TwoLetterISOLanguageName, toolName, toolDescription));
        }

        /// <summary>
        /// Checks the file system for an existing temporary TCI FDT project.
        /// </summary>
        public bool CheckForExistingTciFdtProject(IInvocationInterface invocationInterface, out string projectFilePath)
        {
            // Builds ProjectRelatedPath\PlcName.extension: with "C:\Proj\Tci", "PLC1" and "fdt"
            // the out parameter becomes "C:\Proj\Tci\PLC1.fdt", whether or not that file exists.
            StringBuilder sbPath = new StringBuilder();
            StringBuilder sbFile = new StringBuilder();
            bool result = false;

            if (invocationInterface == null)
            {
                throw new ArgumentNullException("invocationInterface");
            }

            sbPath.Append(invocationInterface.General.ProjectRelatedPath);

            sbFile.Append(invocationInterface.General.PlcName);
            sbFile.Append(".");
            sbFile.Append(this.projectFileExtension);

            // Side effect: the project directory is created when missing, so a later create or
            // load handler finds it in place.
            if (!Directory.Exists(sbPath.ToString()))
            {
                Directory.CreateDirectory(sbPath.ToString());
            }

            projectFilePath = Path.Combine(sbPath.ToString(), sbFile.ToString());
            if (projectFilePath != null && projectFilePath.Length > 0)
            {
                // True only when the project file itself exists; the caller can use this to pick
                // between the load and create project statuses.
                if (File.Exists(projectFilePath))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// The TCI Project Update Wizard calls this method to start the project creation.
        /// </summary>
        /// <param name="invocationInterface">TCI Invocation Interface for the project.</param>
        /// <param name="fdtProjectStatus">Status of the project.</param>
        public void StartTciBasedProjectCreation(IInvocationInterface invocationInterface, FdtProjectStatus fdtProjectStatus, string projectFilePath)
        {
            // Set first so WizardIsRunning already reports true while the create or load handlers
            // and the assistant run.
            this.wizardIsRunning = true;
            this.invocationInterface = invocationInterface;
            if (this.invocationInterface == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.InvocationInterface", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("invocationInterface");
            }

            //before the wizard will be started, an instance of StartTciProjectCreationAssistantEventArgs is needed to indicate the execution mode of the wizard.
            StartTciProjectCreationAssistantEventArgs args = new StartTciProjectCreationAssistantEventArgs(invocationInterface);

            //project depending actions should performed here
            DeleteTpfFile(this.invocationInterface.TpfPath);

            if (projectFilePath == null || projectFilePath.Length < 1)
            {
                throw new ArgumentNullException("projectFilePath");
            }

            // NewOrNoProject raises CreateNewProject, ExistingProject raises LoadProject,
            // CurrentProject keeps the project already open, and every other value throws
            // ArgumentException.
            switch (fdtProjectStatus)
            {
                case FdtProjectStatus.NewOrNoProject:
                    OnCreateNewProject(projectFilePath);
                    break;
                case FdtProjectStatus.ExistingProject:
                    OnLoadProject(projectFilePath);
                    break;
                case FdtProjectStatus.CurrentProject:
                    break;
                case FdtProjectStatus.NonExistingTciProject:
                    throw new ArgumentException();
                default:
                    throw new ArgumentException();
            }

            //after initializing the invocationInterface  and evaluating the update mode enum it might be required to 
            //invoke the Project Creation Assistant. This occurs if the checksum does not match and no settings exist at all only.
            InitializeInvocationInterface(invocationInterface);
            // InitializeInvocationInterface has just linked every item to a DTM and collected the
            // items whose ConfigurationStatus is Invalid; only when there is at least one is the
            // assistant event raised.
            if (this.invocationInterface.AllSetupRequiringItems.Count > 0)
            {
                // The same args object goes to the assistant handler, which can change
                // WizardExecutionMode; without a subscriber args keeps the mode set by its
                // constructor, and the check below reads whichever value results.
                OnStartingTciProjectCreationAssistant(args);
            }

            //this means the execution of the TCI Project Creation Assistant depending on the shown conditions and assistant clicks
            if (args.WizardExecutionMode == WizardExecutionMode.ProjectUpdate)
            {
                // Version "1.0" documents carry one bus category for the whole invocation in
                // General; later versions carry one per subsystem, which UpdateSubSystemItems
                // reads itself. Both branches start the same worker.
                if (this.invocationInterface.DocumentInfo.Version == "1.0")
                {
                    FieldbusType fieldbusType = GetFieldbusType(this.invocationInterface.General.BusCategory);
                    //execute project update
                    ExecuteProjectUpdate(fieldbusType);
                }
                else
                {
                    //execute project update
                    ExecuteProjectUpdate();
                }
            }
            else
            {
                // Any mode other than ProjectUpdate ends the run here without starting the worker,
                // so no project tree change happens.
                this.wizardIsRunning = false;
            }
        }

        /// <summary>
        /// The TCI Project Update Wizard calls this method to cancel the project creation.
        /// </summary>
        public void AbortTciBasedProjectCreation()
        {
            // First phase: the abort flag is set and the Update* loops get up to 5 s to stop on
            // their own, polling IsBusy every 100 ms.
            int count = 0;
            this.abortTciBasedProjectCreation = true;
            while (this.updateProjectBackgroundWorker.IsBusy && count < AbortTimeOutTime)
            {
                System.Threading.Thread.Sleep(100);
                count++;
            }

            if (this.updateProjectBackgroundWorker.IsBusy)
            {
                // Second phase: CancelAsync sets CancellationPending on the worker, and the method
                // polls every 10 ms for up to 0.5 s more.
                this.updateProjectBackgroundWorker.CancelAsync();
                count = 0;
                while (this.updateProjectBackgroundWorker.IsBusy && count < AbortTimeOutTime)
                {
                    System.Threading.Thread.Sleep(10);
                    count++;
                }

                if (this.updateProjectBackgroundWorker.IsBusy)
                {
                    // A worker still busy after both phases is disposed, and the method returns
                    // without waiting further.
                    this.updateProjectBackgroundWorker.Dispose();
                }
            }
        }

        #endregion [Methods - ISyritiaTciFdtConnector Members]

        #region [Methods]

        /// <summary>
        /// Passes the caller's args object on, so changes a handler makes to it are visible to
        /// StartTciBasedProjectCreation.
        /// </summary>
        protected virtual void OnStartingTciProjectCreationAssistant(StartTciProjectCreationAssistantEventArgs startTciProjectCreationAssistantEventArgs)
        {
            if (this.startingTciProjectCreationAssistant != null)
            {
                this.startingTciProjectCreationAssistant(this, startTciProjectCreationAssistantEventArgs);
            }
        }

        /// <summary>
        /// Unlike the optional events, a missing handler throws RequiredEventIsNotAttachedException
        /// here, and StartTciBasedProjectCreation stops before any item is linked.
        /// </summary>
        protected virtual void OnLoadProject(string projectPath)
        {
            if (this.loadProject != null)
            {
                this.loadProject(this, new LoadProjectEventArgs(projectPath));
            }
            else
            {
                throw new RequiredEventIsNotAttachedException("LoadProject event is not attached.");
            }
        }

        /// <summary>
        /// Same rule as OnLoadProject: no handler means RequiredEventIsNotAttachedException before
        /// anything is linked.
        /// </summary>
        protected virtual void OnCreateNewProject(string projectPath)
        {
            if (this.createNewProject != null)
            {
                this.createNewProject(this, new CreateNewProjectEventArgs(projectPath));
            }
            else
            {
                throw new RequiredEventIsNotAttachedException("Create project event is not attached.");
            }
        }

        /// <summary>
        /// Called from UpdateProject, so subscribers run on the worker thread.
        /// </summary>
        protected virtual void OnProjectCreating()
        {
            if (this.projectCreating != null)
            {
                this.projectCreating(this, new EventArgs());
            }
        }

        /// <summary>
        /// Also called on the worker thread, after ShowDtmControls was set back to true.
        /// </summary>
        protected virtual void OnProjectCreated()
        {
            if (this.projectCreated != null)
            {
                this.projectCreated(this, new EventArgs());
            }
        }

        /// <summary>
        /// Title, text and item name travel with the percentage; show is true for step reports and
        /// false for the final finished or aborted report.
        /// </summary>
        protected virtual void OnProgressChanged(string title, string text, string dtmProxyName, short percent, bool show)
        {
            if (this.progressChanged != null)
            {
                this.progressChanged(this, new ProgressChangedEventArgs(title, text, dtmProxyName, percent, show));
            }
        }

        /// <summary>
        /// Without a subscriber the error is dropped; the CatalogUpdated handler calls this only
        /// when showErrorsAsDlg is set.
        /// </summary>
        protected virtual void OnErrorOccurred(ErrorOccurredEventArgs arg)
        {
            if (this.errorOccurred != null)
            {
                this.errorOccurred(this, arg);
            }
        }

        /// <summary>
        /// Called from the CatalogUpdating handler, before the container replaces its catalog;
        /// UpdateCatalog compares the new catalog against the snapshot taken here.
        /// </summary>
        private void InitializeCatalogUpdate(IEnumerable<IDtmProxy> dtmTypes)
        {
            if (dtmTypes == null) throw new ArgumentException("dtmTypes");

            // Cleared first so the snapshot reflects only the catalog being replaced.
            previousDtmCatalogTable.Clear();

            foreach (IDtmProxy dtmProxy in dtmTypes)
            {
                // One key per proxy and bus category: a proxy with HashKey "Name_1.0_D_Prog.Id_1"
                // and two categories yields two keys, HashKey plus each category value; when two
                // proxies yield the same key the first is kept. Each proxy must implement
                // IProjectNode or the cast throws InvalidCastException.
                foreach (IBusCategory busCategory in ((IProjectNode)dtmProxy).BusCategories)
                {
                    StringBuilder stringBuilder = new StringBuilder(dtmProxy.HashKey);
                    stringBuilder.Append(busCategory.BusCategoryValue);

                    if (!previousDtmCatalogTable.ContainsKey(stringBuilder.ToString()))
                    {
                        previousDtmCatalogTable.Add(stringBuilder.ToString(), dtmProxy);
                    }
                }
            }

        }

        private void UpdateCatalog(IEnumerable<IDtmProxy> dtmTypes)
        {
            // The PID file path is the common application data folder plus
            // <applicationName>.pid.xml, e.g. App.pid.xml; Application.CommonAppDataPath is built
            // from the host's company, product and version and is created when missing.
            StringBuilder sb = new StringBuilder(Application.CommonAppDataPath);
            sb.Append("\\");
            sb.Append(this.applicationName);
            sb.Append(".pid.xml");

            //initialize DTM Catalog Extension
            this.tciFdtCatalogExtension.CatalogExtensionEntries.Clear();

            // The extension entries were just cleared so they are rebuilt from the current catalog
            // only; when this check or a later step throws, the handler skips writing the
            // extension file.
            if (this.toolDescriptions == null || this.toolDescriptions.Count < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.ToolDescriptions", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("toolDescriptions");
            }
            if (dtmTypes == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.DtmTypes", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentException("dtmTypes");
            }

            //retrieve windows registry base keys
            RegistryKey tciSubkey = WindowsRegistryManager.GetTciSubkey(this.resourceManager);
            // All four registry keys must resolve; a null key throws ArgumentNullException, which
            // the CatalogUpdated handler does not catch, so it reaches the container that raised
            // the event.
            if (tciSubkey == null)
            {
                throw new ArgumentNullException("tciSububKey");
            }
            RegistryKey toolSubKey = WindowsRegistryManager.GetToolSubkey(this.resourceManager, tciSubkey);
            if (toolSubKey == null)
            {
                throw new ArgumentNullException("toolSubKey");
            }
            RegistryKey pbDeviceSubKey = WindowsRegistryManager.GetFieldbusTypeSubKey(this.resourceManager, tciSubkey, FieldbusType.ProfibusDP);
            if (pbDeviceSubKey == null)
            {
                throw new ArgumentNullException("dpDeviceSubKey");
            }
            RegistryKey pnDeviceSubKey = WindowsRegistryManager.GetFieldbusTypeSubKey(this.resourceManager, tciSubkey, FieldbusType.ProfinetIO);
            if (pnDeviceSubKey == null)
            {
                throw new ArgumentNullException("pnDeviceSubKey");
            }

            //updating tool settings
            XmlDocumentManager.CreatePidFile(this.vendorName, this.toolDescriptions, "-i", sb.ToString(), this.resourceManager);
            // The vendor name, the tool descriptions and the "-i" argument have just gone into the
            // PID file, whose path is registered here along with tool GUID, executable path, name
            // and version.
            WindowsRegistryManager.CreateRegistryEntryForTciTool(this.resourceManager, this.toolGuid, this.applicationPath, sb.ToString(), this.applicationName, this.applicationVersion, toolSubKey);

            // Refreshed before the loop, since DTMs without their own DeviceTypeId are registered
            // through the supported elements read here.
            RetrieveSupportedElementsFromMappingFiles();
            foreach (IDtmProxy dtmProxy in dtmTypes)
            {
                foreach (IBusCategory busCategory in ((IProjectNode)dtmProxy).BusCategories)
                {
                    StringBuilder stringBuilder = new StringBuilder(dtmProxy.HashKey);
                    stringBuilder.Append(busCategory.BusCategoryValue);
                    // Only categories marked Required get registry entries: both Profibus ids go
                    // under the Profibus key, Interbus gets both keys and ProfinetIO the Profinet
                    // key; other categories are ignored.
                    if (busCategory.Required)
                    {
                        if (busCategory.BusCategoryValue == GlobalVariables.ProfibusDPV0Id)
                        {
                            WriteProfiBusBasedEntry(dtmProxy, pbDeviceSubKey);
                        }
                        else if (busCategory.BusCategoryValue == GlobalVariables.ProfibusDPV1Id)
                        {
                            WriteProfiBusBasedEntry(dtmProxy, pbDeviceSubKey);
                        }
                        else if (busCategory.BusCategoryValue == GlobalVariables.InterbusPCPId)
                        {
                            WriteInterbusBasedEntry(dtmProxy, pbDeviceSubKey, pnDeviceSubKey);
                        }
                        else if (busCategory.BusCategoryValue == GlobalVariables.ProfinetIOId)
                        {
                            WriteProfinetBasedEntry(dtmProxy, pnDeviceSubKey);
                        }
                    }

                    // Runs for every category, required or not, so each proxy and category pair
                    // still in the catalog is kept off the removal list.
                    if (this.previousDtmCatalogTable.ContainsKey(stringBuilder.ToString()))
                    {
                        this.previousDtmCatalogTable.Remove(stringBuilder.ToString());
                    }
                }
            }

            // What remains are pairs present before the update and missing now; their DTM types
            // lose their registry entries for this tool.
            foreach (IDtmProxy dtmProxy in this.previousDtmCatalogTable.Values)
            {
                WindowsRegistryManager.RemoveRegistryEntryForDtmType(this.resourceManager, this.toolGuid, dtmProxy);
            }

            return;
        }

        /// <summary>
        /// Runs on the worker thread through the DoWork handler; exceptions other than
        /// ArgumentNullException leave this method and reach RunWorkerCompleted as e.Error.
        /// </summary>
        private void UpdateProject(BackgroundWorker backgroundWorker, DoWorkEventArgs doWorkEventArgs)
        {
            try
            {
                bool updateProjectFile = false;

                if (backgroundWorker == null)
                {
                    throw new ArgumentNullException("backgroundworker");
                }

                // The first report passes 100 while progressText still holds its previous value.
                backgroundWorker.ReportProgress(100);

                // With OverallOperationCount 4 each ReportProgress adds 25; with 0 the step is 0
                // and progress never advances.
                this.progressOfEachStep = (this.invocationInterface.OverallOperationCount >= 1) ? (100.0f / this.invocationInterface.OverallOperationCount) : 0;

                // Decides whether any subsystem will change the project: one with a selected DTM
                // is enough, but when only the required path is initialized that subsystem must
                // also be marked required.
                if (this.invocationInterface.OverallOperationCount > 0)
                {
                    foreach (ISubSystemItem subSystemItem in this.invocationInterface.SubSystemList.SubSystemItems)
                    {
                        if (subSystemItem.SelectedDtmProxy != null)
                        {
                            if (!this.invocationInterface.InitializeRequiredPathOnly)
                            {
                                updateProjectFile = true;
                                break;
                            }
                            else if (this.invocationInterface.InitializeRequiredPathOnly && subSystemItem.IsRequired)
                            {
                                updateProjectFile = true;
                                break;
                            }
                        }
                    }
                }

                // Pending removals alone are enough to run the update, even when nothing will be
                // added.
                if (updateProjectFile || this.invocationInterface.RemovedDtmProxies.Count > 0)
                {
                    OnProjectCreating();
                    backgroundWorker.ReportProgress((int)this.currentProgress);
                    // If an exception other than ArgumentNullException escapes below,
                    // ShowDtmControls stays false until the worker completes and ProjectCreated
                    // is not raised.
                    syritiaFdtContainer.ShowDtmControls = false;
                    // Stale nodes go before new ones are added; a node reused by system tag
                    // survives because SetSubSystemItem or SetItem took it off RemovedDtmProxies
                    // during initialization.
                    RemoveDtmProxyRemovedFromTciProject();

                    // Walks the whole item tree, adding or reusing DTM nodes and reporting one
                    // progress step per item; it stops early when the abort flag is set.
                    UpdateSubSystemItems(this.invocationInterface);

                    // Forces a final 100 even when the accumulated steps stopped below it.
                    backgroundWorker.ReportProgress(100);
                    if (this.invocationInterface.SelectedSetupRequiringItems.Count > 0 || this.invocationInterface.RemovedDtmProxies.Count > 0)
                    {
                        // Waits one second before the controls are shown again when setup items
                        // were selected or nodes were removed.
                        System.Threading.Thread.Sleep(1000);
                    }

                    syritiaFdtContainer.ShowDtmControls = true;
                    OnProjectCreated();
                }
            }
            catch (ArgumentNullException ex)
            {
                // An ArgumentNullException is only traced, so RunWorkerCompleted sees no error and
                // reports the run as finished.
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.updateProjectBackgroundWorker_DoWork", ex.Message, System.Diagnostics.TraceEventType.Error);
            }
            finally
            {
                // Reset in every case so the next run does not stop after its first item.
                this.abortTciBasedProjectCreation = false;
            }
        }

        /// <summary>
        /// A DTM with its own DeviceTypeId gets a single registry entry; a DTM without one is
        /// described by a mapping file, and its supported elements and device and module
        /// combinations are registered instead.
        /// </summary>
        private void WriteProfiBusBasedEntry(IDtmProxy dtmProxy, RegistryKey deviceSubKey)
        {
            if (dtmProxy != null && deviceSubKey != null)
            {
                if (dtmProxy.DeviceTypeId != null && dtmProxy.DeviceTypeId.Length > 0)
                {
                    WindowsRegistryManager.CreateRegistryEntryForDtmType(this.resourceManager, this.toolGuid, this.applicationName, this.applicationVersion, dtmProxy, deviceSubKey);
                }
                else
                {
                    SupportedElement supportedElement;
                    // The mapping key is the HashKey up to its last underscore, so
                    // "Name_1.0_D_Prog.Id_7" becomes "Name_1.0_D_Prog.Id", matching the key built
                    // in RetrieveSupportedElementsFromMappingFiles; a HashKey without an
                    // underscore makes Substring throw ArgumentOutOfRangeException.
                    int index = dtmProxy.HashKey.LastIndexOf('_');
                    string key = dtmProxy.HashKey.Substring(0, index);
                    if (this.hashKeyToSupportedElementTable.TryGetValue(key, out supportedElement))
                    {
                        WindowsRegistryManager.CreateRegistryEntriesForSupportedElements(this.resourceManager, this.toolGuid, this.applicationName, this.applicationVersion, dtmProxy, supportedElement, deviceSubKey);
                        // Each possible combination also becomes a catalog extension entry
                        // pointing at this DTM; once the file is written,
                        // ReadTciFdtCatalogExtensionFile merges these ids into the device type id
                        // table, so SetItem can offer this DTM for matching items.
                        foreach (PossibleDeviceModuleCombination possibleCombination in supportedElement.PossibleDeviceModuleCombinations)
                        {
                            string combinedDeviceTypeId = Utility.CreateCombinedDeviceTypeId(possibleCombination.VendorTypeId, possibleCombination.DeviceTypeId, possibleCombination.ModuleTypeId, possibleCombination.SubmoduleTypeId);
                            // Combinations for which Utility returns a null or empty id are
                            // skipped.
                            if (combinedDeviceTypeId != null && combinedDeviceTypeId.Length > 0)
                            {
                                this.tciFdtCatalogExtension.CatalogExtensionEntries.Add(new CatalogExtensionEntry(this.resourceManager, combinedDeviceTypeId, dtmProxy.HashKey));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same procedure as WriteProfiBusBasedEntry, with all entries under the Profinet key.
        /// </summary>
        private void WriteProfinetBasedEntry(IDtmProxy dtmProxy, RegistryKey deviceSubKey)
        {
            if (dtmProxy != null && deviceSubKey != null)
            {
                if (dtmProxy.DeviceTypeId != null && dtmProxy.DeviceTypeId.Length > 0)
                {
                    WindowsRegistryManager.CreateRegistryEntryForDtmType(this.resourceManager, this.toolGuid, this.applicationName, this.applicationVersion, dtmProxy, deviceSubKey);
                }
                else
                {
                    SupportedElement supportedElement;
                    int index = dtmProxy.HashKey.LastIndexOf('_');
                    string key = dtmProxy.HashKey.Substring(0, index);
                    if (this.hashKeyToSupportedElementTable.TryGetValue(key, out supportedElement))
                    {
                        WindowsRegistryManager.CreateRegistryEntriesForSupportedElements(this.resourceManager, this.toolGuid, this.applicationName, this.applicationVersion, dtmProxy, supportedElement, deviceSubKey);
                        foreach (PossibleDeviceModuleCombination possibleCombination in supportedElement.PossibleDeviceModuleCombinations)
                        {
                            string combinedDeviceTypeId = Utility.CreateCombinedDeviceTypeId(possibleCombination.VendorTypeId, possibleCombination.DeviceTypeId, possibleCombination.ModuleTypeId, possibleCombination.SubmoduleTypeId);
                            if (combinedDeviceTypeId != null && combinedDeviceTypeId.Length > 0)
                            {
                                this.tciFdtCatalogExtension.CatalogExtensionEntries.Add(new CatalogExtensionEntry(this.resourceManager, combinedDeviceTypeId, dtmProxy.HashKey));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Needs both keys: a DTM with its own DeviceTypeId is registered under the Profibus key
        /// only, while mapping-file elements go through CreateRegistryEntriesForSupportedElements2,
        /// which receives both keys.
        /// </summary>
        private void WriteInterbusBasedEntry(IDtmProxy dtmProxy, RegistryKey pbDeviceSubKey, RegistryKey pnDeviceSubKey)
        {
            if (dtmProxy != null && pbDeviceSubKey != null && pnDeviceSubKey != null)
            {
                if (dtmProxy.DeviceTypeId != null && dtmProxy.DeviceTypeId.Length > 0)
                {
                    WindowsRegistryManager.CreateRegistryEntryForDtmType(this.resourceManager, this.toolGuid, this.applicationName, this.applicationVersion, dtmProxy, pbDeviceSubKey);
                }
                else
                {
                    SupportedElement supportedElement;
                    int index = dtmProxy.HashKey.LastIndexOf('_');
                    string key = dtmProxy.HashKey.Substring(0, index);
                    if (this.hashKeyToSupportedElementTable.TryGetValue(key, out supportedElement))
                    {
                        WindowsRegistryManager.CreateRegistryEntriesForSupportedElements2(this.resourceManager, this.toolGuid, this.applicationName, this.applicationVersion, dtmProxy, supportedElement, pbDeviceSubKey, pnDeviceSubKey);
                        foreach (PossibleDeviceModuleCombination possibleCombination in supportedElement.PossibleDeviceModuleCombinations)
                        {
                            string combinedDeviceTypeId = Utility.CreateCombinedDeviceTypeId(possibleCombination.VendorTypeId, possibleCombination.DeviceTypeId, possibleCombination.ModuleTypeId, possibleCombination.SubmoduleTypeId);
                            if (combinedDeviceTypeId != null && combinedDeviceTypeId.Length > 0)
                            {
                                this.tciFdtCatalogExtension.CatalogExtensionEntries.Add(new CatalogExtensionEntry(this.resourceManager, combinedDeviceTypeId, dtmProxy.HashKey));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called from Initialize and from the CatalogChanged handler; it only adds entries, so a
        /// DTM that left the catalog keeps its earlier mapping here.
        /// </summary>
        private void UpdateCatalogDependencies(IDtmCatalog dtmCatalog)
        {
            if (dtmCatalog != null)
            {
                IList<IDtmProxy> dtmProxies = dtmCatalog.DtmTypes;
                if (dtmProxies != null && dtmProxies.Count > 0)
                {
                    foreach (IDtmProxy dtmProxy in dtmProxies)
                    {
                        // Remembers the TCI communication DTM; when several proxies match, the
                        // last one in catalog order wins.
                        if (dtmProxy.ProgId.ToLower() == "TCICommDtm.CommunicationDtm".ToLower())
                        {
                            tciCommDtmProxy = dtmProxy;
                        }

                        // DTMs without a DeviceTypeId are mapped only through the catalog
                        // extension file.
                        if (!String.IsNullOrEmpty(dtmProxy.DeviceTypeId))
                        {
                            bool isRequired = false;
                            // Any of the four fieldbus categories qualifies, whether marked
                            // Required or not.
                            foreach (IBusCategory busCategory in ((IProjectNode)dtmProxy).BusCategories)
                            {
                                if (busCategory.BusCategoryValue == GlobalVariables.ProfibusDPV0Id
                                    || busCategory.BusCategoryValue == GlobalVariables.ProfibusDPV1Id
                                    || busCategory.BusCategoryValue == GlobalVariables.ProfinetIOId
                                    || busCategory.BusCategoryValue == GlobalVariables.InterbusPCPId)
                                {
                                    isRequired = true;
                                    break;
                                }
                            }
                            //verify if the BusCategory is PROFIBUS, PROFINET or INTERBUS
                            if (isRequired)
                            {
                                string deviceTypeId = "";
                                try
                                {
                                    // Any exception while building the id, such as a parse error
                                    // on non-numeric type ids or malformed DTM info XML, is
                                    // swallowed and traced, and the DTM is simply not mapped.
                                    deviceTypeId = CreateDeviceTypeId(dtmProxy);
                                }
                                catch
                                {
                                    System.Diagnostics.Trace.WriteLine("Exception : UpdateCatalogDependencies - CreateDeviceTypeId!");
                                }
                                if (!String.IsNullOrEmpty(deviceTypeId))
                                {
                                    //Add dependency: deviceTypeId zu dtmProxy
                                    IList<IDtmProxy> dtmProxyList;
                                    // Lowercased so ids built with hex digits match regardless of
                                    // case: "0x002A-0x0101" and "0X002a-0x0101" share the key
                                    // "0x002a-0x0101".
                                    if (deviceTypeIdToListOfDtmProxyTable.TryGetValue(deviceTypeId.ToLower(), out dtmProxyList))
                                    {
                                        // A list never holds the same proxy twice, though
                                        // different ids can list the same proxy.
                                        if (!dtmProxyList.Contains(dtmProxy))
                                        {
                                            dtmProxyList.Add(dtmProxy);
                                        }
                                    }
                                    else
                                    {
                                        dtmProxyList = new List<IDtmProxy>(1);
                                        dtmProxyList.Add(dtmProxy);
                                        deviceTypeIdToListOfDtmProxyTable.Add(deviceTypeId.ToLower(), dtmProxyList);
                                    }
                                } //Ende create DeviceTypeId
                            }
                        }

                    } //Ende foreach element 
                }
            }
        }

        /// <summary>
        /// With nothing to add or remove no worker is started: the items are still walked
        /// synchronously and the wizard ends at once.
        /// </summary>
        private void ExecuteProjectUpdate(FieldbusType fieldbusType)
        {
            if (this.invocationInterface.OverallOperationCount > 0 || this.invocationInterface.RemovedDtmProxies.Count > 0)
            {
                if (this.updateProjectBackgroundWorker == null)
                {
                    // Progress reporting and cancellation must be enabled, otherwise
                    // ReportProgress and CancelAsync on the worker throw
                    // InvalidOperationException.
                    this.updateProjectBackgroundWorker = new BackgroundWorker();
                    this.updateProjectBackgroundWorker.WorkerReportsProgress = true;
                    this.updateProjectBackgroundWorker.WorkerSupportsCancellation = true;
                }

                // The status flag keeps the handlers from being attached twice across runs.
                AttachVerifyProjectBackgroundWorkerEvents();
                // RunWorkerAsync throws InvalidOperationException while the worker is still busy
                // with an earlier run.
                updateProjectBackgroundWorker.RunWorkerAsync(fieldbusType);
            }
            else
            {
                UpdateSubSystemItems(this.invocationInterface);
                this.wizardIsRunning = false;
            }
        }

        private void ExecuteProjectUpdate()
        {
            if (this.invocationInterface.OverallOperationCount > 0 || this.invocationInterface.RemovedDtmProxies.Count > 0)
            {
                if (this.updateProjectBackgroundWorker == null)
                {
                    this.updateProjectBackgroundWorker = new BackgroundWorker();
                    this.updateProjectBackgroundWorker.WorkerReportsProgress = true;
                    this.updateProjectBackgroundWorker.WorkerSupportsCancellation = true;
                }

                AttachVerifyProjectBackgroundWorkerEvents();
                // Same start as the other overload, without a worker argument; the same busy rule
                // applies.
                updateProjectBackgroundWorker.RunWorkerAsync();
            }
            else
            {
                UpdateSubSystemItems(this.invocationInterface);
                this.wizardIsRunning = false;
            }
        }

        private void RetrieveSupportedElementsFromMappingFiles()
        {
            // Mapping files are the .xml files directly in the "TCI Common Files" folder under the
            // common program files folder; subfolders are not searched.
            string folderPath = System.IO.Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "TCI Common Files");

            if (System.IO.Directory.Exists(folderPath))
            {
                string[] dtmFilePaths = System.IO.Directory.GetFiles(folderPath);
                // The table is cleared only when the folder contains files, so a missing or empty
                // folder leaves the previous entries in place.
                if (dtmFilePaths != null && dtmFilePaths.Length > 0)
                {
                    this.hashKeyToSupportedElementTable.Clear();

                    foreach (string dtmFilePath in dtmFilePaths)
                    {
                        // A case-sensitive test: a file ending in .XML is not read.
                        if (dtmFilePath.EndsWith(".xml"))
                        {
                            IEnumerable<SupportedElement> cachedSupportedElements = XmlDocumentManager.RetrieveSupportedElements(dtmFilePath, xmlSchemaDirectoryPath, false);
                            foreach (SupportedElement supportedElement in cachedSupportedElements)
                            {
                                StringBuilder sb = new StringBuilder();
                                sb.Append(supportedElement.DtmName);
                                sb.Append("_");
                                sb.Append(supportedElement.DtmVersion);
                                sb.Append("_");
                                sb.Append(supportedElement.DtmDate);
                                sb.Append("_");
                                sb.Append(supportedElement.DtmProgId);
                                // When several elements produce the same key the first one read is
                                // kept; file order is whatever Directory.GetFiles returns.
                                if (!this.hashKeyToSupportedElementTable.ContainsKey(sb.ToString()))
                                {
                                    this.hashKeyToSupportedElementTable.Add(sb.ToString(), supportedElement);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void ReadTciFdtCatalogExtensionFile()
        {
            // The extension file lives in the same common application data folder as the PID file
            // and is rewritten by WriteTciFdtCatalogExtensionFile after each successful catalog
            // update.
            string filePath = Path.Combine(Application.CommonAppDataPath, "DTMCatalogExtension.xml");

            this.tciFdtCatalogExtension = XmlDocumentManager.RetrieveTciFdtCatalogExtension(filePath, this.xmlSchemaDirectoryPath, false);
            if (this.tciFdtCatalogExtension == null)
            {
                // No readable file means an empty extension and no extra mappings.
                this.tciFdtCatalogExtension = new TciFdtCatalogExtension(this.resourceManager);
            }
            else
            {
                foreach (CatalogExtensionEntry catalogEntry in this.tciFdtCatalogExtension.CatalogExtensionEntries)
                {
                    IDtmProxy dtmProxy;
                    // Entries whose DTM is no longer in the container's catalog add no mapping but
                    // stay in the extension object.
                    if (syritiaFdtContainer.DtmCatalog.DtmHashKeyToDtmProxyTable.TryGetValue(catalogEntry.DtmProxyHashKey, out dtmProxy))
                    {
                        IList<IDtmProxy> dtmProxyList;
                        // Merged with the same lowercasing and duplicate check as
                        // UpdateCatalogDependencies, so ids from both sources share one list.
                        if (deviceTypeIdToListOfDtmProxyTable.TryGetValue(catalogEntry.DeviceTypeId.ToLower(), out dtmProxyList))
                        {
                            if (!dtmProxyList.Contains(dtmProxy))
                            {
                                dtmProxyList.Add(dtmProxy);
                            }
                        }
                        else
                        {
                            dtmProxyList = new List<IDtmProxy>(1);
                            dtmProxyList.Add(dtmProxy);
                            deviceTypeIdToListOfDtmProxyTable.Add(catalogEntry.DeviceTypeId.ToLower(), dtmProxyList);
                        }
                    }
                }
            }
        }

        private void WriteTciFdtCatalogExtensionFile()
        {
            string filePath = Path.Combine(Application.CommonAppDataPath, "DTMCatalogExtension.xml");

            // Writes what UpdateCatalog collected; the handler calls this only after UpdateCatalog
            // returned without throwing.
            XmlDocumentManager.CreateTciFdtCatalogExtensionFile(filePath, this.tciFdtCatalogExtension, this.resourceManager);
        }

        /// <summary>
        /// Prepares an invocation before the assistant and the worker see it; it runs after the
        /// project was created or loaded, since it reads the project tree.
        /// </summary>
        private void InitializeInvocationInterface(IInvocationInterface invocationInterface)
        {
            if (invocationInterface == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.InvocationInterface", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("invocationInterface");
            }

            bool useCommunicationServer;

            if (this.syritiaFdtContainer != null)
            {
                if (this.syritiaFdtContainer.Project != null)
                {
                    IProjectNode rootNode = this.syritiaFdtContainer.Project;

                    if (rootNode != null)
                    {
                        // Every leaf proxy of the current project starts on the removal list;
                        // SetSubSystemItem and SetItem take off each one an item claims, so what
                        // remains after linking are nodes the TCI project no longer contains.
                        IList<IDtmProxy> subNodes = TreeMethods.TraversingTree(rootNode, SearchType.BreadthFirst, NodeOrder.ChildrenFirst, Syritia.Fdt.Container.NodeType.Leaf, null);

                        foreach (IDtmProxy subNode in subNodes)
                        {
                            invocationInterface.RemovedDtmProxies.Add(subNode);
                        }
                    }
                }
            }

            // Conformance class B turns on the communication server for every subsystem; every
            // other class turns it off.
            if (invocationInterface.ConformanceClass.ConformanceClassType == ConformanceClassEnumT.ClassB)
            {
                useCommunicationServer = true;
            }
            else
            {
                useCommunicationServer = false;
            }

            // Hands over the TCI communication DTM found in the catalog, which stays null if the
            // catalog had none.
            invocationInterface.TciCommDtmProxy = this.tciCommDtmProxy;
            InitializeSubSystemItems(invocationInterface, useCommunicationServer);
        }

        /// <summary>
        /// Each subsystem is set up before its devices, because SetItem uses the subsystem as the
        /// parent of each device.
        /// </summary>
        private void InitializeSubSystemItems(IInvocationInterface invocationInterface, bool useCommunicationServer)
        {
            if (invocationInterface == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.InvocationInterface", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("invocationInterface");
            }

            if (invocationInterface.SubSystemList != null)
            {
                FieldbusType fieldbusType;

                foreach (SubSystemItem subSystemItem in invocationInterface.SubSystemList.SubSystemItems)
                {
                    // Version "1.0" documents have a single bus category in General; newer ones
                    // carry one per subsystem.
                    if (invocationInterface.DocumentInfo.Version == "1.0")
                    {
                        fieldbusType = GetFieldbusType(invocationInterface.General.BusCategory);
                    }
                    else
                    {
                        fieldbusType = GetFieldbusType(subSystemItem.BusCategory);
                    }
                    SetSubSystemItem(subSystemItem, fieldbusType, useCommunicationServer);
                    // The subsystem is also passed as the parent of its devices.
                    InitializeDeviceItems(subSystemItem, subSystemItem, fieldbusType, invocationInterface);
                }
            }
        }

        private void InitializeDeviceItems(ISubSystemItem subSystemItem, IAbstractItem parent, FieldbusType fieldbusType, IInvocationInterface invocationInterface)
        {
            if (subSystemItem == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.SubSystemItem", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("subSystemItem");
            }
            if (subSystemItem.DeviceList != null)
            {
                foreach (DeviceItem deviceItem in subSystemItem.DeviceList.DeviceItems)
                {
                    // A device is linked before its modules, so its Parent and SystemTag are in
                    // place when module tags and module device type ids are built from it.
                    SetItem(deviceItem, parent, fieldbusType, invocationInterface);
                    InitializeModulItems(deviceItem, deviceItem, fieldbusType, invocationInterface);
                }
            }
        }

        private void InitializeModulItems(IDeviceItem deviceItem, IAbstractItem parent, FieldbusType fieldbusType, IInvocationInterface invocationInterface)
        {
            if (deviceItem == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.DeviceItem", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("deviceItem");
            }
            if (deviceItem.ModuleList != null)
            {
                foreach (ModuleItem moduleItem in deviceItem.ModuleList.ModulItems)
                {
                    // Modules get the device as parent; SetSystemTag for a module casts that
                    // parent to DeviceItem.
                    SetItem(moduleItem, parent, fieldbusType, invocationInterface);
                    InitializeSubModulItems(moduleItem, moduleItem, fieldbusType, invocationInterface);
                }
            }
        }

        private void InitializeSubModulItems(IModuleItem moduleItem, IAbstractItem parent, FieldbusType fieldbusType, IInvocationInterface invocationInterface)
        {
            if (moduleItem == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.ModuleItem", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("moduleItem");
            }
            if (moduleItem.SubModuleList != null)
            {
                foreach (SubModuleItem subModuleItem in moduleItem.SubModuleList.SubModulItems)
                {
                    // Submodules get the module as parent; the module's own Parent, the device,
                    // was set one level up and is needed for the submodule's device type id.
                    SetItem(subModuleItem, parent, fieldbusType, invocationInterface);
                }
            }
        }

        private void SetSubSystemItem(SubSystemItem subSystemItem, FieldbusType fieldbusType, bool useCommunicationServer)
        {
            if (subSystemItem != null)
            {
                subSystemItem.UseCommunicationServer = useCommunicationServer;
                subSystemItem.IsUsable = true;
                subSystemItem.Parent = null;

                // Every communication DTM for this fieldbus is offered as a candidate, appended to
                // whatever the list already holds.
                foreach (IDtmProxy proxy in GetAllCommunicationDtmProxiesForFieldbus(fieldbusType))
                {
                    subSystemItem.UsableDtmProxies.Add(proxy);
                }

                // A project node already carrying the subsystem's system tag wins over any catalog
                // candidate and is kept off the removal list.
                IDtmProxy dtmProxy = syritiaFdtContainer.GetDtmProxyBySystemTag(subSystemItem.SystemTag);

                if (dtmProxy != null)
                {
                    subSystemItem.SelectedDtmProxy = dtmProxy;
                    subSystemItem.IsUsable = true;
                    RemoveSystemTagForUsedDtmProxy(dtmProxy);
                }
                else if (subSystemItem.UsableDtmProxies.Count == 1)
                {
                    // A single candidate is selected automatically.
                    subSystemItem.SelectedDtmProxy = subSystemItem.UsableDtmProxies[0];
                    subSystemItem.IsUsable = true;
                }
                else if (subSystemItem.UsableDtmProxies.Count <= 1)
                {
                    // Reached only with zero candidates, since one was handled above; with two or
                    // more the subsystem stays usable without a selection.
                    subSystemItem.IsUsable = false;
                }

                // Items with an Invalid configuration status are collected, which makes
                // StartTciBasedProjectCreation raise the assistant event.
                if (subSystemItem.ConfigurationStatus == ConfigurationStatus.Invalid)
                {
                    invocationInterface.AllSetupRequiringItems.Add(subSystemItem);
                }
            }
        }

        /// <summary>
        /// Links a device, module or submodule item of the TCI invocation interface to a DTM.
        /// </summary>
        private void SetItem(IAbstractItem item, IAbstractItem parent, FieldbusType fieldbusType, IInvocationInterface invocationInterface)
        {
            if (item != null)
            {
                IAbstractDeviceItem deviceItem = item as IAbstractDeviceItem;
                IDtmProxy dtmProxy;
                string deviceTypeId = null;
                bool isAssigned = false;

                // For modules and submodules the expected device type id is computed first, from
                // the item's parameters and those of its parent chain, so an existing project node
                // found by tag can be checked against it.
                if (deviceItem != null && deviceItem.NodeType == NodeType.Module)
                {
                    IAbstractDeviceItem parentDevice = parent as IAbstractDeviceItem;
                    if (parentDevice != null)
                    {
                        deviceTypeId = GetDeviceTypeIdOfModuleItem(deviceItem, parentDevice, fieldbusType);
                    }
                }
                else if (deviceItem != null && deviceItem.NodeType == NodeType.SubModule)
                {
                    IAbstractDeviceItem parentModule = parent as IAbstractDeviceItem;
                    IAbstractItem parentModuleItem = parentModule;
                    // For a submodule the parent is the module, and the module's Parent, set when
                    // the module was linked, is the device.
                    IAbstractDeviceItem parentDevice = parentModuleItem != null ? parentModuleItem.Parent as IAbstractDeviceItem : null;
                    if (parentDevice != null && parentModule != null)
                    {
                        deviceTypeId = GetDeviceTypeIdOfSubModuleItem(deviceItem, parentDevice, parentModule, fieldbusType);
                    }
                }

                // Parent is set before the required path is marked, because
                // InitializeIsRequiredPath walks upward through Parent.
                item.Parent = parent;
                InitializeIsRequiredPath(item);
                // Module and submodule tags are derived here from slot and subslot parameters;
                // devices keep the system tag delivered by the invocation interface.
                if (item is ModuleItem)
                {
                    SetSystemTag((ModuleItem)item, fieldbusType);
                }
                else if (item is SubModuleItem)
                {
                    SetSystemTag((SubModuleItem)item, fieldbusType);
                }

                dtmProxy = syritiaFdtContainer.GetDtmProxyBySystemTag(item.SystemTag);
                if (dtmProxy != null)
                {
                    IList<IDtmProxy> dtmProxyList;
                    bool isMatching = false;
                    // An existing node matches when one of the proxies listed for the expected id
                    // has its HashKey; with no expected id, as for devices or when the parameters
                    // give an empty id, the node is accepted unchecked.
                    if (!string.IsNullOrEmpty(deviceTypeId) && deviceTypeIdToListOfDtmProxyTable.TryGetValue(deviceTypeId.ToLower(), out dtmProxyList))
                    {
                        foreach (IDtmProxy proxy in dtmProxyList)
                        {
                            if (proxy.HashKey == dtmProxy.HashKey)
                            {
                                isMatching = true;
                                break;
                            }
                        }
                    }
                    if (string.IsNullOrEmpty(deviceTypeId) || isMatching)
                    {
                        item.SelectedDtmProxy = dtmProxy;
                        item.IsUsable = true;
                        // A node name differing from the item name counts as a project update
                        // operation, since the Update* methods rename the node to the item name.
                        if (dtmProxy.Name != item.Name)
                        {
                            this.invocationInterface.IncreaseProjectUpdateOperationCount(item);
                        }
                        // The accepted node is taken off the removal list so
                        // RemoveDtmProxyRemovedFromTciProject keeps it.
                        RemoveSystemTagForUsedDtmProxy(dtmProxy);
                        isAssigned = true;
                    }
                }

                // No node was accepted: the id is recomputed, now also for devices, and the
                // catalog DTMs registered for it become candidates.
                if (deviceItem != null && !isAssigned)
                {
                    deviceTypeId = null;
                    switch (deviceItem.NodeType)
                    {
                        case NodeType.Device:
                            deviceTypeId = GetDeviceTypeIdOfDeviceItem(deviceItem, fieldbusType);
                            break;
                        case NodeType.Module:
                            IAbstractDeviceItem parentDevice = parent as IAbstractDeviceItem;
                            if (parentDevice != null)
                            {
                                deviceTypeId = GetDeviceTypeIdOfModuleItem(deviceItem, parentDevice, fieldbusType);
                            }
                            break;
                        case NodeType.SubModule:
                            IAbstractDeviceItem module = parent as IAbstractDeviceItem;
                            IAbstractItem moduleAsItem = module;
                            IAbstractDeviceItem device = moduleAsItem != null ? moduleAsItem.Parent as IAbstractDeviceItem : null;
                            if (device != null && module != null)
                            {
                                deviceTypeId = GetDeviceTypeIdOfSubModuleItem(deviceItem, device, module, fieldbusType);
                            }
                            break;
                    }

                    IList<IDtmProxy> dtmProxies;
                    // Only an item without a selection gets candidates: one is selected directly,
                    // several are all offered, and in both cases
                    // IncreaseProjectUpdateOperationCount is called once.
                    if (!string.IsNullOrEmpty(deviceTypeId) && item.SelectedDtmProxy == null && deviceTypeIdToListOfDtmProxyTable.TryGetValue(deviceTypeId.ToLower(), out dtmProxies))
                    {
                        if (dtmProxies.Count == 1)
                        {
                            item.SelectedDtmProxy = dtmProxies[0];
                        }
                        else
                        {
                            foreach (IDtmProxy proxy in dtmProxies)
                            {
                                item.UsableDtmProxies.Add(proxy);
                            }
                        }
                        item.IsUsable = true;
                        this.invocationInterface.IncreaseProjectUpdateOperationCount(item);
                    }
                }
            }

            // Each item with an Invalid configuration status, whether linked or not, is collected
            // for the assistant.
            if (item.ConfigurationStatus == ConfigurationStatus.Invalid)
            {
                invocationInterface.AllSetupRequiringItems.Add(item);
            }
        }

        /// <summary>
        /// Only Communication DTMs qualify; ProfibusDP accepts a DTM with either Profibus category,
        /// ProfinetIO one with the Profinet category, and any other fieldbus type yields an empty
        /// list.
        /// </summary>
        private IList<IDtmProxy> GetAllCommunicationDtmProxiesForFieldbus(FieldbusType fieldbusType)
        {
            IList<IDtmProxy> dtmProxies = new List<IDtmProxy>(5);

            foreach (IDtmProxy proxy in syritiaFdtContainer.DtmCatalog.DtmTypes)
            {
                if (proxy.DtmType == DtmType.Communication)
                {
                    switch (fieldbusType)
                    {
                        case FieldbusType.ProfibusDP:
                            foreach (IBusCategory busCategory in ((IProjectNode)proxy).BusCategories)
                            {
                                if (busCategory.BusCategoryValue == GlobalVariables.ProfibusDPV0Id
                                    || busCategory.BusCategoryValue == GlobalVariables.ProfibusDPV1Id)
                                {
                                    dtmProxies.Add(proxy);
                                    // Leaves the category loop so a DTM with both Profibus
                                    // categories is listed once.
                                    break;
                                }
                            }
                            break;
                        case FieldbusType.ProfinetIO:
                            foreach (IBusCategory busCategory in ((IProjectNode)proxy).BusCategories)
                            {
                                if (busCategory.BusCategoryValue == GlobalVariables.ProfinetIOId)
                                {
                                    dtmProxies.Add(proxy);
                                    break;
                                }
                            }
                            break;
                    }
                }
            }
            return dtmProxies;
        }

        /// <summary>
        /// Matching is exact and case-sensitive: two listed values map to ProfibusDP, one to
        /// ProfinetIO, and any other value, including a lowercase form of a listed one, falls back
        /// to ProfibusDP; only null throws.
        /// </summary>
        private FieldbusType GetFieldbusType(string busCategory)
        {
            if (busCategory == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.BusCategory", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("busCategory");
            }

            FieldbusType fieldbusType;

            switch (busCategory)
            {
                case "036D1497-387B-11D4-86E1-00E0987270B9":
                    fieldbusType = FieldbusType.ProfibusDP;
                    break;
                case "036D1499-387B-11D4-86E1-00E0987270B9":
                    fieldbusType = FieldbusType.ProfibusDP;
                    break;
                case "DFC98364-DAB8-493B-BB92-23B3F92FEBCD":
                    fieldbusType = FieldbusType.ProfinetIO;
                    break;
                default:
                    fieldbusType = FieldbusType.ProfibusDP;
                    break;
            }

            return fieldbusType;
        }

        /// <summary>
        /// Builds the id shape SetItem looks up: for ProfibusDP the IdentNumber parameter as
        /// written, for ProfinetIO "0xVVVV-0xDDDD" from vendor and ident numbers; any other type
        /// yields "".
        /// </summary>
        private static string GetDeviceTypeIdOfDeviceItem(IAbstractDeviceItem item, FieldbusType fieldbusType)
        {
            StringBuilder sb = new StringBuilder();
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            switch (fieldbusType)
            {
                case FieldbusType.ProfibusDP:
                    //profibus device type id = Ident Number
                    sb.Append(GetParameterValue(item, "IdentNumber"));
                    break;
                case FieldbusType.ProfinetIO:
                    //profinet device type id = Vendor Id + Ident Number
                    string s = GetParameterValue(item, "VendorID");
                    // VendorID "0x2A" and IdentNumber "101" become "0x002A-0x0101": an optional 0x
                    // prefix is stripped, the rest parsed as hex and printed with at least four
                    // uppercase digits. A missing parameter makes StartsWith throw
                    // NullReferenceException, and non-hex text makes Int32.Parse throw
                    // FormatException.
                    if (s.StartsWith("0x", StringComparison.InvariantCultureIgnoreCase))
                    {
                        s = s.Substring(2);
                    }
                    int v = Int32.Parse(s, NumberStyles.HexNumber);
                    sb.AppendFormat("0x{0:X4}", v);
                    s = GetParameterValue(item, "IdentNumber");
                    if (s.StartsWith("0x", StringComparison.InvariantCultureIgnoreCase))
                    {
                        s = s.Substring(2);
                    }
                    v = Int32.Parse(s, NumberStyles.HexNumber);
                    sb.AppendFormat("-0x{0:X4}", v);		//Shifting Vendor Id 2 Bytes
                    break;
            }

            return sb.ToString();
        }

        /// <summary>
        /// A module id extends the device id of its parent: for ProfibusDP
        /// "parentIdent-moduleIdent" from the raw parameter strings, for ProfinetIO the parent's
        /// vendor and device part plus the module ident with eight hex digits.
        /// </summary>
        private static string GetDeviceTypeIdOfModuleItem(IAbstractDeviceItem item, IAbstractDeviceItem parent, FieldbusType fieldbusType)
        {
            StringBuilder sb = new StringBuilder();
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            switch (fieldbusType)
            {
                case FieldbusType.ProfibusDP:
                    //profibus device type id (egsd only) = Ident Number of Gsd File FROM the device containing the module 
                    sb.Append(GetParameterValue(parent, "IdentNumber"));
                    //profibus module type id = Ident Number
                    if (sb.Length > 0)
                    {
                        // A parent without IdentNumber leaves the module id empty, which SetItem
                        // treats as having no expected id.
                        sb.Append("-");
                        sb.Append(GetParameterValue(item, "IdentNumber"));
                    }
                    break;
                case FieldbusType.ProfinetIO:
                    //profinet device type id = Vendor Id + Ident Number
                    string s = GetParameterValue(parent, "VendorID");
                    if (s.StartsWith("0x", StringComparison.InvariantCultureIgnoreCase))
                    {
                        s = s.Substring(2);
                    }
                    int v = Int32.Parse(s, NumberStyles.HexNumber);
                    sb.AppendFormat("0x{0:X4}", v);
                    s = GetParameterValue(parent, "IdentNumber");
                    if (s.StartsWith("0x", StringComparison.InvariantCultureIgnoreCase))
                    {
                        s = s.Substring(2);
                    }
                    v = Int32.Parse(s, NumberStyles.HexNumber);
                    sb.AppendFormat("-0x{0:X4}", v);		//Shifting Vendor Id 2 Bytes

                    //profinet module type id = Ident Number
                    s = GetParameterValue(item, "IdentNumber");
                    // Vendor "0x2A", device "0x0101" and module "0x20" give
                    // "0x002A-0x0101-0x00000020", the same shape CreateDeviceTypeId builds from a
                    // DTM's decimal ids.
                    if (s.StartsWith("0x", StringComparison.InvariantCultureIgnoreCase))
                    {
                        s = s.Substring(2);
                    }
                    v = Int32.Parse(s, NumberStyles.HexNumber);
                    sb.AppendFormat("-0x{0:X8}", v);		//Shifting Device Id 4 Bytes
                    break;
            }

            return sb.ToString();
        }

        /// <summary>
        /// Only ProfinetIO submodules get an id, with four parts; for any other fieldbus the result
        /// is "", so an existing node is accepted unchecked and no catalog candidate is looked up.
        /// </summary>
        private static string GetDeviceTypeIdOfSubModuleItem(IAbstractDeviceItem item, IAbstractDeviceItem device, IAbstractDeviceItem module, FieldbusType fieldbusType)
        {
            StringBuilder sb = new StringBuilder();
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (fieldbusType == FieldbusType.ProfinetIO)
            {
                //profinet device type id = Vendor Id + Ident Number
                string s = GetParameterValue(device, "VendorID");
                if (s.StartsWith("0x", StringComparison.InvariantCultureIgnoreCase))
                {
                    s = s.Substring(2);
                }
                int v = Int32.Parse(s, NumberStyles.HexNumber);
                sb.AppendFormat("0x{0:X4}", v);

                s = GetParameterValue(device, "IdentNumber");
                if (s.StartsWith("0x", StringComparison.InvariantCultureIgnoreCase))
                {
                    s = s.Substring(2);
                }
                v = Int32.Parse(s, NumberStyles.HexNumber);
                sb.AppendFormat("-0x{0:X4}", v);		//Shifting Vendor Id 2 Bytes

                //profinet module type id = Ident Number
                s = GetParameterValue(module, "IdentNumber");
                if (s.StartsWith("0x", StringComparison.InvariantCultureIgnoreCase))
                {
                    s = s.Substring(2);
                }
                v = Int32.Parse(s, NumberStyles.HexNumber);
                sb.AppendFormat("-0x{0:X8}", v);		//Shifting Device Id 4 Bytes

                //profiform submodule type id = Ident Number
                s = GetParameterValue(item, "IdentNumber");
                // Appending submodule ident "0x1" to the example module id gives
                // "0x002A-0x0101-0x00000020-0x00000001".
                if (s.StartsWith("0x", StringComparison.InvariantCultureIgnoreCase))
                {
                    s = s.Substring(2);
                }
                v = Int32.Parse(s, NumberStyles.HexNumber);
                sb.AppendFormat("-0x{0:X8}", v);	//Shifting Module Id 4 Bytes
            }

            return sb.ToString();
        }

        /// <summary>
        /// Get value of a specific parameter item
        /// </summary>
        /// <param name="item">item from the TCI invocation interface</param>
        /// <param name="parameterName">parameter name</param>
        private static string GetParameterValue(IAbstractDeviceItem item, string parameterName)
        {
            // Returns the value of the first parameter whose name matches exactly, or null when
            // the item, the name, the list or a matching parameter is missing.
            string parameterValue = null;
            if (item != null && parameterName != null && parameterName.Length > 0)
            {
                IParameterList parameterList = item.ParameterList;
                if (parameterList != null && parameterList.ParameterItems != null && parameterList.ParameterItems.Count > 0)
                {
                    foreach (IParameterItem parameterItem in parameterList.ParameterItems)
                    {
                        if (parameterItem.Name == parameterName)
                        {
                            parameterValue = parameterItem.Value;
                            break;
                        }
                    }
                }
            }
            return parameterValue;
        }

        /// <summary>
        /// For ProfibusDP the tag is the device reference followed by the slot in braces, so "D1"
        /// and slot "3" give "D1{3}"; for ProfinetIO the slot is appended directly, giving "D13".
        /// </summary>
        private static void SetSystemTag(ModuleItem moduleItem, FieldbusType fieldbusType)
        {
            IParameterList parameterList;
            StringBuilder sb = new StringBuilder();
            if (moduleItem == null)
            {
                throw new ArgumentNullException("moduleItem");
            }

            parameterList = moduleItem.ParameterList;
            if (parameterList != null && parameterList.ParameterItems != null && parameterList.ParameterItems.Count > 0)
            {
                foreach (IParameterItem parameterItem in parameterList.ParameterItems)
                {
                    if (parameterItem.Name == "Slot")
                    {
                        switch (fieldbusType)
                        {
                            case FieldbusType.ProfibusDP:
                                // The module's Parent must already be a DeviceItem; SetItem
                                // assigns it just before calling this.
                                sb.Append(((DeviceItem)moduleItem.Parent).DeviceReference);
                                sb.Append("{");
                                sb.Append(parameterItem.Value);
                                sb.Append("}");
                                break;
                            case FieldbusType.ProfinetIO:
                                sb.Append(((DeviceItem)moduleItem.Parent).DeviceReference);
                                sb.Append(parameterItem.Value);
                                break;
                        }
                        break;	//break foreach loop
                    }
                }
            }
            // Without a Slot parameter, or for another fieldbus, the tag becomes "" and
            // GetDtmProxyBySystemTag is then asked with an empty tag.
            moduleItem.SystemTag = sb.ToString();
        }

        /// <summary>
        /// Only ProfinetIO submodules get a tag: the parent module's tag followed by the Subslot
        /// value, so module tag "D13" and subslot "1" give "D131"; every other case gives "".
        /// </summary>
        private static void SetSystemTag(SubModuleItem subModuleItem, FieldbusType fieldbusType)
        {
            IParameterList parameterList;

            StringBuilder sb = new StringBuilder();
            if (subModuleItem == null)
            {
                throw new ArgumentNullException("subModuleItem");
            }

            parameterList = subModuleItem.ParameterList;
            if (parameterList != null && parameterList.ParameterItems != null && parameterList.ParameterItems.Count > 0)
            {
                if (fieldbusType == FieldbusType.ProfinetIO)
                {
                    foreach (IParameterItem parameterItem in parameterList.ParameterItems)
                    {
                        if (parameterItem.Name == "Subslot")
                        {
                            sb.Append(((ModuleItem)subModuleItem.Parent).SystemTag);
                            sb.Append(parameterItem.Value);
                            break;	//break foreach loop
                        }
                    }
                }
            }
            subModuleItem.SystemTag = sb.ToString();
        }

        /// <summary>
        /// Keeps a DTM that an item reuses from being deleted as stale by
        /// RemoveDtmProxyRemovedFromTciProject.
        /// </summary>
        private void RemoveSystemTagForUsedDtmProxy(IDtmProxy dtmProxy)
        {
            if (dtmProxy == null)
            {
                throw new ArgumentNullException("dtmProxy");
            }

            if (this.invocationInterface.RemovedDtmProxies.Contains(dtmProxy))
            {
                this.invocationInterface.RemovedDtmProxies.Remove(dtmProxy);
            }
        }

        /// <summary>
        /// Does the same for whatever DTM an item has selected; an item without a selection changes
        /// nothing.
        /// </summary>
        private void RemoveSystemTagForUsedDtmProxy(IAbstractItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            IDtmProxy selectedDtmProxy = item.SelectedDtmProxy;
            if (selectedDtmProxy != null)
            {
                RemoveSystemTagForUsedDtmProxy(selectedDtmProxy);
            }
        }

        /// <summary>
        /// Builds the same id shape the GetDeviceTypeIdOf*Item methods build from invocation items,
        /// so a DTM and an item meet under one key once both are lowercased.
        /// </summary>
        private string CreateDeviceTypeId(IDtmProxy dtmProxy)
        {
            StringBuilder sb = new StringBuilder();
            if (dtmProxy == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.DtmProxy", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("dtmProxy");
            }

            bool isProfinetDevice = false;

            //determine if dtm proxy is of profinet type
            foreach (IBusCategory busCategory in ((IProjectNode)dtmProxy).BusCategories)
            {
                // A DTM counts as Profinet only when its Profinet category is marked Required.
                if (busCategory.Required == true && busCategory.BusCategoryValue == GlobalVariables.ProfinetIOId)
                {
                    isProfinetDevice = true;
                    break;
                }
            }

            // A DTM without DeviceTypeId gets an empty id.
            if (dtmProxy.DeviceTypeId != null)
            {
                if (!isProfinetDevice)
                {
                    // Non-Profinet DTMs: Utility converts DeviceTypeId and, when present,
                    // ModuleTypeId to hex strings of width 4, joined by a dash; no module part is
                    // added when the device part came out empty.
                    sb.Append(Utility.ConvertIntStringToValidHexString(dtmProxy.DeviceTypeId, 4));
                    if (sb.Length > 0)
                    {
                        if (dtmProxy.ModuleTypeId != null && dtmProxy.ModuleTypeId.Length > 0)
                        {
                            sb.Append("-");
                            sb.Append(Utility.ConvertIntStringToValidHexString(dtmProxy.ModuleTypeId, 4));
                        }
                    }
                }
                else
                {
                    string dtmParameters;
                    dtmParameters = dtmProxy.XmlDtmInfo;

                    XmlDocument profinetXmlDocument = new XmlDocument();
                    // Profinet DTMs: the vendor id comes from the DTM info XML and, like the
                    // device and module ids, is parsed as decimal, so "42", "257" and "32" give
                    // "0x002A-0x0101-0x00000020".
                    profinetXmlDocument.LoadXml(dtmParameters);

                    // The XPath takes the first manufacturerId attribute anywhere in the document;
                    // without one the id starts with the device part. Malformed XML or non-decimal
                    // ids throw, which UpdateCatalogDependencies catches.
                    XmlNode xmlNode = profinetXmlDocument.SelectSingleNode("//@manufacturerId");

                    if (xmlNode != null)
                    {
                        int vendorTypeIdValue = int.Parse(xmlNode.Value);
                        sb.AppendFormat("0x{0:X4}", vendorTypeIdValue);							//Shifting Vendor Id 2 Bytes
                    }
                    if (!string.IsNullOrEmpty(dtmProxy.DeviceTypeId))
                    {
                        int deviceTypeIdValue = int.Parse(dtmProxy.DeviceTypeId);
                        sb.AppendFormat("-0x{0:X4}", deviceTypeIdValue);							//Shifting Device Id 2 Bytes
                    }
                    if (!string.IsNullOrEmpty(dtmProxy.ModuleTypeId))
                    {
                        int moduleTypeIdValue = int.Parse(dtmProxy.ModuleTypeId);
                        sb.AppendFormat("-0x{0:X8}", moduleTypeIdValue);						//Shifting Module Id 4 Bytes
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// A selected item marks itself and every ancestor up to the subsystem as required, so the
        /// required-path mode still creates the nodes leading to it.
        /// </summary>
        private static void InitializeIsRequiredPath(IAbstractItem item)
        {
            IAbstractItem currentItem;
            if (item.IsSelected)
            {
                for (currentItem = item; currentItem != null; currentItem = currentItem.Parent)
                {
                    currentItem.IsRequired = true;
                }
            }
        }

        /// <summary>
        /// Walks subsystems in order and builds each one's branch of the project tree before moving
        /// on, passing the subsystem's node down as the parent node of its devices.
        /// </summary>
        private void UpdateSubSystemItems(IInvocationInterface invocationInterface)
        {
            if (invocationInterface == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.InvocationInterface", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("invocationInterface");
            }

            if (invocationInterface.SubSystemList != null)
            {
                FieldbusType fieldbusType;

                foreach (SubSystemItem subSystemItem in invocationInterface.SubSystemList.SubSystemItems)
                {
                    IDtmProxy dtmProxy = null;
                    bool result = false;

                    // In required-path mode only selected or required subsystems are processed;
                    // otherwise all of them are.
                    if (!this.invocationInterface.InitializeRequiredPathOnly || (this.invocationInterface.InitializeRequiredPathOnly && (subSystemItem.IsSelected || subSystemItem.IsRequired)))
                    {
                        // A node already in the project with this system tag is reused as it is.
                        dtmProxy = syritiaFdtContainer.GetDtmProxyBySystemTag(subSystemItem.SystemTag);
                        if (dtmProxy != null)
                        {
                            result = true;
                        }
                        else
                        {
                            if (subSystemItem.SelectedDtmProxy != null)
                            {
                                if (subSystemItem.SelectedDtmProxy.IsCatalogObject)
                                {

                                    // A catalog DTM is cloned with the subsystem's system tag and
                                    // marked IsExternalSynchronized, which lets a later run remove
                                    // it as stale; a DTM that already is a project node is added
                                    // directly.
                                    dtmProxy = subSystemItem.SelectedDtmProxy.Clone(null, subSystemItem.SystemTag, false) as IDtmProxy;
                                    if (dtmProxy == null)
                                    {
                                        throw new ArgumentNullException("dtmProxy");
                                    }
                                    dtmProxy.IsExternalSynchronized = true;
                                }
                                else
                                {
                                    dtmProxy = subSystemItem.SelectedDtmProxy;
                                }
                                // Subsystem nodes go directly under the project root.
                                result = syritiaFdtContainer.AddChild(this.syritiaFdtContainer.Project, dtmProxy);

                                if (!result)
                                {
                                    TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.SubSystemItem", System.Diagnostics.TraceEventType.Error);
                                }
                            }
                            else
                            {
                                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.SelectedDtmProxy", System.Diagnostics.TraceEventType.Error);
                            }
                        }
                        // A node becomes usable only when its parent node is usable and the DTM is
                        // installed.
                        if (result && dtmProxy.Parent != null)
                        {
                            if (dtmProxy.Parent.IsUsable)
                            {
                                if (dtmProxy.IsInstalled)
                                    dtmProxy.IsUsable = true;
                            }

                            // Only the TCI communication DTM is renamed to the subsystem name and,
                            // after that, handed the invocation interface through its
                            // SetParameters method.
                            if (dtmProxy.ProgId.ToLower() == "TCICommDtm.CommunicationDtm".ToLower())
                            {
                                result = SetName(dtmProxy, subSystemItem.Name);
                                if (result)
                                {
                                    ConfigureTciCommDtm(dtmProxy);
                                }
                            }
                        }
                        // The last selected item processed becomes the invocation's selected node.
                        if (subSystemItem.IsSelected)
                        {
                            invocationInterface.SelectedNode = dtmProxy;
                        }
                    }
                    else
                    {
                        // Subsystems outside the required path mark their existing project node
                        // unusable; catalog DTMs are left untouched.
                        if (subSystemItem.SelectedDtmProxy != null)
                        {
                            if (!subSystemItem.SelectedDtmProxy.IsCatalogObject)
                            {
                                subSystemItem.SelectedDtmProxy.IsUsable = false;
                                result = true;
                            }
                        }
                    }

                    // One progress step per subsystem, whether or not it was processed.
                    ReportProgress(this.progressSubSystemText, subSystemItem.Name);

                    if (this.invocationInterface.DocumentInfo.Version == "1.0")
                    {
                        fieldbusType = GetFieldbusType(this.invocationInterface.General.BusCategory);
                    }
                    else
                    {
                        fieldbusType = GetFieldbusType(subSystemItem.BusCategory);
                    }
                    // Devices are handled in both branches, with this subsystem's node, which can
                    // be null, as their parent node.
                    UpdateDeviceItems(subSystemItem, subSystemItem, dtmProxy, fieldbusType);

                    // The abort flag is checked only after the subsystem's whole branch finished
                    // or its inner loops stopped.
                    if (abortTciBasedProjectCreation)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern one level down: reuse by system tag, otherwise clone or reuse the selected
        /// DTM, then rename the node and copy bus parameters into it.
        /// </summary>
        private void UpdateDeviceItems(ISubSystemItem subSystemItem, IAbstractItem parent, IProjectNode parentDtmProxy, FieldbusType fieldbusType)
        {
            if (subSystemItem == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.SubSystemItem", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("subSystemItem");
            }
            if (subSystemItem.DeviceList != null)
            {

                foreach (DeviceItem deviceItem in subSystemItem.DeviceList.DeviceItems)
                {
                    IDtmProxy dtmProxy = null;
                    bool result = false;

                    if (!invocationInterface.InitializeRequiredPathOnly || (invocationInterface.InitializeRequiredPathOnly && (deviceItem.IsSelected || deviceItem.IsRequired)))
                    {
                        dtmProxy = syritiaFdtContainer.GetDtmProxyBySystemTag(deviceItem.SystemTag);
                        if (dtmProxy != null)
                        {
                            result = true;
                        }
                        else
                        {
                            if (deviceItem.SelectedDtmProxy != null)
                            {
                                if (deviceItem.SelectedDtmProxy.IsCatalogObject)
                                {
                                    dtmProxy = deviceItem.SelectedDtmProxy.Clone(null, deviceItem.SystemTag, false) as IDtmProxy;
                                    if (dtmProxy == null)
                                    {
                                        throw new ArgumentNullException("dtmProxy");
                                    }
                                    dtmProxy.IsExternalSynchronized = true;
                                }
                                else
                                {
                                    dtmProxy = deviceItem.SelectedDtmProxy;
                                }
                                // New device nodes are added under the first child of the
                                // subsystem node, which must be a channel proxy or the cast
                                // throws.
                                result = syritiaFdtContainer.AddChild((IFdtChannelProxy)parentDtmProxy.Children[0], dtmProxy);

                                if (!result)
                                {
                                    TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.SubSystemItem", System.Diagnostics.TraceEventType.Error);
                                }
                            }
                            else
                            {
                                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.SelectedDtmProxy", System.Diagnostics.TraceEventType.Error);
                            }
                        }
                        if (result && dtmProxy.Parent != null)
                        {
                            if (dtmProxy.Parent.IsUsable)
                            {
                                if (dtmProxy.IsInstalled)
                                    dtmProxy.IsUsable = true;
                            }

                            // Devices are always renamed to the item name; bus parameters are
                            // copied only after the rename returned true.
                            result = SetName(dtmProxy, deviceItem.Name);

                            if (result)
                            {
                                switch (fieldbusType)
                                {
                                    // ProfibusDP copies the bus address; ProfinetIO copies network
                                    // settings, and a device node without children is also given
                                    // the module list.
                                    case FieldbusType.ProfibusDP:
                                        SetProfibusParameters(dtmProxy, deviceItem.ParameterList);
                                        break;
                                    case FieldbusType.ProfinetIO:
                                        if (((IProjectNode)dtmProxy).HasChildren())
                                        {
                                            SetProfinetParameters(dtmProxy, deviceItem.ParameterList);
                                        }
                                        else
                                        {
                                            SetProfinetParameters(dtmProxy, deviceItem.ParameterList, deviceItem.ModuleList);
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }

                        }
                        if (deviceItem.IsSelected)
                        {
                            invocationInterface.SelectedNode = dtmProxy;
                        }
                    }
                    else
                    {
                        if (deviceItem.SelectedDtmProxy != null)
                        {
                            if (!deviceItem.SelectedDtmProxy.IsCatalogObject)
                            {
                                deviceItem.SelectedDtmProxy.IsUsable = false;
                            }
                        }
                    }

                    // One progress step per device, whether or not it was processed.
                    ReportProgress(this.progressDeviceText, deviceItem.Name);
                    UpdateModulItems(deviceItem, parent, dtmProxy, fieldbusType);

                    if (abortTciBasedProjectCreation)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Module nodes go under the device node's first child; parameters are copied by the first
        /// Required bus category that matches one of the four handled values.
        /// </summary>
        private void UpdateModulItems(IDeviceItem deviceItem, IAbstractItem parent, IProjectNode parentDtmProxy, FieldbusType fieldbusType)
        {
            if (deviceItem == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.DeviceItem", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("deviceItem");
            }
            if (deviceItem.ModuleList != null)
            {
                foreach (ModuleItem moduleItem in deviceItem.ModuleList.ModulItems)
                {
                    IDtmProxy dtmProxy = null;
                    bool result = false;

                    if (!invocationInterface.InitializeRequiredPathOnly || (invocationInterface.InitializeRequiredPathOnly && (moduleItem.IsSelected || moduleItem.IsRequired)))
                    {
                        dtmProxy = syritiaFdtContainer.GetDtmProxyBySystemTag(moduleItem.SystemTag);
                        if (dtmProxy != null)
                        {
                            result = true;
                        }
                        else
                        {
                            if (moduleItem.SelectedDtmProxy != null)
                            {
                                if (moduleItem.SelectedDtmProxy.IsCatalogObject)
                                {
                                    dtmProxy = moduleItem.SelectedDtmProxy.Clone(null, moduleItem.SystemTag, false) as IDtmProxy;
                                    if (dtmProxy == null)
                                    {
                                        throw new ArgumentNullException("dtmProxy");
                                    }
                                    dtmProxy.IsExternalSynchronized = true;
                                }
                                else
                                {
                                    dtmProxy = moduleItem.SelectedDtmProxy;
                                }
                                result = syritiaFdtContainer.AddChild((IFdtChannelProxy)parentDtmProxy.Children[0], dtmProxy);

                                if (!result)
                                {
                                    TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.SubSystemItem", System.Diagnostics.TraceEventType.Error);
                                }
                            }
                            else
                            {
                                // A module without a selection is only traced as a warning, while
                                // devices and subsystems trace it as an error.
                                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.SelectedDtmProxy", System.Diagnostics.TraceEventType.Warning);
                            }
                        }
                        if (result && dtmProxy.Parent != null)
                        {
                            if (dtmProxy.Parent.IsUsable)
                            {
                                if (dtmProxy.IsInstalled)
                                    dtmProxy.IsUsable = true;
                            }

                            result = SetName(dtmProxy, moduleItem.Name);
                            bool isSupported = false;
                            foreach (IBusCategory busCategory in ((IProjectNode)dtmProxy).BusCategories)
                            {
                                if (busCategory.Required)
                                {
                                    // Matching is exact and case-sensitive on the category string:
                                    // one value selects the Interbus setter, two the Profibus
                                    // setter, one the Profinet setter, and the first match ends
                                    // the search.
                                    switch (busCategory.BusCategoryValue.ToString())
                                    {
                                        case "655d3f69-b757-4236-8e80-b0f78023b1dd":
                                            result = SetInterbusParameters(dtmProxy, moduleItem.ParameterList);
                                            isSupported = true;
                                            break;
                                        case "036D1497-387B-11D4-86E1-00E0987270B9":
                                            result = SetProfibusParameters(dtmProxy, moduleItem.ParameterList);
                                            isSupported = true;
                                            break;
                                        case "036D1499-387B-11D4-86E1-00E0987270B9":
                                            result = SetProfibusParameters(dtmProxy, moduleItem.ParameterList);
                                            isSupported = true;
                                            break;
                                        case "DFC98364-DAB8-493B-BB92-23B3F92FEBCD":
                                            result = SetProfinetParameters(dtmProxy, moduleItem.ParameterList);
                                            isSupported = true;
                                            break;
                                        default:
                                            break;
                                    }
                                    if (isSupported)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        if (moduleItem.IsSelected)
                        {
                            invocationInterface.SelectedNode = dtmProxy;
                        }
                    }
                    else
                    {
                        if (moduleItem.SelectedDtmProxy != null)
                        {
                            if (!moduleItem.SelectedDtmProxy.IsCatalogObject)
                            {
                                moduleItem.SelectedDtmProxy.IsUsable = false;
                            }
                        }
                    }

                    ReportProgress(this.progressModuleText, moduleItem.Name);

                    UpdateSubModulItems(moduleItem, parent, dtmProxy, fieldbusType);

                    if (abortTciBasedProjectCreation)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Last level: submodule nodes go under the module node's first child and receive
        /// parameters the same way as modules; there is nothing further to descend into.
        /// </summary>
        private void UpdateSubModulItems(IModuleItem moduleItem, IAbstractItem parent, IDtmProxy parentDtmProxy, FieldbusType fieldbusType)
        {
            if (moduleItem == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.ModuleItem", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("moduleItem");
            }
            if (moduleItem.SubModuleList != null)
            {

                foreach (SubModuleItem subModuleItem in moduleItem.SubModuleList.SubModulItems)
                {
                    IDtmProxy dtmProxy = null;
                    bool result = false;

                    if (!invocationInterface.InitializeRequiredPathOnly || (invocationInterface.InitializeRequiredPathOnly && (subModuleItem.IsSelected || subModuleItem.IsRequired)))
                    {
                        dtmProxy = syritiaFdtContainer.GetDtmProxyBySystemTag(subModuleItem.SystemTag);
                        if (dtmProxy != null)
                        {
                            result = true;
                        }
                        else
                        {
                            if (subModuleItem.SelectedDtmProxy != null)
                            {
                                if (subModuleItem.SelectedDtmProxy.IsCatalogObject)
                                {
                                    dtmProxy = subModuleItem.SelectedDtmProxy.Clone(null, subModuleItem.SystemTag, false) as IDtmProxy;
                                    if (dtmProxy == null)
                                    {
                                        throw new ArgumentNullException("dtmProxy");
                                    }
                                    dtmProxy.IsExternalSynchronized = true;
                                }
                                else
                                {
                                    dtmProxy = subModuleItem.SelectedDtmProxy;
                                }
                                result = syritiaFdtContainer.AddChild((IFdtChannelProxy)parentDtmProxy.Children[0], dtmProxy);

                                if (!result)
                                {
                                    TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.SubSystemItem", System.Diagnostics.TraceEventType.Error);
                                }
                            }
                            else
                            {
                                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.SelectedDtmProxy", System.Diagnostics.TraceEventType.Warning);
                            }
                        }
                        if (result && dtmProxy.Parent != null)
                        {
                            if (dtmProxy.Parent.IsUsable)
                            {
                                if (dtmProxy.IsInstalled)
                                    dtmProxy.IsUsable = true;
                            }

                            result = SetName(dtmProxy, subModuleItem.Name);
                            bool isSupported = false;
                            foreach (IBusCategory busCategory in ((IProjectNode)dtmProxy).BusCategories)
                            {
                                if (busCategory.Required)
                                {
                                    switch (busCategory.BusCategoryValue.ToString())
                                    {
                                        case "655d3f69-b757-4236-8e80-b0f78023b1dd":
                                            result = SetInterbusParameters(dtmProxy, subModuleItem.ParameterList);
                                            isSupported = true;
                                            break;
                                        case "036D1497-387B-11D4-86E1-00E0987270B9":
                                            result = SetProfibusParameters(dtmProxy, subModuleItem.ParameterList);
                                            isSupported = true;
                                            break;
                                        case "036D1499-387B-11D4-86E1-00E0987270B9":
                                            result = SetProfibusParameters(dtmProxy, subModuleItem.ParameterList);
                                            isSupported = true;
                                            break;
                                        case "DFC98364-DAB8-493B-BB92-23B3F92FEBCD":
                                            result = SetProfinetParameters(dtmProxy, subModuleItem.ParameterList);
                                            isSupported = true;
                                            break;
                                        default:
                                            break;
                                    }
                                    if (isSupported)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        if (subModuleItem.IsSelected)
                        {
                            invocationInterface.SelectedNode = dtmProxy;
                        }
                    }
                    else
                    {
                        if (subModuleItem.SelectedDtmProxy != null)
                        {
                            if (!subModuleItem.SelectedDtmProxy.IsCatalogObject)
                            {
                                subModuleItem.SelectedDtmProxy.IsUsable = false;
                            }
                        }
                    }

                    ReportProgress(this.progressSubModuleText, subModuleItem.Name);

                    if (abortTciBasedProjectCreation)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Only nodes marked IsExternalSynchronized, which this connector created by cloning, are
        /// removed; other leftover nodes stay in the project.
        /// </summary>
        private void RemoveDtmProxyRemovedFromTciProject()
        {
            string progressRemoveDtmProxy = resourceManager.GetString("Progress_RemoveDtmProxy");

            foreach (IDtmProxy dtmProxy in this.invocationInterface.RemovedDtmProxies)
            {
                if (dtmProxy.IsExternalSynchronized)
                {
                    syritiaFdtContainer.RemoveChild(dtmProxy);
                    ReportProgress(progressRemoveDtmProxy, dtmProxy.Name);
                }
                // The abort flag is checked after each node, so removal can stop partway.
                if (this.abortTciBasedProjectCreation)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Advances progress by one step per call and publishes text and name through fields that
        /// the ProgressChanged handler reads; without a worker, as on a synchronous first run, the
        /// call is only traced and progress does not advance.
        /// </summary>
        private void ReportProgress(string text, string dtmProxyName)
        {
            try
            {
                if (this.updateProjectBackgroundWorker == null)
                {
                    throw new ArgumentNullException("updateProjectBackgroundWorker");
                }
                if (text == null)
                {
                    throw new ArgumentNullException("text");
                }
                if (dtmProxyName == null)
                {
                    throw new ArgumentNullException("dtmProxyName");
                }
                this.progressText = text;
                this.progressDtmProxyName = dtmProxyName;
                this.currentProgress += this.progressOfEachStep;
                // Values of 100 or more are not reported here; UpdateProject reports the final 100
                // itself. With a step of 25 the calls report 25, 50 and 75, and the fourth reaches
                // 100 silently.
                if (this.currentProgress < 100f)
                {
                    this.updateProjectBackgroundWorker.ReportProgress((int)this.currentProgress);
                }
            }
            catch (ArgumentNullException e)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", e.Message, System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// Updates the lookup table, which searches for device type id.
        /// </summary>
        private void UpdateHashKeyToDeviceTypeIdTable()
        {
            // Rebuilt from scratch on each call, after the forward table was brought up to date.
            hashKeyToDeviceTypeIdsTable.Clear();

            foreach (var mapping in deviceTypeIdToListOfDtmProxyTable)
            {
                foreach (IDtmProxy dtmProxy in mapping.Value)
                {
                    IList<string> deviceTypeIds;

                    // A proxy listed under several ids collects all of them, so a DTM mapped from
                    // three module combinations ends up with three ids under its HashKey.
                    if (hashKeyToDeviceTypeIdsTable.TryGetValue(dtmProxy.HashKey, out deviceTypeIds))
                    {
                        deviceTypeIds.Add(mapping.Key);
                    }
                    else
                    {
                        deviceTypeIds = new List<string>(3);
                        deviceTypeIds.Add(mapping.Key);
                        hashKeyToDeviceTypeIdsTable.Add(dtmProxy.HashKey, deviceTypeIds);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the TPF file at the start of an invocation; File.Delete raises no error for a
        /// missing file, so only I/O, access and path format problems and a null or empty path are
        /// traced, never thrown.
        /// </summary>
        private static void DeleteTpfFile(string tpfFilePath)
        {
            try
            {
                if (string.IsNullOrEmpty(tpfFilePath))
                {
                    throw new ArgumentNullException("tpfFilePath");
                }
                System.IO.File.Delete(tpfFilePath);
            }
            catch (System.IO.IOException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "IOException.DeleteTpfFile", ex.Message, System.Diagnostics.TraceEventType.Error);
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DeleteTpfFile", ex.Message, System.Diagnostics.TraceEventType.Error);
            }
            catch (NotSupportedException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "NotSupportedException.DeleteTpfFile", ex.Message, System.Diagnostics.TraceEventType.Error);
            }
            catch (UnauthorizedAccessException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "UnauthorizedAccessException.DeleteTpfFile", ex.Message, System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// The function object is initialized on demand, then a public
        /// SetParameters(IInvocationInterface) method is looked up by reflection and called with
        /// the current invocation; an object without such a method is left unchanged.
        /// </summary>
        private bool ConfigureTciCommDtm(IDtmProxy dtmProxy)
        {
            bool result = false;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                if (((IProjectNode)dtmProxy).EncapsulatedObject == null)
                {
                    dtmProxy.InitializeFunction();
                }

                object encapObj = ((IProjectNode)dtmProxy).EncapsulatedObject;

                if (((IProjectNode)dtmProxy).EncapsulatedObject != null)
                {
                    MethodInfo methodInfo = encapObj.GetType().GetMethod("SetParameters", BindingFlags.Instance | BindingFlags.Public, null, new Type[] { typeof(IInvocationInterface) }, null);
                    if (methodInfo != null)
                    {
                        methodInfo.Invoke(encapObj, new object[] { invocationInterface });
                    }
                }
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException", ane.Message, System.Diagnostics.TraceEventType.Warning);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Assigns only when the name differs; null arguments are traced and then thrown.
        /// </summary>
        private bool SetName(IDtmProxy dtmProxy, string name)
        {
            if (dtmProxy == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.DtmProxy", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("dtmProxy");
            }
            if (name == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.Name", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("name");
            }
            if (dtmProxy.Name != name)
            {
                dtmProxy.Name = name;
            }

            return true;
        }

        /// <summary>
        /// Copies the first "BusAddress" value, parsed as decimal, into the first master-slave bus
        /// of the DTM parameters and writes them back only when it changed; the result is true only
        /// when SetParameters reports success. A non-numeric address throws FormatException, which
        /// is not caught here.
        /// </summary>
        private bool SetProfibusParameters(IDtmProxy dtmProxy, IParameterList parameterList)
        {
            bool result = false;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }
                if (parameterList == null)
                {
                    throw new ArgumentNullException("parameterList");
                }

                IDtmParameters currentDtmParameter = dtmProxy.GetParameters();

                string xmlDtmParams = dtmProxy.GetParametersAsString();

                if (currentDtmParameter != null && currentDtmParameter.DtmDevice != null
                    && currentDtmParameter.DtmDevice.BusInformations != null
                    && currentDtmParameter.DtmDevice.BusInformations.Count > 0
                    && currentDtmParameter.DtmDevice.BusInformations[0] != null
                    && currentDtmParameter.DtmDevice.BusInformations[0].MasterSlaveBusses != null
                    && currentDtmParameter.DtmDevice.BusInformations[0].MasterSlaveBusses.Count > 0
                    && currentDtmParameter.DtmDevice.BusInformations[0].MasterSlaveBusses[0] != null)
                {
                    uint oldProfibusAddress = currentDtmParameter.DtmDevice.BusInformations[0].MasterSlaveBusses[0].BusAddress;
                    string newBusAddress;
                    newBusAddress = parameterList.ParameterHashTable["BusAddress"][0];
                    if (!string.IsNullOrEmpty(newBusAddress))
                    {
                        uint newProfibusAddress = Convert.ToUInt32(newBusAddress);
                        if (newProfibusAddress != oldProfibusAddress)
                        {
                            currentDtmParameter.DtmDevice.BusInformations[0].MasterSlaveBusses[0].BusAddress = newProfibusAddress;
                            result = dtmProxy.SetParameters(currentDtmParameter);
                        }
                    }
                }
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException", ane.Message, System.Diagnostics.TraceEventType.Warning);
                result = false;
            }

            return result;
        }

        private bool SetProfinetParameters(IDtmProxy dtmProxy, IParameterList parameterList)
        {
            return SetProfinetParameters(dtmProxy, parameterList, null);
        }

        /// <summary>
        /// Reads the DTM parameters as XML and finds the DeviceList element under UserDefinedBus;
        /// its namespace picks one of two ways to write the network settings, and nothing is
        /// written when it matches neither.
        /// </summary>
        private bool SetProfinetParameters(IDtmProxy dtmProxy, IParameterList parameterList, IModuleList moduleList)
        {
            bool result = false;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }
                if (parameterList == null)
                {
                    throw new ArgumentNullException("parameterList");
                }
                IDtmParameters tcIDtmParameters = dtmProxy.GetParameters();

                string xmlDtmParams = dtmProxy.GetParametersAsString();

                XmlDocument profinetFdtXmlDocument = new XmlDocument();
                XmlNamespaceManager namespaceManager = new XmlNamespaceManager(profinetFdtXmlDocument.NameTable);
                // The pnio URI ends in ".xml" and the van URI does not, so a DeviceList matches at
                // most one branch below.
                namespaceManager.AddNamespace("z", "x-schema:DTMParameterSchema.xml");
                namespaceManager.AddNamespace("fdt", "x-schema:FDTDataTypesSchema.xml");
                namespaceManager.AddNamespace("pnio", "x-schema:#FDTProfinetIOParameterSchema.xml");
                namespaceManager.AddNamespace("van", "x-schema:#FDTProfinetIOParameterSchema");

                profinetFdtXmlDocument.LoadXml(xmlDtmParams);
                // local-name() finds the DeviceList in whatever namespace it uses; the namespace
                // itself is compared below.
                XmlNode profinetIoNode = profinetFdtXmlDocument.SelectSingleNode("/z:FDT/z:DtmDevice/z:BusInformation/z:UserDefinedBus/*[local-name()='DeviceList']", namespaceManager);
                string profinetIoNameSpaceUri = namespaceManager.LookupNamespace("pnio");
                string profinetIoNameSpaceUri2 = namespaceManager.LookupNamespace("van");

                if (profinetIoNode != null && profinetIoNameSpaceUri.CompareTo(profinetIoNode.NamespaceURI) == 0)
                {
                    if (tcIDtmParameters.DtmDevice != null
                        && tcIDtmParameters.DtmDevice.BusInformations != null
                        && tcIDtmParameters.DtmDevice.BusInformations.Count > 0
                        && tcIDtmParameters.DtmDevice.BusInformations[0] != null
                        && tcIDtmParameters.DtmDevice.BusInformations[0].UserDefinedBusses.Count > 0
                        && tcIDtmParameters.DtmDevice.BusInformations[0].UserDefinedBusses[0] != null
                        && tcIDtmParameters.DtmDevice.BusInformations[0].UserDefinedBusses[0].ProfinetDeviceList != null)
                    {
                        //try to set network parameters
                        if (tcIDtmParameters.DtmDevice.BusInformations[0].UserDefinedBusses[0].ProfinetDeviceList.Network != null)
                        {
                            // Object-model path: IP address, station name, subnet mask and gateway
                            // are taken from the first value of each parameter, and the parameters
                            // are written back with SetParameters.
                            IProfinetNetwork profinetNetwork = tcIDtmParameters.DtmDevice.BusInformations[0].UserDefinedBusses[0].ProfinetDeviceList.Network;
                            profinetNetwork.IpAddress = parameterList.ParameterHashTable["IPAddress"][0];
                            profinetNetwork.NameOfStation = parameterList.ParameterHashTable["NameOfStation"][0];
                            profinetNetwork.IpSubnetMask = parameterList.ParameterHashTable["SubnetMask"][0];
                            profinetNetwork.IpDefaultGateway = parameterList.ParameterHashTable["DefaultGateway"][0];
                        }

                        if (moduleList != null)
                        {
                            foreach (IProfinetDevice profinetDevice in tcIDtmParameters.DtmDevice.BusInformations[0].UserDefinedBusses[0].ProfinetDeviceList.Devices)
                            {
                                foreach (IProfinetAR profinetAr in profinetDevice.AR)
                                {
                                    foreach (IProfinetModule profinetModule in profinetAr.ModuleList.Modules)
                                    {
                                        foreach (IModuleItem moduleItem in moduleList.ModulItems)
                                        {
                                            ushort slotNumber = 0;
                                            uint moduleIdentNumber = 0;
                                            if (moduleItem.ParameterList.ParameterHashTable.ContainsKey("Slot"))
                                            {
                                                slotNumber = Convert.ToUInt16(moduleItem.ParameterList.ParameterHashTable["Slot"][0]);
                                            }
                                            if (moduleItem.ParameterList.ParameterHashTable.ContainsKey("IdentNumber"))
                                            {
                                                moduleIdentNumber = Convert.ToUInt32(ConvertHexToInt(moduleItem.ParameterList.ParameterHashTable["IdentNumber"][0].Remove(0, 2)));
                                            }
                                            if (moduleItem.ParameterList.ParameterHashTable.ContainsKey("API"))
                                            {
                                                ushort moduleApi = Convert.ToUInt16(moduleItem.ParameterList.ParameterHashTable["API"][0]);
                                            }
                                            if (moduleItem.ParameterList.ParameterHashTable.ContainsKey("RecordDataObject"))
                                            {
                                                string recordDataObject = moduleItem.ParameterList.ParameterHashTable["RecordDataObject"][0];
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        dtmProxy.SetParameters(tcIDtmParameters);
                    }
                }
                else if (profinetIoNode != null && profinetIoNameSpaceUri2.CompareTo(profinetIoNode.NamespaceURI) == 0)
                {
                    //old way to set profinet device parameters
                    profinetIoNode = profinetFdtXmlDocument.SelectSingleNode("/z:FDT/z:DtmDevice/z:BusInformation/z:UserDefinedBus/van:DeviceList/van:Network/@ipAddress", namespaceManager);
                    // XML path: each network attribute present is overwritten in place and the
                    // whole document is written back as a string; absent attributes are skipped.
                    if (profinetIoNode != null)
                    {
                        profinetIoNode.Value = parameterList.ParameterHashTable["IPAddress"][0];
                    }
                    profinetIoNode = profinetFdtXmlDocument.SelectSingleNode("/z:FDT/z:DtmDevice/z:BusInformation/z:UserDefinedBus/van:DeviceList/van:Network/@nameOfStation", namespaceManager);
                    if (profinetIoNode != null)
                    {
                        profinetIoNode.Value = parameterList.ParameterHashTable["NameOfStation"][0];
                    }
                    profinetIoNode = profinetFdtXmlDocument.SelectSingleNode("/z:FDT/z:DtmDevice/z:BusInformation/z:UserDefinedBus/van:DeviceList/van:Network/@ipSubnetMask", namespaceManager);
                    if (profinetIoNode != null)
                    {
                        profinetIoNode.Value = parameterList.ParameterHashTable["SubnetMask"][0];
                    }
                    profinetIoNode = profinetFdtXmlDocument.SelectSingleNode("/z:FDT/z:DtmDevice/z:BusInformation/z:UserDefinedBus/van:DeviceList/van:Network/@ipDefaultGateway", namespaceManager);
                    if (profinetIoNode != null)
                    {
                        profinetIoNode.Value = parameterList.ParameterHashTable["DefaultGateway"][0];
                    }
                    // Also copies the TciExtraData parameter into the string value of the DTM
                    // variable whose nodeId is one of the two listed names, when such a variable
                    // exists.
                    profinetIoNode = profinetFdtXmlDocument.SelectSingleNode("/z:FDT/z:DtmDevice/z:ExportedVariables/fdt:DtmVariables/fdt:DtmVariable[@nodeId='SiemensTciExtra' or @nodeId='TciExtraData']/fdt:Value/fdt:Variant/fdt:StringData/@string", namespaceManager);
                    if (profinetIoNode != null)
                    {
                        profinetIoNode.Value = parameterList.ParameterHashTable["TciExtraData"][0];
                    }
                    dtmProxy.SetParameters(profinetFdtXmlDocument.OuterXml);
                }
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException", ane.Message, System.Diagnostics.TraceEventType.Warning);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Writes the item's position number into the DTM's Interbus address: taken from Slot, or
        /// from Subslot when Slot is absent, parsed as decimal and written back only when it
        /// changed.
        /// </summary>
        private bool SetInterbusParameters(IDtmProxy dtmProxy, IParameterList parameterList)
        {
            bool result = false;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }
                if (parameterList == null)
                {
                    throw new ArgumentNullException("parameterList");
                }

                IDtmParameters currentDtmParameter = dtmProxy.GetParameters();

                if (currentDtmParameter != null && currentDtmParameter.DtmDevice != null
                    && currentDtmParameter.DtmDevice.BusInformations != null
                    && currentDtmParameter.DtmDevice.BusInformations.Count > 0
                    && currentDtmParameter.DtmDevice.BusInformations[0] != null
                    && currentDtmParameter.DtmDevice.BusInformations[0].UserDefinedBusses != null
                    && currentDtmParameter.DtmDevice.BusInformations[0].UserDefinedBusses.Count > 0
                    && currentDtmParameter.DtmDevice.BusInformations[0].UserDefinedBusses[0].InterbusAddress != null)
                {
                    uint oldInterbusAddress = currentDtmParameter.DtmDevice.BusInformations[0].UserDefinedBusses[0].InterbusAddress.PositionNumber;
                    string newSlotNumber;
                    if (parameterList.ParameterHashTable.ContainsKey("Slot"))
                    {
                        newSlotNumber = parameterList.ParameterHashTable["Slot"][0];
                    }
                    else
                    {
                        newSlotNumber = parameterList.ParameterHashTable["Subslot"][0];
                    }
                    if (!string.IsNullOrEmpty(newSlotNumber))
                    {
                        uint newInterbusAddress = Convert.ToUInt32(newSlotNumber);
                        if (newInterbusAddress != oldInterbusAddress)
                        {
                            currentDtmParameter.DtmDevice.BusInformations[0].UserDefinedBusses[0].InterbusAddress.PositionNumber = newInterbusAddress;
                            // Each change is traced as a warning carrying the new number.
                            TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "Changed Slot number", newInterbusAddress.ToString(), System.Diagnostics.TraceEventType.Warning);
                            result = dtmProxy.SetParameters(currentDtmParameter);
                        }
                    }
                    if (parameterList.ParameterHashTable.ContainsKey("RecordDataObject"))
                    {
                        foreach (string recordDataObject in parameterList.ParameterHashTable["RecordDataObject"])
                        {
                            if (recordDataObject.Length > 8)
                            {
                                UInt32 deviceId = ConvertHexToInt(recordDataObject.Substring(0, 8));
                                recordDataObject.Remove(0, 8);
                            }
                        }
                    }
                }
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException", ane.Message, System.Diagnostics.TraceEventType.Warning);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Prefixes the slot with "1.0.", so "5" becomes "1.0.5"; a null or empty slot throws.
        /// </summary>
        private string CreateInterbusAddress(string slot)
        {
            string interbusAddress = "1.0.";
            if (string.IsNullOrEmpty(slot))
            {
                throw new ArgumentNullException("slot");
            }
            return interbusAddress + slot;
        }

        /// <summary>
        /// Parses a hex string as big-endian into an unsigned int: "1234" stores 0x34 then 0x12 in
        /// bytes[0] and bytes[1], and BitConverter reads them back as 0x1234 = 4660 on a
        /// little-endian machine.
        /// </summary>
        private uint ConvertHexToInt(string hexString)
        {
            byte[] bytes = null;
            int lenght = 0;

            if (hexString != null && hexString.Length > 0)
            {
                if (hexString.Length % 2 != 0)
                {
                    // An odd length gets a leading zero, so "ABC" is read as "0ABC", which is
                    // 2748.
                    hexString = "0" + hexString;
                }
                lenght = hexString.Length / 2;
                // At least four bytes so ToUInt32 always has enough to read; longer strings keep
                // only the low 32 bits, so "0102030405" gives 0x02030405.
                bytes = new byte[Math.Max(lenght, 4)];
                for (int i = 0; i < lenght; i++)
                {
                    string sub = hexString.Substring(i * 2, 2);
                    bytes[lenght - 1 - i] = Convert.ToByte(sub, 16);
                }
            }
            return BitConverter.ToUInt32(bytes, 0);
        }

        #endregion [Methods]
        #region Event Handler

        /// <summary>
        /// Called from Initialize; the status check keeps a second Initialize from subscribing the
        /// handlers twice.
        /// </summary>
        private void AttachFdtContainerEvents()
        {
            if (fdtContainerEventsAttachStatus == EventAttachStatus.NoEventsAttached)
            {
                this.syritiaFdtContainer.CatalogUpdating += new EventHandler<Syritia.Fdt.Container.CatalogUpdatingEventArgs>(syritiaFdtContainer_CatalogUpdating);
                this.syritiaFdtContainer.CatalogUpdated += new EventHandler<Syritia.Fdt.Container.CatalogUpdatedEventArgs>(syritiaFdtContainer_CatalogUpdated);
                this.syritiaFdtContainer.CatalogChanged += new EventHandler<Syritia.Fdt.Container.CatalogChangedEventArgs>(syritiaFdtContainer_CatalogChanged);
                this.fdtContainerEventsAttachStatus = EventAttachStatus.EventsAttached;
            }
        }

        private void DetachFdtContainerEvents()
        {
            if (fdtContainerEventsAttachStatus == EventAttachStatus.EventsAttached)
            {
                // New delegate instances compare equal to the attached ones by target and method,
                // so these removals detach the original handlers.
                this.syritiaFdtContainer.CatalogUpdating -= new EventHandler<Syritia.Fdt.Container.CatalogUpdatingEventArgs>(syritiaFdtContainer_CatalogUpdating);
                this.syritiaFdtContainer.CatalogUpdated -= new EventHandler<Syritia.Fdt.Container.CatalogUpdatedEventArgs>(syritiaFdtContainer_CatalogUpdated);
                this.syritiaFdtContainer.CatalogChanged -= new EventHandler<Syritia.Fdt.Container.CatalogChangedEventArgs>(syritiaFdtContainer_CatalogChanged);
                this.fdtContainerEventsAttachStatus = EventAttachStatus.NoEventsAttached;
            }
        }

        /// <summary>
        /// Attaches the backgroundworkers events
        /// </summary>
        private void AttachVerifyProjectBackgroundWorkerEvents()
        {
            // Attached once per connector; the same worker and handlers serve every later run.
            if (this.projectUpdateBackgroundWorkerEventsAttachStatus == EventAttachStatus.NoEventsAttached)
            {
                this.updateProjectBackgroundWorker.DoWork += new DoWorkEventHandler(projectUpdateBackgroundWorker_DoWork);
                this.updateProjectBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(projectUpdateBackgroundWorker_ProgressChanged);
                this.updateProjectBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(projectUpdateBackgroundWorker_RunWorkerCompleted);
                this.projectUpdateBackgroundWorkerEventsAttachStatus = EventAttachStatus.EventsAttached;
            }
        }

        private void DetachVerifyProjectBackgroundWorkerEvents()
        {
            if (this.projectUpdateBackgroundWorkerEventsAttachStatus == EventAttachStatus.EventsAttached)
            {
                this.updateProjectBackgroundWorker.DoWork -= new DoWorkEventHandler(projectUpdateBackgroundWorker_DoWork);
                this.updateProjectBackgroundWorker.ProgressChanged -= new ProgressChangedEventHandler(projectUpdateBackgroundWorker_ProgressChanged);
                this.updateProjectBackgroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(projectUpdateBackgroundWorker_RunWorkerCompleted);
                this.projectUpdateBackgroundWorkerEventsAttachStatus = EventAttachStatus.NoEventsAttached;
            }
        }

        /// <summary>
        /// Raised before the catalog changes; the snapshot taken here is the baseline for the
        /// removals in UpdateCatalog.
        /// </summary>
        private void syritiaFdtContainer_CatalogUpdating(object sender, Syritia.Fdt.Container.CatalogUpdatingEventArgs e)
        {
            this.InitializeCatalogUpdate(e.DtmTypes);
        }

        private void syritiaFdtContainer_CatalogUpdated(object sender, Syritia.Fdt.Container.CatalogUpdatedEventArgs e)
        {
            // Registry entries come first; the extension file is written only when they succeed.
            try
            {
                this.UpdateCatalog(e.DtmTypes);
                this.WriteTciFdtCatalogExtensionFile();
            }
            catch (WindowsRegistryAccessRightsViolationException ex)
            {
                // With dialogs enabled the host receives a title from resources plus the exception
                // and inner exception messages; otherwise only a trace entry is written.
                if (showErrorsAsDlg)
                {
                    OnErrorOccurred(new ErrorOccurredEventArgs(resourceManager.GetString("WindowsRegistryAccessRightsViolationException_Title"), ex.Message, ex.InnerException.Message));
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, null, ex.Message, System.Diagnostics.TraceEventType.Error);
                }
            }
        }

        /// <summary>
        /// Rebuilds the lookup tables after the catalog changed: forward mappings from the catalog,
        /// then from the extension file, then the inverse.
        /// </summary>
        private void syritiaFdtContainer_CatalogChanged(object sender, Syritia.Fdt.Container.CatalogChangedEventArgs e)
        {
            this.UpdateCatalogDependencies(e.DtmCatalog);
            this.ReadTciFdtCatalogExtensionFile();
            this.UpdateHashKeyToDeviceTypeIdTable();
        }

        private void projectUpdateBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The sender is the worker itself, which UpdateProject uses for its progress reports.
            UpdateProject((sender as BackgroundWorker), e);
        }

        private void projectUpdateBackgroundWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            if (!(sender is BackgroundWorker))
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.Backgroundworker", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("backgroundworker");
            }
            // Forwards the fields ReportProgress set last, so text and name belong to the most
            // recent step.
            OnProgressChanged(this.progressTitle, this.progressText, this.progressDtmProxyName, (short)e.ProgressPercentage, true);

        }

        /// <summary>
        /// An error in the worker is logged, DTM controls are shown again and the aborted message is
        /// reported. WizardIsRunning is still cleared in every case.
        /// </summary>
        private void projectUpdateBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string progressText = string.Empty;
            // e.Error holds any exception other than ArgumentNullException that left
            // UpdateProject; ArgumentNullException is caught inside and never arrives here.
            if (e.Error != null)
            {
                string error = e.Error.ToString();
                TraceWrapper.WriteMessageToLog(traceSource, null, "Exception.updateProjectBackgroundWorker_DoWork", error, System.Diagnostics.TraceEventType.Error);
                if (syritiaFdtContainer != null)
                {
                    syritiaFdtContainer.ShowDtmControls = true;
                }
                progressText = resourceManager.GetString("ProjectUpdate_Aborted");
                OnProgressChanged(this.progressTitle, progressText, string.Empty, 100, false);
            }
            else
            {
                // A cancelled run gets the same aborted text as a failed one.
                if (e.Cancelled)
                {
                    progressText = resourceManager.GetString("ProjectUpdate_Aborted");
                    OnProgressChanged(this.progressTitle, progressText, string.Empty, 100, false);
                }
                else
                {
                    progressText = resourceManager.GetString("ProjectUpdate_Finished");
                    // All final reports pass show as false, unlike the step reports.
                    OnProgressChanged(this.progressTitle, progressText, string.Empty, 100, false);
                }
            }
            this.wizardIsRunning = false;
        }

        #endregion
    }
}
