/*
 * A MEF-exported dockable screen that keeps one RobotWatchViewModel for each robot the debug
 * manager reports and tracks which one is active. RobotAdded and RobotRemoved keep the list in
 * step and choose a fallback active robot. A change of the environment's active component switches
 * to the matching robot. Highlight messages from the event aggregator activate the variable's
 * robot, select the variable in the grid and show the pane. The completion provider is rebuilt
 * whenever the active robot, that robot's KRL model or the active program changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Controls;
using Caliburn.Micro;
using Infragistics.Windows.DockManager;
using BelneVel.Krl2.Contracts;
using LanviTix.Programming.Debugging.Properties;
using LanviTix.Programming.Debugging.VariableCompletion;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Debugging;
using LanviTix.ProgrammingCore.Debugging.VariableMonitoring;
using TelveVo.Create3D;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Debugging.WatchWindow
{
    [Export(typeof(IDockableScreen))]
    [Export(typeof(WatchWindowViewModel))]
    public partial class WatchWindowViewModel
        : DockableScreen, IHandle<RequestHighlightMessage<IVariableReference>>
    {
        /// <summary>
        /// Supplies the robot added and removed events, and the per-robot debug scope whose
        /// VariableMonitoring each entry wraps.
        /// </summary>
        readonly IDebugManager debugManager;

        readonly IProgrammingEnvironment programmingEnvironment;

        /// <summary>
        /// Wrapped in Lazy so the registry and the window manager are resolved only on first use,
        /// not at construction.
        /// </summary>
        readonly Lazy<ICommandRegistry> commandRegistry;

        readonly Lazy<IDockAwareWindowManager> dockWindowManager;

        /// <summary>
        /// Entries are owned here: each one removed from the list is disposed. Outside code reads
        /// the list through Robots.
        /// </summary>
        readonly ObservableCollection<RobotWatchViewModel> robots;

        RobotWatchViewModel activeRobot;

        IVariableCompletionProvider completionProvider;

        /// <summary>
        /// Filled on the first read of ImportCommand. If the lookup returns null, nothing is cached
        /// and the registry is searched again on the next read.
        /// </summary>
        IActionItem importCommand;

        IActionItem exportCommand;

        bool hasRobots;

        /// <summary>
        /// Dock parameters are set before any event handlers are attached. Subscribe registers this
        /// instance for RequestHighlightMessage through IHandle.
        /// </summary>
        [ImportingConstructor]
        public WatchWindowViewModel(
            [Import] IDebugManager debugManager,
            [Import] IProgrammingEnvironment programmingEnvironment,
            [Import] IEventAggregator eventAggregator,
            [Import] Lazy<ICommandRegistry> commandRegistry,
            [Import] Lazy<IDockAwareWindowManager> dockWindowManager)
        {
            this.debugManager = debugManager;
            this.programmingEnvironment = programmingEnvironment;
            this.commandRegistry = commandRegistry;
            this.dockWindowManager = dockWindowManager;
            SetDockScreenParameters();

            robots = new ObservableCollection<RobotWatchViewModel>();

            this.debugManager.RobotAdded += OnRobotAdded;
            this.debugManager.RobotRemoved += OnRobotRemoved;
            programmingEnvironment.ActiveComponentChanged += OnActiveComponentChanged;
            programmingEnvironment.ActiveProgramChanged += OnActiveProgramChanged;

            eventAggregator.Subscribe(this);
        }

        /// <summary>
        /// Highlights a variable in the watch window and displays the corresponding robot
        /// </summary>
        public void Handle(RequestHighlightMessage<IVariableReference> message)
        {
            // If the variable's component is not in the list, nothing is selected and pane
            // visibility is left unchanged.
            if (!SetActiveRobot(message.HighlightObject.Component))
            {
                return;
            }

            // The grid is reached through the docked ContentPane's content. If the view does not
            // exist yet, selection is skipped, but the pane is still made visible.
            var watchWindowView = ((GetView() as ContentPane)?.Content as WatchWindowView);
            var grid = watchWindowView?.variablesGrid;
            if (grid != null)
            {
                grid.Select(message.HighlightObject);
            }

            dockWindowManager.Value.SetScreenVisibility(this, true);
        }

        bool SetActiveRobot(ISimComponent simComponent)
        {
            // Matching uses reference equality, and the first match wins.
            var robot = Robots.FirstOrDefault(r => ReferenceEquals(r.RobotComponent, simComponent));
            if (robot is null)
            {
                return false;
            }

            ActiveRobot = robot;
            return true;
        }

        /// <summary>
        /// Gets a list of robots with debugging information
        /// </summary>
        public IReadOnlyCollection<RobotWatchViewModel> Robots => robots;

        /// <summary>
        /// Gets or sets the active robot with debugging information
        /// </summary>
        public RobotWatchViewModel ActiveRobot
        {
            get => activeRobot;
            set
            {
                // Assigning the same instance returns early, so the handler is not attached twice
                // and the provider is not rebuilt.
                if (ReferenceEquals(activeRobot, value))
                {
                    return;
                }

                // Moving the KrlModelChanged subscription means only the active robot's model
                // changes trigger a provider refresh.
                if (activeRobot != null)
                {
                    activeRobot.VariableMonitoring.KrlModelChanged -= OnActiveRobotKrlModelChanged;
                }
                activeRobot = value;
                if (activeRobot != null)
                {
                    activeRobot.VariableMonitoring.KrlModelChanged += OnActiveRobotKrlModelChanged;
                }

                // The refresh runs after the field is assigned, so it reads the new robot's model.
                RefreshCompletionProvider();

                NotifyOfPropertyChange(nameof(ActiveRobot));
            }
        }

        /// <summary>
        /// Gets the completion provider for variables
        /// </summary>
        public IVariableCompletionProvider CompletionProvider
        {
            get => completionProvider;
            private set
            {
                // Equals skips the notification when the same provider is assigned again.
                if (Equals(value, completionProvider))
                {
                    return;
                }
                completionProvider = value;
                NotifyOfPropertyChange(nameof(CompletionProvider));
            }
        }

        /// <summary>
        /// Gets the import command
        /// </summary>
        public IActionItem ImportCommand => importCommand ?? (importCommand = commandRegistry.Value.FindItem("WatchWindowImportCommand"));

        /// <summary>
        /// Gets the export command
        /// </summary>
        public IActionItem ExportCommand => exportCommand ?? (exportCommand = commandRegistry.Value.FindItem("WatchWindowExportCommand"));

        /// <summary>
        /// Gets if the watch window contains any robots
        /// </summary>
        public bool HasRobots
        {
            get => hasRobots;
            private set
            {
                if (value == hasRobots)
                {
                    return;
                }
                hasRobots = value;
                NotifyOfPropertyChange(nameof(HasRobots));
            }
        }

        /// <summary>
        /// Configures docking as a pinned, visible pane in a bottom tab group. It is called once
        /// from the constructor.
        /// </summary>
        void SetDockScreenParameters()
        {
            PanelId = "WatchWindowViewModel";
            PaneOrientation = Orientation.Vertical;
            ContextFilter = "Teach";
            IsPinned = true;
            IsVisible = true;
            PaneLocation = DesiredPaneLocation.Bottom;
            TabGroupId = "Vc_B_TabGroup";
            DesiredPanePosition = 30;
            SplitPaneId = string.Empty;
            DisplayName = Resources.WatchWindowDisplayName;
        }

        void OnActiveRobotKrlModelChanged(object sender, EventArgs e)
        {
            RefreshCompletionProvider();
        }

        void OnActiveComponentChanged(object sender, EventArgs e)
        {
            var activeComponent = programmingEnvironment.ActiveComponent;

            // A null active component leaves both ActiveRobot and HasRobots unchanged.
            if (activeComponent is null)
            {
                return;
            }

            // If the active component is not a tracked robot, ActiveRobot stays as it was.
            var robot = robots.FirstOrDefault(m => ReferenceEquals(m.RobotComponent, activeComponent));
            if (robot != null)
            {
                ActiveRobot = robot;
            }

            HasRobots = robots.Count > 0;
        }

        void OnActiveProgramChanged(object sender, EventArgs e)
        {
            RefreshCompletionProvider();
        }

        void OnRobotAdded(object sender, DebugRobotEventArgs e)
        {
            // Only the first robot added while nothing is active becomes active. For example,
            // adding A and then B leaves A active.
            robots.Add(new RobotWatchViewModel(e.RobotComponent, debugManager.GetRobotDebugScope(e.RobotComponent).VariableMonitoring));

            if (ActiveRobot is null)
            {
                ActiveRobot = robots.FirstOrDefault();
            }

            HasRobots = robots.Count > 0;
        }

        void OnRobotRemoved(object sender, DebugRobotEventArgs e)
        {
            // The loop walks backwards so that RemoveAt does not shift indices still to be
            // visited. Every entry for the component is removed and disposed.
            for (var i = robots.Count - 1; i >= 0; i--)
            {
                var robot = robots[i];
                if (ReferenceEquals(robot.RobotComponent, e.RobotComponent))
                {
                    robots.RemoveAt(i);
                    robot.Dispose();
                }
            }

            // If the removed robot was active, the first remaining robot takes over, or null if
            // none remain. For example, removing the active A from [A, B] makes B active.
            if (ActiveRobot is null || ReferenceEquals(ActiveRobot.RobotComponent, e.RobotComponent))
            {
                ActiveRobot = robots.FirstOrDefault();
            }

            HasRobots = robots.Count > 0;
        }

        void RefreshCompletionProvider()
        {
            // A missing robot, monitoring or model gives a null provider, so there is no
            // completion.
            var model = ActiveRobot?.VariableMonitoring?.KrlModel;
            CompletionProvider = model is null ? null : new VariableCompletionProvider(model, GetActiveModule(ActiveRobot.RobotComponent));
        }

        IKrlModule GetActiveModule(ISimComponent robotComponent)
        {
            // A module is supplied only when the robot is the environment's active component.
            // Otherwise the provider is built with a null module.
            if (!ReferenceEquals(robotComponent, programmingEnvironment.ActiveComponent))
            {
                return null;
            }
            return programmingEnvironment.ActiveProgram?.GetKrlModule();
        }
    }
}
