/*
 * Draws a robot program's planned motion path as 3D overlay segments and keeps the drawing in step
 * with selection, settings, layout, robot and simulation events. The constructor wires every event
 * source and builds two segment parts. Each part is paired with a visualize-data handler and a
 * trajectory builder: one is gated by the geometric-path setting and one by the RCS-path setting.
 * All triggers go through Visualize, which merges requests under a lock so that at most one run is
 * active and one more is queued; each run goes through VisualizeOnThreadAsync, DoVisualize and
 * CreateAndAddParts. Segments are extracted from the active routine, or only around a single
 * selected position statement when PartialUpdate allows it, and are then handed to every handler
 * on the dispatcher.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path
{
    using global::Landalia.Logging;
    using global::LanviTix.MotionSimulation.Utilities;
    using UX.LanviTix.ProcessLayer.Common.General.Utilities;
    using global::LanviTix.ProgrammingCore;
    using global::LanviTix.ProgrammingCore.Execution;
    using global::LanviTix.ProgrammingCore.Programs.Observer;
    using global::LanviTix.ProgrammingCore.Simulation;
    using Overlay3D.ManipulatorParts;
    using ProgramsObserverHandler;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Caliburn.Micro;
    using TelveVo.Create3D;
    using TelveVo.UX.Shared;
    using TelveVo.UX.Viewport;
    using IRoutine = TelveVo.Create3D.IRoutine;
    using IStatementScope = TelveVo.Create3D.IStatementScope;

    [Export(typeof(IManipulator))]
    public class PathVisualizerManipulator 
        : PathVisualizerManipulatorBase
        , IPathVisualizer
    {
        /// <summary>
        /// Source of the active statement scope; DoVisualize reads it directly, while ActiveScope()
        /// falls back to the active robot executor's main routine when it yields null.
        /// </summary>
        protected IActiveScopeHelper activeScopeHelper = new ActiveScopeHelper();
        /// <summary>
        /// Routine whose path is drawn; DoVisualize and CreateAndAddParts both reassign it before
        /// extraction, and full (non-partial) extraction reads it.
        /// </summary>
        protected IRoutine routine;
        protected ISelectionManager selectionManager;
        private readonly IApplication application;
        private readonly IRobotSelectionService robotSelectionService;
        private readonly ISimulationControl simulationControl;
        private bool _isEnaled;
        private static readonly ILogger Logger = LoggerFactory.GetLogger<PathVisualizerManipulator>();

        /// <summary>
        /// Guards VisualisationRequested, which Visualize increments and the UI-thread loop
        /// decrements.
        /// </summary>
        private readonly object lockVisualizationRequested = new object();

        /// <summary>
        /// Segments from the last extraction; replaced on every run and shared by all handlers in
        /// AddViewSegments.
        /// </summary>
        private IList<IPathViewSegment> pathViewSegments = new List<IPathViewSegment>();



        public IList<IVisualizeDataHandler> VisualizeDataHandlers
        {
            get;
            set;
        } = new List<IVisualizeDataHandler>();

 

        /// <summary>
        /// Statements from the latest selection, rebuilt by SelectionManager_SelectionChanged; a
        /// single IPositionStatement here is what allows a partial update.
        /// </summary>
        protected IList<IStatement> CurrentSelectedStatements { get; set; } = new List<IStatement>();

        [ImportingConstructor]
        public PathVisualizerManipulator(
            [Import] ISelectionManager selectionManager,
            [Import] IProgramsObserver programsObserver,
            [Import] IApplication application,
            [Import] IRobotSelectionService robotSelectionService,
            [Import] ISimulationControl simulationControl)
        {
            Logger.Trace(() =>
                $"{Thread.CurrentContext.ContextID} {Task.CurrentId} {nameof(PathVisualizerManipulator)}.{nameof(PathVisualizerManipulator)}() -> started");

            Settings = new PathVisualizerSettings();
            PathSegmentsExtractor = new PathSegmentsExtractor();
 
            this.selectionManager = selectionManager;
            // Selection changes only refresh CurrentSelectedStatements; they do not request a
            // redraw by themselves.
            this.selectionManager.SelectionChanged += SelectionManager_SelectionChanged;
            ProgramsObserverHandler = new Overlay3D.ProgramsObserverHandler.ProgramsObserverHandler(programsObserver, this);
            
            this.application = application;
            this.application.Simulation.SimulationStarted += Simulation_SimulationStarted;
            this.application.LayoutClosing += Application_LayoutClosing;
            this.application.LayoutLoaded += Application_LayoutLoaded;

            this.robotSelectionService = robotSelectionService;
            this.robotSelectionService.ActiveExecutorChanged += RobotSelectionService_OnActiveExecutorChanged;

            this.simulationControl =
                simulationControl ?? throw new ArgumentNullException(nameof(simulationControl));


            // Any setting change, including the tooltip-help flag, goes through
            // Setting_PropertyChanged and so enables, disables or redraws.
            Settings.Properties.ForEach(x => x.PropertyChanged += Setting_PropertyChanged);

            // Index 0 carries the geometric path and index 1 the RCS path; the handlers below take
            // the parts by these positions, so the order of these two Add calls matters.
            PathViewSegmentPartList.Add(new PathViewSegmentManipulatorPart() { ShowDirection = true });
            PathViewSegmentPartList.Add(new PathViewSegmentManipulatorPart() { ShowDirection = true });
            PathViewSegmentPartList.ForEach(x => x.AttachTo(this));

            // The predicates are evaluated lazily through the static IsGeometric/IsRcs, which read
            // the settings of the PathVisualizerManipulator found in IoC rather than this
            // instance's Settings directly.
            VisualizeDataHandlers.Add(new DefaultVisualizeDataHandler(PathViewSegmentPartList[0], new GeometricTrajectoryBuilder(), ()=> IsGeometric()));
            VisualizeDataHandlers.Add(new DefaultVisualizeDataHandler(PathViewSegmentPartList[1], new RcsTrajectoryBuilder(), ()=> IsRcs()));


            Logger.Trace(() =>
                $"{Thread.CurrentContext.ContextID} {Task.CurrentId} {nameof(PathVisualizerManipulator)}.{nameof(PathVisualizerManipulator)}() <- end");

        }

        #region IPathVisualizer

        /// <summary>
        /// Setting it always ends in Visualize, even when disabling; a disabled run then resets the
        /// handlers in DoVisualize's else branch, provided a routine is found and no simulation is
        /// running.
        /// </summary>
        public bool IsEnabled { get => _isEnaled; set { 
                _isEnaled = value;
                if (_isEnaled)
                {
                    ProgramsObserverHandler.AddHandlers();
                }
                else
                {
                    ProgramsObserverHandler.RemoveHandlers();
                }
                EnableCamera(_isEnaled);
                Visualize(); 
            } }

        public IPathSegmentsExtractor PathSegmentsExtractor { get; set; }

        /// <summary>
        /// Merges requests. With 0 pending it sets the count to 1 and starts a run; with 1 pending
        /// it raises the count to 2 so the running loop repeats once; with 2 pending it drops the
        /// call. Example: three calls during one run give counts 1, 2, 2, so exactly one extra run
        /// follows. While IsBusy is set, calls are dropped without touching the count.
        /// </summary>
        public virtual void Visualize()
        {
            if (IsBusy)
            {
                Logger.Trace(() => $"{Thread.CurrentContext.ContextID} {Task.CurrentId} {nameof(PathVisualizerManipulator)}.{nameof(Visualize)}() <- end : ignore due to busy");
                return;
            }

            lock (lockVisualizationRequested)
            {
                // A run and a queued rerun already exist; the queued rerun will read the latest
                // state anyway.
                if (VisualisationRequested > 1)
                {
                    Logger.Trace(() => $"{Thread.CurrentContext.ContextID} {Task.CurrentId} {nameof(PathVisualizerManipulator)}.{nameof(Visualize)}() <- end : ignore due to {nameof(VisualisationRequested)} to high ({VisualisationRequested})");
                    return;
                }

                if (VisualisationRequested > 0)
                {
                    VisualisationRequested++;
                    Logger.Trace(() => $"{Thread.CurrentContext.ContextID} {Task.CurrentId} {nameof(PathVisualizerManipulator)}.{nameof(Visualize)}() <- end : ignore due to {nameof(VisualisationRequested)} > 0 ({VisualisationRequested})");
                    return;
                }
                
                VisualisationRequested++;
            }

            VisualizeOnThreadAsync();
        }
        
        public IPathVisualizerSettings Settings { get; }

        public bool IsBusy { get; internal set; }

        public virtual bool PartialUpdate { get; set; }

        #endregion

        /// <summary>
        /// Same behaviour as the base: reading reports whether any part is visible; writing sets
        /// all parts visible or collapsed on the dispatcher and attaches or detaches the camera
        /// handler.
        /// </summary>
        public override bool IsVisible
        {
            get => PathViewSegmentPartList.Any(x => x.Visibility == System.Windows.Visibility.Visible);
            set
            {
                DispatchHelper.DispatchIfNecessary(() => 
                { 
                    PathViewSegmentPartList.ForEach(x => x.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed);
                },Dispatcher);
                EnableCamera(value);
            }
        }

        /// <summary>
        /// Pending-run counter, kept in 0..2 by Visualize and the loop in VisualizeOnThreadAsync;
        /// read and written only under lockVisualizationRequested.
        /// </summary>
        protected int VisualisationRequested { get; set; }

        private IProgramsObserverHandler ProgramsObserverHandler { get; set; }

        /// <summary>
        /// Passes the same segment list to each handler in list order; doPartialUpdate tells them
        /// whether the list covers only the selected statement.
        /// </summary>
        protected virtual void AddViewSegments(bool doPartialUpdate)
        {
            var segmentsCount = pathViewSegments.Count;

            VisualizeDataHandlers.ForEach(visualizerHandler =>
            {
                visualizerHandler.AddViewSegments(doPartialUpdate, pathViewSegments);
            });
        }


        protected virtual void CreateAndAddParts()
        {

            // Unlike DoVisualize, this uses ActiveScope(), so routine may be resolved here from
            // the robot executor's main program and replace the one DoVisualize checked.
            var activeScope = ActiveScope();
            routine = activeScope as IRoutine ?? activeScope?.ParentStatement?.Routine;
            // Partial update needs all of these: PartialUpdate true, exactly one selected
            // statement, and that statement a position statement; two selected statements force a
            // full rebuild.
            var doPartialUpdate = PartialUpdate && CurrentSelectedStatements != null 
                             && CurrentSelectedStatements.Count == 1 && CurrentSelectedStatements[0] is IPositionStatement;

            CreateViewSegments(doPartialUpdate);

            // Extraction runs on the calling thread, while handing the segments to the handlers is
            // marshalled to the dispatcher.
            DispatchHelper.DispatchIfNecessary(() => AddViewSegments(doPartialUpdate), Dispatcher);

        }


        protected virtual void CreateViewSegments(bool doPartialUpdate)
        {
            // The old list is emptied before the reference is replaced.
            if (pathViewSegments?.Count > 0)
            {
                pathViewSegments?.Clear();
            }

            pathViewSegments = doPartialUpdate && CurrentSelectedStatements[0] is IPositionStatement currentSelectedStatement
                ? PathSegmentsExtractor.CreatePartialSegments(currentSelectedStatement)
                : PathSegmentsExtractor.CreateFromRoutine(routine);
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this is true when Running, or when Paused with no
        /// reset required; a paused simulation that needs a reset counts as not running.
        /// </summary>
        private bool IsSimuRunning => simulationControl.SimulationState == SimulationState.Running || simulationControl.SimulationState ==
                                      SimulationState.Paused && simulationControl.SimulationResetRequired == false;

        /// <summary>
        /// One redraw pass: it stops during simulation or when no routine is found. Otherwise it
        /// builds and shows segments when enabled with the teach context active, and resets the
        /// handlers when not.
        /// </summary>
        protected void DoVisualize()
        {
            if (IsSimuRunning)
            { 
                Logger.Trace(() => $"{Thread.CurrentContext.ContextID} {Task.CurrentId} {nameof(PathVisualizerManipulator)}.{nameof(DoVisualize)}() <- end : ignored due to IsSimuRunning: {IsSimuRunning}");
                return;
            }

            var activeScope = activeScopeHelper.ActiveScope;
            routine = activeScope as IRoutine ?? activeScope?.ParentStatement?.Routine;
            // These early returns come before the try, so IsBusy is not touched and the window is
            // not re-rendered.
            if (routine == null)
            {
                Logger.Trace(() => $"{Thread.CurrentContext.ContextID} {Task.CurrentId} {nameof(PathVisualizerManipulator)}.{nameof(DoVisualize)}() <- end : failed due to {nameof(routine)} == null");
                return;
            }

            try
            {
                // The teach context is resolved through IoC on every pass.
                if (IsEnabled && IoC.Get<ITeachContext>().IsActive)
                {
                    IsBusy = true;
                    CreateAndAddParts();
                    IsVisible = true;
                }
                else
                {
                    DispatchHelper.DispatchIfNecessary(() =>
                    { 
                        VisualizeDataHandlers.ForEach(pathViewSegmentPart => pathViewSegmentPart.Reset());
                    }, Dispatcher);
                }
            }
            finally
            {
                // Cleared even when extraction throws, so later Visualize calls are not dropped as
                // busy; the window renders after every pass that reaches the try.
                IsBusy = false;
                application.ActiveWindow.Render();
            }
        }

        /// <summary>
        /// Runs the merging loop on the UI thread. Each pass calls DoVisualize and then, under the
        /// lock, decrements the count on success or zeroes it on an exception, repeating while
        /// requests remain. Example: a count of 2 becomes 1 after the first pass, so a second pass
        /// runs and leaves 0. An exception ends the loop with the counter at 0, so the next
        /// Visualize starts fresh.
        /// </summary>
        protected virtual void VisualizeOnThreadAsync()
        {
            Execute.OnUIThreadAsync(async () =>
            {
                Logger.Trace(() => $"{Thread.CurrentContext.ContextID} {Task.CurrentId} {nameof(PathVisualizerManipulator)}.{nameof(VisualizeOnThreadAsync)}() |- {nameof(Execute)}.{nameof(Execute.OnUIThreadAsync)}()");

                //trigger DoVisualize again if VisualizationRequested is greater 0 (maybe could happen somewhere)
                bool keepRunning = true;
                while (keepRunning)
                {
                    Logger.Trace(() => $"{Thread.CurrentContext.ContextID} {Task.CurrentId} {nameof(PathVisualizerManipulator)}.{nameof(VisualizeOnThreadAsync)}() |- {nameof(Execute)}.{nameof(Execute.OnUIThreadAsync)}() |- keepRunning");
                    var completed = false;
                    try
                    {
                        DoVisualize();
                        completed = true;
                    }
                    finally
                    {
                        lock (lockVisualizationRequested)
                        {
                            VisualisationRequested = completed ? VisualisationRequested - 1 : 0;
                            keepRunning = VisualisationRequested > 0;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Prefers the helper's active scope. If that is null, it follows the active executor's
        /// node to its robot component and takes the main routine of the active program of the
        /// first IKrlRobotExecutor behavior. The result is null wherever the null-conditional steps
        /// find nothing.
        /// </summary>
        private IStatementScope ActiveScope()
        {
            var activeScope = activeScopeHelper.ActiveScope;

            activeScope = activeScope ?? robotSelectionService?.ActiveExecutor.Node
                              .Component
                              .GetRobot()
                              .Component
                              ?.Behaviors
                              ?.OfType<IKrlRobotExecutor>()
                              .FirstOrDefault()
                              ?.ActiveProgram
                              ?.MainRoutine;
            return activeScope;
        }

        /// <summary>
        /// Tears down in order: detaches observer handlers, resets handlers and parts, clears
        /// children and selection, then disables; the IsEnabled setter also detaches handlers and
        /// requests a redraw.
        /// </summary>
        private void Application_LayoutClosing(object sender, LayoutClosingEventArgs e) 
        {
            ProgramsObserverHandler.RemoveHandlers();

            VisualizeDataHandlers.ForEach(x =>
            {
                x?.Reset();
            });

            PathViewSegmentPartList.ForEach(x =>
            {
                x?.Reset();
            });

            Children.Clear();
            CurrentSelectedStatements = new List<IStatement>();

            IsEnabled = false;
        }

        /// <summary>
        /// Re-attaches observer handlers and re-enables only if a path setting is still on;
        /// IsEnabled's setter then triggers the first redraw.
        /// </summary>
        private void Application_LayoutLoaded(object sender, LayoutLoadedEventArgs e)
        {
            ProgramsObserverHandler.AddHandlers();
            if (IsGeometric() || IsRcs())
            {
                IsEnabled = true;
            }
        }

        private void RobotSelectionService_OnActiveExecutorChanged(object sender, EventArgs e)
        {
            Visualize();
        }

        /// <summary>
        /// Directly selected statements take precedence; only when none are selected are the
        /// statements of selected position frames used instead.
        /// </summary>
        private void SelectionManager_SelectionChanged(object sender, EventArgs e)
        {
            CurrentSelectedStatements = CurrentSelectedStatements ?? new List<IStatement>();
            CurrentSelectedStatements.Clear();

            (sender as ISelectionManager)?.GetSelection<IStatement>()?.ForEach(x => CurrentSelectedStatements.Add(x));
            if (CurrentSelectedStatements.Count == 0)
            {
                (sender as ISelectionManager)?.GetSelection<IPositionFrame>()
                    ?.ForEach(selectedFrame => CurrentSelectedStatements.Add(selectedFrame.Statement));
            }

        }

        /// <summary>
        /// Finds the first exported IManipulator that is a PathVisualizerManipulator and reads the
        /// named bool setting. The result is false when no such manipulator exists or the value is
        /// not true, and First throws if no property has that name.
        /// </summary>
        public static bool IsGeometric()
        {
            return (bool?)(IoC.GetAll<IManipulator>().FirstOrDefault(x => x is PathVisualizerManipulator) as IPathVisualizer)
                ?.Settings.Properties.First(x => x.Name == PathVisualizerSettings.ShowGeometricPath).Value == true;
        }

        public static bool IsRcs()
        {
            return (bool?)(IoC.GetAll<IManipulator>().FirstOrDefault(x => x is PathVisualizerManipulator) as IPathVisualizer)
                ?.Settings.Properties.First(x => x.Name == PathVisualizerSettings.ShowRcsPath).Value == true;
        }

        public static bool IsToolTipHelp()
        {
            return (bool?)(IoC.GetAll<IManipulator>().FirstOrDefault(x => x is PathVisualizerManipulator) as IPathVisualizer)
                ?.Settings.Properties.First(x => x.Name == PathVisualizerSettings.ShowToolTipHelp).Value == true;
        }

        /// <summary>
        /// Enabled means either path setting is true. Example: turning geometric on while RCS is
        /// off flips IsEnabled from false to true, whose setter redraws; toggling tooltip help
        /// leaves IsEnabled unchanged and calls Visualize directly.
        /// </summary>
        private void Setting_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var value = (bool?)Settings.Properties.FirstOrDefault(x => x.Name == PathVisualizerSettings.ShowGeometricPath)?.Value == true
                        || (bool?)Settings.Properties.FirstOrDefault(x => x.Name == PathVisualizerSettings.ShowRcsPath)?.Value == true;

            if (value != IsEnabled)
            {
                IsEnabled = value;
            }
            else
            {
                Visualize();
            }
        }

        /// <summary>
        /// Requests a redraw; DoVisualize skips it whenever IsSimuRunning holds at that moment.
        /// </summary>
        private void Simulation_SimulationStarted(object sender, EventArgs e)
        {
            Visualize();
        }
    }
}
