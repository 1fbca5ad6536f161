using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Reflection;

using Syritia.AIF;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.Fdt.Mediator;
using Syritia.Fdt.UI;
using Syritia.Fdt.UI.Controls;
using Syritia.MessageQueue;
using Syritia.SignalConnection;
using Syritia.SignalConnection.Controls;
using Syritia.Tool;
using Syritia.UIFramework;
using BelneVel.VisualConfig.Mediator.Properties;

using SYRITIALib;

namespace BelneVel.VisualConfig.Mediator
{
    /// <summary>
    /// Implements a VC/IO specific view/control for the LANDALIA.OfflineSyritiaIoMapping.Mediator component.
    /// VisualConfigMediator also implements mediator main functionality.
    /// </summary>
    public partial class VisualConfigMediator : SyritiaComponent, IVisualConfig, IServiceProvider, IDisposable, IMessageListener, ISignalViewControlService, ISignalConnectMediatorService
    {
        #region Instance variables

        /// <summary>
        /// Context name of the current DtmCatalogCtrl
        /// </summary>
        public const string CurrentDtmCatalogCtrlName = "Syritia.Fdt.OSUI.Controls.DtmCatalogControlContainer.DtmCatalogCtrl";

        /// <summary>
        /// Name of the FDT message log
        /// </summary>
        private const string messageLogInformation = "FDT";

        /// <summary>
        /// Resource manager for messages.<para/>
        /// GetObject(...) returns a object (see Object.ToString())<para/>
        /// GetString(...) returns a string<para/>
        /// </summary>
        private ResourceManager resourceManager;

        /// <summary>
        /// UIFramework service
        /// </summary>
        private IUIFramework2 uiFramework;

        /// <summary>
        /// SyritiaComponentFramework service
        /// </summary>
        private ISyritiaComponentFramework componentFramework;

        /// <summary>
        /// SyritiaFdtContainer service
        /// </summary>
        private ISyritiaFdtContainer syritiaFdtContainer;

        /// <summary>
        /// FdtMediator service
        /// </summary>
        private IFdtMediator2 fdtMediator;

        /// <summary>
        /// FdtTreeCtrl control in ControlBar
        /// </summary>
        private FdtTreeCtrl fdtTreeCtrl;

        /// <summary>
        /// DtmCatalogCtrl control in ControlBar
        /// </summary>
        private DtmCatalogCtrl dtmCatalogCtrl;

        /// <summary>
        /// IMessageLogs2 service
        /// </summary>
        private IMessageLogs2 messageLogs2;

        /// <summary>
        /// IMessageLog2 service
        /// </summary>
        private IMessageLog2 fdtMessageLog;
        
        /// <summary>
        /// Tell if component is attached to UIFramework events
        /// </summary>
        private EventAttachStatus uiFrameworkEventsAttachStatus;

        /// <summary>
        /// Last selected IProjectNode in FdtTreeCtrl
        /// </summary>
        private IProjectNode lastSelectProjectTree = null;

        /// <summary>
        /// Window handle of the main form.
        /// </summary>
        private IWin32Window mainWinHandle;

        /// <summary>
        /// Connection control
        /// </summary>
        private ConnectionToolControl connectionView;

        /// <summary>
        /// SignalConnectionService
        /// </summary>
        private ISignalConnectionService signalConnectionService;

        /// <summary>
        /// ToolProviderMP
        /// </summary>
        private ITool toolProviderMP;

        /// <summary>
        /// ToolProviderFdt
        /// </summary>
        private ITool toolProviderFdt;

        /// <summary>
        /// Indicates whether user project is MP project
        /// </summary>
        private bool mpAvailable;

        /// <summary>
        /// Name of the current loaded MP project
        /// </summary>
        private string mpProjectName;

        /// <summary>
        /// Name of the current loaded Visual Config project
        /// </summary>
        private string visualConfigProjectName;

        /// <summary>
        /// Flag that describes whether a project has been opened yet or not.
        /// </summary>
        private bool projectOpen;

        /// <summary>
        /// Indicates whether last selected TabPage is hardware tab page or not
        /// </summary>
        private TabPage hardwareTabPage;

        /// <summary>
        /// Flags the use of a third component for project handling, see description of InternalNewProject
        /// </summary>
        private bool callTroughInterface = false;

        /// <summary>
        /// Progress bar to display Visual Config Mediator Progress.
        /// </summary>
        private IProgress progress;
        #endregion Instance variables

        #region Constructor with code
        /// <summary>
        /// Initializes a new instance of the <see cref="VisualConfigMediator"/> class.
        /// </summary>
        public VisualConfigMediator()
        {
            resourceManager = new ResourceManager("BelneVel.VisualConfig.Mediator.Strings", System.Reflection.Assembly.GetExecutingAssembly());
        }
        #endregion Constructor with code

        #region Additional private instance variables and constants
        /// <summary>
        /// project file extension
        /// </summary>
        private const string projectFileExtension = "prj";

        /// <summary>
        /// mobile tools project file extension
        /// </summary>
        private const string mpProjectExtension = "mwt";

        /// <summary>
        /// Fdt project file extension
        /// </summary>
        private const string fdtProjectExtension = "fdt";

        /// <summary>
        /// connection list file extension
        /// </summary>
        private const string connectionListExtension = "cnl";

        /// <summary>
        /// Group list file extension
        /// </summary>
        private const string groupListExtension = "grp";

        /// <summary>
        /// Split list file extension
        /// </summary>
        private const string splitListExtension = "spl";

        /// <summary>
        /// Current active MP.PC application
        /// </summary>
        private SYRITIALib.Application MPApplication
        {
            // This is null whenever the MP tool was not confirmed at startup. It is never taken
            // from the tool in that case.
            get
            {
                SYRITIALib.Application mpApplication = null;
                if (mpAvailable)
                {
                    // The MP tool provider must also implement IAIF. The cast throws if it does
                    // not.
                    mpApplication = ((IAIF)toolProviderMP).MPApplication;
                }
                return mpApplication;
            }
        }

        #endregion Additional private instance variables and constants

        #region SyritiaComponent protected methods

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:Syritia.Components.SyritiaComponent"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The event unsubscription only runs on explicit disposal. The handler is removed with
            // a new delegate that compares equal to the one added.
            if (disposing)
            {
                DetachUIFrameworkEvents();
                componentFramework.StartupCompleted -= new EventHandler(ComponentFramework_StartupCompleted);
            }
            base.Dispose(disposing);
        }

        #endregion SyritiaComponent protected methods

        #region SyritiaComponent public methods

        /// <summary>
        /// Initializes the component.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            //Initializes the mainWinHandle member, must be done before the startup complete event
            IntPtr mainWnd = Process.GetCurrentProcess().MainWindowHandle;
            // The handle is captured now because the handler registered below uses it for dialogs
            // and may run before any other window exists.
            mainWinHandle = new WindowWrapper(mainWnd);

            //SyritiaComponentFramework is specialized for FC2.2 and is only found via ISyritiaComponentFramework (see FC2)
            componentFramework = ComponentFramework;
            // Without the framework the StartupCompleted hook cannot be registered, so
            // initialization fails early.
            if (componentFramework == null)
            {
                throw new ServiceNotFoundException("ComponentFramework");
            }

