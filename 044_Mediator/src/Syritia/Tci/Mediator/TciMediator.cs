/*
 * Component service registered as ITciMediator that links a TCI invocation, read from a tpf XML
 * file, to the host's FDT project handling. Initialize only subscribes to the component framework.
 * On StartupCompleted it resolves the required services, the "FDT" message log and a progress
 * form, then reads its configuration and creates a SyritiaTciFdtConnector and subscribes to its
 * events. Callers must then call InitializeInvocationInterface and
 * StartSyritiaFdtContainerInTciMode, which hands project creation to the connector. The connector
 * calls back through events to open, create and save projects, show the import wizard, report
 * progress and show errors. On Terminating the configuration is written back and handlers are
 * detached.
 */
#region Using

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;

using Syritia.Components;
using Syritia.Components.Design;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.Fdt.UI.Controls;
using Syritia.Internal.Tci.FdtConnector.Manager;
using Syritia.Internal.Tci.UI;
using Syritia.Tci.FdtConnector;
using Syritia.Tci.FdtConnector.XmlWrapper;

using ProgressChangedEventArgs = Syritia.Tci.FdtConnector.ProgressChangedEventArgs;

#endregion

namespace Syritia.Tci.Mediator
{
    /// <summary>
    /// Subscription state per event source. The zero value is NoEventsAttached, so a fresh mediator
    /// starts unsubscribed.
    /// </summary>
    internal enum EventAttachStatus
    {
        NoEventsAttached = 0,
        EventsAttached = 1
    }

    [SyritiaComponentService (typeof (ITciMediator))]
    public partial class TciMediator : SyritiaComponent, ITciMediator
    {
        #region Fields

        /// <summary>
        /// Name of the message log fetched in InitializeMessageHandling, also used as the exception
        /// message when that log is absent.
        /// </summary>
        private const string messageLogInformation = "FDT";

        /// <summary>
        /// Loaded in InitializeTciMediator and written back on Terminating.
        /// </summary>
        private Configuration.TciMediatorConfiguration tciMediatorConfiguration;

        private ProgressForm progressForm;
        private readonly ResourceManager resourceManager;

        /// <summary>
        /// These service references stay null until ComponentFramework_StartupCompleted runs
        /// InitializeServices.
        /// </summary>
        private UIFramework.IUIFramework2 uiFramework;
        private ISyritiaComponentFramework componentFramework;
        private IWin32Window mainWinHandle;
        private IFdtMediator2 fdtMediator;
        private ISyritiaTciFdtConnector syritiaTciFdtConnector;
        private ISyritiaFdtContainer syritiaFdtContainer;
        private IStorageHandler storageHandler;
        private IProgress progress;
        private IMessageLogs2 messageLogs2;

        private IMessageLog2 fdtMessageLog;
        private IInvocationInterface invocationInterface;

        /// <summary>
        /// Flags like this let Attach and Detach be called repeatedly without adding or removing a
        /// handler twice.
        /// </summary>
        private EventAttachStatus componentFrameworkEventAttachStatus;
        private EventAttachStatus syritiaTciFdtConnectorEventAttachStatus;

        /// <summary>
        /// True from the first shown progress event until a hide event. This keeps progress.Begin
        /// to once per run and calls progress.End only after a Begin.
        /// </summary>
        private bool initializeProgress;

        #endregion

        #region Public Properties

        public override System.Collections.IEnumerable Commands
        {
            get { return new Command[] {}; }
        }

        public Configuration.TciMediatorConfiguration TciMediatorConfiguration
        {
            get { return tciMediatorConfiguration; }
            // A null assignment is ignored, so the setter can never clear the value later written
            // back on Terminating.
            set
            {
                if (value != null)
                {
                    tciMediatorConfiguration = value;
                }
            }
        }

        public ISyritiaTciFdtConnector SyritiaTciFdtConnector
        {
            get { return syritiaTciFdtConnector; }
        }

        #endregion

        #region Internal Properties

