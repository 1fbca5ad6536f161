/*
 * Turns a list of positions into colored segments along a fitted spline. CreateSplinePathViews
 * fits a spline through the position translations, samples it, and splits the samples wherever the
 * detected segment type changes, coloring each run by its type through GetColor.
 */
using System.Collections.Generic;
using UX.LanviTix.ProcessLayer.Shared.Enums;
using UX.LanviTix.ProcessLayer.Shared;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.SplineRegression.Spline;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using Point = UX.LanviTix.ProcessLayer.SplineRegression.Spline.Point;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath
{
    public class SplinePathSegmentCreator : IPathSegmentCreator
    {
        public bool HasInvalidResult { get; private set; }

        public IList<IViewPartData> CreateFromPath(IList<IPosition> path)
        {
            // Reset on each call so the flag reflects only the latest input; a null or empty path
            // sets it and yields no segments.
            HasInvalidResult = false;
            if (path == null || path.Count == 0)
            {
                HasInvalidResult = true;
                return new List<IViewPartData>();
            }

            var resultSegments = new List<IViewPartData>();
            CreateSplinePathViews(path, resultSegments);
            return resultSegments;
        }

        private void CreateSplinePathViews(IList<IPosition> path, ICollection<IViewPartData> resultSegments)
        {
            if (resultSegments == null) return;

            IList<IPosition> resuPositions = new List<IPosition>();
            var splineKnots = new List<Point>(path.Count);

            path.ForEach(x =>
            {
                // Positions that are not ISnapperPosition or lack the property count as Linear.
                var pointShape = (x as ISnapperPosition)?.GetPropertyValueOrDefaultValue(SnapperPropertyNames.DETECTED_SEGMENT_TYPE, DetectedSegmentType.Linear) ?? DetectedSegmentType.Linear;
                splineKnots.Add(new Point(x.Position.GetP()) { PointShape = pointShape });
            });

            var result = new SplineWrapper(splineKnots).GetInterpolatedSplinePoints(1.0);

            DetectedSegmentType? lastSegmentType = null;

            result.ForEach(x =>
            {
                // Seeded with the first sample's type, so the first run starts without a split.
                lastSegmentType = lastSegmentType ?? x.PointShape;

                Matrix pos = Matrix.Identity;
                pos.SetP(x.Vector);
                resuPositions.Add(new PathViewPosition { Position = pos });

                // On a type change the current run, which already holds this sample, is closed
                // with the previous type's color and a new run starts at this same sample so the
                // lines join; for types L, L, S, S the runs are [0,1,2] in linear color and [2,3]
                // in spline color.
                if (lastSegmentType != null && !lastSegmentType.Equals(x.PointShape))
                {
                    // Add geometry
                    resultSegments.Add(new ViewSegment { Color = GetColor(lastSegmentType.Value), Positions = resuPositions });

                    // Create new list with the last position to connect with the next segment
                    resuPositions = new List<IPosition>();
                    resuPositions.Add(new PathViewPosition { Position = pos });
                    lastSegmentType = x.PointShape;
                }
            });

            // The run still open after the last sample is added here, colored by the last type
            // seen.
            resultSegments.Add(new ViewSegment { Color = GetColor(lastSegmentType.Value), Positions = resuPositions });
        }

        private System.Windows.Media.Color GetColor(DetectedSegmentType lastSegmentType)
        {
            // Any type other than Spline or Circular, Linear included, gets the linear color.
            switch (lastSegmentType)
            {
                case DetectedSegmentType.Spline:
                    return StandardColors.Spline;
                case DetectedSegmentType.Circular:
                    return StandardColors.Circ;
                default:
                    return StandardColors.Lin;
            }
        }
    }
}
