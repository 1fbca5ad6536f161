/*
 * Runs the update manager as a Syritia component. Once the component framework finishes starting,
 * it builds a dependency-injection container, exposes commands to the framework, and opens or
 * brings forward one main editor window and one editor window per rollout. Public service calls
 * such as AddTarget, RemoveTarget and CancelUpdateJob go through TryActivateEditor or
 * OpenOrActivateEditorInternal. These bring the main editor to the front and reach its view model
 * through the view's DataContext. The editorFrame field is the only record that the main editor is
 * open: it is set when the window opens and cleared on close, along with event unsubscription.
 * Members that use the container only work after StartupCompleting has fired.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;
using Syritia;
using Syritia.Components;
using Syritia.UIFramework;
using JetBrains.Annotations;
using Landalia.Logging;
using BelneVel.AFApplicationCore;
using BelneVel.AFApplicationCore.Contracts;
using BelneVel.AtomsServices.Interfaces.OnlineCellsTree;
using BelneVel.Controls;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows;
using BelneVel.Update.ClientUtils;
using BelneVel.Update.ClientUtils.RolloutManagement;
using BelneVel.Update.UiBase;
using BelneVel.UpdateManager.Commands;
using BelneVel.UpdateManager.ConfirmationDialogWithCheckbox;
using BelneVel.UpdateManager.Contracts;
using BelneVel.UpdateManager.MainWindow.Model;
using BelneVel.UpdateManager.MainWindow.View;
using BelneVel.UpdateManager.MainWindow.ViewModel;
using BelneVel.UpdateManager.MainWindow.ViewModel.ResultFileWriter;
using BelneVel.UpdateManager.Persistence;
using BelneVel.UpdateManager.RolloutManagement.View;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;
using BelneVel.UpdateManager.SessionManagement;
using BelneVel.UpdateManager.Utils;
using IContainer = BelneVel.CoreUtil.DependencyInjection.IContainer;

namespace BelneVel.UpdateManager
{
    [UsedImplicitly]
    [ExcludeFromCodeCoverage]
    public partial class UpdateManagerComponent : SyritiaComponent, IUpdateManagerService
    {
        #region Properties (public)

        /// <inheritdoc />
        public IEnumerable<ITarget> SelectedTargets
        {
            // Reading this property brings an open editor to the front as a side effect; with no
            // editor open it returns a new empty list rather than null.
            get
            {
                if (!TryActivateEditor(out var viewModel))
                {
                    return new List<ITarget>();
                }

                return viewModel.SelectedTargets;
            }
        }

        #endregion

        #region Methods (public)

        /// <inheritdoc />
        public bool AddTarget([NotNull] TargetConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
            {
                throw new ArgumentNullException(nameof(connectionInfo));
            }

            // Adding a target opens the main editor if it is closed, so a caller always ends up
            // with the editor visible; the null check covers a frame whose control does not yield
            // a view model.
            var viewModel = OpenOrActivateEditorInternal();

            return viewModel != null && viewModel.AddTarget(connectionInfo);
        }

        public bool RemoveTarget([NotNull] TargetConnectionInfo connectionInfo)
        {
            if (connectionInfo == null)
            {
                throw new ArgumentNullException(nameof(connectionInfo));
            }

            // Unlike AddTarget, this never opens the editor: with no editor open it returns false
            // without touching anything.
            return TryActivateEditor(out var viewModel) && viewModel.RemoveTarget(connectionInfo);
        }

        public bool SetUserCredentials()
        {
            return TryActivateEditor(out var viewModel) && viewModel.SetUserCredentials();
        }

        /// <summary>
        /// Cancels the active job of each selected target, but only for targets that are
        /// UpdateTargetViewModel instances; other ITarget kinds in the selection are skipped by
        /// OfType.
        /// </summary>
        public void CancelUpdateJob()
        {
            if (!TryActivateEditor(out var viewModel))
            {
                return;
            }

            foreach (var target in viewModel.SelectedTargets.OfType<UpdateTargetViewModel>())
            {
                target.CancelActiveJob();
            }
        }

        public void RemoveSelectedTargets()
        {
            if (TryActivateEditor(out var viewModel))
            {
                // Delegates to the view model's delete command with a null parameter, so deletion
                // follows the same path as the command bound in the UI.
                viewModel.DeleteCommand.Execute(null);
            }
        }

        /// <summary>
        /// Built on first access and then cached in the commands field; InitializeCommands resolves
        /// from the container, so this must not be read before startup has completed.
        /// </summary>
        public override IEnumerable Commands => commands ?? (commands = InitializeCommands());

        /// <summary>
        /// Resolved from the container on every access rather than cached.
        /// </summary>
        public IImportDistributionDialog ImportDistributionDialog => container.Resolve<IDialogService>().ImportDistributionDialog;

        /// <inheritdoc />
        public IOnlineCellTree OnlineCellTree => onlineCellTree ?? (onlineCellTree = GetService(typeof(IOnlineCellTree)) as IOnlineCellTree);

        /// <inheritdoc />
        public IRolloutManager RolloutManager => container.Resolve<IRolloutManager>();

        /// <inheritdoc />
        public IUIFramework2 UiFramework => uiFramework ?? (uiFramework = GetService(typeof(IUIFramework2)) as IUIFramework2);

        /// <summary>
        /// Like OnlineCellTree and UiFramework, fetched through GetService and cached; the as-cast
        /// yields null if the service is absent, and a null result is fetched again on the next
        /// access because ?? re-evaluates.
        /// </summary>
        public IWorkspaceManagement WorkspaceManagement =>
            workspaceManagement ?? (workspaceManagement = GetService(typeof(IWorkspaceManagement)) as IWorkspaceManagement);

        #endregion

        #region Methods (internal)

        /// <summary>
        /// Only hooks framework events here; the container does not exist yet and is built in
        /// OnComponentFrameworkStartupCompleted.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // StartupCompleting builds the container and Terminating may veto shutdown.
            ComponentFramework.StartupCompleting += OnComponentFrameworkStartupCompleted;
            ComponentFramework.Terminating += OnComponentFrameworkTerminating;
        }
        /// <summary>
        /// Only one editor per rollout: an existing editor whose rollout has the same Id is brought
        /// forward instead of opening a second one.
        /// </summary>
        internal void OpenOrActivateRolloutEditor(IRollout rollout)
        {
            if (ActivateRolloutEditor(rollout))
            {
                return;
            }

            var viewModelFactory = container.Resolve<IViewModelFactory>();
            var dispatcher = container.Resolve<CoreUtil.Windows.IDispatcher>();
            var messageBoxLauncher = container.Resolve<Controls.MessageBox.ILandaliaMessageBoxLauncher>();
            // Each command is created through the container and wrapped in a WpfCommand so the
            // rollout view can bind to it.
            var viewModel = new RolloutManagerViewModel(rollout, viewModelFactory, messageBoxLauncher, dispatcher)
            {
                ImportFileCommand = new WpfCommand(container.Create<ImportFileCommand>()),
                EditRolloutCommand = new WpfCommand(container.Create<EditRolloutCommand>()),
                LoadSessionCommand = new WpfCommand(container.Create<LoadSessionCommand>()),
                CloneRolloutCommand = new WpfCommand(container.Create<CloneRolloutCommand>()),
                AddTargetCommand = new WpfCommand(container.Create<AddRolloutTargetCommand>()),
                DeleteRolloutCommand = new WpfCommand(container.Create<DeleteRolloutCommand>()),
                DeleteTargetCommand = new WpfCommand(container.Create<RemoveSelectedTargetCommand>()),
                SetCredentialsCommand = new WpfCommand(container.Create<SetUserCredentialsCommand>()),
                SetPackageCredentialsCommand = new WpfCommand(container.Create<SetPackageCredentialsCommand>()),
                StartRolloutCommand = new WpfCommand(container.Create<StartRolloutCommand>(), true),
                CancelRolloutCommand = new WpfCommand(container.Create<CancelRolloutCommand>(), true),
                ExpandSelectionCommand = new WpfCommand(container.Create<ExpandSelectionCommand>()),
                CollapseSelectionCommand = new WpfCommand(container.Create<CollapseSelectionCommand>()),
                ProvidePackagesCommand = new WpfCommand(container.Create<DistributePackagesCommand>(), true),
                OpenUpdateBundleCommand = new WpfCommand(container.Create<OpenUpdateBundleCommand>())
            };

            var view = new RolloutManagerView(viewModel, container.Resolve<IContextMenuLoader>());

            // The document type name selects the editor kind in the UI framework;
            // ActivateRolloutEditor later finds these frames by their RolloutManagerView control.
            var frame = UiFramework.OpenEditorWindow("RolloutManagerDocumentType", view);

            // Both local handlers capture this frame and view model and unsubscribe themselves
            // after firing once, so each rollout editor disposes its own view model exactly once.
            void OnFrameClosed(object sender, EventArgs e)
            {
                viewModel.Dispose();
                frame.Closed -= OnFrameClosed;
            }

            // A close request from the view model closes the frame, which in turn raises Closed
            // and runs OnFrameClosed to dispose the view model.
            void ViewModelCloseRequested(object sender, EventArgs e)
            {
                frame.Close();
                viewModel.CloseRequest -= ViewModelCloseRequested;
            }

            // Handlers, icon and caption are all set before EndInit completes the frame's
            // initialisation.
            frame.Closed += OnFrameClosed;
            viewModel.CloseRequest += ViewModelCloseRequested;
            frame.IconName = "Rollout";
            frame.Caption = rollout.Name;
            frame.EndInit();
        }

        #endregion

        #region Methods (private static)

        /// <summary>
        /// Uses a registered "Rollouts" path if the path service has one; otherwise it falls back
        /// to a "Rollouts" subfolder of the "UserData" path.
        /// </summary>
        private static string GetRolloutPath(ISyritiaApplicationPathService pathService)
        {
            return pathService.ContainsPath("Rollouts")
                       ? pathService.GetPath("Rollouts")
                       : Path.Combine(pathService.GetPath("UserData"), "Rollouts");
        }

        /// <summary>
        /// Always clears Cancel, so closing the main editor is never blocked by this handler.
        /// </summary>
        private static void OnEditorClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            cancelEventArgs.Cancel = false;
        }

        #endregion

        #region Methods (private)

        /// <summary>
        /// Scans every open editor. Frames whose control is not a RolloutManagerView, or whose
        /// context is not an IRollout, give null and are skipped. Ids match case-insensitively, so
        /// "ABC" finds "abc".
        /// </summary>
        private bool ActivateRolloutEditor(IRollout rollout)
        {
            foreach (IEditorFrame2 frame in UiFramework.Editors)
            {
                var view = ((IFrameworkWindow2)frame).Control as RolloutManagerView;
                var foundRollout = (view?.DataContext as IContextDescriptor)?.Context as IRollout;

                if (foundRollout != null && string.Equals(foundRollout.Id, rollout.Id, StringComparison.InvariantCultureIgnoreCase))
                {
                    frame.Activate();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the component's command list: the open-editor global command bound to OpenEditor
        /// and OpenEditorCommandState, two add-controller commands that receive this component, and
        /// the rest created by the container.
        /// </summary>
        private IEnumerable InitializeCommands()
        {
            var addControllerErrorDialog = container.Resolve<Utils.IAddControllerErrorDialog>();

            return new List<Command>
                   {
                       new GlobalSyritiaCommand("Editors.UpdateManagerComponent.OpenEditor", OpenEditor, OpenEditorCommandState),

                       new AddSelectedControllerCommand(OnlineCellTree,
                                                        this,
                                                        addControllerErrorDialog),

                       new AddCheckedControllersToUpdateManagerCommand(OnlineCellTree,
                                                                       this,
                                                                       addControllerErrorDialog),

                       container.Create<CancelActiveJobCommand>(),
                       container.Create<CreateRolloutCommand>(),
                       container.Create<DeleteRolloutCommand>(),
                       container.Create<OpenRolloutCommand>(),
                       container.Create<StartRolloutCommand>(),
                       container.Create<DistributePackagesCommand>(),
                       container.Create<CancelRolloutCommand>(),
                       container.Create<CloneRolloutCommand>(),
                       container.Create<EditRolloutCommand>(),
                       container.Create<AddRolloutTargetCommand>(),
                       container.Create<RefreshSelectionCommand>(),
                       container.Create<SetPackageCredentialsCommand>(),
                       container.Create<OpenUpdateBundleCommand>(),
                       container.Create<CollapseSelectionCommand>(),
                       container.Create<ExpandSelectionCommand>(),
                       container.Create<RemoveSelectedTargetCommand>(),
                       container.Create<SetUserCredentialsCommand>(),
                       new OpenRolloutManagmentDialogCommand(this)
                   };
        }

        /// <summary>
        /// Builds and fills the container; runs once at startup completion, and all later Resolve
        /// and Create calls depend on it. Registrations with Lifetime.Singleton share one instance;
        /// the others use the container's default lifetime.
        /// </summary>
        private void OnComponentFrameworkStartupCompleted(object sender, EventArgs e)
        {
            container = new CoreUtil.DependencyInjection.Container(ComponentFramework);

            container.Register<ITheApplication, AFApplicationCore.TheApplication>().WithLifetime(Lifetime.Singleton);
            // Two dispatcher abstractions are registered; the UiBase one wraps the dispatcher of
            // the thread on which the singleton is first resolved.
            container.Register<BelneVel.Update.UiBase.IDispatcher>(c => new BelneVel.Update.UiBase.DispatcherProxy(System.Windows.Threading.Dispatcher.CurrentDispatcher)).WithLifetime(Lifetime.Singleton);
            container.Register<CoreUtil.Windows.IDispatcher>(c => CoreUtil.Windows.DispatcherProxy.Current).WithLifetime(Lifetime.Singleton);

            container.Register<Utils.IDirectory, Utils.DirectoryProxy>();
            container.Register<Utils.IFileStreamFactory, Utils.FileStreamFactory>();
            container.Register<IContextMenuLoader, UpdateManagerContextMenuLoader>();

            container.Register<IRolloutDirectory, RolloutDirectory>();
            container.Register<IUpdateManagerSettings, UpdateManagerSettings>();
            container.Register<IViewModelFactory, MainWindow.Model.ViewModelFactory>();
            container.Register<MainWindow.ViewModel.ResultFileWriter.IResultFileWriter, MainWindow.ViewModel.ResultFileWriter.ResultFileWriter>();
            container.Register<IUpdateClientFactory, UpdateClientFactory>();

            container.Register<MainWindow.ViewModel.UpdateManagerViewModel, MainWindow.ViewModel.UpdateManagerViewModel>();
            container.Register<ITargetsDirectory, TargetsDirectory>();
            container.Register<IBundleDirectory, BundleDirectory>();
            container.Register<IUpdateManagerPersistence, FlatFolderPersistence>();

            container.Register<IUpdateSessionManager, UpdateSessionManager>().WithLifetime(Lifetime.Singleton);
            // Resolving IUpdateManagerService returns this component itself, so commands created
            // by the container reach the same editor state.
            container.Register<IUpdateManagerService>(c => this).WithLifetime(Lifetime.Singleton);

            container.Register<Utils.IAddControllerErrorDialog, Utils.AddControllerErrorDialog>().WithLifetime(Lifetime.Singleton);

            container.Register<IMessageLogger>(new MessageLogger("General", "BelneVel.UpdateManager.Resources"));
            container.Register<ILandaliaMessageBoxLauncher, LandaliaMessageBoxLauncher>();
            container.Register<IConfirmationDialogWithCheckboxLauncher, ConfirmationDialogWithCheckboxLauncher>();
            container.Register<IDialogService, DialogService>();
            container.Register<IAddTargetDialog, DialogService>();
            container.Register<IImportFileDialog, DialogService>();

            container.Register<IProgressDialogFactory, ProgressDialogFactory>();

            container.Register<IFile, FileProxy>();
            container.Register<IFileSystemAccess>(c => new FileSystemAccess()).WithLifetime(Lifetime.Singleton);
            container.Register<IUpdateClientFactory, UpdateClientFactory>();
            // The rollout folder is resolved once here, at startup, and passed to a single
            // FolderRolloutPersistence instance.
            container.Register<IRolloutPersistence>(new FolderRolloutPersistence(GetRolloutPath(container.Resolve<ISyritiaApplicationPathService>())));
            container.Register<IRolloutManager, RolloutManager>().WithLifetime(Lifetime.Singleton);
            container.Register<ICommandMediator, CommandMediator>();
            container.Register<CreateRolloutCommand, CreateRolloutCommand>();
            container.Register<CloneRolloutCommand, CloneRolloutCommand>();
        }

        /// <summary>
        /// Only prompts when rollouts are still active. Answering No vetoes termination; any other
        /// answer disposes the rollout manager, if it is disposable, before shutdown continues.
        /// </summary>
        private void OnComponentFrameworkTerminating(object sender, CancelEventArgs e)
        {
            if (RolloutManager.HasActiveRollouts())
            {
                var result = container.Resolve<Syritia.UIFramework.Dialogs.IMessageBox>().Show(
                    string.Format(Properties.Resources.ActiveRolloutWarningMessage, AFApplicationCore.TheApplication.ProductName),
                    Properties.Resources.ActiveRolloutWarningTitle,
                    Syritia.UIFramework.Dialogs.MessageBoxButton.YesNo,
                    Syritia.UIFramework.Dialogs.MessageBoxImage.Warning);

                if (result == Syritia.UIFramework.Dialogs.MessageBoxResult.No)
                {
                    e.Cancel = true;
                }
                else
                {
                    (RolloutManager as IDisposable)?.Dispose();
                }
            }
        }

        /// <summary>
        /// Unsubscribing and clearing editorFrame makes the next service call or OpenEditor create
        /// a fresh editor instead of activating a closed one.
        /// </summary>
        private void OnEditorClosed(object sender, EventArgs e)
        {
            RegisterEvents(false);
            editorFrame = null;
        }

        /// <summary>
        /// When the administration workspace (matched case-insensitively) is loaded, a hidden main
        /// editor is made visible again.
        /// </summary>
        private void OnWorkspaceLoaded(object sender, WorkspaceEventArgs e)
        {
            if ("WorkspaceAdministration".Equals(
                    e.Workspace.SystemName,
                    StringComparison.OrdinalIgnoreCase) &&
                editorFrame != null && !editorFrame.Visible)
            {
                editorFrame.Visible = true;
            }
        }

        /// <summary>
        /// The state is checked again here, so invoking the command outside the administration
        /// workspace does nothing.
        /// </summary>
        private void OpenEditor(object context, object[] parameters)
        {
            if (OpenEditorCommandState(context, parameters) != Syritia.Components.CommandStates.Enabled)
            {
                return;
            }

            OpenOrActivateEditorInternal();
        }

        private Syritia.Components.CommandStates OpenEditorCommandState(object context, object[] parameters)
        {
            // This comparison is ordinal and case-sensitive, unlike the one in OnWorkspaceLoaded;
            // a missing workspace service or active workspace also yields Hidden.
            if (WorkspaceManagement?.ActiveWorkspace?.SystemName != "WorkspaceAdministration")
            {
                return Syritia.Components.CommandStates.Hidden;
            }

            return Syritia.Components.CommandStates.Enabled;
        }

        /// <summary>
        /// Returns the existing editor's view model if there is one; otherwise it builds the view
        /// model and view, opens a new editor window and returns the new view model.
        /// </summary>
        private MainWindow.ViewModel.UpdateManagerViewModel OpenOrActivateEditorInternal()
        {
            if (TryActivateEditor(out var viewModel))
            {
                return viewModel;
            }

            viewModel = new MainWindow.ViewModel.UpdateManagerViewModel(container.Resolve<ITheApplication>(),
                container.Resolve<IUpdateSessionManager>(),
                container.Resolve<IViewModelFactory>(),
                container.Resolve<BelneVel.Update.UiBase.IDispatcher>(),
                container.Resolve<IDialogService>(),
                container.Resolve<IProgressDialogFactory>())
            {
                CreateRolloutCommand = new WpfCommand(container.Create<CreateRolloutCommand>())
            };
            var view = new UpdateManagerMainView(viewModel, container.Resolve<IContextMenuLoader>());
            // editorFrame must be assigned before RegisterEvents, which subscribes on it.
            editorFrame = UiFramework.OpenEditorWindow("UpdateManagerDocumentType", view);
            editorFrame.IconName = "UpdateManager_Icon";
            editorFrame.Caption = CommonResourceService.GetString("UpdateManager_Caption");

            RegisterEvents(true);
            // EndInit runs only after the close and workspace handlers are attached.
            editorFrame.EndInit();

            // Returns the view model as exposed by the view rather than the local variable.
            return view.ViewModel;
        }

        /// <summary>
        /// Subscribes when subscribe is true and unsubscribes otherwise; the same three handlers
        /// are paired on both paths, so repeated open-close cycles do not pile up handlers.
        /// </summary>
        private void RegisterEvents(bool subscribe)
        {
            if (subscribe)
            {
                editorFrame.Closing += OnEditorClosing;
                editorFrame.Closed += OnEditorClosed;
                WorkspaceManagement.WorkspaceLoaded += OnWorkspaceLoaded;
            }
            else
            {
                editorFrame.Closing -= OnEditorClosing;
                editorFrame.Closed -= OnEditorClosed;
                WorkspaceManagement.WorkspaceLoaded -= OnWorkspaceLoaded;
            }
        }

        /// <summary>
        /// Returns true whenever a main editor frame exists and brings it forward. viewModel can
        /// still be null if the frame's control is not an UpdateManagerMainView or has another
        /// DataContext.
        /// </summary>
        private bool TryActivateEditor(out MainWindow.ViewModel.UpdateManagerViewModel viewModel)
        {
            if (editorFrame != null)
            {
                editorFrame.Activate();

                var view = ((IFrameworkWindow2)editorFrame).Control as UpdateManagerMainView;
                viewModel = view?.DataContext as MainWindow.ViewModel.UpdateManagerViewModel;
                return true;
            }

            viewModel = null;
            return false;
        }

        #endregion

        #region Fields (private)

        /// <summary>
        /// Lazily built command list; see Commands.
        /// </summary>
        private IEnumerable commands;
        /// <summary>
        /// Null until OnComponentFrameworkStartupCompleted runs.
        /// </summary>
        private CoreUtil.DependencyInjection.Container container;
        /// <summary>
        /// The open main editor frame, or null when none is open.
        /// </summary>
        private IEditorFrame2 editorFrame;
        /// <summary>
        /// Cached framework services; see the matching properties.
        /// </summary>
        private IOnlineCellTree onlineCellTree;
        private IUIFramework2 uiFramework;
        private IWorkspaceManagement workspaceManagement;

        #endregion
    }
}