            //start code after all required components are started
            componentFramework.StartupCompleted += new EventHandler(ComponentFramework_StartupCompleted);
        }

        #endregion SyritiaComponent public methods
        #region IServiceProvider Members

        /// <summary>
        /// Gets the service object of the specified type.
        /// </summary>
        /// <param name="serviceType">An object that specifies the type of service object to get.</param>
        /// <returns>
        /// A service object of type serviceType.
        /// -or-
        /// null
        /// if there is no service object of type serviceType.
        /// </returns>
        object IServiceProvider.GetService(Type serviceType)
        {
            object service = null;

            //If MV SAP requested
            if (serviceType == typeof(SYRITIALib.Application))
            {
                service = MPApplication;
            }

            return service;
        }

        #endregion IServiceProvider Members

        #region IVisualConfig Members

        /// <summary>
        /// Gets UIService object. Called in whiteboard environment.
        /// </summary>
        /// <param name="type">type</param>
        /// <returns>Object of type Guid</returns>
        public object GetUIService(Type type)
        {
            return GetService(type);
        }

        /// <summary>
        /// Clears message logs before evaluation starts.
        /// </summary>
        public void ClearMessageLogs()
        {
            messageLogs2.ClearMessageLog(messageLogInformation);
        }

        /// <summary>
        /// Update the form caption to reflect the current project name.
        /// </summary>
        public void SetMainFormProjectInfo(string projectPath)
        {
            // The caption is changed only in standalone mode. It shows a real file path, the text
            // for a new project when one is open, or nothing.
            if (StandAlone)
            {
                if (!string.IsNullOrEmpty(projectPath) && File.Exists(projectPath))
                {
                    uiFramework.SolutionName = projectPath;
                }
                else
                {
                    if (projectOpen)
                    {
                        uiFramework.SolutionName = BelneVel.VisualConfig.Mediator.Properties.Resources.NewProjectCaption;
                    }
                    else
                    {
                        uiFramework.SolutionName = "";
                    }
                }
            }
        }

        #endregion IVisualConfig Members

        #region Initialize
        /// <summary>
        /// Initialize services used by mediator
        /// </summary>
        private void InitializeServices()
        {
            //UIFramework service
            uiFramework = GetService(typeof(IUIFramework2)) as IUIFramework2;
            if (uiFramework == null)
            {
                throw new ServiceNotFoundException("IUIFramework");
            }

            //MessageLogs service
            messageLogs2 = GetService(typeof(IMessageLogs2)) as IMessageLogs2;
            if (messageLogs2 == null)
            {
                throw new ServiceNotFoundException("IMessageLogs2");
            }

            //Progress service
            progress = GetService(typeof(IProgress)) as IProgress;
            if (progress == null)
            {
                throw new ServiceNotFoundException("IProgress");
            }

            //ISyritiaFdtContainer service
            syritiaFdtContainer = GetService(typeof(ISyritiaFdtContainer)) as ISyritiaFdtContainer;
            if (syritiaFdtContainer == null)
            {
                throw new ServiceNotFoundException("ISyritiaFdtContainer");
            }

            //FdtMediator service
            fdtMediator = this.GetService(typeof(IFdtMediator2)) as IFdtMediator2;
            if (fdtMediator == null)
            {
                throw new ServiceNotFoundException("IFdtMediator2");
            }

            //SignalConnectionService
            signalConnectionService = GetService(typeof(ISignalConnectionService)) as ISignalConnectionService;
            if (signalConnectionService == null)
            {
                throw new ServiceNotFoundException("ISignalConnectionService");
            }

            AttachUIFrameworkEvents();
        }

        /// <summary>
        /// Initialize message types used by mediator
        /// </summary>
        private void InitializeMessageHandling()
        {
            //FDT message log
            fdtMessageLog = messageLogs2.GetMessageLog(messageLogInformation);
            if (fdtMessageLog == null)
            {
                throw new MessageLogNotConfiguredException(messageLogInformation);
            }
        }

        /// <summary>
        /// Initialize controls and use of controls by MediatorComponent
        /// </summary>
        private void InitializeControls()
        {
            //FdtTreeCtrl
            if (uiFramework.ControlBarFrameDictionary.ContainsKey("FdtTree"))
            {
                // The control bar entry is looked up by name. Outside standalone mode a missing
                // tree is tolerated, and every later use checks for null.
                fdtTreeCtrl = ((IFrameworkWindow2)uiFramework.ControlBarFrameDictionary["FdtTree"]).Control as FdtTreeCtrl;
            }
            if (fdtTreeCtrl == null && StandAlone)
            {
                throw new SyritiaComponentNotFoundException("Fdt Tree Control not defined in ControlBar!");
            }
            if (fdtTreeCtrl != null)
            {
                fdtTreeCtrl.SelectionChanged += new EventHandler<SelectionChangedEventArgs>(fdtTreeCtrl_SelectionChanged);
                fdtTreeCtrl.FdtChannelProxySelectionRequired += new FdtChannelProxySelectionRequiredEventHandler(fdtTreeCtrl_FdtChannelProxySelectionRequired);
            }

            uiFramework.FocusedFrameworkWindowChanged += new EventHandler(fdtControl_FocusedFrameworkWindowChanged);

            if (!StandAlone)
            {
                //Hardware view page event handling
                IFrameworkWindow2 solutionView = null;
                // Outside standalone mode the solution view may not be registered yet, and the
                // indexer then throws NullReferenceException. In that case the tab hook is simply
                // skipped.
                try
                {
                    solutionView = uiFramework.ControlBarFrameDictionary["SolutionView"];
                }
                catch (NullReferenceException)
                {
                    //Sometimes solutionView is displayed, but controlbar does not know solutionveiw, yet...
                }
                if (solutionView != null)
                {
                    // The hardware tab switching only works if the tab control is the first child
                    // of the solution view.
                    TabControl solutionViewTabControl = (solutionView.Control as Control).Controls[0] as TabControl;
                    if (solutionViewTabControl != null)
                    {
                        solutionViewTabControl.Selected += new TabControlEventHandler(solutionViewTabControl_Selected);
                    }
                }
            }
            if (StandAlone)
            {
                //DtmCatalogCtrl
                dtmCatalogCtrl = ((IFrameworkWindow2)uiFramework.ControlBarFrameDictionary["DtmCatalog"]).Control as DtmCatalogCtrl;

                if (dtmCatalogCtrl == null)
                {
                    throw new SyritiaComponentNotFoundException("Dtm Catalog Control not defined in ControlBar!");
                }
                dtmCatalogCtrl.SelectedCatalogItemChanged += new EventHandler<SelectionChangedEventArgs>(dtmCatalogCtrl_SelectedCatalogItemChanged);
                dtmCatalogCtrl.ItemActivated += new EventHandler<SelectionChangedEventArgs>(dtmCatalogCtrl_ItemActivated);

                if (fdtTreeCtrl != null)
                {
                    fdtTreeCtrl.Initialize(syritiaFdtContainer);
                }

                dtmCatalogCtrl.Initialize(syritiaFdtContainer, fdtMediator.DTMCatalogShowGroupBars);
            }
            else
            {
                if (fdtTreeCtrl != null)
                {
                    fdtTreeCtrl.Initialize(syritiaFdtContainer);
                }

                //Get Catalog control from current environment
                IContext ctx = uiFramework.GetContext(CurrentDtmCatalogCtrlName);
                ctx.ValueChanged += new ContextValueChangedEventHandler(currentDtmCatalogCtrl_ValueChanged);
            }
        }

        /// <summary>
        /// Event handler that is called if value of context was changed.<para/>
        /// This is used for adjusting the curretn Dtm Catalog cotrol within whiteboard environment.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void currentDtmCatalogCtrl_ValueChanged(object sender, ContextValueChangedEventArgs e)
        {
            // Return if the local storage is (re-)resetted
            if (e.NewValue == null)
            {
                // On reset only the selection handler is detached. It throws if no catalog was
                // ever set.
                dtmCatalogCtrl.SelectedCatalogItemChanged -= new EventHandler<SelectionChangedEventArgs>(dtmCatalogCtrl_SelectedCatalogItemChanged);
                dtmCatalogCtrl = null;
                return;
            }

            // A replaced catalog does not have its previous handler removed first.
            dtmCatalogCtrl = (DtmCatalogCtrl)e.NewValue;

            //Initialize new DtmCatalogCtrl
            dtmCatalogCtrl.SelectedCatalogItemChanged += new EventHandler<SelectionChangedEventArgs>(dtmCatalogCtrl_SelectedCatalogItemChanged);
            dtmCatalogCtrl.Initialize(syritiaFdtContainer, fdtMediator.DTMCatalogShowGroupBars);
        }

        #endregion Initialize
        #region User project interface implementation

        /// <summary>
        /// loads a mobile tool project
        /// </summary>
        private void InternalLoadMPProject(string projectName)
        {
            if (mpAvailable)
            {
                mpProjectName = projectName;
                try
                {
                    // The MP tool is closed before opening, so only one MP project is loaded at a
                    // time. A ToolNotAccessibleException is logged and shown, and the name is
                    // still recorded.
                    toolProviderMP.CloseProject();
                    toolProviderMP.OpenProject(projectName);
                }
                catch (ToolNotAccessibleException)
                {
                    signalConnectionService.MessageLog.LocalizableMessage("MPFatalError@SignalConnectionCommonResources", null, null, new Uri("SyritiaMsgHelp://Tool#0009"), MessageSeverity.ErrorRTF);
                    signalConnectionService.MessageLogs.Show("General");
                }
            }
        }

        /// <summary>
        /// Creates a new project.
        /// </summary>
        private void InternalNewProject()
        {
            // In standalone mode a cancelled or failed save prompt aborts creation and leaves the
            // current project untouched.
            if (StandAlone)
            {
                // Make sure to save the current project first
                if (!SaveCurrentProject())
                {
                    return;
                }
            }

            // Avoid update of UI during creation process
            if (connectionView != null)
            {
                connectionView.DelayProviderContentsChange = true;
            }

            // This is true in standalone mode or when called from inside this component. Only a
            // call through NewProject outside standalone mode asks the tool-mediator component
            // instead.
            if (StandAlone || (!callTroughInterface))
            {
                toolProviderFdt.NewProject(null);

                if (mpAvailable)
                {
                    try
                    {
                        toolProviderMP.CloseProject();
                    }
                    catch (ToolNotAccessibleException)
                    {
                        signalConnectionService.MessageLog.LocalizableMessage("MPFatalError@SignalConnectionCommonResources", null, null, new Uri("SyritiaMsgHelp://Tool#0009"), MessageSeverity.ErrorRTF);
                        signalConnectionService.MessageLogs.Show("General");
                    }
                    // The MP name is cleared even if closing the MP tool failed, so the next save
                    // records no MP project.
                    mpProjectName = string.Empty;
                }
            }
            else
            {
                //Ask other component to create a new project
                //This is needed, if another component (e.g. to show tree views) is created 
                //after the IO Mapping (which doesn't patch the menu)
                IToolCaller vc = componentFramework.GetComponent("BelneVel.TreeViews.ToolMediator.ToolMediatorComponent") as IToolCaller;

                if (vc == null)
                {
                    throw new ServiceNotFoundException("IToolCaller");
                }

                vc.OpenTool("VC", "Fdt");
            }

            // Send event that connections are starting to load
            if (ConnectionsLoading != null)
            {
                ConnectionsLoading(this, EventArgs.Empty);
            }

            // Clear Connection-/Group-/Splits-List information via IConnectionToolPersistence interface
            IConnectionToolPersistence connectionToolPersistence = signalConnectionService as IConnectionToolPersistence;
            if (connectionToolPersistence != null)
            {
                connectionToolPersistence.ClearConnections();
                connectionToolPersistence.ClearGroupInfo();
                connectionToolPersistence.ClearSplitInfo();
            }

            // An empty name marks the project as never saved. Save then shows the Save As dialog,
            // and outside standalone mode Modified reports true.
            visualConfigProjectName = string.Empty;
            projectOpen = true;
            if (connectionView != null)
            {
                connectionView.ProjectOpen = true;
            }
            // With a null path and projectOpen true, the caption becomes the resource text for a
            // new project.
            SetMainFormProjectInfo(null);

            //give providers opportunity to react to new project
            foreach (ISignalProvider provider in signalConnectionService.SignalProviders)
            {
                try
                {
                    provider.ProjectNew();
                }
                catch (ProjectException e)
                {
                    string message = string.Format(CultureInfo.InvariantCulture, "An error in ISignalProvider.ProjectNew occurred, provider: {0}, message: {1}", provider.DisplayName, e.Message);
                    signalConnectionService.MessageLog.Message(message, MessageSeverity.Error);
                    Tracing.BelneVelVisualConfigMediatorImpl.TraceEvent(TraceEventType.Error, 0, message);
                }
            }
            if (connectionView != null)
            {
                connectionView.DelayProviderContentsChange = false;
            }
        }

        /// <summary>
        /// Handler for modification events of signal providers and connection tool persistence
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event paramters</param>
        private void connectionToolPersistence_ModificationChanged(object sender, EventArgs e)
        {
            OnModificationChanged();
        }

        /// <summary>
        /// Handler for modification events of signal providers and connection tool persistence
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event paramters</param>
        private void provider_ModificationChanged(object sender, EventArgs e)
        {
            OnModificationChanged();
        }

        /// <summary>
        /// Raise the ModificationChanged event.
        /// </summary>
        protected virtual void OnModificationChanged()
        {
            if (ModificationChanged != null)
            {
                ModificationChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Opens a user project.<para/>
        /// Handles UI events!
        /// </summary>
        private void OpenProjectCommand()
        {
            // Make sure to save the current project first
            if (StandAlone)
            {
                if (!SaveCurrentProject())
                {
                    // Cancel opening of new project
                    return;
                }
            }

            // The dialog starts in the folder of the current project, if there is one.
            string projectName = ShowProjectOpenDialog(visualConfigProjectName);

            if (string.IsNullOrEmpty(projectName))
            {
                // Cancel
                return;
            }

            // A failed open still closes whatever state was half loaded. Because the caller saved
            // first, InternalCloseProject normally asks nothing more.
            if (!InternalOpenProject(projectName))
            {
                signalConnectionService.MessageLog.LocalizableMessage("ErrorLoadingProject@SignalConnectionCommonResources", null, null, new Uri("SyritiaMsgHelp://VisualConfig#0013"), MessageSeverity.WarningRTF);
                // Close project
                InternalCloseProject();

                // reset MP project name
                mpProjectName = string.Empty;
            }
        }

        /// <summary>
        /// Updates menu of command "SaveProjectCommand"
        /// </summary>
        /// <returns>The command states</returns>
        private CommandStates SaveProjectCommandState()
        {
            if (!projectOpen)
            {
                // Save menu is disabled when no project is open
                return CommandStates.Disabled;
            }
            else
            {
                // Masking out Checked keeps the menu entry unticked while it stays enabled.
                return CommandStates.Enabled & ~CommandStates.Checked;
            }
        }

        /// <summary>
        /// Saves the current project under its current name, or using safe as dialog.
        /// </summary>
        private void SaveProjectCommand()
        {
            // A project with a name is saved silently to its current path. An unnamed one asks
            // once, and cancelling writes nothing.
            string projectName = visualConfigProjectName;

            // If it is a new project
            if (string.IsNullOrEmpty(projectName))
            {
                projectName = ShowProjectSaveAsDialog(null);
            }

            if (!string.IsNullOrEmpty(projectName))
            {
                InternalSaveProject(projectName);
            }
        }

        /// <summary>
        /// Saves current project under a new name.
        /// </summary>
        private void SaveProjectAs()
        {
            // Save As always asks, starting in the current project's folder.
            string projectName = ShowProjectSaveAsDialog(visualConfigProjectName);

            if (!string.IsNullOrEmpty(projectName))
            {
                InternalSaveProject(projectName);
            }
        }

        /// <summary>
        /// Closes the current project.<para/>
        /// </summary>
        private void InternalCloseProject()
        {
            if (StandAlone)
            {
                // In standalone mode, cancelling the save prompt keeps the project open.
                if (!SaveCurrentProject())
                {
                    return;
                }
            }

            // Avoid update of UI during closing process
            if (connectionView != null)
            {
                connectionView.DelayProviderContentsChange = true;

                // Closes VisualConfig project view
                connectionView.ProjectOpen = false;
            }

            if (StandAlone || (!callTroughInterface))
            {
                toolProviderFdt.CloseProject();
                if (mpAvailable)
                {
                    try
                    {
                        toolProviderMP.CloseProject();
                    }
                    catch (ToolNotAccessibleException)
                    {
                        signalConnectionService.MessageLog.LocalizableMessage("MPFatalError@SignalConnectionCommonResources", null, null, new Uri("SyritiaMsgHelp://Tool#0009"), MessageSeverity.ErrorRTF);
                        signalConnectionService.MessageLogs.Show("General");
                    }
                    mpProjectName = string.Empty;
                }
            }

            // Clear Connection-/Group-/Splits-List information via IConnectionToolPersistence interface
            IConnectionToolPersistence connectionToolPersistence = signalConnectionService as IConnectionToolPersistence;
            if (connectionToolPersistence != null)
            {
                connectionToolPersistence.ClearConnections();
                connectionToolPersistence.ClearGroupInfo();
                connectionToolPersistence.ClearSplitInfo();
            }

            visualConfigProjectName = string.Empty;
            // This must be cleared before SetMainFormProjectInfo so the caption becomes empty
            // rather than the text for a new project.
            projectOpen = false;
            SetMainFormProjectInfo(null);

            //give providers opportunity to react to closed project
            foreach (ISignalProvider provider in signalConnectionService.SignalProviders)
            {
                try
                {
                    provider.ProjectClose();
                }
                catch (ProjectException e)
                {
                    string message = string.Format(CultureInfo.InvariantCulture, "An error in ISignalProvider.ProjectClose occurred, provider: {0}, message: {1}", provider.DisplayName, e.Message);
                    signalConnectionService.MessageLogGeneral.Message(message, MessageSeverity.Error);
                    Tracing.BelneVelVisualConfigMediatorImpl.TraceEvent(TraceEventType.Error, 0, message);
                }
            }
            if (connectionView != null)
            {
                connectionView.DelayProviderContentsChange = false;
            }
        }

        /// <summary>
        /// Update the "Close project" item state.
        /// </summary>
        /// <returns>The command states</returns>
        private CommandStates CloseProjectCommandState()
        {
            if (!projectOpen)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return CommandStates.Enabled & ~CommandStates.Checked;
            }
        }

        /// <summary>
        /// Open mobile tool project
        /// </summary>
        private void OpenMPProject()
        {
            using (OpenFileDialog openProjectFileDialog = new OpenFileDialog())
            {
                openProjectFileDialog.Title = BelneVel.VisualConfig.Mediator.Properties.Resources.SelectMPProject;
                openProjectFileDialog.Filter = string.Format(CultureInfo.InvariantCulture, "{0} (*.{1})|*.{1}", BelneVel.VisualConfig.Mediator.Properties.Resources.MPProjectFiles, mpProjectExtension);
                openProjectFileDialog.DefaultExt = mpProjectExtension;

                if (openProjectFileDialog.ShowDialog() == DialogResult.OK)
                {
                    InternalLoadMPProject(openProjectFileDialog.FileName);
                }
            }
        }

        /// <summary>
        /// Update the "Open MP project" item state
        /// </summary>
        /// <returns>The command states</returns>
        private CommandStates OpenMPProjectCommandState()
        {
            // Loading an MP project needs both an open mapping project and a confirmed MP
            // configuration.
            if (!projectOpen || !mpAvailable)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return CommandStates.Enabled & ~CommandStates.Checked;
            }
        }
        #endregion User project interface implementation
        #region Service methods

        /// <summary>
        /// Checks whether current project is saved and asks to save when no save has been performed.
        /// </summary>
        /// <returns>True, if no unsaved changes were left or if user decided to continue without saving. False, 
        /// if user decided to cancel operation.</returns>
        private bool SaveCurrentProject()
        {
            // Nothing is asked when no project is open or nothing changed. The result is then
            // true, so callers go on.
            bool result = true;

            // Only if there is an open project
            if (projectOpen && Modified)
            {
                // Ask if user wants to save current project first
                DialogResult response = MessageBox.Show(BelneVel.VisualConfig.Mediator.Properties.Resources.UnsavedProject,
                    BelneVel.VisualConfig.Mediator.Properties.Resources.Save, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

                switch (response)
                {
                    case DialogResult.No:
                        break;
                    case DialogResult.Yes:
                        // If it is a new project
                        string projectName = visualConfigProjectName;
                        // A project that was never saved needs a file name first. Cancelling that
                        // dialog counts like Cancel and returns false.
                        if (string.IsNullOrEmpty(projectName))
                        {
                            projectName = ShowProjectSaveAsDialog(null);
                        }
                        if (!string.IsNullOrEmpty(projectName))
                        {
                            // After a save the result stays true even though InternalSaveProject
                            // does not report failure.
                            InternalSaveProject(projectName);
                        }
                        else
                        {
                            result = false;
                        }
                        break;
                    case DialogResult.Cancel:
                        result = false;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Opens the IO-Mapping editor window, if it isn't already open.
        /// </summary>
        private void OpenIOMapping()
        {
            if (connectionView != null)
            {
                //look in open editors if there is already one containing the connection view
                foreach (IEditorFrame2 editor in uiFramework.Editors)
                {
                    if (editor.Control == connectionView)
                    {
                        editor.Activate();
                        //"connectionView" is already opened
                        return;
                    }
                }

                //assume the control has been closed.
                connectionView.Dispose();
            }
            //create a new (empty or preloaded) connection view
            connectionView = new ConnectionToolControl();

            IEditorFrame2 editorFrame = uiFramework.OpenEditorWindow("IOMappingDocument", connectionView);
            ICommonResourceService2 resourceService = (ICommonResourceService2)GetService(typeof(ICommonResourceService2));
            editorFrame.Caption = resourceService.GetString("IOMapping.Open");
            editorFrame.IconName = "WindowIOMapping.Icon";
            // The site is assigned after the frame is initialized, because Init uses the site's
            // services.
            editorFrame.EndInit();

            connectionView.Site = this.Site;
            connectionView.Init();

            // A view created while a project is already open must be told so. Otherwise it stays
            // in its closed state.
            if (projectOpen)
            {
                connectionView.ProjectOpen = true;
                connectionView.DelayProviderContentsChange = false;
            }

        }

        /// <summary>
        /// Update the "Open I/O mapping" item state
        /// </summary>
        /// <returns>The command states</returns>
        private CommandStates OpenIOMappingState()
        {
            if (!projectOpen)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return CommandStates.Enabled & ~CommandStates.Checked;
            }
        }

        /// <summary>
        /// Open the project open dialog.<para/>
        /// Empty if dialog was cancelled.
        /// </summary>
        /// <param name="currentProjectName">Current project file name.</param>
        /// <returns>New project file name or empty string if dialog was cancelled</returns>
        private string ShowProjectOpenDialog(string currentProjectName)
        {
            string projectName = String.Empty;
            using (OpenFileDialog openProjectFileDialog = new OpenFileDialog())
            {
                openProjectFileDialog.Title = BelneVel.VisualConfig.Mediator.Properties.Resources.OpenVisualConfigProject;
                openProjectFileDialog.Filter = string.Format(CultureInfo.InvariantCulture, "{0} (*.{1})|*.{1}", BelneVel.VisualConfig.Mediator.Properties.Resources.VisualConfigProjectFiles, projectFileExtension);
                openProjectFileDialog.DefaultExt = projectFileExtension;

                if (!String.IsNullOrEmpty(currentProjectName))
                {
                    openProjectFileDialog.InitialDirectory = Path.GetDirectoryName(currentProjectName);
                }

                if (openProjectFileDialog.ShowDialog() == DialogResult.OK)
                {
                    projectName = openProjectFileDialog.FileName;
                }
            }
            return projectName;
        }

        /// <summary>
        /// Open the project save as dialog.<para/>
        /// Empty if dialog was cancelled.
        /// </summary>
        /// <param name="currentProjectName">Current project file name.</param>
        /// <returns>New project file name or empty string if dialog was cancelled</returns>
        private string ShowProjectSaveAsDialog(string currentProjectName)
        {
            string projectName = String.Empty;
            using (SaveFileDialog saveProjectFileDialog = new SaveFileDialog())
            {
                saveProjectFileDialog.Title = BelneVel.VisualConfig.Mediator.Properties.Resources.SaveVisualConfigProject;
                saveProjectFileDialog.Filter = string.Format(CultureInfo.InvariantCulture, "{0} (*.{1})|*.{1}", BelneVel.VisualConfig.Mediator.Properties.Resources.VisualConfigProjectFiles, projectFileExtension);
                saveProjectFileDialog.DefaultExt = projectFileExtension;

                if (!String.IsNullOrEmpty(currentProjectName))
                {
                    saveProjectFileDialog.InitialDirectory = Path.GetDirectoryName(currentProjectName);
                }

                if (saveProjectFileDialog.ShowDialog() == DialogResult.OK)
                {
                    projectName = saveProjectFileDialog.FileName;
                }
            }
            return projectName;
        }


        /// <summary>
        /// Opens the project with the specified name.
        /// </summary>
        /// <param name="projectName">Name of the project that should be opened</param>
        /// <returns>true, if project could be openend without error, false if error was reported</returns>
        private bool InternalOpenProject(string projectName)
        {
            // Avoid update of UI during opening process
            connectionView.DelayProviderContentsChange = true;

            string projectFileName = projectName;

            ProjectInformation projectInformation;
            FileStream stream = null;
            try
            {
                // Only InvalidOperationException, which XmlSerializer raises for malformed
                // content, is turned into a false return. Other I/O exceptions, such as a missing
                // file, propagate to the caller.
                XmlSerializer serializer = new XmlSerializer(typeof(ProjectInformation));
                stream = new FileStream(projectFileName, FileMode.Open);
                projectInformation = serializer.Deserialize(stream) as ProjectInformation;
            }
            catch (InvalidOperationException)
            {
                if (stream != null)
                {
                    stream.Close();
                }
                connectionView.DelayProviderContentsChange = false;
                return false;
            }
            stream.Close();

            // This is the same branch rule as in new, close and save. The FDT and MP sub-projects
            // are handled here unless a host caller opened through the public interface outside
            // standalone mode. In that case another component is asked to open the tool instead.
            if (StandAlone || (!callTroughInterface))
            {
                if (mpAvailable)
                {
                    // A missing or empty MP project reference is not an error. The MP tool is
                    // closed instead, so no MP project from before stays loaded.
                    if (!string.IsNullOrEmpty(projectInformation.MPProjectFileName) && File.Exists(projectInformation.MPProjectFileName))
                    {
                        InternalLoadMPProject(projectInformation.MPProjectFileName);
                    }
                    else
                    {
                        try
                        {
                            toolProviderMP.CloseProject();
                        }
                        catch (ToolNotAccessibleException)
                        {
                            signalConnectionService.MessageLog.LocalizableMessage("MPFatalError@SignalConnectionCommonResources", null, null, new Uri("SyritiaMsgHelp://Tool#0009"), MessageSeverity.ErrorRTF);
                            signalConnectionService.MessageLogs.Show("General");
                        }
                        mpProjectName = string.Empty;
                    }
                }
                // The FDT sub-project lives beside the project file with the same base name. For
                // example, C:\p\line.prj maps to C:\p\line.fdt. The group, split and connection
                // lists below use .grp, .spl and .cnl the same way.
                projectFileName = Path.ChangeExtension(projectName, fdtProjectExtension);

                // When an outdated, modified Project gets opened, an lock file may exist which prevents loading.
                if (File.Exists(projectFileName))
                {
                    string oldFdtName = string.Empty;
                    if (!string.IsNullOrEmpty(visualConfigProjectName))
                    {
                        oldFdtName = Path.ChangeExtension(visualConfigProjectName, fdtProjectExtension);
                    }
                    // The lock file is deleted only when a different FDT project is being opened.
                    // Reopening the current project's own FDT file keeps its lock. When no project
                    // was loaded before, oldFdtName is empty and always differs.
                    if ((oldFdtName != projectFileName) && (File.Exists(projectFileName + ".LOCK")))
                    {
                        // The user is only informed before the deletion and cannot decline it.
                        MessageBox.Show(uiFramework.UIParent as IWin32Window, BelneVel.VisualConfig.Mediator.Properties.Resources.FdtLockDelete, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        File.Delete(projectFileName + ".LOCK");
                    }
                    // Just open fdt sub project when project exists
                    if (!toolProviderFdt.OpenProject(projectFileName))
                    {
                        // Cancel opening of project
                        connectionView.DelayProviderContentsChange = false;
                        return false;
                    }
                }
            }
            else
            {
                //Ask other component to open the project
                //This is needed, if another component (e.g. to show tree views) is created 
                //after the IO Mapping (which doesn't patch the menu)
                IToolCaller vc = componentFramework.GetComponent("BelneVel.TreeViews.ToolMediator.ToolMediatorComponent") as IToolCaller;

                if (vc == null)
                {
                    throw new ServiceNotFoundException("IToolCaller");
                }

                vc.OpenTool("VC", "Fdt");
            }

            foreach (ISignalProvider provider in signalConnectionService.SignalProviders)
            {
                try
                {
                    // Providers receive the .prj path as a file URI and react after the
                    // sub-projects are loaded but before the connection lists are read. A
                    // ProjectException from one provider is logged and does not stop the others.
                    provider.ProjectOpen(new Uri(@"file://" + projectName, UriKind.Absolute));
                }
                catch (ProjectException e)
                {
                    string message = string.Format(CultureInfo.InvariantCulture, "An error in ISignalProvider.ProjectOpen occurred, provider: {0}, message: {1}", provider.DisplayName, e.Message);
                    signalConnectionService.MessageLogGeneral.Message(message, MessageSeverity.Error);
                    Tracing.BelneVelVisualConfigMediatorImpl.TraceEvent(TraceEventType.Error, 0, message);
                }
            }

            SetMainFormProjectInfo(projectName);

            // Send event that connections are starting to load
            if (ConnectionsLoading != null)
            {
                ConnectionsLoading(this, EventArgs.Empty);
            }

            ConnectionList connectionList = new ConnectionList(signalConnectionService);

            // Load Connection-/Group-/Splits-List information via IConnectionToolPersistence interface
            IConnectionToolPersistence connectionToolPersistence = signalConnectionService as IConnectionToolPersistence;
            try
            {
                // Load Group-/Splits-List
                projectFileName = Path.ChangeExtension(projectName, groupListExtension);
                if (File.Exists(projectFileName))
                {
                    XmlSerializer groupListSerializer = new XmlSerializer(typeof(SerializedGroupSignalList));
                    using (FileStream groupListStream = new FileStream(projectFileName, FileMode.Open))
                    {
                        // If the root of the group or split file does not deserialize to the
                        // expected list type, the as cast passes null to the persistence layer.
                        connectionToolPersistence.LoadGroupInfo(groupListSerializer.Deserialize(groupListStream) as IList<GroupSignal>);
                    }
                }
                projectFileName = Path.ChangeExtension(projectName, splitListExtension);
                if (File.Exists(projectFileName))
                {
                    XmlSerializer splitListSerializer = new XmlSerializer(typeof(SerializedSplitSignalList));
                    using (FileStream splitListStream = new FileStream(projectFileName, FileMode.Open))
                    {
                        connectionToolPersistence.LoadSplitInfo(splitListSerializer.Deserialize(splitListStream) as IList<SplitSignal>);
                    }
                }

                // Load Connection List
                projectFileName = Path.ChangeExtension(projectName, connectionListExtension);
                if (File.Exists(projectFileName))
                {
                    XmlSerializer connectionListSerializer = new XmlSerializer(typeof(SerializedConnectionList));
                    XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
                    // Ignore invalid characters since for backup reasons invalid characters are automatically replaced.
                    // This repairs massive import errors due to invalid (stored) characters.
                    xmlReaderSettings.CheckCharacters = false;
                    xmlReaderSettings.IgnoreWhitespace = true;
                    xmlReaderSettings.IgnoreComments = true;
                    xmlReaderSettings.IgnoreProcessingInstructions = true;
                    // An empty schema set means the reader performs no schema validation.
                    xmlReaderSettings.Schemas = new XmlSchemaSet();
                    using (XmlReader reader = XmlReader.Create(projectFileName, xmlReaderSettings))
                    {
                        // A file that fails to deserialize ends the open with false. Earlier
                        // steps, including provider ProjectOpen and any group or split data
                        // already loaded, are not undone.
                        connectionList.SerializableConnections = (List<Connection>)connectionListSerializer.Deserialize(reader);
                    }
                }
            }
            catch (InvalidOperationException)
            {
                connectionView.DelayProviderContentsChange = false;
                return false;
            }

            ValidateMultipleConnections(connectionList);

            // Load connection
            signalConnectionService.LoadConnections(connectionList);

            // The name and open flag are committed only on success, so a failed open keeps the
            // previous name and the modification rule stays consistent.
            visualConfigProjectName = projectName;
            projectOpen = true;
            connectionView.ProjectOpen = true;
            connectionView.DelayProviderContentsChange = false;

            return true;
        }

        /// <summary>
        /// Saves current project with specified name.<para/>
        /// Saves all files connected with the current project.
        /// </summary>
        /// <param name="projectName">Project file name</param>
        private void InternalSaveProject(string projectName)
        {
            // save connections and of signal provider
            ConnectionList currentConnections = signalConnectionService.SaveConnections() as ConnectionList;
            if (currentConnections != null)
            {
                string projectFileName = projectName;

                // Save project information
                ProjectInformation projectInformation = new ProjectInformation();
                projectInformation.MPProjectFileName = mpProjectName;
                // Version lookup failures are swallowed, so the .prj file is written without a
                // version, and GetProjectVersion then returns null for it.
                try
                {
                    FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
                    projectInformation.Version = versionInfo.ProductVersion;
                }
                catch
                {
                    // Just do nothing
                }
                XmlSerializer projectInformationSerializer = new XmlSerializer(typeof(ProjectInformation));
                // FileMode.Create truncates an existing file, so each save fully replaces the
                // .prj, .grp, .spl and .cnl files.
                using (var projectInformationStream = new FileStream(projectFileName, FileMode.Create))
                {
                    projectInformationSerializer.Serialize(projectInformationStream, projectInformation);
                }

                // Save project
                if (StandAlone || (!callTroughInterface))
                {
                    projectFileName = Path.ChangeExtension(projectName, fdtProjectExtension);
                    toolProviderFdt.SaveProject(projectFileName);
                }

                // Save Connection-/Group-/Splits-List information via IConnectionToolPersistence interface
                IConnectionToolPersistence connectionToolPersistence = signalConnectionService as IConnectionToolPersistence;

                // Save Group-/Splits-List
                projectFileName = Path.ChangeExtension(projectName, groupListExtension);
                XmlSerializer signalGroupListSerializer = new XmlSerializer(typeof(SerializedGroupSignalList));
                using (var signalGroupListStream = new FileStream(projectFileName, FileMode.Create))
                {
                    SerializedGroupSignalList serializedSignalGroupsList = new SerializedGroupSignalList();
                    serializedSignalGroupsList.AddRange(connectionToolPersistence.SaveGroupInfo());
                    signalGroupListSerializer.Serialize(signalGroupListStream, serializedSignalGroupsList);
                }
                // Each changed flag is cleared right after its file is written, so Modified turns
                // false only for the parts already stored.
                connectionToolPersistence.GroupInfoChanged = false;

                projectFileName = Path.ChangeExtension(projectName, splitListExtension);
                XmlSerializer signalSplitListSerializer = new XmlSerializer(typeof(SerializedSplitSignalList));
                using (var signalSplitListStream = new FileStream(projectFileName, FileMode.Create))
                {
                    SerializedSplitSignalList serializedSplitsList = new SerializedSplitSignalList();
                    serializedSplitsList.AddRange(connectionToolPersistence.SaveSplitInfo());
                    signalSplitListSerializer.Serialize(signalSplitListStream, serializedSplitsList);
                }
                connectionToolPersistence.SplitInfoChanged = false;

                // Save Connection List
                projectFileName = Path.ChangeExtension(projectName, connectionListExtension);
                XmlSerializer connectionListSerializer = new XmlSerializer(typeof(SerializedConnectionList));
                using (var connectionListStream = new FileStream(projectFileName, FileMode.Create))
                {
                    SerializedConnectionList serializedConnectionList = new SerializedConnectionList();
                    serializedConnectionList.AddRange(currentConnections.SerializableConnections);
                    connectionListSerializer.Serialize(connectionListStream, serializedConnectionList);
                }
                connectionToolPersistence.ConnectionListChanged = false;
            }

            // save title
            visualConfigProjectName = projectName;

            foreach (ISignalProvider provider in signalConnectionService.SignalProviders)
            {
                try
                {
                    // The project file written here ends in .prj, not .fdt; providers receive that
                    // path as a file URI.
                    provider.ProjectSave(new Uri(@"file://" + projectName, UriKind.Absolute));
                }
                catch (ProjectException e)
                {
                    string message = string.Format(CultureInfo.InvariantCulture, "An error in ISignalProvider.ProjectSave occurred, provider: {0}, message: {1}", provider.DisplayName, e.Message);
                    signalConnectionService.MessageLogGeneral.Message(message, MessageSeverity.Error);
                    Tracing.BelneVelVisualConfigMediatorImpl.TraceEvent(TraceEventType.Error, 0, message);
                }
            }

            SetMainFormProjectInfo(projectName);
        }

        /// <summary>
        /// Validation hook for connections, splits and groups of a deserialized connection list.
        /// No checks are performed.
        /// </summary>
        /// <param name="connectionList">Connection list from deserialized data file</param>
        private static void ValidateMultipleConnections(ConnectionList connectionList)
        {
        }

        /// <summary>
        /// Print preview the signal connection document.
        /// </summary>
        private void PrintIOPreview()
        {
            // Both print commands check for printers first. Without an installed printer, the
            // print document would have no target.
            if (PrinterSettings.InstalledPrinters.Count == 0)
            {
                MessageBox.Show(BelneVel.VisualConfig.Mediator.Properties.Resources.NoPrinterInstalled,
                    BelneVel.VisualConfig.Mediator.Properties.Resources.CaptionPrinterError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            //Set the print controller to use for the preview
            connectionView.PrintSignalDocument.PrintController = new SignalConnectionPrintController();

            //Build the image to print using a print controller.
            connectionView.PrintItems();

            //Create, setup and show the preview dialog
            using (PrintPreviewDialog printPreviewDialog = new PrintPreviewDialog())
            {
                printPreviewDialog.Document = connectionView.PrintSignalDocument;
                printPreviewDialog.Width = 480;
                printPreviewDialog.Height = 640;
                // This throws ConfigurationMissingException if the UI framework section is
                // missing.
                UIFrameworkConfiguration uiFrameworkConfiguration = ReadConfiguration("Syritia.UIFramework") as UIFrameworkConfiguration;
                ICommonResourceService2 resourceService = (ICommonResourceService2)GetService(typeof(ICommonResourceService2));
                printPreviewDialog.Icon = resourceService.GetIcon(uiFrameworkConfiguration.ApplicationIcon);
                printPreviewDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Print the signal connection document.
        /// </summary>
        private void PrintIO()
        {
            if (PrinterSettings.InstalledPrinters.Count == 0)
            {
                MessageBox.Show(BelneVel.VisualConfig.Mediator.Properties.Resources.NoPrinterInstalled,
                    BelneVel.VisualConfig.Mediator.Properties.Resources.CaptionPrinterError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            using (PrintDialog printDialog = new PrintDialog())
            {
                printDialog.AllowSomePages = true;
                printDialog.Document = connectionView.PrintSignalDocument;
                if (printDialog.ShowDialog() == DialogResult.OK)
                {
                    //Set the print controller to use for the preview
                    connectionView.PrintSignalDocument.PrintController = new SignalConnectionPrintController();

                    //Build the image to print using a print controller.
                    connectionView.PrintItems();

                    connectionView.PrintSignalDocument.Print();
                }
            }
        }

        /// <summary>
        /// Update the "Print I/O mapping" item state
        /// </summary>
        /// <returns>The command states</returns>
        private CommandStates PrintIOCommandState()
        {
            // Printing is enabled only while the I/O mapping editor is the current editor and a
            // project is open.
            if ((uiFramework != null) && 
                (uiFramework.CurrentEditor != null) &&
                (uiFramework.CurrentEditor.DocumentType == "IOMappingDocument") &&
                projectOpen)
            {
                return CommandStates.Enabled & ~CommandStates.Checked;
            }
            else
            {
                return CommandStates.Disabled;
            }
        }

        /// <summary>
        /// Test for function block diagram support
        /// </summary>
        private void TestAddFbd()
        {
            bool nameFound;
            int  labelIndex = 0;
            // This searches for the first free number starting at 1. For example, with editors
            // named MyFBDSample1 and MyFBDSample2 open, the loop stops at labelIndex 3.
            do
            {
                labelIndex++;
                nameFound = false;
                foreach (IEditorFrame2 editor in uiFramework.Editors)
                {
                    if (editor.Caption == "MyFBDSample" + labelIndex.ToString(CultureInfo.InvariantCulture))
                    {
                        nameFound = true;
                        break;
                    }
                }
            } while (nameFound);
        }


        /// <summary>
        /// Executes the Test method
        /// </summary>
        private void Test()
        {
            ISignalViewControlService signalViewControlService = GetService(typeof(ISignalViewControlService)) as ISignalViewControlService;
            ConnectionControlEnum focusedConnectionControl = signalViewControlService.FocusedConnectionControl;
            switch (focusedConnectionControl)
            {
                case ConnectionControlEnum.OutputTree:
                case ConnectionControlEnum.InputList:
                case ConnectionControlEnum.Connections:
                    IList<ConnectableSignal> left = signalViewControlService.SelectedSignalsLeft;
                    IList<ConnectableSignal> right = signalViewControlService.SelectedSignalsRight;
                    IList<ConnectedItem> rightTopSignal = signalViewControlService.SelectedConnectionsDetailedView;
                    break;
            }

            foreach (ISignalProvider provider in signalConnectionService.SignalProviders)
            {
                if (provider.DisplayName == "KR C E/As")
                {
                    connectionView.ProviderSignalsChangedHandlingMethodTest(provider, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Obtains the necessary configuration or throws a ConfigurationMissingException, if the mandatory 
        /// configuration is not found.
        /// </summary>
        /// <param name="configSectionName">Configuration key index in Configuration.config, Section "General"</param>
        /// <returns>The associated configuration.</returns>
        private object ReadConfiguration(string configSectionName)
        {
            // This throws instead of returning null, so callers may use the result directly.
            object configuration = ConfigurationService.ReadConfiguration(configSectionName);
            if (configuration == null)
            {
                throw new ConfigurationMissingException(configSectionName);
            }
            return configuration;
        }

        /// <summary>
        /// Attaches the uiFramework events.
        /// </summary>
        private void AttachUIFrameworkEvents()
        {
            // The status flag keeps these handlers from being added or removed twice.
            if (uiFrameworkEventsAttachStatus == EventAttachStatus.NoEventsAttached)
            {
                uiFramework.SelectedObjectChanged += new EventHandler(uiFramework_SelectedObjectChanged);
                uiFramework.ApplicationClosing += new CancelEventHandler(uiFramework_ApplicationClosing);

                uiFrameworkEventsAttachStatus = EventAttachStatus.EventsAttached;
            }
        }

        /// <summary>
        /// Detaches the uiFramework events.
        /// </summary>
        private void DetachUIFrameworkEvents()
        {
            if (uiFrameworkEventsAttachStatus == EventAttachStatus.EventsAttached)
            {
                uiFramework.ApplicationClosing -= new CancelEventHandler(uiFramework_ApplicationClosing);
                uiFramework.SelectedObjectChanged -= new EventHandler(uiFramework_SelectedObjectChanged);

                uiFrameworkEventsAttachStatus = EventAttachStatus.NoEventsAttached;
            }
        }
        #endregion Service methods

        #region Event handling methods

        /// <summary>
        /// Handles the existence of all required components.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arguments</param>
        private void ComponentFramework_StartupCompleted(object sender, EventArgs e)
        {
            // The order matters. The services must exist before the message log, controls and tool
            // providers use them.
            InitializeServices();

            // Register change handler at connection tool persistence
            (signalConnectionService as IConnectionToolPersistence).ModificationChanged += new EventHandler(connectionToolPersistence_ModificationChanged);

            InitializeMessageHandling();
            InitializeControls();

            // The existing comment explains InteractiveMode. The unique-name settings are fixed to
            // on for every project handled here.
            fdtMediator.InteractiveMode = false;   // Function module editor are embedded into IOMapping
            fdtMediator.UseUniqueNames = true;
            fdtMediator.UniqueNamesAlwaysOn = true;

            // Get the MP tool provider if available
            if (ComponentFramework.IsComponentAvailable("BelneVel.ToolMediator.ToolMediatorMP"))
            {
                toolProviderMP = (ITool)ComponentFramework.GetComponent("BelneVel.ToolMediator.ToolMediatorMP");
                // Initialize MP version, get MPApplication object
                if (StandAlone)
                {
                    ((IAIF)toolProviderMP).InitializeMP();
                }
            }
            toolProviderFdt = (ITool)ComponentFramework.GetComponent("BelneVel.ToolMediator.ToolMediatorFdt");

            // Check whether an MP signal provider is configured
            SignalProviderConfiguration[] signalProviders = (SignalProviderConfiguration[])ConfigurationService.ReadConfiguration("Syritia.SignalConnection.SignalProviders");
            foreach (SignalProviderConfiguration signalprovider in signalProviders)
            {
                if (signalprovider.ComponentName == "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter" || signalprovider.ComponentName == "BelneVel.SignalConnection.KrcIoAdapter.MpAdapterProxy")
                {
                    mpAvailable = true;
                    break;
                }
            }
            // MP is enabled only when both the tool component and one of the two MP adapters are
            // configured. Either one alone disables MP and logs a configuration warning.
            if ((toolProviderMP != null && !mpAvailable) || (toolProviderMP == null && mpAvailable))
            {
                toolProviderMP = null;
                mpAvailable = false;
                signalConnectionService.MessageLog.LocalizableMessage("MPConfigurationFailure@SignalConnectionCommonResources", null, null, new Uri("SyritiaMsgHelp://VisualConfig#0011"), MessageSeverity.WarningRTF, "'BelneVel.Tool.Configuration', 'Syritia.SyritiaComponentFramework.Components', 'Syritia.SignalConnection.SignalProviders'");
            }

            if (StandAlone)
            {
                IServiceContainer serviceContainer = (IServiceContainer)GetService(typeof(IServiceContainer));
                // This registers the MP application, or null when MP is unavailable, as a service
                // for other components.
                serviceContainer.AddService(typeof(SYRITIALib.Application), MPApplication);
            }

            // Achieve event when providers data has changed
            foreach (ISignalProvider provider in signalConnectionService.SignalProviders)
            {
                // Only providers present at startup are subscribed. Any change they report is
                // forwarded as ModificationChanged.
                provider.ModificationChanged += provider_ModificationChanged;
            }

            if (StandAlone)
            {
                // The editor is opened only after the UI has loaded, and it starts with an empty
                // project.
                uiFramework.Loaded += new EventHandler(uiFramework_Loaded);
            }
        }

        /// <summary>
        /// Method is called after UIFramework has loaded completely
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void uiFramework_Loaded(object sender, EventArgs e)
        {
            if (StandAlone)
            {
                OpenIOMapping();

                if (!projectOpen)
                {
                    // If nothing was opened during startup, a new unsaved project is created so
                    // the editor always has a project.
                    InternalNewProject();
                }
            }
        }

        /// <summary>
        /// This event handler is called when the selected node is outside Cassandra 
        /// (SYRITIA Framework).
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void uiFramework_SelectedObjectChanged(object sender, EventArgs e)
        {
            if (fdtTreeCtrl != null)
            {
                // External selections are mirrored into the tree. Anything that is not a project
                // node clears the tree selection.
                fdtTreeCtrl.SelectedNode = GetSelectedObject(uiFramework.SelectedObject) as IProjectNode;
            }

            if (!StandAlone) //in case of FC2 control-environment
            {
                // Inside a host the FDT editor mode is reset first. It is turned on again only
                // when a project node is selected.
                fdtMediator.ActiveControl = ActiveControlType.NoEmbeddedMainFunctionControl;
                IProjectNode projectNode = GetSelectedObject(uiFramework.SelectedObject) as IProjectNode;
                if (projectNode != null)
                {
                    //"KR C E/As"-Ctrl
                    fdtMediator.ActiveControl = ActiveControlType.FdtEditor;

                    if (uiFramework.FocusedFrameworkWindow != null && uiFramework.FocusedFrameworkWindow.Control is Control &&
                        ((Control)uiFramework.FocusedFrameworkWindow.Control).Name == "SolutionView")
                    {
                        TabControl solutionViewTabControl = (uiFramework.FocusedFrameworkWindow.Control as Control).Controls[0] as TabControl;
                        if (solutionViewTabControl != null && solutionViewTabControl.TabCount > 0)
                        {
                            // The selected tab is remembered as the hardware tab, so later focus
                            // or tab changes can switch back to FDT editor mode.
                            hardwareTabPage = solutionViewTabControl.SelectedTab;
                        }
                    }

                    projectNode.SyritiaFdtContainer.MenuManager.OnSelectionChanged(projectNode);
                }
            }
        }

        /// <summary>
        /// Method is called by framework when is about to close
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">CancelEventArgs</param>
        private void uiFramework_ApplicationClosing(object sender, CancelEventArgs e)
        {
            // Check project is saved, already done in InternalCloseProject()
            if (StandAlone)
            {
                // Abort closing if anything went wrong 
                if (!SaveCurrentProject())
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Method is called by FdtTreeCtrl when user need to select FdtCommChannel
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">FdtChannelProxySelectionRequiredEventArgs</param>
        /// <returns>Selection FdtChannelProxy (IFdtChannelProxy)</returns>
        private IFdtChannelProxy fdtTreeCtrl_FdtChannelProxySelectionRequired(object sender, FdtChannelProxySelectionRequiredEventArgs e)
        {
            IFdtChannelProxy resutlt = null;
            using (FdtChannelProxySelection fdtChannelProxySelection = new FdtChannelProxySelection())
            {
                resutlt = fdtChannelProxySelection.ShowFdtChannelProxySelection(e.UsableFdtChannelProxies, mainWinHandle);
            }
            return resutlt;
        }

        /// <summary>
        /// Handler for focused control of embedded editor changed event
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void fdtControl_FocusedFrameworkWindowChanged(object sender, EventArgs e)
        {
            fdtMediator.ActiveControl = ActiveControlType.NoEmbeddedMainFunctionControl;
            if (uiFramework.FocusedFrameworkWindow != null)
            {
                // The tree is a control bar window, but it is given editor status. Its last node
                // selection is then republished so the menus match it again.
                if (uiFramework.FocusedFrameworkWindow.Control == fdtTreeCtrl)
                {
                    // This tree control is part of control bar but its state has to be as editor
                    fdtMediator.ActiveControl = ActiveControlType.FdtEditor;

                    uiFramework.SelectedObject = new SelectionObject(lastSelectProjectTree);
                    syritiaFdtContainer.MenuManager.OnSelectionChanged(lastSelectProjectTree);
                }
                if (uiFramework.FocusedFrameworkWindow.Control is Control &&
                    ((Control)uiFramework.FocusedFrameworkWindow.Control).Name == "SolutionView")
                {
                    TabControl solutionViewTabControl = (uiFramework.FocusedFrameworkWindow.Control as Control).Controls[0] as TabControl;
                    if (solutionViewTabControl != null && solutionViewTabControl.TabCount > 0 &&
                        solutionViewTabControl.SelectedTab == hardwareTabPage)
                    {
                        // This tree control is part of "Hardware" tab before hardware has been selected
                        fdtMediator.ActiveControl = ActiveControlType.FdtEditor;
                    }
                }
            }
        }

        /// <summary>
        /// Handler method to update menu and command states of FDT editor.<para/>
        /// Called when tab of tab control has changed.<para/>
        /// This method is needed to update menu and command states to "Hardware" tab page.<para/>
        /// see <see cref="fdtControl_FocusedFrameworkWindowChanged"/>
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event arguments.</param>
        private void solutionViewTabControl_Selected(object sender, TabControlEventArgs e)
        {
            fdtMediator.ActiveControl = ActiveControlType.NoEmbeddedMainFunctionControl;
            if (e.TabPage == hardwareTabPage)
            {
                fdtMediator.ActiveControl = ActiveControlType.FdtEditor;
            }
        }

        /// <summary>
        /// Method is called by FdtTreeCtrl if selection is changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="args">SelectionChangedEventArgs</param>
        private void fdtTreeCtrl_SelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            if (sender == fdtTreeCtrl)
            {
                // The selection is republished only when it really differs, so the framework event
                // does not loop back into the tree.
                if (GetSelectedObject(uiFramework.SelectedObject) != args.SelectedNode)
                {
                    uiFramework.SelectedObject = new SelectionObject(args.SelectedNode);
                }
                lastSelectProjectTree = args.SelectedNode;
            }

            syritiaFdtContainer.MenuManager.OnSelectionChanged(args.SelectedNode);
        }

        private void dtmCatalogCtrl_SelectedCatalogItemChanged(object sender, SelectionChangedEventArgs args)
        {
        }

        private void dtmCatalogCtrl_ItemActivated(object sender, SelectionChangedEventArgs e)
        {
            if (fdtTreeCtrl != null)
            {
                // Add node to Tree
                IDtmProxy dtmSelectedInCatalog = e.SelectedNode as IDtmProxy;
                IProjectNode target = fdtTreeCtrl.SelectedNode;
                if (dtmSelectedInCatalog != null && target != null)
                {
                    string reason = string.Empty;
                    bool isChildPossible = false;
                    bool isSiblingPossible = false;
                    // The same reason string is passed to both checks, so a refusal from the first
                    // may be overwritten by the second.
                    if (target.CanAdd(dtmSelectedInCatalog, ref reason))
                    {
                        isChildPossible = true;
                    }
                    IProjectNode parent = target.Parent;
                    // Channel proxies never get siblings. Only their children are considered.
                    if (!(target is IFdtChannelProxy) && parent != null && parent.CanAdd(dtmSelectedInCatalog, ref reason))
                    {
                        isSiblingPossible = true;
                    }

                    // If both placements are possible the user chooses. Closing the dialog without
                    // choosing adds as a sibling, because only AddAsChild is tested.
                    if (isChildPossible && isSiblingPossible)
                    {
                        using (ChildOrSiblingDialog dialog = new ChildOrSiblingDialog())
                        {
                            dialog.ShowDialog();
                            if (dialog.AddAsChild)
                            {
                                // Make adding faster
                                fdtTreeCtrl.SuspendUpdateTree(true);
                                IDtmProxy added = fdtTreeCtrl.AddChild(dtmSelectedInCatalog, target);
                                fdtTreeCtrl.SuspendUpdateTree(false, added);
                            }
                            else
                            {
                                // Make adding faster
                                fdtTreeCtrl.SuspendUpdateTree(true);
                                IDtmProxy added = fdtTreeCtrl.AddSiblingAfter(dtmSelectedInCatalog, target);
                                fdtTreeCtrl.SuspendUpdateTree(false, added);
                            }
                        }
                    }
                    else if (isChildPossible)
                    {
                        // Make adding faster
                        fdtTreeCtrl.SuspendUpdateTree(true);
                        IDtmProxy added = fdtTreeCtrl.AddChild(dtmSelectedInCatalog, target);
                        fdtTreeCtrl.SuspendUpdateTree(false, added);
                    }
                    else if (isSiblingPossible)
                    {
                        // Make adding faster
                        fdtTreeCtrl.SuspendUpdateTree(true);
                        IDtmProxy added = fdtTreeCtrl.AddSiblingAfter(dtmSelectedInCatalog, target);
                        fdtTreeCtrl.SuspendUpdateTree(false, added);
                    }
                    else
                    {
                        fdtMessageLog.Message(resourceManager.GetString("DTMCouldNotBeAddedWarning"), MessageSeverity.Warning);
                    }
                }
            }
        }
        #endregion Event handling methods

        #region TAC20 interface implementation

        /// <summary>
        /// Gets a value indicating whether the mediator runs in the standalone application.
        /// </summary>
        private bool StandAlone
        {
            get
            {
                // Standalone mode is determined from the host application name on every access. It
                // needs uiFramework, so it cannot be used before the services are initialized.
                return uiFramework.ApplicationName == "VisualConfig" || uiFramework.ApplicationName == "IOConnectionTool";
            }
        }

        /// <summary>
        /// Creates a new project.
        /// </summary>
        public void NewProject()
        {
            // The flag is active only during the call, so the internal methods know that a host is
            // driving the project handling. An exception inside leaves it set.
            callTroughInterface = true;
            InternalNewProject();
            callTroughInterface = false;
        }

        /// <summary>
        /// Makes the editor panel visible
        /// </summary>
        public void OpenView()
        {
            if (!StandAlone)
            {
                if (!Visible)
                {
                    OpenIOMapping();
                }
            }
        }

        /// <summary>
        /// Hides the editor panel when no projekt (not the Visual Config standalone project) is opened.
        /// </summary>
        public void CloseView()
        {
            if (!StandAlone)
            {
                if (uiFramework.Editors.Any())
                {
                    //look in open editors if there is already one containing the connection view
                    IEditorFrame2 editor = (from e in uiFramework.Editors where e.Control == connectionView select e).FirstOrDefault();
                    if (editor != null)
                    {
                        editor.Close();
                        connectionView = null;
                    }

                }
            }
        }

        /// <summary>
        /// Checks if the editor panel is visible
        /// </summary>
        public bool Visible
        {
            get
            {
                foreach (IEditorFrame2 editor in uiFramework.Editors)
                {
                    if (editor.DocumentType == "IOMappingDocument")
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Close current project.
        /// </summary>
        public void CloseProject()
        {
            callTroughInterface = true;
            InternalCloseProject();
            callTroughInterface = false;
        }

        /// <summary>
        /// Open project.
        /// </summary>
        /// <param name="file">File to load</param>
        public bool OpenProject(string file)
        {
            callTroughInterface = true;
            bool success = InternalOpenProject(file);
            callTroughInterface = false;
            if (!success)
            {
                signalConnectionService.MessageLog.LocalizableMessage("ErrorLoadingProject@SignalConnectionCommonResources", null, null, new Uri("SyritiaMsgHelp://VisualConfig#0013"), MessageSeverity.WarningRTF);
            }
            return success;
        }

        /// <summary>
        /// Saves current project with the given name
        /// </summary>
        /// <param name="file">File to save to.</param>
        public bool SaveProject(string file)
        {
            callTroughInterface = true;
            InternalSaveProject(file);
            callTroughInterface = false;
            // This always reports success, because InternalSaveProject does not report failures.
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether the project is modified.
        /// </summary>
        public bool Modified
        {
            get
            {
                bool modified = false;
                IConnectionToolPersistence connectionToolPersistence = signalConnectionService as IConnectionToolPersistence;
                if (connectionToolPersistence != null)
                {
                    if (connectionToolPersistence.ConnectionListChanged)
                    {
                        modified = true;
                    }
                    if (connectionToolPersistence.GroupInfoChanged)
                    {
                        modified = true;
                    }
                    if (connectionToolPersistence.SplitInfoChanged)
                    {
                        modified = true;
                    }
                }
                // FDT changes count only in standalone mode. Inside a host, the host owns the FDT
                // project.
                if (StandAlone && fdtMediator.IsProjectChanged)
                {
                    modified = true;
                }
                // Inside a host, an open project that was never saved always counts as modified.
                if (!StandAlone && projectOpen && string.IsNullOrEmpty(visualConfigProjectName))
                {
                    modified = true;
                }
                foreach (ISignalProvider signalProvider in signalConnectionService.SignalProviders)
                {
                   // Provider changes are collected as a plain OR, so any modified provider makes
                   // the project modified.
                   modified |= signalProvider.Modified;
                }

                return modified;
            }
        }

        /// <summary>
        /// Fires if modification state is changed.
        /// </summary>
        public event EventHandler ModificationChanged;

        /// <summary>
        /// Gets the version, with which the given project has been created or stored.
        /// </summary>
        /// <param name="projectName">Project file name</param>
        /// <returns>Version string</returns>
        public string GetProjectVersion(string projectName)
        {
            if (projectName == null)
            {
                throw new ArgumentNullException("projectName");
            }
            // The existence check comes first, so a missing file gives ArgumentException and never
            // reaches the serializer.
            if (!File.Exists(projectName))
            {
                throw new ArgumentException("The project passed could not be found!", "projectName");
            }

            ProjectInformation projectInformation;
            FileStream stream = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ProjectInformation));
                using (stream = new FileStream(projectName, FileMode.Open))
                {
                    projectInformation = serializer.Deserialize(stream) as ProjectInformation;
                }
            }
            catch (InvalidOperationException)
            {
                throw new ArgumentException("The project passed does not contain valid project information!", "projectName");
            }

            // This is null for project files written when the version could not be read.
            return projectInformation.Version;
        }

        /// <summary>
        /// Triggers if the connection list is being loaded.
        /// </summary>
        public event EventHandler ConnectionsLoading;

        #endregion TAC20 interface implementation
        #region IMessageQueueListener Members

        /// <summary>
        /// Implements the Message method of IMessageListener Interface
        /// </summary>
        /// <param name="id">int id</param>
        /// <param name="data">object data</param>
        public void MessageQueue(int id, object data)
        {
            // Call methods on VisualConfig.Mediator object in MessageQueue-Thread...
            switch (id)
            {
                // Id 0 selects signals on one side and id 1 on the other. The data must be an
                // IList<ConnectableSignal>, or the cast throws. Any other id throws.
                case 0:
                    connectionView.SelectSignals(true, (IList<ConnectableSignal>)data);
                    break;
                case 1:
                    connectionView.SelectSignals(false, (IList<ConnectableSignal>)data);
                    break;
                default:
                    // Unknown id
                    throw new ArgumentException("ID unknown!", "id");
            }
        }

        /// <summary>
        /// Function may return true if passed arguments are redundant.<para/>
        /// Not implemented here!
        /// </summary>
        public bool IsRedundant(int id1, object data1, int id2, object data2)
        {
            // Returning false means the queue never merges two messages, so every message is
            // delivered.
            return false;
        }

        #endregion

        #region ISignalViewControlService Members

        /// <summary>
        /// Extracts selected object from selected ctrl and may return ProjectNode or null.
        /// </summary>
        /// <returns>Selected object from any tree view</returns>
        private static object GetSelectedObject(object selectedObject)
        {
            object retObject = selectedObject;

            ISelectedObject handedOverSelObj = selectedObject as ISelectedObject;
            if (handedOverSelObj != null)
            {
                // The precedence is the single selected object, then the focused object, then the
                // first of several selected objects. With none of them, the wrapper object itself
                // is returned.
                if (handedOverSelObj.SelectedObject != null)
                {
                    retObject = handedOverSelObj.SelectedObject;
                }
                else
                {
                    if (handedOverSelObj.SelectedObjects != null)
                    {
                        if (handedOverSelObj.FocusedObject != null)
                        {
                            retObject = handedOverSelObj.FocusedObject;
                        }
                        else
                        {
                            IEnumerator objectEnum = handedOverSelObj.SelectedObjects.GetEnumerator();

                            if (objectEnum.MoveNext())
                            {
                                retObject = objectEnum.Current;
                            }
                        }
                    }
                }
            }

            return retObject;
        }

        /// <summary>
        /// Signals which have been selected in left control
        /// </summary>
        public IList<ConnectableSignal> SelectedSignalsLeft
        {
            get
            {
                if (connectionView == null)
                {
                    // Without a view an empty list is returned rather than null, so callers can
                    // enumerate the result directly.
                    return new List<ConnectableSignal>(0);
                }
                else
                {
                    return connectionView.SelectedSignalsLeft;
                }
            }
        }

        /// <summary>
        /// Signals which have been selected in right control
        /// </summary>
        public IList<ConnectableSignal> SelectedSignalsRight
        {
            get
            {
                if (connectionView == null)
                {
                    return new List<ConnectableSignal>(0);
                }
                else
                {
                    return connectionView.SelectedSignalsRight;
                }
            }
        }

        /// <summary>
        /// Signals which have been selected in right-top control
        /// </summary>
        public IList<ConnectedItem> SelectedConnectionsDetailedView
        {
            get
            {
                if (connectionView == null)
                {
                    return new List<ConnectedItem>(0);
                }
                else
                {
                    return connectionView.SelectedConnectionsDetailedView;
                }
            }
        }

        /// <summary>
        /// Focused control
        /// </summary>
        public ConnectionControlEnum FocusedConnectionControl
        {
            get
            {
                if (connectionView == null)
                {
                    return ConnectionControlEnum.None;
                }
                else
                {
                    return connectionView.FocusedConnectionControl;
                }
            }
        }

        #endregion ISignalViewControlService Members

        #region Signal Connection Service methods

        /// <summary>
        /// Determines whether two lists of connectable signals can be connected.
        /// </summary>
        /// <param name="source">The source signals.</param>
        /// <param name="destination">The destination signals.</param>
        /// <returns>True if it is possible to query the signal system, 
        /// false if one of the two signals is null or not ConnectableSignals.</returns>
        public bool CanCombine(IList<ConnectableSignal> source, IList<ConnectableSignal> destination)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (destination == null)
            {
                throw new ArgumentNullException("destination");
            }

            // One collection is shared by every CanConnectSignals call in this method. It is never
            // read here, so its contents do not affect the result.
            StringCollection areConnectable = new StringCollection();

            // Special case: same signal amount
            if (source.Count == destination.Count)
            {
                bool sameSignalType = true;
                // An empty source and destination give a count of zero. The type check then passes
                // trivially, and the loop returns true on its first pass.
                for (int i = 0; i < source.Count; i++)
                {
                    if (source[i].DataType != destination[i].DataType)
                    {
                        sameSignalType = false;
                        break;
                    }
                }
                if (sameSignalType && !signalConnectionService.CanConnectSignals(source, destination, areConnectable))
                {
                    return false;
                }
            }

            // The copies are taken so that RemoveAt never shortens the caller's lists.
            List<ConnectableSignal> complexSource = new List<ConnectableSignal>(source);
            List<ConnectableSignal> complexDestination = new List<ConnectableSignal>(destination);

            // Consumes both working copies from the front, one step at a time. Each step pairs the
            // first source with the first destination in one of three ways: directly when the data
            // types match, by grouping N sources into one destination, or by grouping N
            // destinations into one source. The loop succeeds only when both lists run out
            // together.
            while (true)
            {
                if (complexSource.Count == 0 && complexDestination.Count == 0)
                {
                    return true; // All connections checked
                }

                if (complexSource.Count == 0 || complexDestination.Count == 0)
                {
                    return false; // Different amount of signals, it is not enough to connect the last signal only
                }

                // With equal types, only this branch applies MultipleConnectionAllowed. Pairs
                // reached through grouping are checked with CanConnectSignals alone.
                if (complexSource[0].DataType == complexDestination[0].DataType)
                {
                    // Two equal signal types
                    IList<ConnectableSignal> oneSourceSignal = new List<ConnectableSignal>();
                    IList<ConnectableSignal> oneDestinationSignal = new List<ConnectableSignal>();
                    oneSourceSignal.Add(complexSource[0]);
                    oneDestinationSignal.Add(complexDestination[0]);
                    if (!signalConnectionService.CanConnectSignals(oneSourceSignal, oneDestinationSignal, areConnectable) || !MultipleConnectionAllowed(oneSourceSignal, oneDestinationSignal))
                    {
                        return false; // There exists no appropriate signal connection for these signals
                    }
                    complexSource.RemoveAt(0);
                    complexDestination.RemoveAt(0);
                    continue;
                }

                // Signal Grouping/Splitting possible?

                // Can selected source signal be grouped to selected destination signal?
                int structureAmount = signalConnectionService.GetSplitCount(complexDestination[0].DataType, complexSource[0].DataType);
                // A split count of zero or less, or too few remaining sources, skips source
                // grouping and falls through to destination grouping.
                if (structureAmount > 0 && complexSource.Count >= structureAmount)
                {
                    IList<ConnectableSignal> groupSourceSignals = new List<ConnectableSignal>();
                    for (int i = 0; i < structureAmount; i++)
                    {
                        groupSourceSignals.Add(complexSource[i]);
                    }
                    // If CanGroupSignals says no, the code does not return. Destination grouping
                    // is tried next with the same head signals.
                    if (signalConnectionService.CanGroupSignals(groupSourceSignals, complexDestination[0].DataType))
                    {
                        // The grouping is temporary and used only for the connect test. A null
                        // group makes the whole combination fail rather than trying the other
                        // direction.
                        ConnectableSignal groupedSource = signalConnectionService.GroupSignalsTemporarily(groupSourceSignals, complexDestination[0].DataType);
                        if (groupedSource == null)
                        {
                            return false;
                        }
                        IList<ConnectableSignal> oneSourceSignal = new List<ConnectableSignal>();
                        IList<ConnectableSignal> oneDestinationSignal = new List<ConnectableSignal>();
                        oneSourceSignal.Add(groupedSource);
                        oneDestinationSignal.Add(complexDestination[0]);
                        if (!signalConnectionService.CanConnectSignals(oneSourceSignal, oneDestinationSignal, areConnectable))
                        {
                            return false; // There exists no appropriate signal connection for these signals
                        }
                        // Remove used source signal while structuring
                        for (int i = 0; i < structureAmount; i++)
                        {
                            complexSource.RemoveAt(0);
                        }
                        complexDestination.RemoveAt(0);
                        continue;
                    }
                }

                // Can selected destination signal be grouped to selected source signal?
                structureAmount = signalConnectionService.GetSplitCount(complexSource[0].DataType, complexDestination[0].DataType);
                // If neither a type match nor grouping in either direction fits the head pair, the
                // loop is left and the method returns false.
                if (structureAmount <= 0 || complexDestination.Count < structureAmount)
                {
                    break;
                }
                IList<ConnectableSignal> groupDestinationSignals = new List<ConnectableSignal>();
                for (int i = 0; i < structureAmount; i++)
                {
                    groupDestinationSignals.Add(complexDestination[i]);
                }
                if (!signalConnectionService.CanGroupSignals(groupDestinationSignals, complexSource[0].DataType))
                {
                    break;
                }
                ConnectableSignal groupedDestination = signalConnectionService.GroupSignalsTemporarily(groupDestinationSignals, complexSource[0].DataType);
                if (groupedDestination == null)
                {
                    return false;
                }
                IList<ConnectableSignal> oneSourceSignal2 = new List<ConnectableSignal>();
                IList<ConnectableSignal> oneDestinationSignal2 = new List<ConnectableSignal>();
                oneSourceSignal2.Add(complexSource[0]);
                oneDestinationSignal2.Add(groupedDestination);
                if (!signalConnectionService.CanConnectSignals(oneSourceSignal2, oneDestinationSignal2, areConnectable))
                {
                    return false; // There exists no connection splitting matching source signal amount
                }
                // Remove used destination signal while structuring
                for (int i = 0; i < structureAmount; i++)
                {
                    complexDestination.RemoveAt(0);
                }
                complexSource.RemoveAt(0);
            }
            // Reached only through a break, which means no pairing rule matched the current head
            // signals.
            return false;
        }

        /// <summary>
        /// Determines whether two lists of connectable signals can be connected.<para/>
        /// Implementation checks for KRC, MP and FDT signals.
        /// </summary>
        /// <param name="source">The source signals.</param>
        /// <param name="destination">The destination signals.</param>
        /// <returns>True if it is possible to query the signal system, 
        /// false if one of the two signals is null or not ConnectableSignals.</returns>
        private bool MultipleConnectionAllowed(IList<ConnectableSignal> source, IList<ConnectableSignal> destination)
        {
            // This is true only for a mediator whose ToString starts with BelneVel, when the host
            // application is neither of the two standalone names. In that host every pair is
            // allowed and none of the rules below run.
            if ((ToString().StartsWith("BelneVel", StringComparison.OrdinalIgnoreCase)) &&
                ((uiFramework.ApplicationName != "VisualConfig")) &&
                ((uiFramework.ApplicationName != "IOConnectionTool")))
            {
                //only in Cassandra environments context menu should be considered
                return true;
            }
            else
            {
                //test for "forbidden" connections

                int defaultCount = Math.Min(source.Count, destination.Count);

                for (int numCount = 0; numCount < defaultCount; ++numCount)
                {
                    // These are the existing connection counts of each end of the pair. The rules
                    // under "FROM" run only if the source is already connected, and the rules
                    // under "TO" run only if the destination is already connected. Unconnected
                    // pairs on both ends pass straight to true.
                    int fromFirstCount = signalConnectionService.Connections.ConnectionCount(source[numCount]);
                    int toFirstCount = signalConnectionService.Connections.ConnectionCount(destination[numCount]);

                    // **
                    // **
                    // Test FROM signals for signals providers
                    // **
                    // **

                    if (fromFirstCount >= 1)
                    {
                        // **
                        // SERCOS IO provider signal base checks
                        // **
                        // **
                        if (source[numCount].SignalProviderSystemName == "KrcIoAdapter")
                        {
                            // From KRC to MP
                            // FROM
                            // **
                            if (destination[numCount].SignalProviderSystemName == "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter")
                            {
                                // A source from the KRC adapter that is already connected may
                                // never be connected to an MP adapter signal.
                                return false;
                            }

                            // From KRC-KRC
                            // FROM
                            // **
                            if (destination[numCount].SignalProviderSystemName == "KrcIoAdapter")
                            {
                                // An already connected KRC signal may not be linked to another KRC
                                // signal of the same direction, either input to input or output to
                                // output.
                                if (((source[numCount].IOType == IOType.IOInput) && (destination[numCount].IOType == IOType.IOInput))
                                   || ((source[numCount].IOType == IOType.IOOutput) && (destination[numCount].IOType == IOType.IOOutput)))
                                {
                                    return false;
                                }
                            }

                            // From KRC-FDT
                            // FROM
                            // **
                            if (destination[numCount].SignalProviderSystemName == "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter")
                            {
                                /*
                                * ProPlan 10
                                * Connections 3.4.10
                                * (75292)
                                */
                                if (source[numCount].IOType == IOType.IOOutput && destination[numCount].IOType == IOType.IOInput)
                                {
                                    return false;
                                }

                                /*
                                * ProPlan 10
                                * Connections 3.4.8
                                * (75278)
                                * (75279)
                                */
                                if (source[numCount].IOType == IOType.IOInput)
                                {
                                    //only one connection to the input is allowed
                                    var connections = signalConnectionService.Connections.GetConnections(source[numCount]);
                                    // Every existing connection of this KRC input must lead to
                                    // another KRC signal. A single connection to any other
                                    // provider rejects the new one.
                                    foreach (IConnection connection in connections)
                                    {
                                        if (connection.To.SignalProviderSystemName != "KrcIoAdapter")
                                        {
                                            return false;
                                        }
                                    }
                                }
                            }
                        }

                        // **
                        // MP provider signal base checks
                        // **
                        // **
                        if (source[numCount].SignalProviderSystemName == "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter")
                        {
                            // From MP-MP
                            // FROM
                            // **
                            /*
                            * ProPlan 10
                            * Connections 3.4.7
                            * (75238)
                            */
                            if ((source[numCount].IOType == IOType.IOInput))
                            {
                                // An already connected MP input is rejected for every destination.
                                // The checks below therefore only ever see MP outputs or
                                // unspecified signals.
                                return false;
                            }

                            // From MP-FDT
                            // FROM
                            // **
                            if (destination[numCount].SignalProviderSystemName == "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter")
                            {
                                /*
                                * ProPlan 10
                                * Connections 3.4.10
                                * (75292)
                                * (75298)
                                */
                                if (((source[numCount].IOType == IOType.IOOutput)
                                    || (source[numCount].IOType == IOType.None))
                                    && (destination[numCount].IOType == IOType.IOInput))
                                {
                                    return false;
                                }

                                /*
                                * ProPlan 10 (75298)
                                * Connections 3.4.11
                                * Connections 3.4.8
                                *    - Only one connection per input is allowed
                                *    - MP IO may only be connected with FDT outputs or KRC-IO out / in (SERCOS)
                                * (75280)
                                */
                                var inputConnections = signalConnectionService.Connections.GetConnections(source[numCount]);
                                foreach (IConnection connection in inputConnections)
                                {
                                    // The far end is looked up again through the service to get
                                    // its IOType. The result is used without a null check, so the
                                    // lookup is expected to find the signal.
                                    ConnectableSignal signalTo = signalConnectionService.GetConnectableSignal(connection.To.SignalSystemName, connection.To.SignalProviderSystemName);
                                    IOType connectionToIoPointType = signalTo.IOType;
                                    // A KRC signal is seen with its direction inverted here. A KRC
                                    // input counts as an output and vice versa, so a KRC input on
                                    // the far end is treated like an FDT output.
                                    if (signalTo.SignalProviderSystemName == "KrcIoAdapter")
                                    {
                                        if (signalTo.IOType == IOType.IOInput)
                                        {
                                            connectionToIoPointType = IOType.IOOutput;
                                        }
                                        if (signalTo.IOType == IOType.IOOutput)
                                        {
                                            connectionToIoPointType = IOType.IOInput;
                                        }
                                    }

                                    // After the inversion, an existing link to any input-like
                                    // point blocks the new connection.
                                    if (connectionToIoPointType == IOType.IOInput)
                                    {
                                        return false;
                                    }

                                    // When the new FDT destination is an input, an existing
                                    // output-like link on this MP signal also blocks it. Together
                                    // with the previous rule, any existing link of either
                                    // direction blocks an FDT input destination.
                                    if (destination[numCount].IOType == IOType.IOInput
                                        && connectionToIoPointType == IOType.IOOutput)
                                    {
                                        return false;
                                    }
                                }
                            }

                            // From MP-KRC
                            // FROM
                            // **
                            if (destination[numCount].SignalProviderSystemName == "KrcIoAdapter")
                            {
                                /*
                                * ProPlan 10
                                * Connections 3.4.9
                                * (75292)
                                * (75298)
                                */
                                if (((source[numCount].IOType == IOType.IOOutput)
                                    || (source[numCount].IOType == IOType.None))
                                    && (destination[numCount].IOType == IOType.IOOutput))
                                {
                                    return false;
                                }

                                /*
                                * ProPlan 10 (75298)
                                * Connections 3.4.11
                                * Connections 3.4.8
                                *    - Only one connection per input is allowed
                                *    - MP IO may only be connected with FDT outputs or KRC-IO out / in (SERCOS)
                                * (75280)
                                */
                                var inputConnections = signalConnectionService.Connections.GetConnections(source[numCount]);
                                foreach (IConnection connection in inputConnections)
                                {
                                    ConnectableSignal signalTo = signalConnectionService.GetConnectableSignal(connection.To.SignalSystemName, connection.To.SignalProviderSystemName);
                                    IOType connectionToIoPointType = signalTo.IOType;

                                    // Unlike the FDT branch, the KRC direction is not inverted
                                    // here, so the raw IOType of the far end is compared.
                                    if (connectionToIoPointType == IOType.IOInput)
                                    {
                                        return false;
                                    }

                                    // When the new KRC destination is an output, an existing link
                                    // to an input has already returned false above. This condition
                                    // is a subset of that one.
                                    if (destination[numCount].IOType == IOType.IOOutput
                                        && connectionToIoPointType == IOType.IOInput)
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }

                    // **
                    // **
                    // Test TO signals for signals providers
                    // **
                    // **

                    if (toFirstCount >= 1)
                    {
                        // **
                        // MP provider signal base checks
                        // **
                        // **
                        if (destination[numCount].SignalProviderSystemName == "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter")
                        {
                            // To MP
                            // moving to non available MP signals (link on inputs) must be blocked anyway by MP!

                            // To FDT
                            // TO
                            // **
                            /*
                            * ProPlan 10
                            * Connections 3.4.10
                            * (75292)
                            * (75298)
                            */
                            if ((destination[numCount].IOType == IOType.IOOutput
                                || destination[numCount].IOType == IOType.None)
                                && source[numCount].IOType == IOType.IOOutput)
                            {
                                // An MP destination that is an output or unspecified, and already
                                // connected, rejects any output source.
                                return false;
                            }

                            /*
                                * ProPlan 10
                            * Connections 3.4.12 (Output is already fixed)
                                * Connections 3.4.8
                                *    - Only one connection per input is allowed
                                *    - MP IO may only be connected with FDT outputs or KRC-IO out / in (SERCOS)
                                * (75280)
                                */
                            var connections = signalConnectionService.Connections.GetConnections(destination[numCount]);
                            foreach (IConnection connection in connections)
                            {
                                // The existing connection is resolved from its From end, which is
                                // the signal feeding this MP destination. The lookup result is
                                // used without a null check.
                                ConnectableSignal signalFrom = signalConnectionService.GetConnectableSignal(connection.From.SignalSystemName, connection.From.SignalProviderSystemName);
                                // Any existing output feeding this MP destination blocks a further
                                // connection. For MP inputs this keeps one feeding output per
                                // destination.
                                if (signalFrom.IOType == IOType.IOOutput)
                                {
                                    return false;
                                }

                                if (source[numCount].IOType == IOType.IOOutput
                                    && signalFrom.IOType == IOType.IOInput)
                                {
                                    return false;
                                }
                            }
                        }

                        // **
                        // KRC provider signal base checks
                        // **
                        // **
                        if (destination[numCount].SignalProviderSystemName == "KrcIoAdapter")
                        {
                            // From KRC
                            // FROM
                            // **
                            /*
                                * ProPlan 10
                            * Connections 3.4.8
                            * (75276)
                                */
                            if (source[numCount].IOType == IOType.IOInput)
                            {
                                //can't move to KRC-Input
                                if (source[numCount].SignalProviderSystemName != "KrcIoAdapter")
                                {
                                    //only between KRC-IO combined
                                    return false;
                                }

                                //only connections between KRC-FDT(FDT-KRC) are allowed
                                {
                                    var connections = signalConnectionService.Connections.GetConnections(destination[numCount]);
                                    foreach (IConnection connection in connections)
                                    {
                                        // The connection is rejected if this KRC destination's
                                        // existing connection partner, in either direction, is not
                                        // an FDT adapter signal. The && binds tighter than ||, so
                                        // each half pairs a direction test with its provider test.
                                        if ((connection.To.SignalSystemName == destination[numCount].SystemName) && (connection.From.SignalProviderSystemName != "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter")
                                            || (connection.From.SignalSystemName == destination[numCount].SystemName) && (connection.To.SignalProviderSystemName != "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter"))
                                        {
                                            return false;
                                        }
                                    }
                                }
                            }
                            /*
                                * ProPlan 10
                                * Connections 3.4.8
                                * (75277)
                                */
                            if (source[numCount].SignalProviderSystemName == "KrcIoAdapter" && (destination[numCount].IOType == IOType.IOOutput && source[numCount].IOType == IOType.IOOutput))
                            {
                                return false;
                            }

                            /*
                                * ProPlan 10
                            * Connections 3.4.9
                            * (75292)
                            * (75298)
                                */
                            if (source[numCount].SignalProviderSystemName == "Syritia.SignalConnection.Adapter.MP.MPSignalAdapter" && (destination[numCount].IOType == IOType.IOOutput && source[numCount].IOType == IOType.IOOutput))
                            {
                                return false;
                            }
                        }

                        // **
                        // FDT provider signal base checks
                        // **
                        // **
                        if (destination[numCount].SignalProviderSystemName == "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter")
                        {
                            /*
                                * ProPlan 10
                                * Connections 3.4.10
                                * (75298)
                                */
                            if (destination[numCount].IOType == IOType.IOInput
                                    && source[numCount].IOType == IOType.IOOutput)
                            {
                                return false;
                            }

                            /*
                                * ProPlan 10
                                * Connections / 3.4.8
                                * (75302)
                                */
                            if (destination[numCount].IOType == IOType.IOOutput)
                            {
                                // Only input to output connections are allowed here!
                                return false;
                            }
                        }
                    }
                }
            }
            // Reached when no rule rejected any index pair, including when either list is empty.
            return true;
        }

        #endregion Signal Connection Service methods

        #region Signal Connection Coordination Service methods

        #region IGUISignalConnectionService Members

        /// <summary>
        /// Connects signals selected in the combined UI.
        /// </summary>
        private void Connect()
        {
            if (null != connectionView)
            {
                connectionView.ConnectSignals();
            }
        }

        /// <summary>
        /// Evaluates enablement of command state Connect.
        /// </summary>
        /// <returns>CommandStates</returns>
        private CommandStates ConnectState()
        {
            if (null == connectionView)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return connectionView.ConnectSignalsState();
            }
        }

        /// <summary>
        /// Connects signals selected in the combined UI, but keeps automatic counting up.
        /// </summary>
        private void ConnectCont()
        {
            if (null != connectionView)
            {
                connectionView.ConnectContinuouslySignals();
            }
        }

        /// <summary>
        /// Evaluates enablement of command state Connect continuously.
        /// </summary>
        /// <returns>CommandStates</returns>
        private CommandStates ConnectContState()
        {
            if (null == connectionView)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return connectionView.ConnectContinuouslySignalsState();
            }
        }

        /// <summary>
        /// Disconnects signals selected in the combined UI.
        /// </summary>
        private void Disconnect()
        {
            if (null != connectionView)
            {
                connectionView.DisconnectSignals();
            }
        }

        /// <summary>
        /// Evaluates enablement of command state Disconnect.
        /// </summary>
        /// <returns>CommandStates</returns>
        private CommandStates DisconnectState()
        {
            if (null == connectionView)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return connectionView.DisconnectSignalsState();
            }
        }

        /// <summary>
        /// Splits a signal in the combined UI.
        /// </summary>
        private void Split()
        {
            if (null != connectionView)
            {
                connectionView.Split();
            }
        }

        /// <summary>
        /// Evaluates enablement of command state for Split.
        /// </summary>
        /// <returns>CommandStates</returns>
        private CommandStates SplitState()
        {
            if (null == connectionView)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return connectionView.SplitState();
            }
        }

        /// <summary>
        /// Performs unsplit on a signal selected in the combined UI.
        /// </summary>
        private void Unsplit()
        {
            if (null != connectionView)
            {
                connectionView.Unsplit();
            }
        }

        /// <summary>
        /// Evaluates enablement of command state for unsplit.
        /// </summary>
        /// <returns>CommandStates</returns>
        private CommandStates UnsplitState()
        {
            if (null == connectionView)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return connectionView.UnsplitState();
            }
        }

        #endregion IGUISignalConnectionService Members

        #region combined implementations

        /// <summary>
        /// Splits a signal in the combined UI.
        /// </summary>
        private void SplitGroup()
        {
            if (null != connectionView)
            {
                connectionView.Split();
            }
        }

        /// <summary>
        /// Evaluates enablement of command state for Split.
        /// </summary>
        /// <returns>CommandStates</returns>
        private CommandStates SplitGroupState()
        {
            if (null == connectionView)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return connectionView.SplitState();
            }
        }

        /// <summary>
        /// Performs unsplit on a signal selected in the combined UI.
        /// </summary>
        private void UnsplitGroup()
        {
            if (null != connectionView)
            {
                connectionView.Unsplit();
            }
        }

        /// <summary>
        /// Evaluates enablement of command state for unsplit.
        /// </summary>
        /// <returns>CommandStates</returns>
        private CommandStates UnsplitGroupState()
        {
            if (null == connectionView)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return connectionView.UnsplitState();
            }
        }

        #endregion combined implementations

        #region ISignalConnectMediatorService Members

        /// <summary>
        /// Groups selected signals.
        /// </summary>
        private void Group()
        {
            if (connectionView != null)
            {
                connectionView.Group();
            }
        }

        /// <summary>
        /// Evaluates enablement of command state for Group.
        /// </summary>
        /// <returns>CommandStates</returns>
        private CommandStates GroupState()
        {
            if (null == connectionView)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return connectionView.GroupState();
            }
        }

        /// <summary>
        /// Ungroups the selected signal.
        /// </summary>
        private void Ungroup()
        {
            if (connectionView != null)
            {
                connectionView.Ungroup();
            }
        }

        /// <summary>
        /// Evaluates enablement of command state for Ungroup.
        /// </summary>
        /// <returns>CommandStates</returns>
        private CommandStates UngroupState()
        {
            if (null == connectionView)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return connectionView.UngroupState();
            }
        }

        /// <summary>
        /// Triggers the filter for connected IO.
        /// </summary>
        private void FilterI()
        {
            if (connectionView != null)
            {
                connectionView.FilterConnected();
            }
        }

        /// <summary>
        /// Evaluates enablement of command state for filter connected I/Os.
        /// </summary>
        /// <returns>CommandStates</returns>
        private CommandStates FilterIState()
        {
            if (null == connectionView)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return connectionView.FilterConnectedState();
            }
        }

        /// <summary>
        /// Triggers the filter for not connected IO.
        /// </summary>
        private void FilterNI()
        {
            if (connectionView != null)
            {
                connectionView.FilterNonConnected();
            }
        }

        /// <summary>
        /// Evaluates enablement of command state for filtering not connected I/O.
        /// </summary>
        /// <returns>CommandStates</returns>
        private CommandStates FilterNIState()
        {
            if (null == connectionView)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return connectionView.FilterNonConnectedState();
            }
        }

        /// <summary>
        /// Triggers the filter for input signals at the outermost left listview.
        /// </summary>
        private void FilterINS()
        {
            if (connectionView != null)
            {
                connectionView.FilterInputSource();
            }
        }

        /// <summary>
        /// Evaluates enablement of command state for filtering of input sources.
        /// </summary>
        /// <returns>CommandStates</returns>
        private CommandStates FilterINSState()
        {
            if (null == connectionView)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return connectionView.FilterInputSourceState();
            }
        }

        /// <summary>
        /// Triggers the filter for input signals at the center listview.
        /// </summary>
        private void FilterIND()
        {
            if (connectionView != null)
            {
                connectionView.FilterInputDestination();
            }
        }

        /// <summary>
        /// Evaluates enablement of command state for filtering of input destinations.
        /// </summary>
        /// <returns>CommandStates</returns>
        private CommandStates FilterINDState()
        {
            if (null == connectionView)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return connectionView.FilterInputDestinationState();
            }
        }

        /// <summary>
        /// Triggers the filter for output signals at the outermost left listview.
        /// </summary>
        private void FilterONS()
        {
            if (connectionView != null)
            {
                connectionView.FilterOutputSource();
            }
        }

        /// <summary>
        /// Evaluates enablement of command state for filtering of output sources.
        /// </summary>
        /// <returns>CommandStates</returns>
        private CommandStates FilterONSState()
        {
            if (null == connectionView)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return connectionView.FilterOutputSourceState();
            }
        }

        /// <summary>
        /// Triggers the filter for output signals at the center listview.
        /// </summary>
        private void FilterOND()
        {
            if (connectionView != null)
            {
                connectionView.FilterOutputDestination();
            }
        }

        /// <summary>
        /// Evaluates enablement of command state for filtering output destinations.
        /// </summary>
        /// <returns>CommandStates</returns>
        private CommandStates FilterONDState()
        {
            if (null == connectionView)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return connectionView.FilterOutputDestinationState();
            }
        }

        /// <summary>
        /// Triggers the filter for input and output signals for the source column.
        /// </summary>
        private void FilterSD()
        {
            if (connectionView != null)
            {
                connectionView.FilterSourceDialog();
            }
        }

        /// <summary>
        /// Triggers the filter for input and output signals for the destination column.
        /// </summary>
        private void FilterDD()
        {
            if (connectionView != null)
            {
                connectionView.FilterDestinationDialog();
            }
        }

        /// <summary>
        /// Create a new source signal based on the selection at left outermost listview.
        /// </summary>
        private void CreateSource()
        {
            if (null != connectionView)
            {
                connectionView.CreateSignalSource();
            }
        }

        /// <summary>
        /// Evaluates enablement of command state for creation of input sources.
        /// </summary>
        /// <returns>CommandStates</returns>
        private CommandStates CreateSourceState()
        {
            if (null == connectionView)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return connectionView.CreateSignalSourceState();
            }
        }

        /// <summary>
        /// Edit source signal.
        /// </summary>
        private void EditSource()
        {
            if (connectionView != null)
            {
                connectionView.EditSignalSource();
            }
        }

        /// <summary>
        /// Evaluates enablement of command state for edit of input sources.
        /// </summary>
        /// <returns>CommandStates</returns>
        private CommandStates EditSourceState()
        {
            if (null == connectionView)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return connectionView.EditSignalSourceState();
            }
        }

        /// <summary>
        /// Delete the selected source signal.
        /// </summary>
        private void DeleteSource()
        {
            if (connectionView != null)
            {
                connectionView.DeleteSignalSource();
            }
        }

        /// <summary>
        /// Evaluates enablement of command state for deletion of input sources.
        /// </summary>
        /// <returns>CommandStates</returns>
        private CommandStates DeleteSourceState()
        {
            if (null == connectionView)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return connectionView.DeleteSignalSourceState();
            }
        }

        /// <summary>
        /// Search source signal.
        /// </summary>
        private void SearchSource()
        {
            if (connectionView != null)
            {
                connectionView.SearchSignalSource();
            }
        }

        /// <summary>
        /// Evaluates enablement of command state for search of input sources.
        /// </summary>
        /// <returns>CommandStates</returns>
        private CommandStates SearchSourceState()
        {
            if (null == connectionView)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return connectionView.SearchSignalSourceState();
            }
        }

        /// <summary>
        /// Create a new destination signal based on the selection at right listview.<para/>
        /// Called from combified user interface!
        /// </summary>
        private void CreateDestination()
        {
            if (null != connectionView)
            {
                connectionView.CreateSignalDestination();
            }
        }

        /// <summary>
        /// Evaluates enablement of command state for creation of input destinations.
        /// </summary>
        /// <returns>CommandStates</returns>
        private CommandStates CreateDestinationState()
        {
            if (null == connectionView)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return connectionView.CreateSignalDestinationState();
            }
        }

        /// <summary>
        /// Edit destination signal.
        /// </summary>
        private void EditDestination()
        {
            if (connectionView != null)
            {
                connectionView.EditSignalDestination();
            }
        }

        /// <summary>
        /// Evaluates enablement of command state for edit of input destinations.
        /// </summary>
        /// <returns>CommandStates</returns>
        private CommandStates EditDestinationState()
        {
            if (null == connectionView)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return connectionView.EditSignalDestinationState();
            }
        }

        /// <summary>
        /// Delete the selected destination signal.
        /// </summary>
        private void DeleteDestination()
        {
            if (connectionView != null)
            {
                connectionView.DeleteSignalDestination();
            }
        }

        /// <summary>
        /// Evaluates enablement of command state for deletion of input destinations.
        /// </summary>
        /// <returns>CommandStates</returns>
        private CommandStates DeleteDestinationState()
        {
            if (null == connectionView)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return connectionView.DeleteSignalDestinationState();
            }
        }

        /// <summary>
        /// Search destination signal.
        /// </summary>
        private void SearchDestination()
        {
            if (connectionView != null)
            {
                connectionView.SearchSignalDestination();
            }
        }

        /// <summary>
        /// Evaluates enablement of command state for search of input destinations.
        /// </summary>
        /// <returns>CommandStates</returns>
        private CommandStates SearchDestState()
        {
            if (null == connectionView)
            {
                return CommandStates.Disabled;
            }
            else
            {
                return connectionView.SearchSignalDestinationState();
            }
        }

        /// <summary>
        /// Search text.
        /// </summary>
        private void SearchText()
        {
            if (connectionView != null)
            {
                connectionView.SearchText();
            }
        }

        /// <summary>
        /// Search down for text.
        /// </summary>
        private void SearchDown()
        {
            if (connectionView != null)
            {
                connectionView.SearchUpDown(true);
            }
        }

        /// <summary>
        /// Search up for text.
        /// </summary>
        private void SearchUp()
        {
            if (connectionView != null)
            {
                connectionView.SearchUpDown(false);
            }
        }
        #endregion ISignalConnectMediatorService Members

        #endregion Signal Connection Coordination Service methods

        /// <summary>
        /// Delegate returning the active workspace.
        /// </summary>
        private delegate object ActiveWorkspaceDelegate();
    }
}
