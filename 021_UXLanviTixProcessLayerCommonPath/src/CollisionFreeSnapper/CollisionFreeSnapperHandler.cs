using Caliburn.Micro;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using TelveVo.UX.Shared;
using TelveVo.UX.Shared.MenuCommands.CollisionDetection;
using UX.LanviTix.ProcessLayer.Common.Path.CollisionFreeSnapper.EditorsAndOptimizers;
using UX.LanviTix.ProcessLayer.Common.Path.CollisionFreeSnapper.Providers;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers;
using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaPathStatement;
using UX.LanviTix.ProcessLayer.Common.Path.Properties;
using UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements;
using UX.LanviTix.ProcessLayer.kLibModules.DistanceCalculator.Manager;
using UX.LanviTix.ProcessLayer.Shared.EventAggregatorMessages;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Utils.Disposables;

namespace UX.LanviTix.ProcessLayer.Common.Path.CollisionFreeSnapper
{
    /// <summary>
    /// A snapper which automatically gets inserted into the pipeline, whenever the 
    /// first part of the message (matching the value of the name property of this class)
    /// shows up in the teach properties.
    /// It gets automatically removed whenever another snapper is selected.
    /// This class is not marked with the SnapperAction attribute, so it will
    /// not show up in the Teach property snapper list of all snappers.
    /// (Since the actions are loaded via reflection during the startup phase) 
    /// </summary>
    [Export(typeof(ITeachActionSnapperHandler))]
    public partial class CollisionFreeSnapperHandler :
        Disposable,
        ITeachActionSnapperHandler,
        IHandle<SnapperChangedMessage>,
        IHandle<CommandPanelShowMessage>,
        IHandle<TeachingStoppedMessage>
    {
        /// <summary>
        /// Snapper name compared against SnapperChangedMessage names to decide whether to attach or
        /// detach the stages.
        /// </summary>
        public static readonly string Name = "CollisionFreeSnapper";
        private CollisionFreePlanner _collisionFreePlaner;
        private CollisionFreeResultVisualizer _collisionFreeResultVisualizer;
        private CollisionFreeVisualizer _collisionFreeVisualizer;

        private IEventAggregator _eventAggregator;

        private bool isInitialized;

        private bool isUpdating;

        /// <summary>
        /// Unsubscribing first keeps a repeat Subscribe from registering this handler twice.
        /// </summary>
        public CollisionFreeSnapperHandler()
        {
            EventAggregator.Unsubscribe(this);
            EventAggregator.Subscribe(this);
        }

        #region TeachActionSnapper

        /// <summary>
        /// This snapper can't be selected by the user via TeachProperties as the attribute 
        /// [SnapperAction(ofType = typeof (ILandaliaPathStatement))]
        /// is missing. Therefore we need a trigger to check whether to activate it. 
        /// We are going to do that, if a teach trigger gets opened. 
        /// </summary>
        /// <param name="message"></param>
        public void Handle(CommandPanelShowMessage message)
        {
            // Replays the current active snapper as both old and new name, so opening a process
            // path teach action attaches the stages when this snapper is already active.
            if (message?.Action is StatementTeachAction<ILandaliaPathStatement>)
                Handle(new SnapperChangedMessage(TeachProperties.Instance.ActiveSnapper, TeachProperties.Instance.ActiveSnapper));
        }

        public void Handle(SnapperChangedMessage message)
        {
            // Guards against re-entry: InitializeAndConfigure sets ActiveSnapper, which can raise
            // another snapper change while the stages are being set up.
            if (isUpdating)
                return;

            if (message.NewSnapperName == SnapperName)
            {
                if (isInitialized)
                    return;

                InitializeAndConfigure(message);

                return;
            }

            // We need to de-initialize ourselves
            isInitialized = false;

            // Detaching takes the stages from the old snapper's pipeline. First throws if no teach
            // snapper has that name.
            var oldStages = TeachActionSnapperSelectionHelper.TeachSnappers.First(x => x.SnapperName == message.OldSnapperName).Snapper.Pipeline.Stages;

            oldStages.Remove(_collisionFreePlaner);
            oldStages.Remove(_collisionFreeVisualizer);
            oldStages.Remove(_collisionFreeResultVisualizer);
            // Only the planner is cleared; the visualizers are kept and reused on the next attach.
            _collisionFreePlaner = null;
        }

        public void Handle(TeachingStoppedMessage message)
        {
            // Pretends a switch from this snapper to an unknown name, which runs the detach path.
            // The new name only has to differ from Name.
            Handle(new SnapperChangedMessage(Name, "lkj"));
        }

        #endregion

        #region ITeachActionSnapperHandler

        public string Description
        {
            get { return ""; }
        }

        public string DisplayName
        {
            get { return Resources.TeachActionView_CollisionFreeSnapper; }
        }

        public IPathSnapper Snapper
        {
            get { return PathSnapperAction.PrimitiveSnapper; }
        }

        public string SnapperName
        {
            get { return Name; }
        }

        public void UpdateSnapper(IList<IProperty> actionProperties)
        {
            TeachActionSnapperSelectionHelper.UpdatePrimitiveSnapper(actionProperties, Snapper);
        }

        #endregion

        private IEventAggregator EventAggregator
        {
            get
            {
                _eventAggregator = _eventAggregator ?? IoC.Get<IEventAggregator>();
                return _eventAggregator;
            }
        }

        protected override void DisposeUnmanagedResources()
        {
            EventAggregator.Unsubscribe(this);
        }

        private static IList<IPathSnapperStage> PathSnapperStages(SnapperChangedMessage message)
        {
            // Get the regular and the active pipeline stages
            var stagesOfBase = TeachActionSnapperSelectionHelper.TeachSnappers
                .FirstOrDefault(x => x.SnapperName == message.NewSnapperName)?.Snapper.Pipeline.Stages;
            var stagesOfActive = TeachActionSnapperSelectionHelper.TeachSnappers
                .FirstOrDefault(x => x.SnapperName == message.OldSnapperName)?.Snapper.Pipeline.Stages;

            // Uses the active pipeline's stages when it has any, otherwise the base snapper's
            // stages.
            var stagesToBeUsed = stagesOfActive?.Count > 0 ? stagesOfActive : stagesOfBase;
            return stagesToBeUsed;
        }

        private void InitializeAndConfigure(SnapperChangedMessage message)
        {
            try
            {
                isUpdating = true;

                TeachProperties.Instance.ActiveSnapper = SnapperName;

                // We insist on using the primitive snapper pipeline
                var highlightProperty = TeachProperties.Instance.Properties.Keys.First(p => p.Name == TeachProperties.PrimitiveSnapIsFocusHighlightEnabled);
                // Focus highlight on, edges off, faces and frames on; collision-free planning
                // always uses this primitive snapper setup.
                highlightProperty.Value = true;
                var onEdgesProperty = TeachProperties.Instance.Properties.Keys.First(p => p.Name == TeachProperties.PrimitiveSnapOnEdges);
                onEdgesProperty.Value = false;
                var onFacesProperty = TeachProperties.Instance.Properties.Keys.First(p => p.Name == TeachProperties.PrimitiveSnapOnFaces);
                onFacesProperty.Value = true;
                var onFramesProperty = TeachProperties.Instance.Properties.Keys.First(p => p.Name == TeachProperties.PrimitiveSnapOnFrames);
                onFramesProperty.Value = true;

                // Get the robot name and inject it into the collisions option.
                var robotName = IoC
                    .Get<IRobotSelectionService>()
                    .ActiveExecutor.Node
                    .Component
                    .GetRobot()
                    .Component?.Name;
                var activeDetector = IoC.Get<IDetectorManager>().SelectionDetector;

                // Points the selection detector at the active robot's component; robotName is null
                // when the robot has no component.
                activeDetector.SetPropertyValue("SelectedSimComponent", robotName);

                // Only reads the property, so the calculator for all components exists before
                // planning starts.
                var _ = IoC.Get<IKLibDistanceCalculatorManager>().CalculatorForAll;

                _collisionFreePlaner = _collisionFreePlaner ?? new CollisionFreePlanner();
                _collisionFreeVisualizer = _collisionFreeVisualizer ?? new CollisionFreeVisualizer();
                _collisionFreeResultVisualizer = _collisionFreeResultVisualizer ?? new CollisionFreeResultVisualizer();

                var collisionFreeSnapperProperties = IoC.Get<ICollisionFreeSnapperProperties>();
                // Reset here and Restore once the stages are in place keep the stored properties
                // across the stage rebuild.
                collisionFreeSnapperProperties.Reset();

                var stagesList = PathSnapperStages(message);
                // Returns before isInitialized is set, so a later message tries again. A null list
                // still goes on to the helper.
                if (stagesList != null && stagesList.Count == 0)
                    return;

                var pipelineHelper = new PipelineStagesHelper(stagesList);

                var splineIndex = pipelineHelper.IndexOfStageType(typeof(ProgramEditorEnhancements.EditorsAndOptimizers.SplineRegression));
                // if there is no spline visualizer anywhere we will start from the previews visualizers start
                if (splineIndex < 0)
                {
                    splineIndex = pipelineHelper.PreviewVisualizersStartIndex();
                }
                //// safety insert
                SafetyInsertStageFilter(stagesList, splineIndex, _collisionFreePlaner);
                // Indices are read from the helper after each insert. Whether they account for
                // stages added earlier depends on PipelineStagesHelper.
                SafetyInsertStageFilter(stagesList, pipelineHelper.PreviewVisualizersStartIndex() - 1, _collisionFreeResultVisualizer);
                // at the end of the preview visualizers if any, in any case before the true 
                // sampler and true visualizer
                SafetyInsertStageFilter(stagesList, pipelineHelper.PreviewVisualizersEndIndex() + 1, _collisionFreeVisualizer);

                collisionFreeSnapperProperties.Restore();

                isInitialized = true;
            }
            finally
            {
                isUpdating = false;
            }
        }

        /// <summary>
        /// Inserting is skipped when the stage is already present, so a repeated initialisation
        /// never adds duplicates; an out-of-range index throws.
        /// </summary>
        private void SafetyInsertStageFilter(IList<IPathSnapperStage> stagesList, int index, IPathSnapperStage pathStage)
        {
            if (stagesList.Contains(pathStage))
                return;

            stagesList.Insert(index, pathStage);
        }
    }
}
