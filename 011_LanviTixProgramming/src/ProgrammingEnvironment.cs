/*
 * Extends the programming context so the active robot component follows the user interface:
 * selection changes, active executor changes, application context changes and activation of a
 * robot program editor pane. It also shows or hides two ribbon contextual tab groups, one for
 * programs and one for the online connection. The constructor subscribes to the selection, robot
 * selection and context events, and Dispose removes them. The dock pane handler is attached only
 * in Initialize and removed in Exit, because the dock manager is resolved lazily. Ribbon updates
 * are skipped until the application is initialized and run on the main window's dispatcher.
 */
using System;
using System.ComponentModel.Composition;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

using Caliburn.Micro;
using Infragistics.Windows.DockManager;
using ICSharpCode.AvalonEdit;

using Landalia.Logging;
using LanviTix.Programming.Commands;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Online;
using ISettings = LanviTix.ProgrammingCore.Execution.IKrlRobotExecutorSettings;

namespace LanviTix.Programming
{
    /// <summary>
    /// Implements <see cref="IProgrammingEnvironment"/> controlling the state of whole programming environment.
    /// It encapsulates and synchronizes programs, robots and related stuff.
    /// </summary>
    [Export(typeof(IProgrammingEnvironment))]
    [Export(typeof(IProgrammingContext))]
    [Export(typeof(IPlugin))]
    public class ProgrammingEnvironment : ProgrammingContext, IProgrammingEnvironment, IPlugin
    {
        /// <summary>
        /// Lazy, so the ribbon and the dock manager are not resolved in the constructor; each is
        /// created on its first Value access.
        /// </summary>
        private readonly Lazy<IRibbonViewModel> ribbonService;
        private readonly Lazy<IDockAwareWindowManager> dockWindowManager;

        [ImportingConstructor]
        public ProgrammingEnvironment(
            IApplication application,
            ISelectionManager selectionManager,
            IRobotSelectionService robotSelectionService,
            IApplicationContext applicationContext,
            Lazy<IRibbonViewModel> ribbonService,
            IKrlTeachContext krlTeachContext,
            ISimulationControl simulationControl,
            IOnlineConnectionManager onlineConnectionManager,
            Lazy<IDockAwareWindowManager> dockWindowManager)
            : base(null, selectionManager, krlTeachContext)
        {
            // Each dependency is checked for null. The base constructor receives null as its first
            // argument.
            this.Application = application ??
                               throw new ArgumentNullException(nameof(application));
            this.SelectionManager = selectionManager ??
                                    throw new ArgumentNullException(nameof(selectionManager));
            this.RobotSelectionService = robotSelectionService ??
                                         throw new ArgumentNullException(nameof(robotSelectionService));
            this.ApplicationContext = applicationContext ??
                                      throw new ArgumentNullException(nameof(applicationContext));
            this.ribbonService = ribbonService ??
                                 throw new ArgumentNullException(nameof(ribbonService));
            this.dockWindowManager = dockWindowManager ??
                                     throw new ArgumentNullException(nameof(dockWindowManager));

            this.SimulationControl = simulationControl ??
                                     throw new ArgumentNullException(nameof(simulationControl));

            // These subscriptions are made at construction time and removed in Dispose, separately
            // from the Initialize and Exit pair.
            this.SelectionManager.SelectionChanged += this.OnSelectionChanged;
            this.RobotSelectionService.ActiveExecutorChanged += this.OnActiveExecutorChanged;
            this.ApplicationContext.ContextChanged += this.OnApplicationContextChanged;
        }

        /// <inheritdoc />
        public void Initialize()
        {
            // The first Value access here creates the dock window manager.
            this.dockWindowManager.Value.DockManager.ActivePaneChanged += this.OnActivePaneChanged;
        }

