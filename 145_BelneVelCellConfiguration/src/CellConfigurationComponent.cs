using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.Interfaces.CellServices;
using BelneVel.AFApplicationCore;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CellConfiguration.Commands;
using BelneVel.CellConfiguration.Contracts;
using BelneVel.CellConfiguration.Properties;
using BelneVel.CellConfiguration.UpdateLogic;
using BelneVel.CellConfiguration.View;
using BelneVel.CellConfiguration.ViewModel;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.Logging;
using BelneVel.WorkVisualCommonUI.OnlineAccess;
using Syritia.Components;
using Syritia.Documents;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.MadaConfiguration;

namespace BelneVel.CellConfiguration
{
    /// <summary>
    /// Provides the cell configuration component
    /// </summary>
    /// <seealso cref="Syritia.Components.SyritiaComponent" />
    /// <seealso cref="Syritia.UIFramework.IEditorFactory2" />
    public class CellConfigurationComponent : SyritiaComponent, IEditorFactory2
    {
        /// <summary>
        /// Context name shared with the UI framework; its value changes whenever an object in the
        /// tree is double-clicked.
        /// </summary>
        private const string DoubleClickedObjectContextName = "BelneVel.DoubleClickedObject";

        private Command[] commands;
        private Container container;
        private IContext doubleClickedContext;
        private IObjectStore objectStore;
        private IUIFramework2 uiFramework;
        private IWorkspaceManagement workspaceManagement;
        private ICommandProvider commandProvider;
        private CellConfigurationView view;

        /// <summary>
        /// Gets the atoms services.
        /// </summary>
        /// <value>
        /// The atoms services.
        /// </value>
        public IAtomsServices AtomsServices
        {
            // Resolved from the container on every access rather than cached, so it is only usable
            // after Initialize has created the container.
            get { return this.container.Resolve<IAtomsServices>(); }
        }

        /// <summary>
        /// Gets the supported commands, used in the menu.
        /// </summary>
        /// <value>
        /// A <see cref="T:System.Collections.IEnumerable"/> of <see cref="Command"/> objects.
        /// </value>
        /// <remarks>
        /// The individual items in the enumeration should be of type <see cref="T:Syritia.Components.Command"/>.
        /// </remarks>
        public override IEnumerable Commands
        {
            get
            {
                // Commands are built on first request because several of them are created through
                // the container, which exists only after Initialize.
                if (this.commands == null)
                {
                    this.InitializeCommands();
                }

                return this.commands;
            }
        }

        /// <summary>
        /// Gets the current syritia workspace manager
        /// </summary>
        /// <value>
        /// The current workspace manager
        /// </value>
        public IWorkspaceManagement WorkspaceManagement
        {
            get
            {
                return this.workspaceManagement ?? (this.workspaceManagement = this.GetService(typeof(IWorkspaceManagement)) as IWorkspaceManagement);
            }
        }

        /// <summary>
        /// Gets the syritia object store
        /// </summary>
        /// <value>
        /// The syritia object store.
        /// </value>
        public IObjectStore ObjectStore
        {
            get
            {
                if (this.objectStore == null)
                {
                    this.objectStore = this.GetService(typeof(IObjectStore)) as IObjectStore;
                }

                return this.objectStore;
            }

            set { this.objectStore = value; }
        }

        /// <summary>
        /// Gets the syritia ui framework
        /// </summary>
        /// <value>
        /// The ui framework.
        /// </value>
        public IUIFramework2 UiFramework
        {
            get
            {
                return this.uiFramework ?? (this.uiFramework = this.GetService(typeof(IUIFramework2)) as IUIFramework2);
            }
        }

        /// <summary>
        /// Gets the command provider.
        /// </summary>
        /// <value>
        /// The command provider.
        /// </value>
        public ICommandProvider CommandProvider
        {
            get { return this.commandProvider ?? (this.commandProvider = this.GetService(typeof(ICommandProvider)) as ICommandProvider); }
        }

        /// <summary>
        /// Ends the initialize of the given editor frame parameter
        /// </summary>
        /// <param name="editorFrame">The editor frame.</param>
        public void EndInit(IEditorFrame2 editorFrame)
        {
        }

        /// <summary>
        /// Initializes the cell configuration component.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // The container must be filled before any command or view is created, since those
            // resolve their dependencies from it.
            this.container = new Container(this.ComponentFramework);
            this.container.Register<CellConfigurationViewModel, CellConfigurationViewModel>();

