/*
 * Sets up and runs a path-snapper pipeline for teaching path statements. Configuration clears the
 * pipeline, adds a fixed, ordered chain of stages (start-point and trim handling, cleaning,
 * property attachment, geometry detection, orientation, offset, corner and circle limits,
 * visualizers), sets the creator and the modifier-key processors, then swaps in detection-mode
 * stages. PathGenerator lets the pipeline and the RCS preview visualizer use the same creator.
 * After the snapper runs, the statement's original path and the new snapper path go to a selection
 * helper; after apply, the statement is told curve selection is complete.
 */
namespace UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements
{
    using System;using System.Collections.Generic;using System.ComponentModel.Composition;using System.Linq;using System.Runtime.CompilerServices;using System.Windows.Input;using Caliburn.Micro;using UX.LanviTix.ProcessLayer.Common.General.ProgramEditorEnhancements.EnhancedCustomScopeStatement;using UX.LanviTix.ProcessLayer.Common.Path.Extensions;using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.EditorsAndOptimizers;using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.LandaliaPathStatement;using UX.LanviTix.ProcessLayer.Common.Path.ProgramEditorEnhancements.PathCreators;using UX.LanviTix.ProcessLayer.Shared;using UX.LanviTix.ProcessLayer.Shared.Utilities;using global::LanviTix.ProgrammingCore.Programs;using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath;using TelveVo.Create3D;using TelveVo.UX.PathSnapper;using TelveVo.UX.Shared;
    /// <summary>
    ///     The path ray teach action.
    /// </summary>
    [Export(typeof(ICommandPanelAction))]
    [Export(typeof(IPathRayTeachAction))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class PathRayTeachAction
        : StatementTeachAction<ILandaliaPathStatement>,
          IPathRayTeachAction
    {
        /// <summary>
        ///     The _path generator.
        /// </summary>
        private IPathCreator _pathGenerator;

        /// <summary>
        ///     The _teach properties.
        /// </summary>
        private TeachProperties _teachProperties;

        /// <summary>
        /// Finds the invert-direction teach property by ordinal name match and resets it to false,
        /// so each new instance starts with the direction not inverted.
        /// </summary>
        public PathRayTeachAction()
        {            var invertDirection = TeachProperties.Properties.Keys.First(            x => x.Name.Equals(                SnapperPropertyNames.INVERTDIRECTION, StringComparison.Ordinal));
            if (invertDirection != null)
            {
                invertDirection.Value = false;
            }
        }

        /// <inheritdoc />
        public virtual IPathCreator PathGenerator
        {
            get
            {
                // The pipeline's creator wins when a snapper exists; otherwise the stored creator
                // is used, and failing that a new ScopePathCreator is built and stored, so the
                // preview visualizer and the pipeline get the same creator.
                return Pipeline?.Creator ?? _pathGenerator ?? (_pathGenerator = new ScopePathCreator(_selectedStatement));
            }

            // Storing the value and pushing it into an existing pipeline keeps the getter and the
            // pipeline in agreement; with no pipeline yet, the stored creator is used later during
            // configuration.
            set
            {
                _pathGenerator = value;
                if (Pipeline != null)
                {
                    Pipeline.Creator = _pathGenerator;
                }
            }
        }

        /// <summary>
        /// Null until a path snapper action with a snapper exists, which makes PathGenerator fall
        /// back to the stored creator.
        /// </summary>
        public IPathSnapperPipeline Pipeline
        {
            get
            {
                return _currentPathSnapperAction?.Snapper?.Pipeline;
            }
        }

        /// <inheritdoc />
        public override string AssociatedModelId { get; } = "PathRayTeachViewModel";

        /// <inheritdoc />
        public override string AssociatedSiteId { get; } = "PathRayTeachAction";

        /// <inheritdoc />
        protected override TeachProperties TeachProperties
        {
            get
            {
                // Resolves the teach properties lazily on first access and caches the result for
                // later reads.
                return _teachProperties = _teachProperties ?? TeachProperties.Instance;
            }
        }

        /// <inheritdoc />
        protected override void ConfiguratePathSnapperActionPipeline()
        {
            // Checks the current snapper action reference before Snapper.Pipeline is dereferenced
            // below.
            CheckCurrentPathSnapperActionReference();
            // Stage order is the processing order. The geometry extractor runs twice so
            // information is taken again after offsets are applied. PathTrimmer gets the
            // untrimmed-length property, or null if no key has that name. The RCS visualizer gets
            // null if the creator is not an IPreviewPathCreator.
            _currentPathSnapperAction.Snapper.Pipeline.Clear();            var stages = _currentPathSnapperAction.Snapper.Pipeline.Stages;                        stages.Add(new StartPointAdjusterForClosedSegmentProcessor());            stages.Add(new PathTrimmerForTrimProcessor());            stages.Add(new PathCleaner());            stages.Add(new ActionPropertyAttachment(TeachProperties.Properties, PositionPropertiesMap));            stages.Add(VisualizerHelper.OriginalCurveVisualizer);            stages.Add(VisualizerHelper.OriginalFocusedCurveVisualizer);            stages.Add(new InvertPath());            stages.Add(new GeometryTypeDetection());            stages.Add(new PathGeometryInformationExtractor());            stages.Add(new SurfaceNormalMapper());            stages.Add(                new PathTrimmer(TeachProperties.Properties.Keys.FirstOrDefault(x => x.Name == SnapperPropertyNames.UntrimmedPathLength)));            stages.Add(new OrientationGenerator());            stages.Add(new OffsetCalculation());            stages.Add(new PathGeometryInformationExtractor());            stages.Add(new SharpCornerOptimizer());            stages.Add(new EnforceCircMax());            stages.Add(new EnforceCircMin());            stages.Add(VisualizerHelper.PreviewFocusedCurveVisualizer);            stages.Add(VisualizerHelper.PreviewPathVisualizer);            stages.Add(new SnapperPipelinePathRcsVizualizer(                ActionProperties,                _selectedStatement.GetProgram().Executor,                PathGenerator as IPreviewPathCreator));            stages.Add(new SnapperPipelineToolPreviewVisualizer(ActionProperties));            stages.Add(new ResultVisualizer());
            // Ctrl, Shift and Alt map to the remove-segment, trim-segment and closed-segment
            // processors.
            _currentPathSnapperAction.Snapper.Pipeline.Creator = PathGenerator;            _currentPathSnapperAction.Snapper.Pipeline.Processors[ModifierKeys.Control]                = new RemoveSegmentProcessor();            _currentPathSnapperAction.Snapper.Pipeline.Processors[ModifierKeys.Shift] = new TrimSegmentProcessor();            _currentPathSnapperAction.Snapper.Pipeline.Processors[ModifierKeys.Alt] = new ClosedSegmentProcessor();
            // Detection-mode stages are added last, after the fixed chain exists, because their
            // insert positions depend on it.
            ReConfiguratePathSnapperActionPipeline();
        }

        /// <inheritdoc />
        protected override void PostApplyAction()
        {
            _selectedStatement.SelectCurveCompleted();
        }

        /// <inheritdoc />
        protected override void PostExecuteSnapper()
        {            var oldPath = _selectedStatement?.OriginalPath?.ToSnapperPath();            var newPath = _currentPathSnapperAction?.Snapper?.Path;
            // Pairs the statement's original path, converted to a snapper path, with the snapper's
            // current path; either may be null through the null-conditional chains.
            TeachActionSnapperSelectionHelper.FillNewPathWithOriginalPath(oldPath, newPath);
        }

        /// <inheritdoc />
        protected override void ReConfiguratePathSnapperActionPipeline()
        {            var stagesList = _currentPathSnapperAction.Snapper.Pipeline.Stages.ToList();
            // Removing the mode-specific stages first means repeated reconfiguration, for example
            // after a detection-mode change, swaps these stages instead of stacking duplicates.
            RemoveDetectionModeSpecificStages(stagesList);
            // In spline mode, three spline stages go in order just before the preview visualizers.
            // Otherwise MovementRegression goes right after GeometryTypeDetection: at index 7 it
            // lands at 8; if not found, IndexOf gives -1 and it is inserted at 0.
            if (GetDetectionModeValue().HasFlag(DetectionMode.Spline))
            {                var pipelineHelper = new PipelineStagesHelper(stagesList);                int insertIndex = pipelineHelper.PreviewVisualizersStartIndex();
                stagesList.Insert(insertIndex, new SplineRegression());
                stagesList.Insert(insertIndex + 1, new SplineInsertSpl());
                stagesList.Insert(insertIndex + 2, new SplineLinStartDoublePosition());
            }
            else
            {                int insertIndex = stagesList.IndexOf(stagesList.Cast<IPathSnapperStage>().Where(stage => stage is GeometryTypeDetection).FirstOrDefault());
                stagesList.Insert(insertIndex + 1, new MovementRegression());
            }

            // Replaces the pipeline's stages with the edited copy.
            _currentPathSnapperAction.Snapper.Pipeline.SetStages(stagesList);
        }

        /// <inheritdoc />
        protected override void ShowCurrentStatement(bool isVisible)
        {
            // Does nothing for a null or invalid statement.
            if (!Utils.IsNotNullAndIsValid(_selectedStatement))
            {
                return;
            }

            // A render is requested so the visibility change shows at once; if no render service
            // resolves, only the flag changes.
            _selectedStatement.IsVisible = isVisible;            var renderService = IoC.Get<IRenderService>();
            renderService?.RequestRender();
        }

        /// <summary>
        /// The remove detection mode specific stages.
        /// </summary>
        /// <param name="stagesList">
        /// The stages list.
        /// </param>
        private void RemoveDetectionModeSpecificStages(ICollection<IPathSnapperStage> stagesList)
        {            foreach (var stage in stagesList.Cast<IPathSnapperStage>()                                            .Where(stage => stage is SplineRegression || stage is SplineInsertSpl                                                            || stage is SplineLinStartDoublePosition                                                            || stage is MovementRegression).ToList())
            {
                // Matches are copied with ToList before the loop, so removing from stagesList does
                // not change the sequence being enumerated.
                stagesList.Remove(stage);
            }
        }
    }
}
