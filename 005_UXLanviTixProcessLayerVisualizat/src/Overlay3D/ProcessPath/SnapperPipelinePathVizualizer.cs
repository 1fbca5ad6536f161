using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Color = System.Windows.Media.Color;
using System.Windows.Media.Media3D;
using LanviTix.MotionSimulationInterface.RrsMotion;
using LanviTix.ProgrammingCore.Statements;
using UX.LanviTix.ProcessLayer.Shared.Enums;
using UX.LanviTix.ProcessLayer.Shared.Extensions.List;
using UX.LanviTix.ProcessLayer.Shared.Utilities;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Geometries;
using TelveVo.Create3D;
using TelveVo.UX.PathSnapper;
using TelveVo.UX.Shared;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.Shared;
using Matrix = TelveVo.Create3D.Matrix;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath
{
    /// <summary>
    /// Renders the path
    /// </summary>
    public class SnapperPipelinePathVizualizer : SnapperPipelinePathVizualizerBase
    {
        /// <summary>
        /// The path segment creator
        /// </summary>
        public IPathSegmentCreatorHandler PathSegmentCreator { get; set; }

        #region Path Visualization

        /// <summary>
        /// Gets or sets the color of the path.
        /// </summary>
        /// <value>The color of the path.</value>
        public Color PathColor { get; set; } = StandardColors.Curve;

        /// <summary>
        /// The current path view segments.
        /// </summary>
        protected IList<IViewPartData> currentPathViewSegments;

        /// <summary>
        /// Gets or sets a value indicating which <see cref="MotionKind"/> to show
        /// </summary>
        public MotionKind ShowMotionKind { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show positions.
        /// </summary>
        /// <value><c>true</c> if showing positions; otherwise, <c>false</c>.</value>
        public bool ShowPositions { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether to show path.
        /// </summary>
        /// <value><c>true</c> if path is visible; otherwise, <c>false</c>.</value>
        public bool ShowPath { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether to show position frames.
        /// </summary>
        /// <value><c>true</c> if showing position frames; otherwise, <c>false</c>.</value>
        public bool ShowPositionFrames { get; set; }

        /// <summary>
        /// Gets or sets the color of the positions.
        /// </summary>
        /// <value>The color of the positions.</value>
        public Color PositionsColor { get; set; } = StandardColors.Point;

        #endregion

        /// <summary>
        /// When true and the filtered path is shown, every position of that path is overwritten
        /// with the path's Base, Tool, speed and approximation so the path can be drawn as the
        /// robot moves it.
        /// </summary>
        public bool ShowRcsPath { get; set; }

        #region local spline

        /// <summary>
        /// Gets or sets a value indicating whether to show the vectors (only shows existing positional vectors)
        /// </summary>
        public bool ShowVectors { get; set; }

        /// <summary>
        /// Gets or sets a value indicating which vectors to show (only shows existing positional vectors)
        /// </summary>
        public IList<string> VectorList { get; set; } = new List<string>
        {
            SnapperPropertyNames.SurfaceNormalRPropertyName,
            SnapperPropertyNames.SurfaceNormalLPropertyName
        };

        /// <summary>
        /// Gets or sets a color list for vectors to show (only shows existing positional vectors). Default Blue first, then Green
        /// </summary>
        public IList<Color> VectorListColor { get; set; } = new List<Color>
        {
            Brushes.Blue.Color,
            Brushes.LimeGreen.Color
        };

        #endregion

        /// <summary>
        /// Gets or sets a value indicating which path data to show
        /// </summary>
        public VisualizationData VisualizationDataType { get; set; }

        /// <summary>
        /// Positions last turned into view segments; compared with new data so unchanged positions
        /// skip segment creation.
        /// </summary>
        protected IList<IPosition> currentPositions;

        /// <summary>
        /// The tool visualisation builder
        /// </summary>
        protected ToolGeometryBuilder toolVisualisationBuilder;

        /// <summary>
        /// Selects whether the whole path or only the focused segment is drawn, and whether the
        /// original or filtered positions are used.
        /// </summary>
        public enum VisualizationData
        {
            PathOriginal,
            PathFiltred,
            FocusedOriginal,
            FocusedFiltred,
            // 021's names of the same selections (preview: the filtered positions).
            OriginalPath = PathOriginal,
            OriginalFocusedPath = FocusedOriginal,
            PreviewPath = PathFiltred,
            PreviewFocusedPath = FocusedFiltred
        }

        /// <summary>
        /// Determine the data which will be rendered
        /// </summary>
        protected virtual IList<IPosition> DetermineVisualizationData()
        {
            switch (VisualizationDataType)
            {
                // A null Path yields null, which UpdateVisualization treats as nothing to draw.
                case VisualizationData.PathOriginal: return Path?.OriginalSegments.SelectMany(x => x.Positions).ToList<IPosition>();
                case VisualizationData.PathFiltred:
                    var pathResult = Path?.FilteredSegments.SelectMany(x => x.Positions).ToList<IPosition>();
                    // Only the filtered whole path gets the motion properties; the other three
                    // cases return positions unchanged.
                    if (pathResult != null) PrepareForRcs(pathResult);
                    return pathResult;
                case VisualizationData.FocusedOriginal: return OriginalFocusedSegment?.Positions.ToList<IPosition>();
                case VisualizationData.FocusedFiltred: return FilteredFocusedSegment?.Positions.ToList<IPosition>();
            }

            // Reached only for a value outside the four enum members.
            throw new NotSupportedException($"{VisualizationDataType} was not expected in enum {nameof(VisualizationData)}");
        }

        /// <summary>
        /// Collects the target positions of the interpolation segments
        /// </summary>
        protected virtual void GetTargets(IList<IPosition> positions, IViewPartData pathViewSegmentBase, ICollection<IPosition> targetPositions)
        {
            // Throws when targetPositions is null or no interpolation segments are reachable;
            // returns quietly when positions is empty.
            if (!GetTargetsPreChecks(positions, pathViewSegmentBase, targetPositions, out var segments)) return;

            // Kept outside the loop so the blending target after the loop reuses the frames of the
            // last segment.
            var baseInWorld = Matrix.Identity;
            var robInWorldInverse = Matrix.Identity;

            segments.ForEach(x =>
            {
                var baseFrame = x.InterpolationPositions[0].Base;
                // Without a base frame the target is used as it stands, in world coordinates.
                if (baseFrame == null)
                {
                    baseInWorld = Matrix.Identity;
                    robInWorldInverse = Matrix.Identity;
                }
                else
                {
                    baseInWorld = baseFrame.TransformationInWorld;
                    // Maps the target out of the robot root frame and then into the base frame in
                    // world.
                    robInWorldInverse = x.RrsInterpolationDataCollection.RobotController.RootNode.Component.TransformationInWorld.Inverse();
                }

                // Cloning the first position keeps its other properties; only the pose is
                // replaced.
                var resultPos = ((ISnapperPosition)positions[0]).Clone();
                resultPos.Position = baseInWorld * (robInWorldInverse * x.GetTargetPosition(true, true).Value);

                targetPositions.Add(resultPos);
            });

            // Last() throws if the segment list is empty.
            var lastSegment = segments.Last();

            // A blending last segment has a second target that would otherwise be left out, so it
            // is added as the end point.
            if (!lastSegment.IsBlending) return;

            var p = ((ISnapperPosition)positions[0]).Clone();
            p.Position = baseInWorld * (robInWorldInverse * lastSegment.GetTargetPosition(false, true).Value);
            targetPositions.Add(p);
        }

        private static bool GetTargetsPreChecks(ICollection<IPosition> positions, IViewPartData pathViewSegmentBase, ICollection<IPosition> targetPositions, out IList<IRrsInterpolationSegment> segments)
        {
            if (targetPositions == null)
                throw new ArgumentException("Argument must not be null", nameof(targetPositions));

            segments = null;
            // get points from first segment position
            if (pathViewSegmentBase?.Positions != null && pathViewSegmentBase.Positions.Count > 0                                        // positions are available
                && pathViewSegmentBase.Positions[0] is IRrsInterpolationPosition rrsInterpolationPosition)            // position is from type IRrsInterpolationPosition
            {
                // The segments come from the first position's collection, so all view segments
                // share one interpolation data collection.
                segments = rrsInterpolationPosition.InterpolationSegment.RrsInterpolationDataCollection.InterpolationSegments;
            }

            if (segments == null)
                throw new ArgumentException("Segments must not be null", nameof(segments));

            if (positions == null || positions.Count == 0)
                return false;

            return true;
        }

        /// <summary>
        /// Sets the motion properties of the path on all positions to simulate rcs movements
        /// </summary>
        private void PrepareForRcs(IEnumerable<IPosition> allSegments)
        {
            // Changes the positions themselves, so the same objects carry the motion properties
            // after this call.
            if (!ShowRcsPath) return;
            
            var Base = Path.GetPropertyValueOrDefault<IRobotFrame>("Base");
            var Tool = Path.GetPropertyValueOrDefault<IRobotFrame>("Tool");
            var speed = Path.GetPropertyValueOrDefault<double>(SnapperPropertyNames.MOTIONSPEED);
            var approximationDistance = Path.GetPropertyValueOrDefault<double>(SnapperPropertyNames.APPROXIMATION);

            allSegments.ForEach(x =>
            {
                ((ISnapperPosition)x).SetPropertyValue("Base", Base);
                ((ISnapperPosition)x).SetPropertyValue("Tool", Tool);
                ((ISnapperPosition)x).SetPropertyValue("Velocity", speed, isTemporary: false, isVisible: false);
                ((ISnapperPosition)x).SetPropertyValue("IsBlendingEnabled", true);
                ((ISnapperPosition)x).SetPropertyValue("ApproximationDistance", approximationDistance);
            });
        }

        protected void UpdatePathViewSegmentsIfNew(IList<IPosition> positions, bool rcsData)
        {
            if (positions == null) return;

            // Skips segment creation when the positions hold the same data as last time.
            if (positions.AreEqualData(currentPositions,
                (position, position1) => CompareHelper.ComparePositionData(position, position1)))
                return;

            // Without a segment creator the whole path becomes one segment in PathColor.
            IList<IViewPartData> resuls = PathSegmentCreator != null
                ? PathSegmentCreator.CreateViewPartData(positions, ShowMotionKind, rcsData)
                : new List<IViewPartData>
                    {new ViewSegment {Color = PathColor, Positions = positions}};

            SetCurrentPositions(positions, resuls);
        }

        private void SetCurrentPositions(IList<IPosition> positions, IList<IViewPartData> resuls)
        {
            currentPositions = positions;
            currentPathViewSegments = resuls;
            // An invalid result is kept for drawing but the positions are forgotten, so the next
            // call builds segments again.
            if (PathSegmentCreator != null && PathSegmentCreator.HasInvalidResult)
            {
                currentPositions = null;
            }
        }

        protected override void UpdateVisualization()
        {
            var data = DetermineVisualizationData();

            // Returning leaves GeometryModel3D empty, so the part is updated with no geometry.
            if (data == null || data.Count == 0)
            {
                return;
            }

            // Each step appends to GeometryModel3D, so the order sets the order of geometries.
            VisualizePath(data);

            VisualizePositions(data);

            VisualizePositionFrames(data);

            VisualizeVectors(data);
        }

        /// <summary>
        /// Visualizes the path.
        /// </summary>
        protected virtual void VisualizePath(IList<IPosition> positions)
        {
            if (!ShowPath) return;

            // The rcsData flag is always false here.
            UpdatePathViewSegmentsIfNew(positions, false);

            // Stays null until segments have been built once.
            if (currentPathViewSegments == null) return;

            foreach (var pathViewSegment in currentPathViewSegments)
            {
                var geomBuilder = new PathGeometryBuilder(pathViewSegment.Positions, pathViewSegment.Color);
                ((List<GeometryModel3D>)GeometryModel3D).AddRange(geomBuilder.Geometries);
            }
        }

        /// <summary>
        /// Visualizes the position frames.
        /// </summary>
        protected virtual void VisualizePositionFrames(IList<IPosition> positions)
        {
            if (!ShowPositionFrames) return;

            var geomBuilder = new FrameArrowGeometryBuilder(positions);
            ((List<GeometryModel3D>)GeometryModel3D).AddRange(geomBuilder.Geometries);
        }

        /// <summary>
        /// Visualizes the positions.
        /// </summary>
        protected virtual void VisualizePositions(IList<IPosition> positions)
        {
            if (!ShowPositions) return;

            var geomBuilder = new PointGeometryBuilder(positions, PositionsColor);
            ((List<GeometryModel3D>)GeometryModel3D).AddRange(geomBuilder.Geometries);
        }

        /// <summary>
        /// Visualizes the property vectors.
        /// </summary>
        protected virtual void VisualizeVectors(IList<IPosition> positions)
        {
            if (!ShowVectors) return;

            var geomBuilder = new PropertyArrowGeometryBuilder(positions, VectorList, VectorListColor);
            ((List<GeometryModel3D>)GeometryModel3D).AddRange(geomBuilder.Geometries);
        }
    }
}
