/*
 * Draws 3D overlay markers on the viewport for statements of a robot program. A mode chooses the
 * statements: those of the active executor's program, the current selection, or none. Mode
 * changes, layout, selection, executor, camera and position-frame events all end in ClearAll,
 * UpdateAll or Build. Build refreshes the parts that already exist, or, when there are none,
 * schedules one rebuild on the UI thread. A request counter under lockObject folds overlapping
 * requests into that rebuild. DoVisualize then collects the statements, creates parts, binds them
 * to this manipulator's transform, scale and camera directions, and re-adds the manipulator to the
 * viewport.
 */
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using TelveVo.UX.Viewport;
using HelixToolkit.Wpf;
using Landalia.Logging;
using LanviTix.Programming.TechnologyCore.Statements;
using LanviTix.ProgrammingCore.Programs.Observer;
using LanviTix.ProgrammingCore.Statements;
using UX.LanviTix.ProcessLayer.Shared.Interfaces;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProgramsObserverHandler;
using UX.LanviTix.ProcessLayer.Visualization3D.ViewModels;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessData
{
    [Export(typeof(IManipulator))]
    public partial class ProcessManipulator : TelveVo.UX.Viewport.ManipulatorBase
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<ProcessManipulator>();

        private readonly IApplication application;

        /// <summary>
        /// Guards VisualisationRequestCount, which Build and the UI-thread rebuild both touch.
        /// </summary>
        private readonly object lockObject = new object();

        /// <summary>
        /// Maps each process definition to its display info; read only through ProcessDictonary,
        /// which fills it lazily.
        /// </summary>
        private Dictionary<IProcessVisualizationDefinition, IProcessGeometryInfo> _processDictonary;

        /// <summary>
        /// Holds three flags; the mode setters below clear the other two whenever one is set true.
        /// </summary>
        protected ProcessVisuMode _processVisuMode;

        protected IRobotSelectionService _robotSelectionService;
        protected ISelectionManager _selectionManager;

        protected bool _showProcess;

        [ImportingConstructor]
        public ProcessManipulator([Import] ISelectionManager selectionManager, [Import] IProgramsObserver programsObserver,
            [Import] IEventAggregator eventAggregator, [Import] IApplication application, [Import] IRobotSelectionService robotSelectionService)
        {
            // Default factory; DoVisualize builds nothing if PartFactory is set to null.
            PartFactory = () => new ProcessManipulatorPart();
            processManipulatorParts = new List<ProcessManipulatorPart>();
            SeamPathStatementList = new List<IPositionFrame>();
            _selectionManager = selectionManager;
            _robotSelectionService = robotSelectionService;
            // Uniform 1000x scale; Bindings passes this Transform to every part's target
            // transform.
            Transform = new ScaleTransform3D(1000.0, 1000.0, 1000.0);

            // Only the event aggregator may be null; the other imports are used without a check.
            if (eventAggregator != null)
            {
                eventAggregator.Subscribe(this);
            }

            _robotSelectionService.ActiveExecutorChanged += _robotSelectionService_OnActiveExecutorChanged;
            _selectionManager.SelectionChanged += _selectionManager_SelectionChanged;
            // ProgramsObserverHandler is still null here; this works because _showProcess is
            // already false, so the ShowProzess setter changes nothing and never calls
            // RemoveHandlers.
            ProcessVisuModeNone = true;
            ProgramsObserverHandler = new ProcessDataProgramObserverHandler(programsObserver, this);
            this.application = application;
            this.application.Simulation.SimulationStarted += Simulation_SimulationStarted;
            this.application.Simulation.SimulationStopped += Simulation_SimulationStopped;
            this.application.LayoutClosing += Application_LayoutClosing;
            this.application.LayoutLoaded += Application_LayoutLoaded;
        }

        /// <summary>
        /// Set true by Build when a full rebuild starts; cleared by Build's early exit or by
        /// DoVisualize's finally block.
        /// </summary>
        public bool IsBusy { get; internal set; }

        public bool IsEnabled { get; set; }

        public Func<ProcessManipulatorPart> PartFactory { get; set; }

        /// <summary>
        /// Write-only; it reaches only the parts that exist now, not parts created later.
        /// </summary>
        public Point3D Position
        {
            set => processManipulatorParts.ForEach(delegate (ProcessManipulatorPart t)
            {
                t.Position = value;
            });
        }

        public IList<ProcessManipulatorPart> processManipulatorParts { get; protected set; }

        /// <summary>
        /// Setting a mode true turns the other two off, sets ShowProzess and clears all parts.
        /// Setting it false only stores the flag. Example: ProcessVisuModeAll = true sets
        /// ShowProzess true (adding observer handlers), passes false to Selected and None (so no
        /// recursion), calls ClearAll, then stores All = true.
        /// </summary>
        public bool ProcessVisuModeAll
        {
            get => _processVisuMode.All;
            set
            {
                if (value)
                {
                    ShowProzess = true;
                    ProcessVisuModeSelected = false;
                    ProcessVisuModeNone = false;
                    ClearAll();
                }

                _processVisuMode.All = value;
            }
        }

        public bool ProcessVisuModeNone
        {
            get => _processVisuMode.None;
            set
            {
                if (value)
                {
                    ShowProzess = false;
                    ProcessVisuModeAll = false;
                    ProcessVisuModeSelected = false;
                    ClearAll();
                }

                _processVisuMode.None = value;
            }
        }

        public bool ProcessVisuModeSelected
        {
            get => _processVisuMode.Selected;
            set
            {
                if (value)
                {
                    ShowProzess = true;
                    ProcessVisuModeAll = false;
                    ProcessVisuModeNone = false;
                    ClearAll();
                }

                _processVisuMode.Selected = value;
            }
        }

        public IList<IPositionFrame> SeamPathStatementList { get; internal set; }

        /// <summary>
        /// The observer handlers are added or removed only when the value actually changes, so
        /// repeated sets do not register them twice.
        /// </summary>
        public bool ShowProzess
        {
            get => _showProcess;
            set
            {
                if (_showProcess != value)
                {
                    _showProcess = value;
                    if (_showProcess)
                    {
                        ProgramsObserverHandler.AddHandlers();
                    }
                    else
                    {
                        ProgramsObserverHandler.RemoveHandlers();
                    }
                }
            }
        }

        /// <summary>
        /// Counts rebuild requests since the last UI-thread pass began; 0 means no pass is pending.
        /// </summary>
        public int VisualisationRequestCount { get; private set; }

        protected bool IsSimuRunning { get; set; }

        protected IProgramsObserverHandler ProgramsObserverHandler { get; set; }

        #region Import

        [Import]
        private Lazy<IRenderService> _renderService { get; set; }

        #endregion

        /// <summary>
        /// Rebuilt whenever it is null or empty, so if no definition has an IsChecked property, the
        /// IoC lookup runs again on every access. A SystemException during filling is logged and
        /// the partly filled dictionary is returned.
        /// </summary>
        private Dictionary<IProcessVisualizationDefinition, IProcessGeometryInfo> ProcessDictonary
        {
            get
            {
                if (_processDictonary == null || _processDictonary.Keys.Count == 0)
                {
                    _processDictonary = new Dictionary<IProcessVisualizationDefinition, IProcessGeometryInfo>();
                    try
                    {
                        AddPropertieHandlers();
                    }
                    catch (SystemException e)
                    {
                        Logger.Error("Creation of process dictionary failed", e);
                    }
                }

                return _processDictonary;
            }
        }

        /// <summary>
        /// Binds each part's target transform, geometry scale and horizontal and vertical direction
        /// to this manipulator's Transform, GeometryScale and camera forward and up directions,
        /// then rebuilds Children from the part list.
        /// </summary>
        public virtual void Bindings()
        {
            processManipulatorParts.ForEach(delegate (ProcessManipulatorPart t)
            {
                t.BindProperty(Manipulator.TargetTransformProperty).ToSource(this, (ProcessManipulator s) => s.Transform);
                t.BindProperty(ManipulatorPart.GeometryScaleProperty).ToSource(this, (ProcessManipulator s) => s.GeometryScale);
                t.BindProperty(ProcessManipulatorPart.HorizontalDirectionProperty).ToSource(this, (ProcessManipulator s) => s.CameraForwardDirection);
                t.BindProperty(ProcessManipulatorPart.VerticalDirectionProperty).ToSource(this, (ProcessManipulator s) => s.CameraUpDirection);
            });
            UpdateChildren();
        }

        /// <summary>
        /// Unhooks frame events before emptying the list, so frames that are gone no longer trigger
        /// Build. It then clears each part's bindings and empties the parts and Children. An empty
        /// part list is what makes the next Build do a full rebuild.
        /// </summary>
        public virtual void ClearAll()
        {
            if (SeamPathStatementList != null)
            {
                foreach (IPositionFrame item in SeamPathStatementList)
                {
                    item.ObjectInvalidated -= item_ObjectInvalidated;
                    item.TransformationChanged -= item_TransformationChanged;
                }

                SeamPathStatementList.Clear();
            }

            processManipulatorParts?.ForEach(delegate (ProcessManipulatorPart t)
            {
                t.ClearValue(Manipulator.TargetTransformProperty);
                t.ClearValue(ManipulatorPart.GeometryScaleProperty);
                t.ClearValue(ProcessManipulatorPart.HorizontalDirectionProperty);
                t.ClearValue(ProcessManipulatorPart.VerticalDirectionProperty);
            });
            processManipulatorParts?.Clear();
            base.Children?.Clear();
        }

        /// <summary>
        /// Skipped while a simulation runs; the camera hook is attached only when ShowProzess and
        /// IsEnabled are both true.
        /// </summary>
        public virtual void UpdateAll()
        {
            if (!IsSimuRunning)
            {
                Build();
                EnableCamera(ShowProzess && IsEnabled);
            }
        }

        /// <summary>
        /// An executor change matters only in All mode, where the statements come from the active
        /// executor.
        /// </summary>
        protected void _robotSelectionService_OnActiveExecutorChanged(object sender, EventArgs e)
        {
            if (ProcessVisuModeAll)
            {
                ClearAll();
                UpdateAll();
            }
        }

        /// <summary>
        /// A selection change matters only in Selected mode.
        /// </summary>
        protected void _selectionManager_SelectionChanged(object sender, EventArgs e)
        {
            if (ProcessVisuModeSelected)
            {
                ClearAll();
                UpdateAll();
            }
        }

        /// <summary>
        /// Adds nothing if the factory returns null or the frame is null. P1 comes from GetP() of
        /// the frame's world transformation. The frame's events are hooked so that moving or
        /// invalidating it rebuilds; ClearAll unhooks them.
        /// </summary>
        protected virtual void AddManipulatorPart(IPositionFrame positionFrame, IProcessGeometryInfo processGeometryInfo, InlineFormMotionStatement statement)
        {
            ProcessManipulatorPart processManipulatorPart = PartFactory();
            if (processManipulatorPart != null && positionFrame != null)
            {
                SeamPathStatementList.Add(positionFrame);
                TelveVo.Create3D.Matrix rob_T_seampath_p0 = positionFrame.TransformationInWorld;
                processManipulatorPart.P1 = rob_T_seampath_p0.GetP();
                processManipulatorPart.Parent = this;
                processManipulatorPart.PositionFrame = positionFrame;
                processManipulatorPart.Visibility = Visibility.Visible;
                processManipulatorPart.Statement = statement;
                processManipulatorPart.ProcessGeometryInfo = processGeometryInfo;
                processManipulatorParts.Add(processManipulatorPart);
                positionFrame.ObjectInvalidated += item_ObjectInvalidated;
                positionFrame.TransformationChanged += item_TransformationChanged;
            }
        }

        /// <summary>
        /// There are three paths. If parts exist, each is updated and IsBusy stays as it is. If the
        /// overlay is hidden or disabled, it exits with IsBusy reset. Otherwise a rebuild is
        /// requested. Example: the first request moves the counter from 0 to 1 and schedules
        /// RebuildOnUiThread; a later request made before the UI pass resets the counter only
        /// raises it to 2.
        /// </summary>
        protected void Build()
        {
            if (IsBusy)
            {
                return;
            }

            if (processManipulatorParts.Count > 0)
            {
                processManipulatorParts.ForEach(delegate (ProcessManipulatorPart t)
                {
                    t.Update();
                });
                return;
            }

            IsBusy = true;
            if (!ShowProzess || !IsEnabled)
            {
                IsBusy = false;
                return;
            }
            

            lock (lockObject)
            {
                if (VisualisationRequestCount > 0)
                {
                    VisualisationRequestCount++;
                    return;
                }

                VisualisationRequestCount++;
            }

            RebuildOnUiThread();
        }

        /// <summary>
        /// Removes the handler before adding it, so it is attached at most once. Exceptions from
        /// the removal are swallowed; the add is not guarded.
        /// </summary>
        protected void EnableCamera(bool isVisible)
        {
            if (isVisible)
            {
                try
                {
                    base.ParentViewPort.Camera.Changed -= Camera_Changed;
                }
                catch
                {
                }

                base.ParentViewPort.Camera.Changed += Camera_Changed;
            }
            else
            {
                try
                {
                    base.ParentViewPort.Camera.Changed -= Camera_Changed;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Picks the definition that can handle the statement, has IsChecked true and has the
        /// highest Priority; because of the strict comparison, ties keep the first one found.
        /// First() cannot fail here, since only definitions with an IsChecked property enter the
        /// dictionary, but that property's value must be a bool. Example: handlers with priority 2
        /// (checked) and 5 (unchecked) give 2. With no match, the result is a red-on-yellow text
        /// marker with empty name and text and no click action.
        /// </summary>
        protected virtual IProcessGeometryInfo FindProcessItem(InlineFormMotionStatement statement)
        {
            int highestPriority = -1;
            IProcessGeometryInfo result = null;
            foreach (IProcessVisualizationDefinition key in ProcessDictonary.Keys)
            {
                if (key.CanHandle(statement) && (key.Priority > highestPriority))
                {
                    if ((bool)key.Properties.First((IProperty p) => p.Name == "IsChecked").Value)
                    {
                        highestPriority = key.Priority;
                        result = ProcessDictonary[key];
                    }
                }
            }

            if (result == null)
            {
                return new ProcessGeometryInfo(null, "", "", new SolidColorBrush(Colors.Red), new SolidColorBrush(Colors.Yellow));
            }

            return result;
        }

        /// <summary>
        /// Each time the visual parent changes, the name is set again and all existing parts are
        /// moved back to the origin.
        /// </summary>
        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);
            AttachedProperties.SetName(this, "Statement3DOverlayManipulator");
            Position = new Point3D(0.0, 0.0, 0.0);
        }

        /// <summary>
        /// The counter is reset before visualizing, so requests that arrive during DoVisualize are
        /// counted; if any arrived, one extra pass runs.
        /// </summary>
        protected virtual void RebuildOnUiThread()
        {
            Execute.OnUIThreadAsync(async delegate
            {
                lock (lockObject)
                {
                    VisualisationRequestCount = 0;
                }

                DoVisualize();
                if (VisualisationRequestCount > 0)
                {
                    DoVisualize();
                }
            });
        }

        /// <summary>
        /// Replaces Children with the non-null parts, in list order.
        /// </summary>
        protected void UpdateChildren()
        {
            base.Children.Clear();
            (from t in processManipulatorParts
             where t != null
             select t).ToList().ForEach(delegate (ProcessManipulatorPart t)
             {
                 base.Children.Add(t);
             });
        }

        /// <summary>
        /// For each IoC definition that has an IsChecked property, the handler is removed and then
        /// added, so rebuilding the dictionary never subscribes twice. Text definitions get red
        /// text on a transparent background; definitions with an image use the image. A duplicate
        /// definition makes Add throw an ArgumentException, a SystemException that the
        /// ProcessDictonary getter logs.
        /// </summary>
        private void AddPropertieHandlers()
        {
            foreach (IProcessVisualizationDefinition item in IoC.GetAll<IProcessVisualizationDefinition>())
            {
                IProperty property = (item != null) ? item.Properties.FirstOrDefault((IProperty x) => x.Name == "IsChecked") : null;
                if (property != null)
                {
                    property.PropertyChanged -= UpdateAllEvent;
                    property.PropertyChanged += UpdateAllEvent;
                    ProcessGeometryInfo value = (item.Image == null) ? new ProcessGeometryInfo(item.MouseClickAction, item.Name, item.Label, new SolidColorBrush(Colors.Red), new SolidColorBrush(Colors.Transparent)) : new ProcessGeometryInfo(item.MouseClickAction, item.Name, item.Image);
                    _processDictonary.Add(item, value);
                }
            }
        }

        /// <summary>
        /// Leaves _showProcess unchanged, so LayoutLoaded can restore the observer handlers.
        /// </summary>
        private void Application_LayoutClosing(object sender, LayoutClosingEventArgs e)
        {
            ClearAll();
            IsEnabled = false;
            ProgramsObserverHandler.RemoveHandlers();
        }

        private void Application_LayoutLoaded(object sender, LayoutLoadedEventArgs e)
        {
            IsEnabled = true;
            if (_showProcess)
            {
                ProgramsObserverHandler.AddHandlers();
            }
        }

        /// <summary>
        /// Goes through UpdateAll; when parts exist, this only calls Update on each one.
        /// </summary>
        private void Camera_Changed(object sender, EventArgs e)
        {
            UpdateAll();
        }

        /// <summary>
        /// The finally block clears IsBusy even if building throws, so later Builds are not
        /// blocked.
        /// </summary>
        private void DoVisualize()
        {
            try
            {
                var items = GetSelectionOrAllStatements();
                if (PartFactory != null)
                {
                    InitFromStatements(items);
                    Bindings();
                    UpdateOverLay();
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Combines the statements of the selected routines with directly selected statements; the
        /// HashSet drops duplicates.
        /// </summary>
        private HashSet<IStatement> GetSelectedStatements()
        {
            HashSet<IStatement> hashSet = new HashSet<IStatement>();
            IRoutine[] selection = _selectionManager?.GetSelection<IRoutine>();
            if (selection != null && selection.Length != 0)
            {
                foreach (IRoutine routine in selection)
                {
                    routine.Statements.ForEach(delegate (IStatement e)
                    {
                        hashSet.Add(e);
                    });
                }
            }

            _selectionManager?.GetSelection<IStatement>()?.ForEach(delegate (IStatement e)
            {
                hashSet.Add(e);
            });
            return hashSet;
        }

        /// <summary>
        /// In All mode the result is null if any link in the chain is null; InitFromStatements
        /// accepts null.
        /// </summary>
        private IEnumerable<IStatement> GetSelectionOrAllStatements()
        {
            if (ProcessVisuModeSelected)
            {
                return GetSelectedStatements();
            }

            if (ProcessVisuModeAll)
            {
                return _robotSelectionService?.ActiveExecutor?.Node?.Component?.GetRobot().Executor?.ActiveProgram?.GetAllStatements();
            }

            return new List<IStatement>();
        }

        private void InitFromStatements(IEnumerable<IStatement> enumerable)
        {
            if (enumerable != null)
            {
                foreach (IStatement item in enumerable)
                {
                    InitFromStatement(item);
                }
            }
        }

        private void item_ObjectInvalidated(object sender, EventArgs e)
        {
            Build();
        }

        /// <summary>
        /// Rebuilds only when the sender is a position frame or a locked lockable object.
        /// </summary>
        private void item_TransformationChanged(object sender, EventArgs e)
        {
            if (sender is IPositionFrame || (sender as ILockableObject)?.IsLocked == true)
            {
                ClearAll();
                Build();
            }
        }

        /// <summary>
        /// While this flag is set, UpdateAll does nothing; stopping the simulation does not trigger
        /// a rebuild.
        /// </summary>
        private void Simulation_SimulationStarted(object sender, EventArgs e)
        {
            IsSimuRunning = true;
        }

        private void Simulation_SimulationStopped(object sender, EventArgs e)
        {
            IsSimuRunning = false;
        }

        /// <summary>
        /// Called when any definition's IsChecked changes, so FindProcessItem's choices are
        /// recomputed from scratch.
        /// </summary>
        private void UpdateAllEvent(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ClearAll();
            UpdateAll();
        }

        /// <summary>
        /// Removing and re-adding moves this manipulator to the end of the viewport's child list.
        /// </summary>
        private void UpdateOverLay()
        {
            base.ParentViewPort.Children.Remove(this);
            base.ParentViewPort.Children.Add(this);
        }
    }
}