        internal UIFramework.IUIFramework2 UIFramework
        {
            get { return uiFramework; }
        }

        internal ISyritiaComponentFramework SyritiaComponentFramework
        {
            get { return componentFramework; }
        }

        internal ResourceManager ResourceManager
        {
            get { return resourceManager; }
        }

        internal ProgressForm ProgressForm
        {
            get { return progressForm; }
        }

        #endregion

        #region Constructors

        public TciMediator() :
            base()
        {
            // Created in the constructor, so commands deriving from AbstractBaseCommand always
            // find a resource manager, even before Initialize.
            resourceManager = new ResourceManager("Syritia.Tci.Mediator.TciMediatorResource",
                                                  Assembly.GetExecutingAssembly());
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The base call must come first so ComponentFramework is available. Services are not
        /// resolved here; that happens in ComponentFramework_StartupCompleted.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            componentFramework = ComponentFramework;

            if (componentFramework == null)
            {
                throw new ServiceNotFoundException("ComponentFramework");
            }

            AttachComponentFrameworkEvents();
        }

        /// <summary>
        /// Requires a successful InitializeInvocationInterface and a completed startup, since the
        /// connector and FDT mediator are created there. Case trace: if an existing TCI project is
        /// found and equals the open project path, it is ALREADY_LOADED. If one is found at another
        /// path, it is LOAD. If none is found, the current project is closed: success gives NEW,
        /// refusal leaves CREATION_FAILED and nothing further happens.
        /// </summary>
        public void StartSyritiaFdtContainerInTciMode()
        {
            FdtProjectStatus resultFdtProjectStatus = FdtProjectStatus.FDT_PROJECT_CREATION_FAILED;

            if (invocationInterface == null)
            {
                throw new ArgumentException("InvocationInterface not initialized!");
            }

            string existingTciFdtProject;
            if (syritiaTciFdtConnector.CheckForExistingTciFdtProject(invocationInterface,
                                                                 out existingTciFdtProject))
            {
                if (fdtMediator.ProjectFilePath == existingTciFdtProject)
                {
                    // the current SyritiaFdt project is the TCI project
                    resultFdtProjectStatus = FdtProjectStatus.FDT_PROJECT_ALREADY_LOADED;
                }
                else
                {
                    // there is an SyritiaFdt project with the TCI ToolGuid
                    resultFdtProjectStatus = FdtProjectStatus.FDT_PROJECT_LOAD;
                }
            }
            else
            {
                if (fdtMediator.CloseProject())
                {
                    resultFdtProjectStatus = FdtProjectStatus.FDT_PROJECT_NEW;
                }
            }

            // Only the three usable statuses are forwarded; CREATION_FAILED falls through the
            // switch without action.
            switch (resultFdtProjectStatus)
            {
                case FdtProjectStatus.FDT_PROJECT_ALREADY_LOADED:
                case FdtProjectStatus.FDT_PROJECT_NEW:
                case FdtProjectStatus.FDT_PROJECT_LOAD:

                    // select the FDT project path, which must open or create now
                    syritiaTciFdtConnector.StartTciBasedProjectCreation(invocationInterface,
                                                                    resultFdtProjectStatus,
                                                                    existingTciFdtProject);
                    break;
            }
        }

        public IInvocationInterface InitializeInvocationInterface(string tpfPath)
        {
            // Cleared first so a failed call cannot leave an earlier invocation in place.
            invocationInterface = null;

            try
            {
                // Builds the schema directory as "<StartupPath>\Schemas".
                StringBuilder relativeSchemaPath = new StringBuilder();
                relativeSchemaPath.Append(Application.StartupPath);
                relativeSchemaPath.Append("\\");
                relativeSchemaPath.Append("Schemas");

                invocationInterface = XmlDocumentManager.RetrieveInvokationInformation(tpfPath,
                                                                                       relativeSchemaPath.ToString(),
                                                                                       false);

                // The exception raised here is caught by the empty handler below, like any
                // exception from parsing. A null return is therefore the only failure signal, and
                // StartSyritiaFdtContainerInTciMode will then throw ArgumentException.
                if (invocationInterface == null)
                {
                    throw new ServiceNotFoundException("IInvocationInterface");
                }
            }
            catch
            {
            }

            return invocationInterface;
        }