        /// <inheritdoc />
        public void Exit()
        {
            // When Initialize never ran, the manager is not created on exit just to unsubscribe.
            if (this.dockWindowManager.IsValueCreated)
            {
                this.dockWindowManager.Value.DockManager.ActivePaneChanged -= this.OnActivePaneChanged;
            }
        }

        /// <inheritdoc />
        public ISimulationControl SimulationControl { get; }

        private IApplication Application { get; }

        private ISelectionManager SelectionManager { get; }

        private IRobotSelectionService RobotSelectionService { get; }

        private IApplicationContext ApplicationContext { get; }

        /// <summary>
        /// Exact, case-sensitive comparison of the context id; a null current context gives false.
        /// </summary>
        private bool IsTeachApplicationContextActive => "Teach" == this.ApplicationContext.Current?.Id;

        private bool IsConfigureContextActive => "Configure" == this.ApplicationContext.Current?.Id;

        /// <summary>
        /// A case-insensitive comparison with the ribbon's active tab; reading it creates the
        /// ribbon service if it does not exist yet.
        /// </summary>
        private bool IsHomeTabSelected => string.Equals("HOME",
            this.ribbonService.Value.ActiveTab,
            StringComparison.CurrentCultureIgnoreCase);

        /// <summary>
        /// <see cref="Dispose(bool)"/> has been created.
        /// This is to make sure that event unsubscription has been done when using DI.
        /// </summary>
        /// <param name="disposing"> Indicates whether the finalization occurred because of Dispose() call. </param>
        protected override void Dispose(bool disposing)
        {
            // Returns early once the object is disposed, so the handlers are removed at most once
            // here.
            if (this.Disposed)
                return;

            this.SelectionManager.SelectionChanged -= this.OnSelectionChanged;
            this.RobotSelectionService.ActiveExecutorChanged -= this.OnActiveExecutorChanged;
            this.ApplicationContext.ContextChanged -= this.OnApplicationContextChanged;
        }

        /// <summary>
        /// A different settings object may change IsProgramsViewVisible, so the programs group is
        /// refreshed.
        /// </summary>
        protected override void OnActiveSettingsChanged()
        {
            base.OnActiveSettingsChanged();

            this.RefreshProgramsContextualTabGroupVisibility();
        }

        protected override void OnSettingsPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnSettingsPropertyChanged(sender, e);

            // Only this property affects the programs tab group; other property changes are
            // ignored here.
            if (e.PropertyName == nameof(ISettings.IsProgramsViewVisible))
            {
                this.RefreshProgramsContextualTabGroupVisibility();
            }
        }

        /// <summary>
        /// The online group depends on ActiveOnlineConnection, so it is refreshed after the base
        /// class updates it.
        /// </summary>
        protected override void OnActiveOnlineConnectionChanged()
        {
            base.OnActiveOnlineConnectionChanged();

            this.RefreshOnlineContextualTabGroupVisibility();
        }

        /// <summary>
        /// True only when the pane's DataContext is a robot program editor conductor whose active
        /// editor's executor sits on a component where IsKssRobot holds and GetKrlExecutor returns
        /// non-null. In every other case the out value stays null.
        /// </summary>
        private static bool IsKssRobotProgramEditorPane(ContentPane? contentPane,
            out IKrlRobotExecutor? krlRobotExecutor)
        {
            krlRobotExecutor = null;

            if (contentPane is null)
                return false;

            if (contentPane.DataContext is DockableConductor<IRobotProgramEditor> editorModel)
            {
                var component = editorModel.ActiveItem?.Executor?.Node?.Component;
                if (component is null || !component.IsKssRobot())
                    return false;

                krlRobotExecutor = component.GetKrlExecutor();
                return krlRobotExecutor is not null;
            }

            return false;
        }

        private void OnActiveExecutorChanged(object? sender, EventArgs e)
        {
            this.RefreshActiveRobotComponent();
        }

        private void OnSelectionChanged(object? sender, EventArgs e)
        {
            this.RefreshActiveRobotComponent();
        }

