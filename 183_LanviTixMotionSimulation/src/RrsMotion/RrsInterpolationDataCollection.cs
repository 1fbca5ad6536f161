/*
 * Turns the interpolation callbacks a motion controller sends during a simulation run into a list
 * of segments of robot positions, one segment for each reached motion target. Initialize saves and
 * overrides controller settings, registers as the data receiver and hooks the target events. While
 * the run executes, InterpolationDataBegin and the Receive methods fill one position at a time,
 * and each target-reached event closes the positions gathered so far into a segment. The current
 * base, tool and target are shared by all of these steps. OnComplete puts the controller settings
 * back, corrects base and tool per segment, sets the run status and unhooks the events.
 */
namespace LanviTix.MotionSimulation.RrsMotion
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading;
    using global::Landalia.Logging;
    using global::LanviTix.MotionSimulation.Extensions;
    using global::LanviTix.MotionSimulationInterface;
    using global::LanviTix.MotionSimulationInterface.RrsMotion;
    using global::LanviTix.ProgrammingCore.Conversion;
    using global::LanviTix.ProgrammingCore.Execution;
    using global::LanviTix.Programming.TechnologyCore.Statements;
    using global::BelneVel.KrlInterpreter;
    using global::BelneVel.KrlInterpreter.MotionExecution;
    using global::TelveVo.Create3D;
    using global::TelveVo.Create3D.Rrs;
    using global::TelveVo.UX.Shared;

    /// <summary>
    /// An implementation of the interpolation data receiver that builds up a
    /// list of simulation run motion data.
    /// This collects all the relevant motion data for a simulation run in
    /// a simple data structure.
    /// </summary>
    public class RrsInterpolationDataCollection : IRrsInterpolationDataReceiver, IRrsInterpolationDataCollection, IMotionSimulationRunHandler
    {
        /// <summary>
        /// One logger is shared by all instances of the class.
        /// </summary>
        private static readonly ILogger Logger = LoggerFactory.GetLogger<RrsInterpolationDataCollection>();

        /// <summary>
        /// Holds the targets in the order TargetAdded reported them; reach events and SetDataTo
        /// look targets up here by TargetId.
        /// </summary>
        private readonly IList<PlannedMotionTarget> plannedMotionTargets = new List<PlannedMotionTarget>();

        /// <summary>
        /// Maps each target id to the statement resolved when the target was added; only the first
        /// mapping for an id is kept.
        /// </summary>
        private readonly Dictionary<int, IStatement> targetIdToStatementMap = new Dictionary<int, IStatement>();

        /// <summary>
        /// Supplies MotionTarget and ReferencePosition in ReceiveCartesianData; it starts as the
        /// first added target and moves to the target with id lastId + 1 on each Reached or
        /// BlendingStart event.
        /// </summary>
        private PlannedMotionTarget CurrentTargetPosition;

        /// <summary>
        /// Set by the previous reach event, so a segment is closed with the flag of the event
        /// before the one that closes it.
        /// </summary>
        private bool isBlending;

        /// <summary>
        /// Id carried by the most recent TargetReached event of any type.
        /// </summary>
        private int lastId;
        /// <summary>
        /// Position statement whose PositionStatementReached notification is held back until the
        /// next position statement is added or Finish runs.
        /// </summary>
        private IPositionStatement lastStatement;

        /// <summary>
        /// Positions of the segment in progress; the list object is handed to the segment when it
        /// closes and then replaced by a new list.
        /// </summary>
        private IList<IRrsInterpolationPosition> results = new List<IRrsInterpolationPosition>();

        /// <summary>
        /// Elapsed time since the last segment was added; it is reset only when a segment is added,
        /// so the time of a discarded batch counts toward the next segment.
        /// </summary>
        private double segmentTime;

        private IMotionSimulationRun simulationRun;

        /// <summary>
        /// Position being built between one InterpolationDataBegin call and the next, filled by
        /// ReceiveJointData and ReceiveCartesianData.
        /// </summary>
        private RrsInterpolationPosition currentInterpolationPosition;

        /// <summary>
        /// Cache for InterpolationPositionsInWorld; it is built on the first read and never
        /// rebuilt, so segments added later do not appear in it.
        /// </summary>
        private List<IPosition> currentInterpolationSegmentPositions;

        /// <summary>
        /// This value and the output format below are read in Initialize before they are
        /// overridden, and OnComplete writes them back.
        /// </summary>
        private bool lastAllowSimulationRobotUpdates;

        private int lastInterpolationOutputFormat;

        /// <summary>
        /// With this constructor no controller is attached, so Initialize has to run before any
        /// callbacks arrive.
        /// </summary>
        public RrsInterpolationDataCollection()
        {
            SimulationExtensions.Log(Logger, () => "RrsInterpolationDataRecorder constructed");
        }

        public RrsInterpolationDataCollection(IRrsMotionController motionController)
        {
            // At this point simulationRun is still null, so Init hooks only the controller's
            // TargetReached event.
            this.Init(motionController);

            SimulationExtensions.Log(Logger, () => "RrsInterpolationDataRecorder constructed");
        }

        /// <summary>
        /// Holds joint-limit and controller messages; each closed segment gets a copy and the list
        /// is then cleared, so a segment carries the messages received since the previous one.
        /// </summary>
        public IList<string> Messages { get; } = new List<string>();

        public IList<IRrsInterpolationSegment> InterpolationSegments { get; private set; } = new List<IRrsInterpolationSegment>();

        public IRobotFrame CurrentBase { get; protected set; }

        public IRobotFrame CurrentTool { get; protected set; }

        public void Initialize(IMotionSimulationRun run)
        {
            SimulationExtensions.Log(Logger, () => "Initialize ");
            // The run is stored before Init, so the AttachHandlers call inside Init already hooks
            // the run's motion events.
            this.simulationRun = run;

            this.Init(this.simulationRun.RrsMotionController);

            // The current settings are saved here, before the overrides below, so that OnComplete
            // can put them back.
            this.lastAllowSimulationRobotUpdates = this.simulationRun.RrsMotionController.AllowSimulationRobotUpdates;
            this.lastInterpolationOutputFormat = this.simulationRun.RrsMotionController.InterpolationOutputFormat;

            // The previous format was saved just above and is put back in OnComplete.
            this.simulationRun.RrsMotionController.InterpolationOutputFormat = 6;
            this.simulationRun.RrsMotionController.InterpolationDataReceiver = this;

            // Handlers are removed before they are added, so this second call leaves each handler
            // attached once.
            this.AttachHandlers();
        }

        public void OnComplete(IMotionSimulationRunResult result)
        {
            // The finally block always runs Finish and DetachHandlers, even on the early return
            // below or if restoring the controller throws.
            try
            {
                SimulationExtensions.Log(Logger, () => $"OnComplete {result?.Status}");
                Logger.Trace(() => $"{result}");
                if (this.simulationRun == null)
                {
                    return;
                }

                this.simulationRun.RrsMotionController.AllowSimulationRobotUpdates = this.lastAllowSimulationRobotUpdates;
                this.simulationRun.RrsMotionController.ClearTargets();
                this.simulationRun.RrsMotionController.InterpolationDataReceiver = null;
                this.simulationRun.RrsMotionController.InterpolationOutputFormat = this.lastInterpolationOutputFormat;

                // Segment base and tool are corrected only after the controller has been released,
                // and before Finish writes the debug trace.
                this.FixSegmentResults();
            }
            finally
            {
                this.Finish(result);
                this.DetachHandlers();
            }
        }

        /// <summary>
        /// Returns if the recording handler reports as failed
        /// </summary>
        public bool IsFailed { get; private set; }

        /// <summary>
        /// Returns the error status of recording handler if failed
        /// </summary>
        public SimulationRunStatus ErrorStatus { get; private set; }

        /// <summary>
        /// Returns the simulated duration of the recorded cycle
        /// </summary>
        public double TotalTime { get; private set; }

        /// <summary>
        /// List of targetId to statements mapping.
        /// </summary>
        public Dictionary<int, IStatement> TargetIdToStatementMap
        {
            get
            {
                // Returns the live dictionary, so changes made by callers affect SetDataTo and
                // later lookups.
                return this.targetIdToStatementMap;
            }
        }

        public IRobotController RobotController { get; private set; }

        public IRrsMotionController MotionController { get; private set; }

        public event EventHandler<StatementExecutedEventArgs> PositionStatementReached;

        protected void SetCurrentInterpolationPosition(RrsInterpolationPosition currentInterpolationPosition)
        {
            SimulationExtensions.Log(Logger, () => $"SetCurrentInterpolationPosition");
            // Lets derived classes replace the position under construction; it is flushed by the
            // next InterpolationDataBegin or a reach event.
            this.currentInterpolationPosition = currentInterpolationPosition;
        }

        protected void SetResults(IList<IRrsInterpolationPosition> results)
        {
            // The next segment to close takes this list as it is, by reference.
            this.results = results;
        }

        /// <summary>
        /// First targetReached is blending point, second is the destination point
        /// </summary>
        private void Motion_SimulationTargetReached(object sender, SimulationTargetReachedEventArgs e)
        {
            SimulationExtensions.Log(Logger, () => $"Motion_SimulationTargetReached {e.PlannedMotionTarget}");
            // Only base and tool change here, not the current target; the new frames apply to
            // positions begun after this point and to the carried-over position when the next
            // segment closes.
            this.SetCurrentBase(e.PlannedMotionTarget);
            this.SetCurrentTool(e.PlannedMotionTarget);
        }

        /// <summary>
        /// Returns an IList of interpolation positions that are lying in the world.
        /// </summary>
        public IList<IPosition> InterpolationPositionsInWorld
        {
            get
            {
                // The cached list is returned on every later read.
                if (this.currentInterpolationSegmentPositions != null)
                {
                    return this.currentInterpolationSegmentPositions;
                }

                this.currentInterpolationSegmentPositions = new List<IPosition>();
                var interpolationSegments = this.InterpolationSegments;
                if (interpolationSegments == null)
                {
                    return this.currentInterpolationSegmentPositions;
                }

                // Flattens all positions, in segment order and then position order within each
                // segment.
                interpolationSegments.ForEach(
                    x => x.InterpolationPositions
                         .ToList()
                         .ForEach(y =>
                         {
                             this.currentInterpolationSegmentPositions.Add(y);
                         }));

                return this.currentInterpolationSegmentPositions;
            }
        }

        /// <summary>
        /// Initializes the motion controller to record
        /// </summary>
        /// <param name="motionController">The motion controller</param>
        private void Init(IRrsMotionController motionController)
        {
            SimulationExtensions.Log(Logger, () => "init ");
            // The controller and its internal robot controller are kept for frame lookups by name
            // and for ChangeBase.
            this.MotionController = motionController;
            this.RobotController = motionController.RobotController.InternalController;
            this.AttachHandlers();
        }

        /// <summary>
        /// Attaches to events
        /// </summary>
        private void AttachHandlers()
        {
            // Removing each handler before adding it keeps repeated calls from stacking
            // subscriptions.
            if (this.MotionController != null)
            {
                this.MotionController.TargetReached -= this.MotionController_OnTargetReached;
                this.MotionController.TargetReached += this.MotionController_OnTargetReached;
            }

            // Run events are hooked only once a run has been stored, and Motion_OnTargetAdded
            // depends on that run.
            if (this.simulationRun != null)
            {
                this.simulationRun.Motion.SimulationTargetReached -= this.Motion_SimulationTargetReached;
                this.simulationRun.Motion.SimulationTargetReached += this.Motion_SimulationTargetReached;
                this.simulationRun.Motion.TargetAdded -= this.Motion_OnTargetAdded;
                this.simulationRun.Motion.TargetAdded += this.Motion_OnTargetAdded;
            }
        }

        /// <summary>
        /// Beginning of the interpolation data responses to the event about target reach.
        /// For PTP case BLEND_START_CNT events are indicated In addition to the END_CNT events.
        /// Therefore we should support CNT events.
        /// </summary>
        /// <remarks>
        /// START_CNT: InterpolationDataBegin (0:ElapsedTime), TargetReached
        /// MIDDLE:    InterpolationDataBegin (0.01, ...)
        /// END_CNT:   InterpolationDataBegin (0.01, ...), TargetReached
        /// START_PTP: TargetReached
        /// END_PTP:   InterpolationDataBegin (..), InterpolationDataEnd, TargetReached
        ///
        /// TargetId (Blend point):      1, 2,   4,       5
        /// TarggetId (Destination point): 1,    3, 4,      6
        /// </remarks>
        /// <param name="sender">The sender</param>
        /// <param name="args">The event argument</param>
        private void MotionController_OnTargetReached(object sender, TelveVo.Create3D.TargetReachedEventArgs args)
        {
            try
            {
                // Every event type updates lastId, but only Reached and BlendingStart move the
                // current target and close a segment.
                SimulationExtensions.Log(Logger, () => $"MotionController_OnTargetReached {args.EventType} TargetId={args.TargetId}, EventType={args.EventType}, Segments={this.InterpolationSegments.Count}");
                this.lastId = args.TargetId;

                if (args.EventType == TargetReachedEventType.Reached || args.EventType == TargetReachedEventType.BlendingStart)
                {
                    // After the last target no target has id lastId + 1, so null is passed on and
                    // base and tool are looked up with null names.
                    this.SetCurrentMotionTarget(this.plannedMotionTargets.FirstOrDefault(x => x.TargetId == this.lastId + 1));

                    // Example: Reached for id 3 makes target 4 current and closes the gathered
                    // positions as target 3's segment, in the frames chosen for target 4.
                    this.CollectResultsInSegmentList(this.plannedMotionTargets.FirstOrDefault(x => x.TargetId == this.lastId));
                    // Set after the segment is closed, so it marks the next segment; BlendingStart
                    // for id 2 flags the segment that the following event closes.
                    this.isBlending = args.EventType == TargetReachedEventType.BlendingStart;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so they never reach the controller that
                // raised the event.
                Logger.Log(LogLevel.Error, "MotionController_OnTargetReached in RrsInterpolationDataCollection has error: ", ex);
            }
        }

        /// <summary>
        /// Collects the result in the segment list
        /// </summary>
        /// <param name="plannedMotionTarget">The planned motion target</param>
        private void CollectResultsInSegmentList(PlannedMotionTarget plannedMotionTarget)
        {
            // If no planned target matches, -1 is used to look up the segment's statement.
            var targetId = plannedMotionTarget?.TargetId ?? -1;
            SimulationExtensions.Log(Logger, () => $"CollectResultsInSegmentList {targetId}");
            // With no positions there is nothing to close; a help-point target leaves its
            // positions in place, so they become part of the following segment.
            if (this.results.Count == 0 || (plannedMotionTarget != null && plannedMotionTarget.IsHelpPoint))
            {
                return;
            }

            // The last position is copied to start the next segment at the same pose, and its
            // elapsed time is zeroed so it adds no duration.
            var lastRrsInterpolationPosition = (RrsInterpolationPosition)this.results.Last().Clone();
            lastRrsInterpolationPosition.ElapsedTime = 0;

            // A batch of exactly one duplicate position is not stored as a segment; its time and
            // messages carry over. For example, [dup] adds no segment, while [dup, p] adds one.
            if (this.results.Count != 1 || !this.results[0].IsDuplicate)
            {
                // The segment keeps the results list itself, but takes a copy of Messages because
                // Messages is cleared next.
                InterpolationSegments.Add(new RrsInterpolationSegment
                {
                    RrsInterpolationDataCollection = this,
                    InterpolationPositions = this.results,
                    IsBlending = this.isBlending,
                    Messages = new List<string>(this.Messages),
                    ElapsedTime = this.segmentTime,
                    Statement = this.GetStatementFromTargetId(targetId),
                });

                this.segmentTime = 0;
                this.Messages.Clear();
            }

            // A new list is needed because the old one now belongs to the closed segment.
            this.results = new List<IRrsInterpolationPosition>();
            // The carried-over position is re-expressed in the base chosen for the next target.
            if (lastRrsInterpolationPosition.Base != this.CurrentBase)
            {
                lastRrsInterpolationPosition.ChangeBase(this.CurrentBase, this.RobotController);
            }

            // The seed position is kept only if the tool is unchanged, so after a tool change the
            // next segment starts without it.
            if (this.CurrentTool == lastRrsInterpolationPosition.Tool)
            {
                this.results.Add(lastRrsInterpolationPosition);
            }

            // A position begun but not yet flushed moves into the new segment after the seed,
            // under the same tool check.
            if (this.currentInterpolationPosition != null)
            {
                if (this.currentInterpolationPosition.Base != this.CurrentBase)
                {
                    this.currentInterpolationPosition.ChangeBase(this.CurrentBase, this.RobotController);
                }

                if (this.CurrentTool == lastRrsInterpolationPosition.Tool)
                {
                    this.results.Add(this.CurrentInterpolationPosition);
                }

                // Clearing it stops the next InterpolationDataBegin from adding it a second time.
                this.currentInterpolationPosition = null;
            }
        }

        /// <summary>
        /// Sets the base to the specified tool by name
        /// </summary>
        /// <param name="plannedMotionTarget">The planned motion target</param>
        private void SetCurrentBase(PlannedMotionTarget plannedMotionTarget)
        {
            SimulationExtensions.Log(Logger, () => "SetCurrentBase " + plannedMotionTarget?.BaseName);
            // A null target gives a null base name; the frame returned for that comes from RobExt.
            this.CurrentBase = RobExt.GetBaseByName(
                this.RobotController,
                plannedMotionTarget?.BaseName);
        }

        /// <summary>
        /// Sets the tool to the specified tool by name
        /// </summary>
        /// <param name="plannedMotionTarget">The planned motion target</param>
        private void SetCurrentTool(PlannedMotionTarget plannedMotionTarget)
        {
            SimulationExtensions.Log(Logger, () => "SetCurrentTool " + plannedMotionTarget?.ToolName);
            this.CurrentTool = RobExt.GetToolByName(
                this.RobotController,
                plannedMotionTarget?.ToolName);
        }

        /// <summary>
        /// This method should be called when the run has successfully completed i.e not
        /// aborted etc This sets the error status correctly based on the simulation run
        /// status
        /// </summary>
        /// <param name="result">result of the simulate</param>
        private void Finish(IMotionSimulationRunResult result)
        {
            // The held-back position statement is announced first, so subscribers receive the last
            // one even when the run fails.
            SimulationExtensions.Log(Logger, () => "Finish");
            // Emit last position statement item
            if (this.lastStatement != null)
            {
                this.PositionStatementReached?.Invoke(this, new StatementExecutedEventArgs(null, true, this.lastStatement));
                this.lastStatement = null;
            }

            if (result == null)
            {
                // A missing result counts as an Error run with its own message.
                this.Messages.Add(LanviTix.MotionSimulation.Properties.Resources.RrsInterpolationDataCollectionNoResult);
                SimulationExtensions.Log(Logger, () => $"{this.Messages.Last()}");
                this.IsFailed = true;
                this.ErrorStatus = SimulationRunStatus.Error;
                return;
            }

            // Each status listed below adds its own resource message and logs the exception's
            // stack trace when one exists; Ok adds nothing.
            this.ErrorStatus = result.Status;

            switch (this.ErrorStatus)
            {
                case SimulationRunStatus.Ok:
                    this.IsFailed = false;
                    break;
                case SimulationRunStatus.Error:
                    this.Messages.Add(LanviTix.MotionSimulation.Properties.Resources.RrsInterpolationDataCollectionErrorDueToError);
                    SimulationExtensions.Log(Logger, () => $"{this.Messages.Last()}; {result.Exception?.StackTrace}");
                    this.IsFailed = true;
                    break;
                case SimulationRunStatus.UserTimeout:
                    this.Messages.Add(LanviTix.MotionSimulation.Properties.Resources.RrsInterpolationDataCollectionErrorDueToUserTimeout);
                    SimulationExtensions.Log(Logger, () => $"{this.Messages.Last()}; {result.Exception?.StackTrace}");
                    this.IsFailed = true;
                    break;
                case SimulationRunStatus.ManualStop:
                    this.Messages.Add(LanviTix.MotionSimulation.Properties.Resources.RrsInterpolationDataCollectionErrorDueToManualStop);
                    SimulationExtensions.Log(Logger, () => $"{this.Messages.Last()}; {result.Exception?.StackTrace}");
                    this.IsFailed = true;
                    break;
                case SimulationRunStatus.ProgramChange:
                    this.Messages.Add(LanviTix.MotionSimulation.Properties.Resources.RrsInterpolationDataCollectionErrorDueToProgramChange);
                    SimulationExtensions.Log(Logger, () => $"{this.Messages.Last()}; {result.Exception?.StackTrace}");
                    this.IsFailed = true;
                    break;
                case SimulationRunStatus.SimulationError:
                    this.Messages.Add(LanviTix.MotionSimulation.Properties.Resources.RrsInterpolationDataCollectionErrorDueToSimulation);
                    SimulationExtensions.Log(Logger, () => $"{this.Messages.Last()}; {result.Exception?.StackTrace}");
                    this.IsFailed = true;
                    break;
                case SimulationRunStatus.Timeout:
                    this.Messages.Add(LanviTix.MotionSimulation.Properties.Resources.RrsInterpolationDataCollectionErrorDueToTimeout);
                    SimulationExtensions.Log(Logger, () => $"{this.Messages.Last()}; {result.Exception?.StackTrace}");
                    this.IsFailed = true;
                    break;
                default:
                    // The exception leaves Finish with IsFailed set and ErrorStatus holding the
                    // unrecognised status.
                    this.IsFailed = true;
                    throw new NotSupportedException(
                        string.Format(
                            LanviTix.MotionSimulation.Properties.Resources.RrsInterpolationDataCollectionErrorDueToUnknownState,
                            result.Status));
            }

            // note: output of InterpolationSegmentResultsDebugString is expensive
            Logger.Trace(() => this.InterpolationSegmentResultsDebugString());
        }

        /// <summary>
        /// Detaches events
        /// </summary>
        private void DetachHandlers()
        {
            // Every removal is guarded by a null check, so this can run from the finalizer or
            // before Initialize.
            if (this.simulationRun != null)
            {
                this.simulationRun.Motion.SimulationTargetReached -= this.Motion_SimulationTargetReached;
            }

            if (this.MotionController != null)
            {
                this.MotionController.TargetReached -= this.MotionController_OnTargetReached;
            }

            if (this.simulationRun != null)
            {
                this.simulationRun.Motion.SimulationTargetReached -= this.Motion_SimulationTargetReached;
                this.simulationRun.Motion.TargetAdded -= this.Motion_OnTargetAdded;
            }
        }

        private string InterpolationSegmentResultsDebugString()
        {
            // Writes each planned target, then each segment's positions with their elapsed times,
            // summing the time per segment and for the whole run.
            var sb = new System.Text.StringBuilder();

            var totalTime = 0.0;
            var i = 1;

            var j = 1;
            sb.AppendLine("++++ Targets");
            foreach (var target in this.plannedMotionTargets)
            {
                sb.AppendLine($"Target: {j++} ID: {target.TargetId} BaseName: {target.BaseName} ToolName: {target.ToolName} ");
            }

            this.InterpolationSegments.ForEach(x =>
            {
                double time = 0;
                sb.AppendLine($"----- Segemnet {i++} IsBlending: {x.IsBlending} time: {time}");
                var k = 1;
                x.InterpolationPositions.ForEach(y =>
                {
                    time += y.ElapsedTime;
                    sb.AppendLine($"  Position {k++} Base: {y.Base} IsDuplicate: {y.IsDuplicate}, P: {y.CartesianPosition.Value.TargetMatrix.GetP()}, {y.Position.GetP()}, {y.ElapsedTime}");
                });

                sb.AppendLine("=====");
                totalTime += time;
            });

            sb.AppendLine($"Total time: {totalTime}");

            return sb.ToString();
        }

        /// <summary>
        /// Fix Target ID wrong sequenced segments.
        /// </summary>
        protected void FixSegmentResults()
        {
            try
            {
                // Only the first position of each segment is compared; if base or tool differ,
                // every position in that segment is rewritten.
                this.InterpolationSegments.ForEach(segment =>
                {
                    // Checks if associated base/tool in segment are matched to expected ones.
                    if (segment.Statement is InlineFormMotionStatement inlineFormMotion)
                    {
                        // Frames are compared by name, with "null" standing for a missing frame,
                        // so two different frames with the same name count as a match.
                        var expectedBase = inlineFormMotion.CurrentBase == null ? "null" : inlineFormMotion.CurrentBase.Name;
                        var expectedTool = inlineFormMotion.CurrentTool == null ? "null" : inlineFormMotion.CurrentTool.Name;
                        var actualBase = segment.InterpolationPositions[0].Base == null ? "null" : segment.InterpolationPositions[0].Base.Name;
                        var actualTool = segment.InterpolationPositions[0].Tool == null ? "null" : segment.InterpolationPositions[0].Tool.Name;

                        // If the are not matched, fix Base and Tool of segment items from expected values.
                        if (expectedBase != actualBase || expectedTool != actualTool)
                        {
                            this.SetDataTo(segment, inlineFormMotion);
                        }
                    }
                    else
                    {
                        SimulationExtensions.Log(Logger, () => $"ERROR: {segment} IS not InlineFormMotionStatement");
                    }
                });
            }
            catch (Exception e)
            {
                // An exception, for example from a segment with no positions, stops the remaining
                // segments from being checked; it is logged rather than thrown, so OnComplete
                // continues.
                SimulationExtensions.Log(Logger, () => $"FixSegmentResults: {e}");
            }
        }

        private void SetDataTo(IRrsInterpolationSegment interpolationSegment, InlineFormMotionStatement target)
        {
            // Finds the target id mapped to this statement; if none is mapped, the default entry
            // has key 0, so target id 0 is searched for.
            var targetId = this.TargetIdToStatementMap.FirstOrDefault(targetMap => targetMap.Value == target);
            var matchingTarget = this.plannedMotionTargets.FirstOrDefault(
                plannedMotionTarget => plannedMotionTarget.TargetId == targetId.Key);

            // Resets the Base, Tool and MotionTarget information.
            foreach (RrsInterpolationPosition position in interpolationSegment.InterpolationPositions)
            {
                position.Base = target.CurrentBase;
                position.Tool = target.CurrentTool;
                // If no planned target has the id, the positions keep their existing MotionTarget.
                if (matchingTarget != null)
                {
                    position.MotionTarget = matchingTarget.Target;
                }
            }
        }

        // Destructor
        ~RrsInterpolationDataCollection()
        {
            // At finalization the handlers are detached and the controller reference is dropped.
            SimulationExtensions.Log(Logger, () => "RrsInterpolationDataRecorder is dying");
            this.DetachHandlers();
            this.RobotController = null;
        }

        /// <summary>
        /// Returns the current interpolation position.
        /// </summary>
        protected RrsInterpolationPosition CurrentInterpolationPosition
        {
            get
            {
                return this.currentInterpolationPosition;
            }
        }

        public void InterpolationDataBegin(int status, double elapsedTime, bool hasOtherData)
        {
            SimulationExtensions.Log(Logger, () => $"InterpolationDataBegin");
            // Example: three calls with 0.01 each raise TotalTime and segmentTime by 0.03 in
            // total.
            this.TotalTime += elapsedTime;
            this.segmentTime += elapsedTime;

            // The previous position is kept only if it received Cartesian data; positions with
            // joint data alone are dropped here.
            if (this.currentInterpolationPosition != null)
            {
                if (this.currentInterpolationPosition.CartesianPosition.HasValue)
                {
                    this.results.Add(this.currentInterpolationPosition);
                }
            }

            // The new position records the base and tool that are current when the step begins.
            this.currentInterpolationPosition = new RrsInterpolationPosition()
            {
                ElapsedTime = elapsedTime,
                Base = this.CurrentBase,
                Tool = this.CurrentTool
            };

            Logger.Trace(() => $@"InterpolationDataBegin Base={this.CurrentBase}, Tool={this.CurrentTool}, Status={status}, elapsedTime={elapsedTime:F1}, totalTime={this.TotalTime:F1}");
            // A non-zero status is only traced and does not change what is collected.
            if (status != 0)
            {
                Logger.Trace(() => $"InterpolationDataEnd {status} Base={this.CurrentBase}, Tool={this.CurrentTool}");
            }
        }

        public void InterpolationDataEnd()
        {
            // Only logs; the pending position is flushed by the next InterpolationDataBegin or by
            // a reach event.
            SimulationExtensions.Log(Logger, () => $"InterpolationDataEnd Base={this.CurrentBase}, Tool={this.CurrentTool}");
        }

        public void ReceiveJointData(RrsJointPositionType jointPositions)
        {
            SimulationExtensions.Log(Logger, () => "ReceiveJointData");
            // A position must have been begun by InterpolationDataBegin before joint data arrives.
            this.currentInterpolationPosition.JointPositionValue = jointPositions;
            // The axis values are scaled by the constant, formatted to one decimal and joined with
            // semicolons; the result is used only by the trace below.
            var jointDataStr = string.Join(";", jointPositions.AxesValues.Select(it => $"{57.29577951308232 * it:F1}"));
            Logger.Trace(() => $"    JointData: {jointPositions.AxesFormat}, {jointPositions.AxesBitmask}: {jointDataStr}");
        }

        public void ReceiveCartesianData(CartesianTarget cartesianPosition, string configuration)
        {
            SimulationExtensions.Log(Logger, () => "ReceiveCartesianData");
            var posVector = cartesianPosition.TargetMatrix.GetP();
            var wprVector = cartesianPosition.TargetMatrix.GetWPR(0);
            // Setting the Cartesian data is what makes the next InterpolationDataBegin keep this
            // position.
            this.currentInterpolationPosition.CartesianPosition = cartesianPosition;

            Matrix matrix = cartesianPosition.TargetMatrix;
            // The world pose is the current base's world transformation times the reported matrix;
            // without a base, ToSimWorld converts the matrix using the robot controller.
            this.currentInterpolationPosition.Position = this.CurrentBase != null
                ? this.CurrentBase.TransformationInWorld * matrix
                : matrix.ToSimWorld(this.RobotController);

            this.currentInterpolationPosition.MotionTarget = CurrentTargetPosition?.Target;
            // With no current target, ReferencePosition is Matrix.Zero and MotionTarget is null.
            this.currentInterpolationPosition.ReferencePosition = this.CurrentTargetPosition == null ? Matrix.Zero : this.ToMatrix();

            Logger.Trace(
                () =>
                    $"    CartesianData: conf={configuration}, pos={cartesianPosition.PositionIsEnabled}, ori={cartesianPosition.OrientationIsEnabled}: xyz={posVector}, wpr={wprVector}\r\n"
                    + $"    Pos: Base={this.currentInterpolationPosition.Base}, xyz={this.currentInterpolationPosition.CartesianPosition.Value.TargetMatrix.GetP()}, World.xyz={this.currentInterpolationPosition.Position.GetP()}");
        }

        private Matrix ToMatrix()
        {
            // The caller has already checked that CurrentTargetPosition is not null; the
            // help-point flag picks which frame of the motion command is used.
            var motionTargetFrame = this.CurrentTargetPosition.MotionCommand.GetMotionTargetFrame(this.CurrentTargetPosition.IsHelpPoint);
            if (motionTargetFrame != null)
            {
                return motionTargetFrame.ToMatrix();
            }
            else
            {
                return Matrix.Zero;
            }
        }

        public void ReceiveReachedJointLimits(uint jointBitmask)
        {
            // The bitmask is added to Messages, so it is stored with the segment being collected.
            this.Messages.Add($@"JointLimits: {jointBitmask}");
            Logger.Trace(() => $"    JointLimits: {jointBitmask}");
        }

        public void ReceiveEventData(int getEventStatus, int eventId, double timeTillEvent)
        {
            // Events are only logged and are not stored anywhere.
            SimulationExtensions.Log(Logger, () => $"    Event: Status={getEventStatus}, id={eventId}, timeTill={timeTillEvent}");
        }

        public void ReceiveMessageData(int getMessageStatus, int severity, string text)
        {
            // Controller messages are stored with the segment being collected, as well as logged.
            this.Messages.Add($"Status={getMessageStatus}, severity={severity}: {text}");
            SimulationExtensions.Log(Logger, () => $"    Message: Status={getMessageStatus}, severity={severity}: {text}");
        }

        private void Motion_OnTargetAdded(object sender, TargetAddedEventArgs e)
        {
            var targetId = e.PlannedMotionTarget.TargetId;
            var commandId = e.PlannedMotionTarget.MotionCommand.Id;
            SimulationExtensions.Log(Logger, () => $"Motion_OnTargetAdded TargetId={targetId}");
            // The first target becomes current at once, so data arriving before the first reach
            // event is assigned to it.
            if (this.plannedMotionTargets.Count == 0)
            {
                this.SetCurrentMotionTarget(e.PlannedMotionTarget);
            }

            // The target is listed even if its id is already mapped; lookups use the first match.
            this.plannedMotionTargets.Add(e.PlannedMotionTarget);

            // map target id to statements
            var statementNode = this.simulationRun.Interpreter.MotionQueue.Targets.FirstOrDefault(command => command.Id == commandId)?.Statement;
            var statement = this.simulationRun.ProgramDebugger.GetStatement(statementNode);
            // A repeated id neither changes the map nor fires an event.
            if (this.targetIdToStatementMap.ContainsKey(targetId))
            {
                return;
            }

            this.targetIdToStatementMap.Add(targetId, statement);

            // fire event for statement
            if (!(statement is IPositionStatement positionStatement))
            {
                return;
            }

            // Notifications run one statement behind: with position statements A, B and C, A is
            // announced when B is added, B when C is added, and C in Finish.
            if (this.lastStatement != null)
            {
                this.PositionStatementReached?.Invoke(
                    sender, new StatementExecutedEventArgs(null, true, this.lastStatement));
            }

            this.lastStatement = positionStatement;
        }

        /// <summary>
        /// Sets the current motion target.
        /// </summary>
        /// <param name="plannedMotionTarget">Instance of a planned motion target.</param>
        private void SetCurrentMotionTarget(PlannedMotionTarget plannedMotionTarget)
        {
            try
            {
                SimulationExtensions.Log(Logger, () => $"SetCurrentMotionTarget TargetId={plannedMotionTarget?.TargetId}");
                // The target is stored before the frame lookups, so it stays current even if a
                // lookup throws.
                this.CurrentTargetPosition = plannedMotionTarget;
                this.SetCurrentBase(plannedMotionTarget);
                this.SetCurrentTool(plannedMotionTarget);
            }
            catch (SystemException e)
            {
                // A SystemException from the frame lookups is recorded as a message instead of
                // being thrown.
                this.Messages.Add("Error occurred by motion target data handling. " + e.Message);
            }
        }
    }
}