        #endregion

        #region Private Methods

        private void InitializeServices()
        {
            // The main window handle is wrapped as IWin32Window so it can own the import wizard
            // and error message boxes.
            IntPtr mainWinHandlePointer = Process.GetCurrentProcess().MainWindowHandle;
            mainWinHandle = new WindowWrapper(mainWinHandlePointer);

            // Each required service is looked up in turn and the first missing one throws, leaving
            // the later fields unset.
            uiFramework = GetService(typeof (UIFramework.IUIFramework2)) as UIFramework.IUIFramework2;

            if (uiFramework == null)
            {
                throw new ServiceNotFoundException("UIFramework");
            }

            messageLogs2 = GetService(typeof (IMessageLogs2)) as IMessageLogs2;

            if (messageLogs2 == null)
            {
                throw new ServiceNotFoundException("MessageLogs");
            }

            progress = GetService(typeof (IProgress)) as IProgress;

            if (progress == null)
            {
                throw new ServiceNotFoundException("Progress");
            }

            fdtMediator = GetService(typeof (IFdtMediator2)) as IFdtMediator2;

            if (fdtMediator == null)
            {
                throw new ArgumentNullException("fdtMediator");
            }

            syritiaFdtContainer = GetService(typeof (ISyritiaFdtContainer)) as ISyritiaFdtContainer;

            if (syritiaFdtContainer == null)
            {
                throw new ArgumentNullException("syritiaFdtContainer");
            }

            storageHandler = GetService(typeof (IStorageHandler)) as IStorageHandler;

            if (storageHandler == null)
            {
                throw new ArgumentNullException("storageHandler");
            }
        }

        private void InitializeTciMediator()
        {
            // ReadConfiguration already throws when the section is absent. This check catches a
            // section of another type, which the as cast turns into null.
            tciMediatorConfiguration =
                ReadConfiguration("Syritia.Tci.Mediator.Configuration") as Configuration.TciMediatorConfiguration;

            if (tciMediatorConfiguration == null)
            {
                throw new ArgumentNullException("tciMediatorConfiguration");
            }

            syritiaTciFdtConnector = new SyritiaTciFdtConnector();
            // Depends on InitializeServices having set the container, storage handler and FDT
            // mediator.
            syritiaTciFdtConnector.Initialize(syritiaFdtContainer,
                                          storageHandler,
                                          fdtMediator.XmlSchemaDirectory,
                                          tciMediatorConfiguration.ToolGuid,
                                          fdtMediator.ProjectFileExtension,
                                          tciMediatorConfiguration.ShowErrorAsDialog);

            AttachSyritiaTciFdtConnector();
        }

        public void InitializeProgressControl()
        {
            // Each call replaces the form. It needs syritiaFdtContainer, so it must run after
            // InitializeServices.
            progressForm = new ProgressForm();
            progressForm.Initialize(syritiaFdtContainer);
        }

        private void InitializeMessageHandling()
        {
            fdtMessageLog = messageLogs2.GetMessageLog(messageLogInformation);

            if (fdtMessageLog == null)
            {
                throw new MessageLogNotConfiguredException(messageLogInformation);
            }
        }

        private void AttachComponentFrameworkEvents()
        {
            // Skipped when already attached, so a second Initialize does not subscribe twice.
            if (componentFrameworkEventAttachStatus == EventAttachStatus.NoEventsAttached)
            {
                componentFramework.StartupCompleted += ComponentFramework_StartupCompleted;
                componentFramework.Terminating += ComponentFramework_Terminating;

                componentFrameworkEventAttachStatus = EventAttachStatus.EventsAttached;
            }
        }