        private void OnActivePaneChanged(object? sender, System.Windows.RoutedPropertyChangedEventArgs<ContentPane> e)
        {
            // Panes other than such editors are ignored.
            if (!IsKssRobotProgramEditorPane(e.NewValue, out var newActiveKrlExecutor))
                return;

            // Re-activating an editor for the executor that is already active changes nothing.
            if (this.ActiveExecutor == newActiveKrlExecutor!.OriginalExecutor)
                return;

            // The robot controller is switched first, and only when it differs; then the executor
            // is set.
            if (newActiveKrlExecutor.RobotComponent.GetBehavior(BehaviorType.RobotController) is
                IRobotController robotController
                && this.RobotSelectionService.ActiveController != robotController)
            {
                this.RobotSelectionService.SetActiveController(robotController);
            }

            this.RobotSelectionService.SetActiveExecutor(newActiveKrlExecutor!.OriginalExecutor);
        }

        private void OnApplicationContextChanged(object? sender, EventArgs e)
        {
            // Context changes that arrive before the application is initialized are ignored.
            if (!this.Application.Initialized)
            {
                return;
            }

            this.RefreshActiveRobotComponent();

            this.RefreshProgramsContextualTabGroupVisibility();
            this.RefreshOnlineContextualTabGroupVisibility();
        }

        private void RefreshProgramsContextualTabGroupVisibility()
        {
            if (!this.Application.Initialized)
            {
                return;
            }

            // Invoke runs the update synchronously on the main window's thread, so the caller
            // waits until the ribbon has been changed.
            WpfApplication.MainWindow.Dispatcher.Invoke(() =>
            {
                // Example: Teach is active, settings exist and IsProgramsViewVisible is true, so
                // the group is shown; if any one of these is false, it is hidden.
                var isVisible = this.IsTeachApplicationContextActive &&
                                this.ActiveSettings is not null &&
                                this.ActiveSettings.IsProgramsViewVisible;
                this.ribbonService.Value.ShowOrHideContextualtabGroup(
                    ContextualKrlTabGroup.TabGroupKey, isVisible);
            });
        }

        private void RefreshOnlineContextualTabGroupVisibility()
        {
            if (!this.Application.Initialized)
            {
                return;
            }

            WpfApplication.MainWindow.Dispatcher.Invoke(() =>
            {
                // Example: a connection exists and Configure is active, so the group is shown;
                // with no connection it is hidden whatever the context or tab.
                var isVisible = this.ActiveOnlineConnection is not null &&
                                (this.IsTeachApplicationContextActive || this.IsConfigureContextActive ||
                                 this.IsHomeTabSelected);
                this.ribbonService.Value.ShowOrHideContextualtabGroup(
                    ContextualOnlineTabGroup.TabGroupKey, isVisible);
            });
        }

        private void RefreshActiveRobotComponent()
        {
            var newActiveComponent = this.GetActiveExecutorComponent();
            // Equals also handles null on either side; Refresh runs only when the component
            // actually changes.
            if (Equals(newActiveComponent, this.ActiveComponent))
            {
                return;
            }

            this.Refresh(newActiveComponent);
        }

        private ISimComponent? GetActiveExecutorComponent()
        {
            // In the Teach context the robot selection service's executor is used; otherwise the
            // helper's result is cast to IBehavior, which gives null if it is not one.
            var executor = this.IsTeachApplicationContextActive
                ? this.RobotSelectionService.ActiveExecutor
                : StatementHelper.GetActiveExecutor(null, true) as IBehavior;

            // Each link, from executor to node to component, must be non-null and valid; otherwise
            // the result is null.
            if (executor is null || !executor.IsValid)
                return null;

            var node = executor.Node;

            if (node is null || !node.IsValid)
                return null;

            var simComponent = node.Component;

            if (simComponent is null || !simComponent.IsValid)
                return null;

            return simComponent;
        }
    }
}