            this.container.Register<IDomainObjectAbstraction, AtomsServices.DomainObjectAbstraction.DomainObjectAbstraction>();
            // Factories are deferred so that AtomsServices and its cell are read when first
            // resolved, not while the component is still initializing.
            this.container.Register<IPropertiesAccessorFactory>(
                c => PropertiesAccessorFactory.GetInstance(this.AtomsServices.ObjectStore));
            this.container.Register<IOutputWindow>(OutputWindow.GetInstance(CellConfigurationConstants.OutputWindowName));
            this.container.Register<IFacadeBuilder, FacadeBuilder>();
            this.container.Register<IDownloadManager, DownloadManager>();
            this.container.Register<IProjectHandling, ProjectHandling>();
            this.container.Register<IDeviceInfoValidator, OnlineValidator>();
            this.container.Register<ICellServices>(c => this.AtomsServices.GetCellServices(this.AtomsServices.TheCell));
            this.container.Register<System.ComponentModel.ISynchronizeInvoke>(TheApplication.SynchronizeInvoke);

            // Context and solution handlers are attached only after startup, because the UI
            // framework context and object store are not yet available here.
            this.ComponentFramework.StartupCompleted += this.ComponentFrameworkStartupCompleted;
            this.ComponentFramework.Terminated += this.ComponentFrameworkTerminated;
        }

        /// <summary>
        /// Creates an editor frame for the specified document type and document.
        /// </summary>
        /// <param name="documentType">The type of the document to edit.</param>
        /// <param name="document">The document.</param>
        /// <returns>An <see cref="T:Syritia.UIFramework.IEditorFrame2"/> interface, allowing UIFramework access to the resulting frame. Return 
        /// <b>null</b> (nothing in VB.NET) if you cannot create a user control for the given document type.</returns>
        [CanBeNull]
        public IEditorFrame2 CreateEditor(string documentType, IDocument2 document)
        {
            return null;
        }

        /// <summary>
        /// Creates an editor frame for the specified document type.
        /// </summary>
        /// <param name="documentType">The type of the document to edit.</param>
        /// <returns>An <see cref="T:Syritia.UIFramework.IEditorFrame2"/> interface, allowing UIFramework access to the resulting frame. Return <b>null</b> 
        /// (nothing in VB.NET) if you cannot create a user control for the given document type.</returns>
        [CanBeNull]
        public IEditorFrame2 CreateEditor(string documentType)
        {
            return null;
        }

        /// <summary>
        /// Updates the provided frame. This method is now longer used by SYRITIA.LX
        /// </summary>
        /// <param name="editorFrame">The editor frame.</param>
        public void UpdateDocument(IEditorFrame2 editorFrame)
        {
        }

        private void ComponentFrameworkStartupCompleted(object sender, EventArgs e)
        {
            this.doubleClickedContext = this.UiFramework.GetContext(DoubleClickedObjectContextName);
            this.doubleClickedContext.ValueChanged += this.DoubleClickedContextOnValueChanged;

            this.ObjectStore.Solution.SolutionOpened += this.OnSolutionOpened;
        }

        /// <summary>
        /// Opens the cell editor automatically on every solution open, but only in an interactive,
        /// standalone run.
        /// </summary>
        private void OnSolutionOpened(object sender, EventArgs e)
        {
            if (!this.ComponentFramework.UserInteractive)
            {
                return; // Only for application
            }

            if (TheApplication.EmbeddingApplication != null)
            {
                return; // Only for standalone version
            }

            this.OpenCellEditor(null, null);
        }

        private void ComponentFrameworkTerminated(object sender, EventArgs e)
        {
            // Reverses every subscription made in Initialize and at startup so the framework
            // objects do not keep this component alive.
            this.doubleClickedContext.ValueChanged -= this.DoubleClickedContextOnValueChanged;

            this.ComponentFramework.StartupCompleted -= this.ComponentFrameworkStartupCompleted;
            this.ComponentFramework.Terminated -= this.ComponentFrameworkTerminated;

            this.ObjectStore.Solution.SolutionOpened -= this.OnSolutionOpened;
        }

        private void DoubleClickedContextOnValueChanged(object sender, ContextValueChangedEventArgs e)
        {
            // Check if this is an outofdate device
            IDeviceController controller = e.NewValue as IDeviceController;
            // An out-of-date controller first triggers a fetch of its latest version; the editor
            // is still opened afterwards only if the object passes the type check below.
            if (controller != null && controller.IsOutOfDate)
            {
                var commandManager = this.container.Resolve<ISyritiaCommandManager>();
                commandManager.GetCommandInfo("CellConfiguration.GetLatestVersion").Command.Execute(null, new object[] { controller });
            }

            // Do only, if double clicked object is a network, cell, a roboteam or a controller
            if (!(e.NewValue is ICell))
            {
                var network = e.NewValue as IRobotsNetwork;
                if (network == null)
                {
                    var team = e.NewValue as IRoboTeam;
                    if (team == null)
                    {
                        return;
                    }
                }
            }

            this.OpenCellEditor(null, null);
        }

