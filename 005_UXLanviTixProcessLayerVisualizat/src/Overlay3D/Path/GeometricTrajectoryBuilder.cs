/*
 * Turns a run of position statements into colored 3D trajectory parts, one for each statement
 * after the first. CreateTrajectory clears the shared part list. CreateGeometryTrajectory then
 * builds one spline through the world positions of the statements, preceded by the active
 * controller's current TCP, and records which knot ends each statement. Each later statement takes
 * the interpolated points between its predecessor's knot and its own, expressed in its base frame,
 * and a part is appended with color, frames and scope. A base or tool change from the previous
 * statement then marks that part dashed and adds a message, so the current controller, base and
 * tool act as state carried from one statement to the next.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Landalia.Logging;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using UX.LanviTix.ProcessLayer.Shared.Enums;
using UX.LanviTix.ProcessLayer.Shared.Extensions;
using UX.LanviTix.ProcessLayer.Shared.Extensions.Enumerable;
using UX.LanviTix.ProcessLayer.Shared.Extensions.List;
using UX.LanviTix.ProcessLayer.Shared.Extensions.PathColorConfigurationSet;
using UX.LanviTix.ProcessLayer.Shared.Extensions.RobotFrame;
using UX.LanviTix.ProcessLayer.Shared.Interfaces;
using UX.LanviTix.ProcessLayer.SplineRegression.Spline;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;
using SplinePoint = UX.LanviTix.ProcessLayer.SplineRegression.Spline.Point;

namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path
{
    /// <summary>
    /// Per-run state lives in fields and properties shared by all calls on the instance, including
    /// a run started by CreateTrajectoryAsync on a pool thread.
    /// </summary>
    public class GeometricTrajectoryBuilder : ITrajectoryBuilder, ITrajectoryBuilderAsync
    {
        protected static readonly ILogger Logger = LoggerFactory.GetLogger<GeometricTrajectoryBuilder>();

        /// <summary>
        /// Result list of the current run; CreateTrajectory returns this same instance, and Reset
        /// clears it at the start of the next run, so a caller holding an earlier result sees it
        /// emptied.
        /// </summary>
        protected readonly IList<ITrajectoryViewPartData> pathSegments = new List<ITrajectoryViewPartData>();
        /// <summary>
        /// When set, GetConfiguredColor gives every part red instead of using the color
        /// configuration.
        /// </summary>
        protected bool invalidPath;
        protected IRobotFrame lastBase;

        public IRobotFrame CurrentBase { get; protected set; }

        public IRobotController CurrentRobotController { get; protected set; }

        public IRobotFrame CurrentTool { get; protected set; }

        public bool IsRcs { get; protected set; }

        public IPathViewSegment PathViewSegment { get; protected set; }

        /// <summary>
        /// Description and Messages are copied into each new part by FillPathSegments;
        /// CreateTrajectory sets only Description and leaves Messages as they are.
        /// </summary>
        protected TrajectoryViewPartInfo PartInfo { get; set; } = new TrajectoryViewPartInfo();

        /// <summary>
        /// Runs the same synchronous build on a thread-pool task and passes the token through.
        /// </summary>
        public virtual Task<IList<ITrajectoryViewPartData>> CreateTrajectoryAsync(IPathViewSegment pathViewSegment, CancellationToken cancellationToken)
        {
            return Task.Run(() =>
            {
                Logger.Trace(() => "GeometricTrajectoryBuilder.CreateTrajectoryAsync() -> Run Task...");
                return CreateTrajectory(pathViewSegment, cancellationToken);
            });
        }

        public virtual IList<ITrajectoryViewPartData> CreateTrajectory(IPathViewSegment pathViewSegment)
        {
            return CreateTrajectory(pathViewSegment, CancellationToken.None);
        }

        /// <summary>
        /// Exceptions derived from SystemException are reported to the message service as an error
        /// instead of propagating, and any parts added before the failure are still returned.
        /// </summary>
        public virtual IList<ITrajectoryViewPartData> CreateTrajectory(IPathViewSegment pathViewSegment, CancellationToken cancellationToken)
        {
            try
            {
                Reset();
                PartInfo.Description = PathVisualizerSettings.ShowGeometricPath;
                PathViewSegment = pathViewSegment;
                // Passes the full 1-based range so every statement is covered; an empty segment
                // gives the range 1..0, which passes the range check and produces no parts.
                CreateGeometryTrajectory(1, PathViewSegment.PositionStatements.Count, new List<IPosition>());
            }
            catch (SystemException e)
            {
                Caliburn.Micro.IoC.Get<IMessageService>()?.AppendMessage("Can not build trajectory due to " + e.Message, MessageLevel.Error);
            }
            return pathSegments;
        }

        /// <summary>
        /// Works on a 1-based inclusive range. The first statement in the range only anchors the
        /// path, so each part belongs to one of the statements after it. currentPath receives the
        /// points of the first part only; later parts get fresh lists.
        /// </summary>
        protected virtual void CreateGeometryTrajectory(int start, int end, IList<IPosition> currentPath)
        {
            // Only the bounds against the list are checked; a start past the end passes and simply
            // gives no loop iterations.
            if (start < 1 || end > PathViewSegment.PositionStatements.Count)
            {
                throw new ArgumentOutOfRangeException();
            }
            // Converts to 0-based indexes into PositionStatements.
            start--;
            end--;
            IDictionary<int, int> indexMapping;
            // The knots and indexMapping come from the same range as the loop below, because
            // CreatePathSegment looks up knot indexes by statement index.
            var splineWrapper = new SplineWrapper(CreateSplineKnots(start, end, out indexMapping));
            // Seeds the frames from the first statement so the first change check compares against
            // that statement.
            InitCurrentBaseAndTool(start);
            for (var statementIndex = start + 1; statementIndex <= end; statementIndex++)
            {
                var previousBase = CurrentBase;
                var previousTool = CurrentTool;
                // May add no points when the statement is invalid or has no knot mapping;
                // FillPathSegments still appends a part, with an empty position list and the
                // frames left from the previous statement.
                CreatePathSegment(statementIndex, splineWrapper, indexMapping, currentPath);
                FillPathSegments(PathViewSegment.PositionStatements[statementIndex], currentPath);
                currentPath = new List<IPosition>();
                // Compares the frames saved before CreatePathSegment with those on the part just
                // appended; for example, base A followed by base B marks the new part dashed and
                // adds a base-change message.
                PatchIfToolBaseChanged(previousBase, previousTool);
            }
        }

        /// <summary>
        /// Appends one part for the statement and returns the first entry of
        /// StatementWalker.GetAllParents, or null when the statement is null or not valid.
        /// </summary>
        protected IStatementScope FillPathSegments(IPositionStatement statement, IList<IPosition> trajectory)
        {
            var validStatement = statement?.ValidOrDefault();
            var parents = validStatement == null ? null : StatementWalker.GetAllParents(validStatement);
            var statementScope = parents?.FirstOrDefault();
            var partData = new TrajectoryViewPartData
            {
                RobotController = CurrentRobotController,
                TargetStatement = statement,
                Base = CurrentBase,
                Positions = trajectory,
                Color = GetConfiguredColor(statementScope, statement, IsRcs),
                PartInfo = new TrajectoryViewPartInfo
                {
                    Description = PartInfo.Description,
                    Messages = PartInfo.Messages,
                    StatementScope = statementScope
                }
            };
            // Every part appended here is flagged valid; the tool is stored as a property, which
            // PatchIfToolBaseChanged reads back.
            partData.Properties.SetOrAddProperty(ProcessPath.ViewSegment.PropertyNameIsValid, true);
            partData.Properties.SetOrAddProperty(TrajectoryViewPartData.PropertyNameTool, CurrentTool);
            pathSegments.Add(partData);
            return statementScope;
        }

        /// <summary>
        /// Chooses red for an invalid path, otherwise the active configuration's definition for
        /// this scope and statement, and MistyRose when no manager, configuration set or definition
        /// is available.
        /// </summary>
        protected Color GetConfiguredColor(IStatementScope currentScope, IPositionStatement statement, bool isRcs)
        {
            if (invalidPath)
            {
                return Colors.Red;
            }
            var configurationSet = Caliburn.Micro.IoC.Get<IPathColorConfigurationManager>()?.ActiveConfigurationSet;
            var colorDefinition = configurationSet?.PathColorDefinition(currentScope, statement, isRcs);
            if (colorDefinition != null)
            {
                // A definition that can handle the scope colors by scope; otherwise it colors by
                // the statement itself.
                return colorDefinition.CanHandle(currentScope)
                    ? colorDefinition.GetColor(currentScope)
                    : colorDefinition.GetColor(statement);
            }
            return Colors.MistyRose;
        }

        /// <summary>
        /// Acts on the last appended part only and does nothing when no part exists yet.
        /// </summary>
        protected void PatchIfToolBaseChanged(IRobotFrame prevBase, IRobotFrame prevTool)
        {
            if (!pathSegments.IsNullOrEmpty())
            {
                var lastPart = pathSegments.Last();
                var messages = new List<string>();
                // Frames are compared by reference.
                if (prevBase != lastPart.Base)
                {
                    messages.Add(string.Format(CultureInfo.InvariantCulture, Properties.Resources.BaseChanging2, prevBase.GetFrameName(), lastPart.Base.GetFrameName()));
                }
                // The tool is read back from the part's properties; a missing or non-frame value
                // skips the tool check.
                var lastTool = lastPart.Properties.FirstOrDefault(x => x.Name == TrajectoryViewPartData.PropertyNameTool)?.Value as IRobotFrame;
                if (lastTool != null && prevTool != lastTool)
                {
                    messages.Add(string.Format(CultureInfo.InvariantCulture, Properties.Resources.ToolChanging2, prevTool.GetFrameName(), lastTool.GetFrameName()));
                }
                if (!messages.IsNullOrEmpty())
                {
                    PatchPartInfo(lastPart, messages);
                }
            }
        }

        /// <summary>
        /// Marks the part as a dashed line and appends newMessages to its existing messages. The
        /// merged result is a new list, so the Messages list that FillPathSegments shares from
        /// PartInfo stays unchanged for other parts. Only a concrete TrajectoryViewPartData
        /// receives the new info; other implementations get only the dash flag.
        /// </summary>
        protected void PatchPartInfo(ITrajectoryViewPartData trajectoryViewPartData, IEnumerable<string> newMessages)
        {
            if (trajectoryViewPartData == null)
            {
                throw new ArgumentNullException(nameof(trajectoryViewPartData));
            }
            trajectoryViewPartData.Properties.SetOrAddProperty(ManipulatorParts.PathManipulatorPart.PropertyNameIsDashLine, true);
            var partInfo = trajectoryViewPartData.PartInfo;
            var messages = new List<string>();
            if (partInfo.Messages != null)
            {
                messages.AddRange(partInfo.Messages);
            }
            if (newMessages != null)
            {
                messages.AddRange(newMessages);
            }
            if (trajectoryViewPartData is TrajectoryViewPartData partData)
            {
                partData.PartInfo = new TrajectoryViewPartInfo
                {
                    Description = partInfo.Description,
                    Messages = messages,
                    StatementScope = partInfo.StatementScope
                };
            }
        }

        protected virtual void Reset()
        {
            pathSegments.Clear();
        }

        /// <summary>
        /// Expresses a world matrix relative to a frame by left-multiplying with the inverse of
        /// that frame's world transform. It uses the base frame when given, otherwise the flange
        /// node for an external TCP or else the robot world node. With no usable frame the matrix
        /// stays in world coordinates, and a null statement returns identity regardless of the
        /// input.
        /// </summary>
        protected Matrix TransformMatrixToBase(IRobotFrame baseFrame, Matrix matrix, IPositionStatement statement)
        {
            if (statement == null)
            {
                return Matrix.Identity;
            }
            if (baseFrame != null)
            {
                matrix = baseFrame.TransformationInWorld.Inverse() * matrix;
            }
            else if (statement.ExternalTcp
                ? CurrentRobotController.FlangeNode != null
                : CurrentRobotController?.RobotWorldNode != null)
            {
                matrix = statement.ExternalTcp
                    ? CurrentRobotController.FlangeNode.TransformationInWorld.Inverse() * matrix
                    : CurrentRobotController.RobotWorldNode.TransformationInWorld.Inverse() * matrix;
            }
            return matrix;
        }

        /// <summary>
        /// Adds the active controller's TCP in world coordinates (base-in-world times TCP) as the
        /// first knot, ahead of all statement knots; nothing is added when no controller is active.
        /// </summary>
        private static void AddCurrentTcpToSplineKnots(IList<SplinePoint> splineKnots, ref int splineKnotIndex)
        {
            if (Caliburn.Micro.IoC.Get<IRobotSelectionService>()?.ActiveController is IRobotController controller)
            {
                var tcpInWorld = controller.CurrentBaseInWorld2 * controller.ToolCenterPoint;
                splineKnots.Add(new SplinePoint(tcpInWorld.GetP()) { PointShape = DetectedSegmentType.Circular });
                splineKnotIndex++;
            }
        }

        /// <summary>
        /// Samples the spline between the knot that ends the previous statement and the knot that
        /// ends this one, and stores each point as a matrix in the current base frame.
        /// </summary>
        private void CreatePathSegment(int statementIndex, ISplineWrapper splineWrapper, IDictionary<int, int> indexMapping, ICollection<IPosition> currentPath)
        {
            if (!CreatePathSegmentPreChecksAndInit(statementIndex, indexMapping, out var statement))
            {
                return;
            }
            var splinePoints = splineWrapper.GetInterpolatedSplinePoints(1d, indexMapping[statementIndex - 1], indexMapping[statementIndex]);
            foreach (var point in splinePoints)
            {
                var position = Matrix.Identity;
                // Rotation stays identity; only the translation comes from the spline point.
                position.SetP(point.Vector);
                position = TransformMatrixToBase(CurrentBase, position, statement);
                currentPath.Add(new DefaultPosition { Position = position });
            }
        }

        /// <summary>
        /// Fails for an invalid statement, or when it or its predecessor has no knot mapping, as
        /// happens for statements after the point where CreateSplineKnots stopped. On success it
        /// updates the controller and frames, swapping base and tool when the statement uses an
        /// external TCP.
        /// </summary>
        private bool CreatePathSegmentPreChecksAndInit(int statementIndex, IDictionary<int, int> indexMapping, out IPositionStatement statement)
        {
            statement = PathViewSegment.PositionStatements[statementIndex];
            if (statement.ValidOrDefault() == null)
            {
                return false;
            }
            if (!indexMapping.ContainsKey(statementIndex) || !indexMapping.ContainsKey(statementIndex - 1))
            {
                return false;
            }
            CurrentRobotController = statement.GetRobotController();
            CurrentBase = statement.ExternalTcp ? statement.Tool : statement.Base;
            CurrentTool = statement.ExternalTcp ? statement.Base : statement.Tool;
            return true;
        }

        /// <summary>
        /// Worked example: with an active controller the TCP is knot 0. A first statement with
        /// three positions adds only its last position as knot 1 (mapping 0→1). A next statement
        /// with two positions adds knots 2 and 3 (mapping 1→3), so that statement's part is
        /// interpolated from knot 1 to knot 3.
        /// </summary>
        private IList<SplinePoint> CreateSplineKnots(int start, int end, out IDictionary<int, int> indexMapping)
        {
            IList<SplinePoint> splineKnots = new List<SplinePoint>(PathViewSegment.PositionStatements.Count);
            indexMapping = new Dictionary<int, int>();
            var splineKnotIndex = 0;
            AddCurrentTcpToSplineKnots(splineKnots, ref splineKnotIndex);
            var isFirstStatement = true;
            for (var statementIndex = start; statementIndex <= end; statementIndex++)
            {
                var statement = PathViewSegment.PositionStatements[statementIndex];
                // Stops at the first null or invalid statement, so that statement and all later
                // ones get no mapping and CreatePathSegment skips them.
                if (statement?.ValidOrDefault() == null)
                {
                    return splineKnots;
                }
                var pointShape = GetPointShape(statement, isFirstStatement);
                // The first statement adds only its last position, but later statements add all
                // positions.
                if (isFirstStatement && statement.Positions.Any())
                {
                    splineKnots.Add(new SplinePoint(statement.Positions.Last().TransformationInWorld.GetP()) { PointShape = pointShape });
                }
                else
                {
                    foreach (var position in statement.Positions)
                    {
                        splineKnots.Add(new SplinePoint(position.TransformationInWorld.GetP()) { PointShape = pointShape });
                    }
                }
                // The mapping records the last knot added so far for each statement.
                if (splineKnots.Count > 0)
                {
                    indexMapping.Add(statementIndex, splineKnots.Count - 1);
                }
                splineKnotIndex = splineKnots.Count;
                isFirstStatement = false;
            }
            return splineKnots;
        }

        /// <summary>
        /// Tags knots for the spline: linear moves give Linear except on the first statement,
        /// circular moves give Circular, and anything else, including statements that are not
        /// LanviTix position statements, gives Unknown.
        /// </summary>
        private DetectedSegmentType GetPointShape(IPositionStatement positionStatement, bool isFirstStatement)
        {
            if (positionStatement is ILanviTixPositionStatement simPositionStatement)
            {
                switch (simPositionStatement.MotionType)
                {
                    case MotionStatementType.Lin:
                        return isFirstStatement ? DetectedSegmentType.Unknown : DetectedSegmentType.Linear;
                    case MotionStatementType.Circ:
                        return DetectedSegmentType.Circular;
                    default:
                        return DetectedSegmentType.Unknown;
                }
            }
            return DetectedSegmentType.Unknown;
        }

        /// <summary>
        /// Sets the frames from the statement at a 0-based index, or clears both when there is no
        /// such statement.
        /// </summary>
        private void InitCurrentBaseAndTool(int statementIndex)
        {
            var positionStatements = PathViewSegment?.PositionStatements;
            // The initial frames are taken with the same external-TCP swap applied in
            // CreatePathSegmentPreChecksAndInit.
            if (positionStatements != null && positionStatements.Count > statementIndex)
            {
                var statement = positionStatements[statementIndex];
                var externalTcp = statement?.ExternalTcp == true;
                CurrentBase = externalTcp ? statement.Tool : statement?.Base;
                CurrentTool = externalTcp ? statement.Base : statement?.Tool;
                return;
            }
            CurrentBase = null;
            CurrentTool = null;
        }
    }
}