        private void DetachComponentFrameworkEvents()
        {
            if (componentFrameworkEventAttachStatus == EventAttachStatus.EventsAttached)
            {
                componentFramework.StartupCompleted -= ComponentFramework_StartupCompleted;
                componentFramework.Terminating -= ComponentFramework_Terminating;

                componentFrameworkEventAttachStatus = EventAttachStatus.NoEventsAttached;
            }
        }

        private void AttachSyritiaTciFdtConnector()
        {
            if (syritiaTciFdtConnectorEventAttachStatus == EventAttachStatus.NoEventsAttached)
            {
                syritiaTciFdtConnector.StartingTciProjectCreationAssistant += syritiaTciFdtConnector_StartingTciProjectCreationAssistant;
                syritiaTciFdtConnector.CreateNewProject += syritiaTciFdtConnector_CreateNewProject;
                syritiaTciFdtConnector.LoadProject += syritiaTciFdtConnector_LoadProject;
                syritiaTciFdtConnector.ProjectCreating += syritiaTciFdtConnector_ProjectCreating;
                syritiaTciFdtConnector.ProjectCreated += syritiaTciFdtConnector_ProjectCreated;
                syritiaTciFdtConnector.ProgressChanged += syritiaTciFdtConnector_ProgressChanged;
                syritiaTciFdtConnector.ErrorOccurred += syritiaTciFdtConnector_ErrorOccurred;

                syritiaTciFdtConnectorEventAttachStatus = EventAttachStatus.EventsAttached;
            }
        }

        private void DetachSyritiaTciFdtConnector()
        {
            // Does nothing unless Attach ran, so extra calls on Terminating leave the connector
            // untouched.
            if (syritiaTciFdtConnectorEventAttachStatus == EventAttachStatus.EventsAttached)
            {
                syritiaTciFdtConnector.StartingTciProjectCreationAssistant -= syritiaTciFdtConnector_StartingTciProjectCreationAssistant;
                syritiaTciFdtConnector.CreateNewProject -= syritiaTciFdtConnector_CreateNewProject;
                syritiaTciFdtConnector.LoadProject -= syritiaTciFdtConnector_LoadProject;
                syritiaTciFdtConnector.ProjectCreating -= syritiaTciFdtConnector_ProjectCreating;
                syritiaTciFdtConnector.ProjectCreated -= syritiaTciFdtConnector_ProjectCreated;
                syritiaTciFdtConnector.ErrorOccurred -= syritiaTciFdtConnector_ErrorOccurred;

                syritiaTciFdtConnectorEventAttachStatus = EventAttachStatus.NoEventsAttached;
            }
        }

        private object ReadConfiguration(string configSectionName)
        {
            object configuration = ConfigurationService.ReadConfiguration(configSectionName);

            if (configuration == null)
            {
                throw new ConfigurationMissingException(configSectionName);
            }

            return configuration;
        }

        private void WriteConfiguration(string configSectionName, object configuration)
        {
            // Chooses the write overload by runtime type. Anything that is not a
            // SyritiaComponentConfiguration is passed as a list-item array, which the as cast
            // makes null if it is neither type.
            SyritiaComponentConfiguration new3rdConfig = configuration as SyritiaComponentConfiguration;
            if (new3rdConfig != null)
            {
                ConfigurationService.WriteConfiguration(configSectionName, new3rdConfig);
            }
            else
            {
                ConfigurationService.WriteConfiguration(configSectionName, configuration as SyritiaComponentConfigurationListItem[]);
            }
        }

        #endregion

        #region Private Events


        private void ComponentFramework_StartupCompleted(object sender,
                                                         EventArgs e)
        {
            // Order matters: message handling, the progress form and the connector all use
            // services resolved here. An exception at any step stops the later ones.
            InitializeServices();

            InitializeMessageHandling();

            InitializeProgressControl();

            InitializeTciMediator();
        }

        private void ComponentFramework_Terminating(Object sender,
                                                    CancelEventArgs e)
        {
            // Saves before detaching, while the configuration object is still held.
            WriteConfiguration("Syritia.Tci.Mediator.Configuration", tciMediatorConfiguration);

            DetachSyritiaTciFdtConnector();
            DetachComponentFrameworkEvents();
        }

