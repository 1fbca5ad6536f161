/*
 * Turns a run of robot position statements into display path segments by asking the motion
 * simulation for the interpolated motion, and falls back to a plain geometric path when that
 * fails. CreateTrajectory resets the shared state, then calls CreateRcsTrajectory, which gets
 * simulation results and hands them to FillPathStatements. That method walks the interpolation
 * segments in order. It adds a dashed connector wherever the base, tool or position jumps between
 * segments, then one segment per interpolation segment, and finally geometric and gap segments for
 * statements that have no interpolation segment. Any SystemException raised on the way is
 * reported, and the result is replaced with a geometric path marked invalid.
 */
using Caliburn.Micro;
using Landalia.Logging;
using LanviTix.MotionSimulation;
using LanviTix.MotionSimulationInterface;
using LanviTix.MotionSimulationInterface.RrsMotion;
using LanviTix.Programming.TechnologyCore;
using LanviTix.ProgrammingCore.Statements;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.Shared.Extensions.Enumerable;
using UX.LanviTix.ProcessLayer.Shared.Extensions.List;
using UX.LanviTix.ProcessLayer.Shared.Extensions.RobotFrame;
using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath;
using TelveVo.Create3D;
using TelveVo.Create3D.Rrs.Landalia;
using TelveVo.UX.Shared;
using IPositionStatement = TelveVo.Create3D.IPositionStatement;
using IStatement = TelveVo.Create3D.IStatement;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path
{
    /// <summary>
    /// Creates and holds the path segments, for the user interface. And puts those in a collection of ITrajectoryViewPartData.
    /// The path is calculated using the Robot Simulation Service.
    /// </summary>
    public class RcsTrajectoryBuilder : GeometricTrajectoryBuilder
    {
        /// <inheritdoc />
        public override IList<ITrajectoryViewPartData> CreateTrajectory(IPathViewSegment pathViewSegment, CancellationToken cancellationToken)
        {
            // Catching SystemException covers the InvalidOperationException thrown by
            // CreateRcsTrajectory and also OperationCanceledException, which derives from it;
            // other exception types pass to the caller.
            try
            {
                IsRcs = true;
                PartInfo.Description = PathVisualizerSettings.ShowRcsPath;
                PathViewSegment = pathViewSegment;

                // Reset clears the segments and the invalid flag left from an earlier call before
                // new segments are added.
                Reset();
                CreateRcsTrajectory(cancellationToken);

                // This point is also reached when the user cancelled the simulation and no
                // segments came back; the list then stays empty and nothing is marked.
                foreach (var pathSegment in pathSegments)
                {
                    pathSegment.Properties.SetOrAddProperty(ViewSegment.PropertyNameIsValid, true);
                }
            }
            catch (SystemException e)
            {
                // The message service may be absent, so the null-conditional call simply skips the
                // report.
                IoC.Get<IMessageService>()?.AppendMessage(string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.CreateRcsTrajectoryFailed2, e.Message), MessageLevel.Error);

                pathSegments?.Clear();
                invalidPath = true;
                PartInfo.Messages = new[] { e.Message };
                // By now PathViewSegment may already be the copy with the earlier statement put
                // first, so the geometric fallback then spans that extra statement too.
                if (PathViewSegment != null)
                {
                    // A geometric path from 1 to the statement count replaces the simulated one;
                    // gap handling uses the same numbering by adding one to its zero-based
                    // indices.
                    CreateGeometryTrajectory(1, PathViewSegment.PositionStatements.Count, new List<IPosition>());
                }

                if (pathSegments != null)
                {
                    foreach (var pathSegment in pathSegments)
                    {
                        pathSegment.Properties.SetOrAddProperty(ViewSegment.PropertyNameIsValid, false);
                    }
                }
            }

            return pathSegments;
        }

        /// <inheritdoc />
        public override Task<IList<ITrajectoryViewPartData>> CreateTrajectoryAsync(IPathViewSegment pathViewSegment, CancellationToken cancellationToken)
        {
            // The synchronous build runs on the thread pool, so the blocking simulation call
            // inside it holds that worker thread and not the caller.
            return Task.Run(() => CreateTrajectory(pathViewSegment, cancellationToken));
        }

        #region ImplementationDetail

        /// <summary>
        /// Used only to log unexpected missing references while connecting segments.
        /// </summary>
        private static readonly ILogger logger = LoggerFactory.GetLogger<RcsTrajectoryBuilder>();

        /// <summary>
        /// Creates the RCS trajectory.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <exception cref="System.InvalidOperationException">Creating RCS trajectory failed.</exception>
        protected virtual void CreateRcsTrajectory(CancellationToken cancellationToken)
        {
            IRrsLandaliaMotionController rrsLandaliaMotionController = null;
            PartInfo.Messages = null;
            PartInfo.StatementScope = null;

            // The comparison with false also returns when PathViewSegment is null, because the
            // null-conditional then yields null rather than true.
            if (PathViewSegment?.PositionStatements.IsNullOrEmpty() != false) { return; }

            // The motion controller comes from the robot of the first statement; a missing robot
            // or RRS robot controller makes it null.
            var motionPlanningInterface = UX.LanviTix.ProcessLayer.Shared.Extensions.StatementExtensions.GetRobot(PathViewSegment.PositionStatements[0]).GetRobot()
                ?.Executor.RrsRobotController?.GetRrsRobotInstance().GetMotionController();

            rrsLandaliaMotionController = motionPlanningInterface as IRrsLandaliaMotionController;

            if (rrsLandaliaMotionController is null)
            {
                // A missing controller, or one of another kind, throws here, and CreateTrajectory
                // turns that into the geometric fallback.
                throw new InvalidOperationException(Properties.Resources.CreateRcsTrajectoryFailedFallbackToGeometric);
            }

            // The nearest earlier position statement is put first so the simulation starts from
            // where the robot actually is. It goes into a copy of the caller's segment, which stays
            // as it was; every index used later counts in the copy.
            var previousStatement = StatementWalker.GetAllPreviousStatements(PathViewSegment.PositionStatements[0])
                .FirstOrDefault(x => x.Statement is IPositionStatement);
            if (previousStatement != null)
            {
                var segment = new DefaultPathViewSegment(PathViewSegment.PositionStatements.Count + 1);
                PathViewSegment.PositionStatements.ForEach(segment.Add);
                segment.Insert(0, previousStatement.Statement as IPositionStatement);
                PathViewSegment = segment;
            }

            var controller = IoC.Get<IMotionSimulation>();

            ICollection<IStatement> statements = new List<IStatement>();
            PathViewSegment.PositionStatements.ForEach(statement => statements.Add(statement));

            // Only the first and last statements bound the simulation. The task is awaited
            // synchronously, so its exceptions reach CreateTrajectory unwrapped, not inside an
            // AggregateException.
            var interpolationDatas = controller.GetSimulationPositionsTask(statements.FirstOrDefault(), statements.LastOrDefault(), cancellationToken).GetAwaiter().GetResult();

            if (interpolationDatas is null)
            {
                throw new InvalidOperationException(Properties.Resources.CreateRcsTrajectoryInvalidDataCollection);
            }

            if (interpolationDatas.InterpolationSegments.IsNullOrEmpty())
            {
                // A user cancellation with no segments ends quietly with an empty path; any other
                // empty result is an error carrying the simulation messages, one per line.
                if (interpolationDatas.ErrorStatus == SimulationRunStatus.CanceledByUser) { return; }

                throw new InvalidOperationException(string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.CreateRcsTrajectoryNoResults2, string.Join("\n", interpolationDatas.Messages)));
            }

            FillPathStatements(interpolationDatas);
        }

        /// <inheritdoc />
        protected override void Reset()
        {
            // Only the segment list and the invalid flag are cleared here; PartInfo and the
            // current base, tool and controller keep their values until the next build overwrites
            // them.
            pathSegments.Clear();
            invalidPath = false;
        }

        /// <summary>
        /// Adds a two-point dashed connector from the last point of the previous segment to the
        /// first interpolated point of the target segment, and attaches the given messages to it.
        /// It is called before CurrentBase is updated, so the target point is transformed with the
        /// new frame against the base still in effect for the previous segment.
        /// </summary>
        private void AddDashedSegment(IRrsInterpolationSegment targetInterpolationSegment, IRobotFrame robotFrame, IEnumerable<string> newMessages)
        {
            IList<IPosition> trajectory = new List<IPosition>();

            var lastTrajectoryViewPartData = pathSegments?.LastOrDefault();

            // Without a previous segment that has points there is nothing to connect from, so the
            // connector is skipped after logging.
            if (lastTrajectoryViewPartData?.Positions.IsNullOrEmpty() != false)
            {
                logger.Log(LogLevel.Error, () => "Null reference of lastTrajectoryViewPartData is not expected here");
                return;
            }

            var pathViewPosition = lastTrajectoryViewPartData.Positions.Last() as PathViewPosition;
            if (pathViewPosition != null)
            {
                trajectory.Add(new PathViewPosition
                {
                    Position = pathViewPosition.Position,
                    RcsPosition = pathViewPosition.RcsPosition,
                });
            }
            else
            {
                logger.Log(LogLevel.Error, () => "Null reference of pathViewPosition is not expected here");
                return;
            }

            var firstInterpolationPosition = targetInterpolationSegment.InterpolationPositions.FirstOrDefault();
            if (firstInterpolationPosition?.CartesianPosition is null)
            {
                logger.Log(LogLevel.Error, () => $"Null reference of {nameof(firstInterpolationPosition)} {(firstInterpolationPosition is null ? string.Empty : "and " + nameof(firstInterpolationPosition.CartesianPosition))} is not expected here");
                return;
            }

            trajectory.Add(new PathViewPosition
            {
                Position = firstInterpolationPosition.CartesianPosition.Value.TargetMatrix.Transform(robotFrame, CurrentBase, CurrentRobotController),
                RcsPosition = firstInterpolationPosition,
            });

            FillPathSegments(targetInterpolationSegment.Statement as IPositionStatement, trajectory);

            // PatchPartInfo works on the segment FillPathSegments just appended, which is last in
            // the list.
            PatchPartInfo(pathSegments.Last(), newMessages);
        }

        /// <summary>
        /// Compares each interpolation segment's statement index in PathViewSegment with the
        /// previous one and records skipped ranges as zero-based index pairs, each with the segment
        /// found right after the gap. Example: five statements with segments for indices 0, 1 and 3
        /// give the gap (1, 2) with the segment for index 3; then, since 4 lies past the last index
        /// seen, they also give the gap (3, 4) with the last segment.
        /// </summary>
        private void AddGapsOnValidIndex<T>(IRrsInterpolationDataCollection resultPositions, ICollection<T> gapsInPath, ICollection<IRrsInterpolationSegment> gappingSegments) where T : Tuple<int, int>
        {
            // Starting at 0 means a first segment at index 2 or later yields a gap that begins at
            // index 0.
            var lastvalidIndex = 0;
            foreach (var interpolationSegment in resultPositions.InterpolationSegments)
            {
                var statement = interpolationSegment.Statement as IPositionStatement;
                var segmentValidIndex = PathViewSegment.PositionStatements.IndexOf(statement);
                // An index of -1, from a statement not found in PathViewSegment, becomes the last
                // index and suppresses the check for the following segment, or the trailing check
                // if it comes last.
                if (segmentValidIndex > lastvalidIndex + 1 && lastvalidIndex > -1)
                {
                    gapsInPath.Add((T)new Tuple<int, int>(lastvalidIndex, segmentValidIndex - 1));
                    gappingSegments.Add(interpolationSegment);
                }

                lastvalidIndex = segmentValidIndex;
            }

            // Statements after the last simulated one also form a gap, tied to the final
            // interpolation segment.
            var lastValidIndexOfPath = PathViewSegment.PositionStatements.Count - 1;
            if (lastValidIndexOfPath > lastvalidIndex && lastvalidIndex > -1)
            {
                gapsInPath.Add((T)new Tuple<int, int>(lastvalidIndex, lastValidIndexOfPath));
                gappingSegments.Add(resultPositions.InterpolationSegments.Last());
            }
        }

        /// <summary>
        /// To check if the result position is valid, and also create the trajectory segment and index it, also shows the invalid trajectory region
        /// </summary>
        /// <param name="resultPositions">The simulation interpolation results.</param>
        private void AddInvalidPathSegmentsIfExist(IRrsInterpolationDataCollection resultPositions)
        {
            // Nothing is added when inputs are missing, or when the run did not fail and no
            // statement passes IsStateValid.
            if (AddInvalidPathSegmentsIfExistPreChecks(resultPositions)) return;

            invalidPath = true;
            var gapsInPath = new List<Tuple<int, int>>();
            var gappingSegments = new List<IRrsInterpolationSegment>();
            AddGapsOnValidIndex(resultPositions, gapsInPath, gappingSegments);

            foreach (var gapIndex in gapsInPath)
            {
                // Gap pairs are zero-based, so one is added to each end: the gap (1, 2) gives
                // CreateGeometryTrajectory(2, 3).
                CreateGeometryTrajectory(gapIndex.Item1 + 1, gapIndex.Item2 + 1, new List<IPosition>());
            }

            // Endpoints closer than 1e-3 count as the same point and get no gap segment.
            const double epsilon = 1e-3;
            foreach (var interpolationSegment in gappingSegments)
            {
                if (!(interpolationSegment.Statement is IPositionStatement statement)) continue;
                // A segment's simulated motion ends at its last interpolation position; when that
                // differs from the statement's last position in world coordinates, a straight
                // segment bridges the two.
                var secondToLastPosition = interpolationSegment.InterpolationPositions.Last();
                var secondToLastPositionFramePosition = statement.Positions.Last().TransformationInWorld.GetP();
                var secondToLastPositionCartesianPosition = secondToLastPosition.Position.GetP();
                if ((secondToLastPositionFramePosition - secondToLastPositionCartesianPosition).Length < epsilon)
                    continue;
                CreateGapSegment(
                    secondToLastPositionCartesianPosition,
                    secondToLastPositionFramePosition,
                    statement);
            }
        }

        private bool AddInvalidPathSegmentsIfExistPreChecks(IRrsInterpolationDataCollection resultPositions)
        {
            if (resultPositions == null || PathViewSegment?.PositionStatements == null)
                return true;
            if (!resultPositions.IsFailed && PathViewSegment.PositionStatements.FirstOrDefault(IsStateValid) == null)
                return true;
            return false;
        }

        /// <summary>
        /// Builds a two-point straight segment from two world points, each placed in an identity
        /// matrix and transformed to the statement's base, and adds it with an empty message list.
        /// </summary>
        private void CreateGapSegment(
            Vector3 fromVector,
            Vector3 toVector,
            IPositionStatement referenceStatement)
        {
            IList<IPosition> trajectory = new List<IPosition>();
            var matrix = Matrix.Identity;
            matrix.SetP(fromVector);
            matrix = TransformMatrixToBase(referenceStatement.Base, matrix, referenceStatement);
            trajectory.Add(new DefaultPosition
            {
                Position = matrix
            });
            matrix.SetP(toVector);
            matrix = TransformMatrixToBase(referenceStatement.Base, matrix, referenceStatement);
            trajectory.Add(new DefaultPosition
            {
                Position = matrix
            });

            FillPathSegments(referenceStatement, trajectory);
            PatchPartInfo(pathSegments.Last(), new List<string>());
        }

        /// <summary>
        /// Must run before CurrentBase and CurrentTool take the target's frames, since it compares
        /// against them. The != operator on these interface types compares references, so a
        /// different frame object counts as a change. A base change takes precedence and also names
        /// any tool change. When no segment exists yet, no connector is added.
        /// </summary>
        private void CreateSegmentsIfToolBaseChanged(IRrsInterpolationSegment targetInterpolationSegment, IRobotFrame targetRobotBase, IRobotFrame targetRobotTool)
        {
            if (CurrentBase != targetRobotBase && !pathSegments.IsNullOrEmpty())
            {
                List<string> messages = new List<string> { string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.Resources.BaseChanging2, CurrentBase.GetFrameName(), targetRobotBase.GetFrameName()) };

                if (CurrentTool != targetRobotTool)
                {
                    messages.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.Resources.ToolChanging2, CurrentTool.GetFrameName(), targetRobotTool.GetFrameName()));
                }

                AddDashedSegment(targetInterpolationSegment, targetRobotBase, messages);
                return;
            }

            if (CurrentTool != targetRobotTool && !pathSegments.IsNullOrEmpty())
            {
                AddDashedSegment(targetInterpolationSegment, targetRobotBase, new[] { string.Format(System.Globalization.CultureInfo.InvariantCulture, Properties.Resources.ToolChanging2, CurrentTool.GetFrameName(), targetRobotTool.GetFrameName()) });
                return;
            }

            // With the same base and tool, a jump of at least 0.001 between segments still gets a
            // connector without messages.
            if (HasGapToPreviewsSegment(targetInterpolationSegment))
            {
                AddDashedSegment(targetInterpolationSegment, targetRobotBase, Array.Empty<string>());
            }
        }

        private void FillPathStatements(IRrsInterpolationDataCollection resultPositions)
        {
            PartInfo.Messages = resultPositions.Messages;
            PartInfo.ErrorStatus = resultPositions.ErrorStatus;
            // lastBase is taken from the first position of the first segment, or is null when
            // there is none.
            lastBase = GetLastBase(resultPositions);
            CurrentRobotController = resultPositions?.RobotController;

            resultPositions?.InterpolationSegments.ForEach(interpolationSegment =>
            {
                // A segment's base and tool are read from its first interpolation position; a
                // segment without positions gives null for both.
                var targetRobotBase = interpolationSegment.InterpolationPositions.FirstOrDefault()?.Base;
                var targetRobotTool = interpolationSegment.InterpolationPositions.FirstOrDefault()?.Tool;

                CreateSegmentsIfToolBaseChanged(interpolationSegment, targetRobotBase, targetRobotTool);

                CurrentBase = targetRobotBase;
                CurrentTool = targetRobotTool;

                IList<IPosition> trajectory = new List<IPosition>();
                // Simulated points keep their own target matrices, without the frame transform
                // that dashed connectors apply.
                interpolationSegment.InterpolationPositions.ForEach(y => trajectory.Add(new PathViewPosition()
                {
                    Position = y.CartesianPosition.Value.TargetMatrix,
                    RcsPosition = y
                }));
                FillPathSegments(interpolationSegment.Statement as IPositionStatement, trajectory);
            });

            // Runs after all simulated segments, so geometric and gap segments are appended after
            // them.
            AddInvalidPathSegmentsIfExist(resultPositions);
        }

        private IRobotFrame GetLastBase(IRrsInterpolationDataCollection resultPositions)
        {
            if (resultPositions is null) return null;

            var firstPath = resultPositions.InterpolationSegments.FirstOrDefault();
            if (firstPath is null) return null;

            var lastPosition = firstPath.InterpolationPositions.FirstOrDefault();

            return lastPosition?.Base;
        }

        /// <summary>
        /// Reports a gap when the previous segment's last simulated point and this segment's first
        /// point are at least 0.001 apart, measured on translations only.
        /// </summary>
        private bool HasGapToPreviewsSegment(IRrsInterpolationSegment targetInterpolationSegment)
        {
            var lastTrajectoryViewPartData = pathSegments?.LastOrDefault();
            if (lastTrajectoryViewPartData is null) return false;
            var pathViewPosition = (lastTrajectoryViewPartData.Positions.Last() as PathViewPosition);
            if (pathViewPosition != null)
            {
                if ((pathViewPosition.RcsPosition.Position.GetP() - targetInterpolationSegment.InterpolationPositions.First().Position.GetP()).Length >= 0.001)
                    return true;
            }
            else
            {
                logger.Log(LogLevel.Error, () => "Null reference of pathViewPosition is not expected here");
            }
            return false;
        }

        /// <summary>
        /// A statement counts as valid when ValidOrDefault gives it at least one position and the
        /// statement's first position is not NotReachable.
        /// </summary>
        private bool IsStateValid(TelveVo.Create3D.IPositionStatement positionStatement)
        {
            return (positionStatement.ValidOrDefault()?.Positions.Count ?? 0) != 0 && // has at least 1 position
                    positionStatement.Positions[0].Status != PositionStatus.NotReachable;
        }

        #endregion ImplementationDetail
    }
}
