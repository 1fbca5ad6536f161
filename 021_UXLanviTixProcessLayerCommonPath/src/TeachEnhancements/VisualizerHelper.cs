/*
 * Holds the four path visualizers of a teach action, one for each data type: OriginalPath,
 * OriginalFocusedPath, PreviewFocusedPath and PreviewPath. The constructor fixes each visualizer's
 * data type, sets colours on the two focused ones and gives the two preview ones a default segment
 * creator. The Update methods switch what each visualizer draws, using boolean settings read by
 * name from the action's property list; the motion kind comes from the shared TeachProperties
 * instance instead. Dispose releases all four visualizers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath;
using TelveVo.Create3D;
using LanviTix.ProgrammingCore.Statements;

namespace UX.LanviTix.ProcessLayer.Common.Path.TeachEnhancements
{
    public class VisualizerHelper : IDisposable
    {
        public IList<IProperty> ActionProperties { get; private set; }

        public SnapperPipelinePathVizualizer OriginalCurveVisualizer { get; protected set; }

        public SnapperPipelinePathVizualizer OriginalFocusedCurveVisualizer { get; protected set; }

        public SnapperPipelinePathVizualizer PreviewFocusedCurveVisualizer { get; protected set; }

        public SnapperPipelinePathVizualizer PreviewPathVisualizer { get; protected set; }

        /// <summary>
        /// A null list throws ArgumentNullException, and the given text is passed as the parameter
        /// name.
        /// </summary>
        public VisualizerHelper(IList<IProperty> actionProperties)
        {
            ActionProperties = actionProperties ?? throw new ArgumentNullException("Action properties");

            OriginalCurveVisualizer = new SnapperPipelinePathVizualizer()
            {
                VisualizationDataType = SnapperPipelinePathVizualizer.VisualizationData.OriginalPath
            };

            OriginalFocusedCurveVisualizer = new SnapperPipelinePathVizualizer()
            {
                PathColor = Brushes.Yellow.Color,
                VisualizationDataType = SnapperPipelinePathVizualizer.VisualizationData.OriginalFocusedPath
            };

            PreviewFocusedCurveVisualizer = new SnapperPipelinePathVizualizer()
            {
                PathSegmentCreator = new DefaultPathSegmentCreatorHandler(),
                PathColor = Brushes.LightYellow.Color,
                VisualizationDataType = SnapperPipelinePathVizualizer.VisualizationData.PreviewFocusedPath
            };

            PreviewPathVisualizer = new SnapperPipelinePathVizualizer()
            {
                PathSegmentCreator = new DefaultPathSegmentCreatorHandler(),
                VisualizationDataType = SnapperPipelinePathVizualizer.VisualizationData.PreviewPath
            };
        }

        /// <summary>
        /// Applies the updates in the order original, original focused, preview focused, preview.
        /// Each update reads its settings afresh, so calling this again picks up changed values.
        /// </summary>
        public virtual void UpdateAllVisualizersProperties()
        {
            UpdateOriginalPathVisualizerProperties();
            UpdateOriginalFocusedCurveVisualizerProperties();
            UpdatePreviewFocusedCurveVisualizerProperties();
            UpdatePreviewPathVisualizerProperties();
        }

        /// <summary>
        /// The original focused curve is drawn without positions or frames. Because ShowPath is set
        /// to true just above, its normals depend only on ShowSurfaceNormals.
        /// </summary>
        public virtual void UpdateOriginalFocusedCurveVisualizerProperties()
        {
            OriginalFocusedCurveVisualizer.ShowPath = true;
            OriginalFocusedCurveVisualizer.ShowPositions = false;
            OriginalFocusedCurveVisualizer.ShowPositionFrames = false;
            OriginalFocusedCurveVisualizer.ShowVectors = OriginalFocusedCurveVisualizer.ShowPath && TryGetActionPropertyValue(TeachProperties.ShowSurfaceNormals);
        }

        /// <summary>
        /// Normals appear only together with the path: if ShowOriginalPath is false, ShowVectors
        /// stays false even when ShowSurfaceNormals is true.
        /// </summary>
        public virtual void UpdateOriginalPathVisualizerProperties()
        {
            OriginalCurveVisualizer.ShowPath = TryGetActionPropertyValue(TeachProperties.ShowOriginalPath);
            OriginalCurveVisualizer.ShowPositions = false;
            OriginalCurveVisualizer.ShowPositionFrames = false;
            OriginalCurveVisualizer.ShowVectors = OriginalCurveVisualizer.ShowPath && TryGetActionPropertyValue(TeachProperties.ShowSurfaceNormals);
        }

        /// <summary>
        /// Positions follow ShowNewPath. Frames and normals have their own settings and are
        /// switched even when the path itself is hidden.
        /// </summary>
        public virtual void UpdatePreviewFocusedCurveVisualizerProperties()
        {
            PreviewFocusedCurveVisualizer.ShowMotionKind = GetMotionKindValue();
            PreviewFocusedCurveVisualizer.ShowPath = TryGetActionPropertyValue(TeachProperties.ShowNewPath);
            PreviewFocusedCurveVisualizer.ShowPositions = PreviewFocusedCurveVisualizer.ShowPath;
            PreviewFocusedCurveVisualizer.ShowPositionFrames = TryGetActionPropertyValue(TeachProperties.ShowNewPathPositionFrames);
            PreviewFocusedCurveVisualizer.ShowVectors = TryGetActionPropertyValue(TeachProperties.ShowSurfaceNormals);
        }

        /// <summary>
        /// Positions show when either the new path or the RCS path is shown; for example,
        /// ShowNewPath false with UseRcsVisualization true still draws positions.
        /// </summary>
        public virtual void UpdatePreviewPathVisualizerProperties()
        {
            PreviewPathVisualizer.ShowMotionKind = GetMotionKindValue();
            PreviewPathVisualizer.ShowPath = TryGetActionPropertyValue(TeachProperties.ShowNewPath);
            PreviewPathVisualizer.ShowRcsPath = TryGetActionPropertyValue(TeachProperties.UseRcsVisualization);
            PreviewPathVisualizer.ShowPositions = PreviewPathVisualizer.ShowPath || PreviewPathVisualizer.ShowRcsPath;
            PreviewPathVisualizer.ShowPositionFrames = TryGetActionPropertyValue(TeachProperties.ShowNewPathPositionFrames);
            PreviewPathVisualizer.ShowVectors = TryGetActionPropertyValue(TeachProperties.ShowSurfaceNormals);
        }

        /// <summary>
        /// Scans the keys of the shared property table for the motion kind entry. If there is none,
        /// First throws InvalidOperationException, and a value of another type fails the cast.
        /// </summary>
        private MotionKind GetMotionKindValue()
        {
            return (MotionKind)(TeachProperties.Instance.Properties.Keys
                .ToList()
                .Where(property => property.Name == SnapperPropertyNames.MotionKind)
                .First()).Value;
        }

        /// <summary>
        /// A null list or a missing property gives false. A property that is found must hold a
        /// boxed bool, or the cast throws.
        /// </summary>
        private bool TryGetActionPropertyValue(string propertyName)
        {
            IProperty propertyValue = null;

            if (ActionProperties != null)
            {
                propertyValue = ActionProperties.FirstOrDefault(x => x.Name == propertyName);
            }

            // We want the value of type boolean
            return propertyValue != null && (bool)propertyValue.Value;
        }

        /// <summary>
        /// Only the managed branch does work: it drops the action list, then disposes each
        /// visualizer and sets it to null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ActionProperties = null;

                OriginalCurveVisualizer.Dispose();
                OriginalFocusedCurveVisualizer.Dispose();
                PreviewFocusedCurveVisualizer.Dispose();
                PreviewPathVisualizer.Dispose();

                OriginalCurveVisualizer = null;
                OriginalFocusedCurveVisualizer = null;
                PreviewFocusedCurveVisualizer = null;
                PreviewPathVisualizer = null;
            }
        }

        /// <summary>
        /// Runs the managed cleanup and tells the garbage collector to skip finalization for this
        /// object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