        private void syritiaTciFdtConnector_StartingTciProjectCreationAssistant(object sender,
                                                                            StartTciProjectCreationAssistantEventArgs e)
        {
            // The wizard's result goes into e.WizardExecutionMode, so the connector reads it after
            // this handler returns.
            TciFdtImportWizard tciFdtImportWizard = new TciFdtImportWizard(syritiaFdtContainer.Project,
                                                                           syritiaTciFdtConnector,
                                                                           e.InvocationInterface,
                                                                           "",
                                                                           tciMediatorConfiguration.UseTciCommDtmByDefault);

            e.WizardExecutionMode = tciFdtImportWizard.ShowWizard(mainWinHandle);
        }

        private void syritiaTciFdtConnector_LoadProject(object sender,
                                                    LoadProjectEventArgs e)
        {
            fdtMediator.OpenProject(e.ProjectPath);
        }

        private void syritiaTciFdtConnector_CreateNewProject(object sender,
                                                         CreateNewProjectEventArgs e)
        {
            // The new project is saved to the connector's path only if NewProject reports success.
            if (fdtMediator.NewProject())
            {
                fdtMediator.SaveProject(e.ProjectPath);
            }
        }

        private void syritiaTciFdtConnector_ProjectCreated(object sender,
                                                       EventArgs e)
        {
            // Selects the node named by the invocation, runs its default standard function, then
            // closes the progress form.
            fdtMediator.SelectedNode = invocationInterface.SelectedNode;
            invocationInterface.SelectedNode.InvokeDefaultStandardFunction();

            progressForm.EndDisplay();
        }

        #region Progressbar

        private void syritiaTciFdtConnector_ProgressChanged(object sender,
                                                        ProgressChangedEventArgs e)
        {
            // Trace: the first Show event calls Begin(title, 100) and then Progress. Later Show
            // events only call Progress and update the form. A hide event sends a final Progress
            // and End and resets the flag, so the next run begins again. A hide event with no
            // prior Begin is ignored. The host progress text is Text and NodeName joined with no
            // separator.
            if (e.Show)
            {
                if (initializeProgress == false)
                {
                    // initialize progress
                    initializeProgress = true;

                    progress.Begin(e.Title, 100);
                }
                progress.Progress(e.Percent, e.Text + e.NodeName);

                progressForm.UpdateProgress(e.Title,
                                            e.Text,
                                            e.NodeName,
                                            e.Percent);
            }
            else
            {
                if (initializeProgress)
                {
                    // reset progress
                    initializeProgress = false;
                    progress.Progress(e.Percent, e.Text);
                    progress.End();
                }
            }
        }

        #endregion

        private void syritiaTciFdtConnector_ErrorOccurred(object sender,
                                                      ErrorOccurredEventArgs e)
        {
            // Invoke runs the display on the thread that owns the synchronizing object and blocks
            // until the message box closes.
            ISynchronizeInvoke syncInvoke = GetService(typeof (ISynchronizeInvoke)) as ISynchronizeInvoke;

            syncInvoke.Invoke(new displayOccurredErrorDelegate(DisplayOccurredErrorInMainThread),
                              new object[] {e});
        }

        #endregion

        #region Delegates

        /// <summary>
        /// Signature matches DisplayOccurredErrorInMainThread so it can be passed to
        /// ISynchronizeInvoke.Invoke.
        /// </summary>
        private delegate object displayOccurredErrorDelegate(ErrorOccurredEventArgs e);

        public object DisplayOccurredErrorInMainThread(ErrorOccurredEventArgs e)
        {
            // Returns the boxed DialogResult; the dialog is owned by the main window wrapper.
            return MessageBox.Show(mainWinHandle,
                                   e.ErrorText,
                                   e.ErrorTitle,
                                   MessageBoxButtons.OK,
                                   MessageBoxIcon.Hand);
        }
        #endregion
    }
}
