/*
 * Builds view segments for a path from robot-controller interpolation, turning the interpolated
 * world positions into one path-colored segment. Any failure is reported to the message service,
 * sets HasInvalidResult, and draws classic geometry in invalid colors. The try/catch around
 * CreateRcsClassicPathViews relies on that method throwing for every failing case. The catch reads
 * invalidPath, passed by ref, to learn which positions still need drawing.
 */
using System.Linq;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using Caliburn.Micro;
    using Shared.Extensions.RobotSelectionService;
    using global::LanviTix.MotionSimulationInterface.RrsMotion;
    using Path;
    using Properties;
    using Shared.Utilities;
    using TelveVo.Create3D;
    using TelveVo.Create3D.Rrs.Landalia;
    using TelveVo.UX.Shared;

    public class RcsSingleMotionPathSegmentCreator : ClassicPathSegmentCreator
    {
        public override IList<IViewPartData> CreateFromPath(IList<IPosition> path)
        {
            HasInvalidResult = false;

            // A null or empty path is flagged invalid and yields an empty list rather than an
            // exception.
            if (path == null || path.Count == 0)
            {
                HasInvalidResult = true; 
                return new List<IViewPartData>();
            }
            var segments = new List<IViewPartData>();
            CreateClassicPathViews(path, segments);

            return segments;
        }

        /// <summary>
        /// Returns null here, so unless a subclass overrides it, the next step throws and the whole
        /// path is drawn as invalid.
        /// </summary>
        protected virtual IRrsInterpolationDataCollection GetRrsInterpolationDataCollection(IList<IPosition> path, IRrsLandaliaMotionController rrsRobotController)
        {
            return null;
        }

        private void CreateClassicPathViews(
            IList<IPosition> path,
            ICollection<IViewPartData> resultSegments)
        {
            if (resultSegments == null)
                return;

            // Stays the whole path unless interpolation ran and then failed part way. Early
            // failures, such as no active controller, therefore mark the entire path invalid.
            var invalidPath = path;

            try
            {
                CreateRcsClassicPathViews(path, resultSegments, ref invalidPath);
            }
            catch (SystemException ex)
            {
                HasInvalidResult = true;

                var messager = IoC.Get<IMessageService>();
                messager?.AppendMessage(string.Format(CultureInfo.CurrentCulture, Resources.CreateRcsTrajectoryFailed2, ex.Message), MessageLevel.error);

                CreateInvalidClassicGeometryPathViews(invalidPath, resultSegments);

                // Every segment ends with the invalid color, including any interpolated segment
                // added before the failure.
                resultSegments.ForEach(x => x.Color = StandardColors.Invalid);
            }
        }

        private void CreateInvalidClassicGeometryPathViews(
            IList<IPosition> path, 
            ICollection<IViewPartData> resultSegments)
        {
            // Colors follow a counter that starts at startCount for the first entry of the whole
            // collection. With startCount 1 and three entries, the counters are 1, 2 and 3, so the
            // second and third entries turn red.
            var startCount = resultSegments.Count;

            CreateClassicGeometryPathViews(path, resultSegments);

            var counter = startCount;
            resultSegments.ForEach(
                x =>
                {
                    if (counter > startCount)
                        x.Color = System.Windows.Media.Brushes.Red.Color;
                    counter++;
                });
        }

        private void CreateRcsClassicPathViews(
            IList<IPosition> path,
            ICollection<IViewPartData> resultSegments,
            ref IList<IPosition> invalidPath)
        {
            var robotSelectionService = IoC.Get<IRobotSelectionService>();
            var rrsRobotController = robotSelectionService?.FindActiveIRrsLandaliaMotionController();
            if (rrsRobotController == null)
                throw new InvalidOperationException();

            var dataCollection = GetRrsInterpolationDataCollection(path, rrsRobotController);

            if (dataCollection == null)
                throw new InvalidOperationException(Resources.CreateRcsTrajectoryInvalidDataCollection);
            
            var interpolationPositionsInWorld = dataCollection.InterpolationPositionsInWorld;
            if (interpolationPositionsInWorld == null || interpolationPositionsInWorld.Count == 0)
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.CreateRcsTrajectoryNoResults2, string.Join("\n", dataCollection.Messages)));

            resultSegments.Add(
                new ViewSegment
                {
                    Color = StandardColors.Path,
                    Positions = interpolationPositionsInWorld
                });

            if (dataCollection.IsFailed)
            {
                invalidPath = new List<IPosition>
                {
                    new PathViewPosition {Position = interpolationPositionsInWorld.Last().Position}
                };

                // The invalid remainder is the last interpolated point plus the path positions not
                // covered by interpolation segments. With five positions and two segments, it is
                // that point followed by path[2], path[3] and path[4].
                for (var i = dataCollection.InterpolationSegments.Count; i < path.Count; i++)
                    invalidPath.Add(path[i]);

                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.CreateRcsTrajectoryNoResults2, string.Join("\n", dataCollection.Messages)));
            }
        }
    }
}