        private void FrameOnClosed(object sender, EventArgs eventArgs)
        {
            // Unsubscribes and disposes the hosted control, since the editor frame itself does not
            // own the view's cleanup.
            IEditorFrame2 frame = sender as IEditorFrame2;
            if (frame != null)
            {
                frame.Closed -= this.FrameOnClosed;

                if (frame.Control is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
        }

        /// <summary>
        /// Enabled only in the programming workspace with an open solution.
        /// </summary>
        private CommandStates GetOpenCellEditorCommandState(object context, object[] parameters)
        {
            // only in work visual mode
            if (this.WorkspaceManagement.ActiveWorkspace == null ||
                !this.WorkspaceManagement.ActiveWorkspace.SystemName.Equals(@"WorkspaceProgramming"))
            {
                return CommandStates.Disabled;
            }

            if (!this.ObjectStore.Solution.IsOpen)
            {
                return CommandStates.Disabled;
            }

            return CommandStates.Enabled;
        }

        private void InitializeCommands()
        {
            this.commands = new Command[]
            {
                new GlobalSyritiaCommand("BelneVel.OpenCellEditorCommand2", this.OpenCellEditor, this.GetOpenCellEditorCommandState),
                new GlobalSyritiaCommand("Edit.Delete", this.DeleteWireOrSemaphore, this.DeleteWireOrSemaphorCommandState),
                new GlobalSyritiaCommand("CellConfiguration.CreateSemaphoreCommand", this.CreateSemaphore, this.CreateSemaphoreCommandState),
                this.container.Create<GetLatestVersionCommand>(),
                this.container.Create<GetSpecificVersion>(),
                this.container.Create<LoadMissingControllersCommand>(),
                this.container.Create<GetLocalVersion>(),
                this.container.Create<CompleteControllerCommand>(),
                this.container.Create<CreateRoboTeamFromControllersCommand>(),
            };
        }
        
        private void CreateSemaphore(object context, object[] parameters)
        {
            // Only the first parameter is examined; an empty non-null array throws here.
            if (parameters != null && parameters[0] is IDeviceController)
            {
                this.CommandProvider.GetCommand<IAddSemaphoreCommand>().Execute(parameters[0] as IDeviceController);
            }
        }

        private CommandStates CreateSemaphoreCommandState(object context, object[] parameters)
        {
            var compDef = this.UiFramework.GetSingleSelectedObject() as IDeviceController;
            if (compDef == null)
            {
                return CommandStates.Disabled;
            }

            return CommandStates.Enabled;
        }

        private CommandStates DeleteWireOrSemaphorCommandState(object context, object[] parameters)
        {
            var obj = this.UiFramework.GetSingleSelectedObject();
            var wire = obj as WireViewModel;
            var sem = obj as ISemaphore;
            if (wire != null || sem != null)
            {
               return CommandStates.Enabled;
            }

            return CommandStates.Disabled;
        }

        /// <summary>
        /// The selection may be a wire, removed through its owning diagram, or a semaphore, removed
        /// through the node found for it in the open editor.
        /// </summary>
        private void DeleteWireOrSemaphore(object context, object[] parameters)
        {
            var obj = this.UiFramework.GetSingleSelectedObject();
            var wire = obj as WireViewModel;
            if (wire != null)
            {
                wire.FromNode.Owner.Delete(new Collection<NodeViewModel>(), new Collection<WireViewModel>() { wire });
            }

            var sem = obj as ISemaphore;
            if (sem != null)
            {
                // Needs an opened editor; view is only set by OpenCellEditor, so before that no
                // semaphore is deleted.
                var cell = this.view?.DataContext as CellConfigurationViewModel;
                if (cell != null)
                {
                    var semNode = cell.FindNodeViewModel(sem);
                    cell.Delete(new Collection<NodeViewModel>() { semNode }, new Collection<WireViewModel>() { });
                }
            }
        }

        private void OpenCellEditor(object context, object[] parameters)
        {
            // A new view is created on each call even when an editor is already open; in that case
            // the existing frame is activated and the new view is not shown.
            this.view = this.container.Create<CellConfigurationView>();
            this.OpenView(this.view, @"CellConfigurationView", @"configureCell");
        }

        private void OpenView(FrameworkElement control, string title, string iconName)
        {
            if (control == null)
            {
                return;
            }

            // Matches by control type, so at most one cell editor frame is open at a time.
            var frame = this.UiFramework.Editors.FirstOrDefault(x => x.Control != null && x.Control.GetType() == control.GetType());
            if (frame != null)
            {
                frame.Activate();
                return;
            }

            try
            {
                var editorFrame = this.UiFramework.OpenEditorWindow(title, control);
                // The title doubles as a resource key, so the visible caption is localized.
                editorFrame.Caption = Resources.ResourceManager.GetString(title);
                if (iconName != null)
                {
                    editorFrame.IconName = iconName;
                }

                editorFrame.EndInit();

                // Subscribed only after a successful open so that FrameOnClosed can dispose the
                // control.
                editorFrame.Closed += this.FrameOnClosed;
            }
            catch (Exception ex)
            {
                // Failures to open the editor are logged instead of rethrown so a double click or
                // menu action cannot crash the host.
                DebugLogger.WriteError(ex);
            }
        }
    }
}
