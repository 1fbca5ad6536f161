/*
 * Turns interpreter motion command blocks into planned motions, hands them to the RRS motion
 * controller and keeps track of the targets and events still executing. AddCommand queues blocks;
 * in VC execution, multi-command blocks are split into one block per command and constant velocity
 * commands are dropped. ProcessNextCommand plans the block at the head of the queue into
 * NextPlannedMotion and attaches team motion sync. SendPlannedMotion must come next: it sends
 * either one whole trajectory or the individual targets and events, then moves the plan to
 * LastPlannedMotion. The caller reports progress through DequeuePlannedMotionTarget and
 * RemovePlannedMotionEvent. Every event and target draws its id from one shared counter, and
 * pending stop-when and constant-velocity commands are collected until the next created target
 * takes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Properties;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using BelneVel.KrlInterpreter.MotionExecution.Types;
using TelveVo.Create3D;
using TelveVo.Create3D.Rrs;

namespace LanviTix.ProgrammingCore.Execution.Planning
{
    /// <summary>
    /// Creates <see cref="PlannedMotion"/>s from interpreter <see cref="IMotionCommandBlock"/>s and return
    /// the <see cref="PlannedMotionTarget"/>s that are currently moved to.
    /// </summary>
    internal class MotionPlanner : IDisposable
    {
        /// <summary>
        /// Distance triggers not at start with a delay above this value are sent to RRS with this
        /// delay, and the difference becomes extra interpreter delay. For example, Delay 100 gives
        /// an RRS delay of -96 ms and an interpreter delay of 196 ms, while Delay -200 goes to RRS
        /// unchanged.
        /// </summary>
        private const double MinDistanceTriggerDelayMs = -96d;
        /// <summary>
        /// Path triggers not at start with a delay above this value get RRS delay 0, and the whole
        /// delay moves to the interpreter.
        /// </summary>
        private const double PathTriggerDelayThresholdMs = 0d;
        /// <summary>
        /// Multiplies the path trigger's Path value before it is handed to RRS, so Path 2.5 becomes
        /// 250.
        /// </summary>
        private const double PathTriggerPathFactor = 100d;
        /// <summary>
        /// Orientation threshold used for the flyby parameters of circ help targets, which are
        /// rewritten to linear motion in VC execution.
        /// </summary>
        private const double VcFlybyOrientationThresholdDegree = 150d;

        /// <summary>
        /// Supplies the controllers, dispatcher, direct RCS commands, logging and the VC execution
        /// flag that every planning and sending step reads.
        /// </summary>
        private readonly LanviTixMotionExecution owner;
        /// <summary>
        /// FIFO of blocks waiting to be planned. ProcessNextCommand only peeks at the head and
        /// dequeues it after planning and sync succeed.
        /// </summary>
        private readonly Queue<IMotionCommandBlock> unprocessedCommands;
        /// <summary>
        /// Events sent to RRS, keyed by event id. Entries are written by the send methods and taken
        /// out by RemovePlannedMotionEvent.
        /// </summary>
        private readonly Dictionary<int, PlannedMotionEvent> executingEvents;
        /// <summary>
        /// Sent targets in send order. DequeuePlannedMotionTarget drains this queue up to the
        /// reached target.
        /// </summary>
        private readonly Queue<PlannedMotionTarget> executingTargets;
        /// <summary>
        /// Stop-when commands planned since the last created target. The next target takes them
        /// all, and GetStopWhenConditionsForNextTarget empties the list.
        /// </summary>
        private readonly List<IStopWhenMotionCommand> stopWhenConditionsForTheNextTarget;
        /// <summary>
        /// Constant velocity commands collected during spline planning, handed to the next spline
        /// target in the same way as stop-when conditions.
        /// </summary>
        private readonly List<IConstantVelocityMotionCommand> constantVelocityForTheNextTarget;
        /// <summary>
        /// Scratch target for joint and Cartesian conversions, also passed to the creation of
        /// Cartesian targets. Copies made by Park leave it null, which Dispose tolerates through
        /// its null-conditional call.
        /// </summary>
        private readonly IMotionTarget calculationTarget;
        private readonly MotionToolBaseHelper toolBaseHelper;
        /// <summary>
        /// Set by the first Dispose call so that resources are released only once.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// One sequence for all trigger event ids and motion target ids. It is pre-incremented, so
        /// the first id after construction or Reset is 1.
        /// </summary>
        private int idCounter;

        #region --- Construction and Destruction ---

        /// <summary>
        /// Builds an empty planner bound to its owner and creates the scratch calculation target
        /// from the robot controller.
        /// </summary>
        public MotionPlanner(LanviTixMotionExecution owner)
        {
            this.owner              = owner;
            unprocessedCommands     = new Queue<IMotionCommandBlock>();
            executingTargets        = new Queue<PlannedMotionTarget>();
            executingEvents         = new Dictionary<int, PlannedMotionEvent>();
            stopWhenConditionsForTheNextTarget = new List<IStopWhenMotionCommand>();
            constantVelocityForTheNextTarget   = new List<IConstantVelocityMotionCommand>();
            this.idCounter          = 0;
            toolBaseHelper          = new MotionToolBaseHelper(owner);

            calculationTarget = owner.RobotController.CreateTarget();
            // The returned joint values are discarded, so only the call's effect on the target
            // matters here.
            calculationTarget.GetAllJointValues();
        }

        /// <summary>
        /// Used only by Park. Copies every collection into new containers holding the same elements
        /// and carries over LastPlannedMotion. The copy is marked IsCopy, so AddCommand,
        /// ProcessNextCommand, SendPlannedMotion and Park throw on it.
        /// </summary>
        private MotionPlanner(MotionPlanner motionPlanner)
        {
            owner = motionPlanner.owner;
            unprocessedCommands = new Queue<IMotionCommandBlock>(motionPlanner.unprocessedCommands);
            executingTargets = new Queue<PlannedMotionTarget>(motionPlanner.executingTargets);
            executingEvents = new Dictionary<int, PlannedMotionEvent>(motionPlanner.executingEvents);
            stopWhenConditionsForTheNextTarget = new List<IStopWhenMotionCommand>(motionPlanner.stopWhenConditionsForTheNextTarget);
            constantVelocityForTheNextTarget = new List<IConstantVelocityMotionCommand>(motionPlanner.constantVelocityForTheNextTarget);
            // A copy can never plan, because every planning path goes through ProcessNextCommand,
            // which throws for copies, so this counter is never incremented.
            idCounter = int.MinValue;
            LastPlannedMotion = motionPlanner.LastPlannedMotion;
            IsCopy = true;
        }

        /// <summary>
        ///     Is raised when a new target is added to RRS motion.
        /// </summary>
        public event EventHandler<TargetAddedEventArgs> TargetAdded;
        
        /// <summary>
        ///     Cleanup to clear all latest data.
        /// </summary>
        public void Dispose()
        {
            // Standard dispose pattern: releases the scratch target and the tool/base helper, then
            // suppresses finalization.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        ///     Gets whether the planner has unprocessed motion commands. This is the case if
        ///     <see cref="MotionPlanner.ProcessNextCommand"/> must be called before sending the next motion.
        /// </summary>
        public bool HasUnprocessedCommands => unprocessedCommands.Count > 0 || NextPlannedMotion != null;

        /// <summary>
        ///     Gets whether the planner has unprocessed motion commands (instead of stop or trigger conditions).
        ///     This is the case if <see cref="MotionPlanner.ProcessNextCommand"/> must be called before sending
        ///     the next motion.
        /// </summary>
        public bool HasUnprocessedMotionCommands
            => unprocessedCommands.Any(block => !block.IsTriggerOrStopWhen())
               || (NextPlannedMotion != null && NextPlannedMotion.PlannedTargets.Count > 0);

        /// <summary>
        /// Enumerates in dictionary order, which is not guaranteed to match send order.
        /// </summary>
        public IEnumerable<PlannedMotionEvent> ExecutingEvents => executingEvents.Values;

        /// <summary>
        /// True while at least one sent target has not yet been dequeued as reached.
        /// </summary>
        public bool HasExecutingTargets => executingTargets.Count > 0;

        /// <summary>
        /// Exposes the live queue, so enumerating it while targets are enqueued or dequeued throws.
        /// </summary>
        public IEnumerable<PlannedMotionTarget> ExecutingTargets => executingTargets;

        /// <summary>
        /// Set only when a target is reached with reason StoppingAtApproximationPoint. Cleared
        /// again by Reset and Restore.
        /// </summary>
        public PlannedMotionTarget SplineApproximationPointStopTarget { get; private set; }

        /// <summary>
        /// The target most recently returned by DequeuePlannedMotionTarget. It can be null if that
        /// call found an empty queue.
        /// </summary>
        public PlannedMotionTarget LastReachedMotionTarget { get; private set; }

        /// <summary>
        /// Planned but not yet sent. While it is non-null, ProcessNextCommand does nothing and
        /// SendPlannedMotion can send it.
        /// </summary>
        public PlannedMotion NextPlannedMotion { get; private set; }

        /// <summary>
        /// The most recently sent plan. Restore re-queues its block when the parked planner still
        /// had executing targets.
        /// </summary>
        public PlannedMotion LastPlannedMotion { get; private set; }

        /// <summary>
        /// True only for planners built by the copy constructor in Park.
        /// </summary>
        public bool IsCopy { get; }

        public MotionToolBaseHelper ToolBaseHelper => toolBaseHelper;

        #region --- Public Methods ---

        /// <summary>
        ///     Adds a new motion command to the motion queue and sets motion blend if possible.
        /// </summary>
        public void AddCommand(IMotionCommandBlock motionBlock)
        {
            if (IsCopy)
            {
                throw new InvalidOperationException("Add command is not allowed for a cloned motion planner.");
            }

            Log(() => "Interpreter motion execution received new motion block " + motionBlock.ToLogDescription()
                      + " and added it to the queue. (" + this.owner.ComponentName + ")");

            // Blocks are queued unchanged outside VC execution, and in VC execution when they are
            // single commands. Otherwise each command except constant velocity gets its own
            // wrapper block around the original. For example, a spline block of SPL, CONST_VEL and
            // SLIN becomes two queued blocks.
            if (!owner.IsVcMotionExecution || motionBlock.GetBlockType() == BlockType.SingleCommand)
            {
                this.unprocessedCommands.Enqueue(motionBlock);
            }
            else
            {
                foreach (var motionCommand in motionBlock.Commands)
                {
                    if (!(motionCommand is IConstantVelocityMotionCommand))
                    {
                        var vcSplittedVariableBlock = new SplittedVcExecutionMotionCommandBlock(motionBlock, motionCommand);
                        this.unprocessedCommands.Enqueue(vcSplittedVariableBlock);
                    }
                }
            }
        }

        /// <summary>
        ///     Processes the motion command at the top of the queue.
        /// </summary>
        public void ProcessNextCommand()
        {
            if (IsCopy)
            {
                throw new InvalidOperationException("Process command is not allowed for a cloned motion planner.");
            }

            // A planned motion still waiting for SendPlannedMotion makes this call a no-op, so the
            // same slot is never planned twice.
            if (NextPlannedMotion != null)
            {
                return;
            }

            // NextPlannedMotion is null at this point, so this only throws when the command queue
            // is empty.
            if (!HasUnprocessedCommands)
            {
                throw new InvalidOperationException("Motion queue is empty.");
            }

            // The block is only peeked. If planning or sync validation throws, it stays at the
            // head of the queue for a later attempt.
            var motionBlock = unprocessedCommands.Peek();
            Log(() => "Process next motion block " + motionBlock.ToLogDescription() + ". (" + this.owner.ComponentName + ")");
            var plannedMotion = PlanCommandBlock(motionBlock);

            // Sync parameters are attached before the plan becomes NextPlannedMotion, so a sync
            // validation error leaves no half-configured plan behind.
            SetMotionSync(plannedMotion);

            NextPlannedMotion = plannedMotion;
            unprocessedCommands.Dequeue();
        }

        /// <summary>
        ///     Sends the planned motions to the RRS motion.
        /// </summary>
        public void SendPlannedMotion()
        {
            if (IsCopy)
            {
                throw new InvalidOperationException("Send is not allowed for a cloned motion planner.");
            }

            if (NextPlannedMotion == null)
            {
                throw new InvalidOperationException("No planned motion.");
            }

            // Adjustments are activated before any target or trajectory reaches RRS.
            AdditionalMotionAdjustments.Activate(NextPlannedMotion, owner);

            // Only spline plans carry an RrsTrajectory. Outside VC execution they are sent as one
            // trajectory, and everything else goes item by item.
            if (NextPlannedMotion.RrsTrajectory != null && !this.owner.IsVcMotionExecution)
            {
                this.SendTrajectoryToRrs(NextPlannedMotion);
            }
            else
            {
                SendSingleCommandsToRrs(NextPlannedMotion);
            }

            // NextPlannedMotion is cleared after sending, which lets ProcessNextCommand plan the
            // following block.
            LastPlannedMotion = NextPlannedMotion;

            NextPlannedMotion = null;
        }

        /// <summary>
        ///     Clears the motion planner.
        /// </summary>
        public void Reset()
        {
            // Returns every collection and reference to its initial state. Ids restart at 1, and
            // the scratch target and helper stay alive.
            idCounter = 0;
            executingTargets.Clear();
            executingEvents.Clear();
            stopWhenConditionsForTheNextTarget.Clear();
            constantVelocityForTheNextTarget.Clear();
            unprocessedCommands.Clear();
            NextPlannedMotion = null;
            LastPlannedMotion = null;
            SplineApproximationPointStopTarget = null;
            LastReachedMotionTarget = null;
        }

        /// <summary>
        /// Moves queued commands and the last sent plan into a copy, so that other motions can run
        /// in between. Executing targets and events stay in this planner as well as in the copy. A
        /// planned but unsent NextPlannedMotion is not kept, and its block was already dequeued, so
        /// it is in neither planner's queue.
        /// </summary>
        public MotionPlanner Park()
        {
            if (IsCopy)
            {
                throw new InvalidOperationException("Process command is not allowed for a cloned motion planner.");
            }

            // The copy takes the executing targets and events, the pending stop-when and
            // constant-velocity lists, the command queue and LastPlannedMotion.
            var parkedMotions = new MotionPlanner(this);
            unprocessedCommands.Clear();
            NextPlannedMotion = null;
            LastPlannedMotion = null;
            return parkedMotions;
        }

        /// <summary>
        /// Brings parked work back. This planner's executing state and pending lists are cleared
        /// first, and the parked commands are appended after any commands this planner still holds.
        /// </summary>
        public void Restore(MotionPlanner parkedMotions)
        {
            executingTargets.Clear();
            executingEvents.Clear();
            stopWhenConditionsForTheNextTarget.Clear();
            constantVelocityForTheNextTarget.Clear();

            // A parked planner that still had targets in motion replays its last sent block first.
            // For example, parked targets from LIN P2 plus queued [LIN P3, PTP P4] become the
            // queue entries LIN P2, LIN P3, PTP P4.
            if (parkedMotions.HasExecutingTargets && parkedMotions.LastPlannedMotion != null)
            {
                // Throws for spline blocks and for blocks starting with a circ command before
                // anything is enqueued. The executing state above has already been cleared by
                // then.
                CheckIsValidToContinue(parkedMotions.LastPlannedMotion.MotionBlock);
                unprocessedCommands.Enqueue(parkedMotions.LastPlannedMotion.MotionBlock);
            }

            while (parkedMotions.unprocessedCommands.Count > 0)
            {
                unprocessedCommands.Enqueue(parkedMotions.unprocessedCommands.Dequeue());
            }

            // The parked copy is disposed here, so it must not be used after Restore.
            parkedMotions.Dispose();
            SplineApproximationPointStopTarget = null;
            LastReachedMotionTarget = null;
        }

        /// <summary>
        ///     Searches a <see cref="PlannedMotionTarget"/> in the executing target queue and dequeues all elements up
        ///     to this target from the queue. If it doesn't exist, the queue is emptied and the last dequeued target
        ///     (or null if the queue was empty) is returned.
        /// </summary>
        public PlannedMotionTarget DequeuePlannedMotionTarget(int targetId, TargetReachedReason reason)
        {
            // Targets are dequeued in send order, and those ahead of the match are discarded. With
            // queued ids 3, 4 and 5, reaching 4 removes 3 and 4, returns 4 and leaves 5. With an
            // unknown id the whole queue is drained, and the last target removed, or null, is
            // returned.
            PlannedMotionTarget target = null;
            while (executingTargets.Count > 0)
            {
                target = executingTargets.Dequeue();
                if (target.TargetId == targetId)
                {
                    // Only this reason records the target as the spline approximation point stop,
                    // and an earlier value is otherwise kept.
                    if (reason == TargetReachedReason.StoppingAtApproximationPoint)
                    {
                        SplineApproximationPointStopTarget = target;
                    }

                    LastReachedMotionTarget = target;
                    return target;
                }
            }

            executingTargets.ToLogDescription(12);
            LastReachedMotionTarget = target;
            return target;
        }

        /// <summary>
        ///     Searches a <see cref="PlannedMotionEvent"/> in the dictionary and removes it.
        ///     If it doesn't exist, null is returned.
        /// </summary>
        public PlannedMotionEvent RemovePlannedMotionEvent(int targetId)
        {
            // Keys are the event ids stored by SendTrajectoryToRrs and SendRrsEvent. Unknown ids,
            // including events skipped in VC execution, return null.
            if (!executingEvents.TryGetValue(targetId, out var item))
            {
                return null;
            }

            executingEvents.Remove(targetId);
            return item;
        }

        public override string ToString()
        {
            return string.Format("HasUnprocessedCommands: {0}, HasUnprocessedMotionCommands: {1}, ",
                                 HasUnprocessedCommands, HasUnprocessedMotionCommands) +
                string.Format("PlannedTargets: {0}, PlannedEvents: {1}",
                              ExecutingTargets.Count(), ExecutingEvents.Count());
        }

        /// <summary>
        /// Converts a Cartesian position to joint values with the given tool, base and
        /// interpolation mode. An invalid scratch target returns a default E6Axis without touching
        /// the dispatcher. Otherwise the work runs through owner.Dispatcher.Invoke, which returns
        /// the lambda's result to the caller.
        /// </summary>
        public IE6Axis GetJointsPosition(IE6Pos position, IFrame toolFrame, IFrame baseFrame,
                                         InterpolationMode interpolationMode)
        {
            if (!calculationTarget.IsValid)
            {
                return new E6Axis();
            }

            return owner.Dispatcher.Invoke(() =>
            {
                // Frame data is built per call, so changing tool or base frames between calls
                // needs no cache reset.
                var dictionary = toolBaseHelper.GetFrameData(toolFrame, baseFrame, interpolationMode);
                calculationTarget.Fill(position, dictionary, owner.RobotController);
                return calculationTarget.ToKrlAxis();
            });
        }

        /// <summary>
        /// Inverse of GetJointsPosition: converts joint values to a Cartesian position. Validity is
        /// checked again inside the dispatcher call after frame data is fetched, and a default
        /// E6Pos is returned if the target became invalid.
        /// </summary>
        public IE6Pos GetCartesianPosition(IE6Axis position, IFrame toolFrame, IFrame baseFrame,
                                           InterpolationMode interpolationMode)
        {
            if (!calculationTarget.IsValid)
            {
                return new E6Pos();
            }

            return owner.Dispatcher.Invoke(() =>
            {
                var dictionary = toolBaseHelper.GetFrameData(toolFrame, baseFrame, interpolationMode);
                if (!calculationTarget.IsValid)
                {
                    return new E6Pos();
                }

                calculationTarget.Fill(position, dictionary);
                return calculationTarget.ToKrlPos();
            });
        }
        
        #endregion

        #region --- Non-Public Methods ---

        /// <summary>
        ///     Cleanup <see cref="IMotionTarget"/>s properly.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Resources are released only on the first call with disposing set to true. The flag
            // is set on every call, so a later Dispose(true) after Dispose(false) releases
            // nothing.
            if (!disposed && disposing)
            {
                (calculationTarget as IDisposable)?.Dispose();
                toolBaseHelper?.Dispose();
            }

            disposed = true;
        }

        private void SetMotionSync(PlannedMotion plannedMotion)
        {
            // Since for VC execution only single commands will be processed there is no need to get motion sync data from
            // block as blocks will never be passed in VC execution.
            if (owner.IsVcMotionExecution)
            {
                return;
            }

            // Plans without a trajectory carry sync per target, while spline plans carry it on the
            // trajectory.
            if (plannedMotion.RrsTrajectory == null)
            {
                SetMotionSyncForClassicalMotions(plannedMotion);
            }
            else
            {
                SetMotionSyncForSplineBlock(plannedMotion);
            }
        }

        /// <summary>
        /// A spline trajectory takes one team sync name. Block-level sync data wins, and otherwise
        /// the sync of the first target that has one is used.
        /// </summary>
        private void SetMotionSyncForSplineBlock(PlannedMotion plannedMotion)
        {
            // Find motion sync for whole spline block (saved in MotionData of block).
            var motionSync = plannedMotion.MotionBlock.GetMotionData()?.MotionSynchronization;
            if (motionSync == null)
            {
                // Find motion sync for updated polynomial, sinus or circ motion block
                var motionSyncs = plannedMotion.PlannedTargets
                                               .Select(t => t.MotionCommand.GetMotionData()?.MotionSynchronization);
                motionSync = motionSyncs.FirstOrDefault(m => m != null);
            }

            // Without a non-blank sync id the trajectory stays unsynchronized and no target-level
            // sync is set either.
            if (motionSync == null || string.IsNullOrWhiteSpace(motionSync.SyncId))
            {
                return;
            }

            // Throws unless at least two robots take part.
            CheckMotionSync(motionSync);

            plannedMotion.RrsTrajectory.TeamSyncName = motionSync.SyncId;

            // Every robot except cooperation index 1 becomes a member handle. Each robot's
            // metadata must hold an ILanviTixMotionExecution under "MotionExecution", or the cast
            // fails.
            foreach (var rcsHandle in motionSync.Robots.Where(r => r.CooperationIndex != 1)
                                                .Select(r => GetRcsHandle((ILanviTixMotionExecution)r.Metadata["MotionExecution"])))
            {
                plannedMotion.RrsTrajectory.TeamSyncMemberHandles.Add(rcsHandle);
            }

            // Targets whose own sync id differs from the block's get target-level sync with an
            // empty handle list. Each command is synced once, so of the targets an SCIRC produces,
            // only the first listed gets it.
            var syncedCommands = new List<IMotionCommand>(1);
            foreach (var target in plannedMotion.PlannedTargets)
            {
                var syncData = target.MotionCommand?.GetMotionData()?.MotionSynchronization;

                if (syncData != null
                    && !string.IsNullOrWhiteSpace(syncData.SyncId)
                    && !syncedCommands.Contains(target.MotionCommand)
                    && !motionSync.SyncId.Equals(syncData.SyncId))
                {
                    syncedCommands.Add(target.MotionCommand);
                    target.Target.SetTeamSyncParameters(syncData.SyncId, new List<RcsHandleValue>());
                }
            }
        }

        /// <summary>
        /// Each command with a non-blank sync id is validated and gets team sync on the first of
        /// its targets. The member handles are the robots other than cooperation index 1. Any
        /// further targets created by the same command, such as a circ end target after its help
        /// target, are skipped.
        /// </summary>
        private void SetMotionSyncForClassicalMotions(PlannedMotion plannedMotion)
        {
            var syncedCommands = new List<IMotionCommand>(1);
            foreach (var target in plannedMotion.PlannedTargets)
            {
                var syncData = target.MotionCommand?.GetMotionData()?.MotionSynchronization;

                if (syncData != null
                    && !string.IsNullOrWhiteSpace(syncData.SyncId)
                    && !syncedCommands.Contains(target.MotionCommand))
                {
                    CheckMotionSync(syncData);
                    syncedCommands.Add(target.MotionCommand);
                    var teamMemberHandles = syncData.Robots
                                                    .Where(r => r.CooperationIndex != 1)
                                                    .Select(r => GetRcsHandle((ILanviTixMotionExecution)r.Metadata["MotionExecution"]))
                                                    .ToList();
                    target.Target.SetTeamSyncParameters(syncData.SyncId, teamMemberHandles);
                }
            }
        }

        /// <summary>
        /// Zero or one robot throws. Two or more pass.
        /// </summary>
        private void CheckMotionSync(IMotionSync motionSync)
        {
            if (motionSync.Robots.Count > 1)
            {
                return;
            }

            throw new InvalidOperationException(Resources.MotionSyncWithOneParticipant);
        }

        /// <summary>
        /// Reads the RCS handle of the robot instance behind another robot's motion execution,
        /// which is used as a team sync member.
        /// </summary>
        private static RcsHandleValue GetRcsHandle(ILanviTixMotionExecution motionExecution)
        {
            return motionExecution.RrsRobotController.GetRrsRobotInstance().RcsHandle;
        }

        /// <summary>
        /// Only single, non-circ motions may be replayed by Restore. Spline blocks and blocks whose
        /// first command is CIRC or SCIRC throw.
        /// </summary>
        private void CheckIsValidToContinue(IMotionCommandBlock motionBlock)
        {
            if (motionBlock.GetBlockType() == BlockType.PtpSplineBlock || motionBlock.GetBlockType() == BlockType.SplineBlock)
            {
                throw new InvalidOperationException(Resources.ContinueWithASplineBlockIsNotAllowed);
            }

            if (motionBlock.Commands[0] is ISCircMotionCommand || motionBlock.Commands[0] is ICircMotionCommand)
            {
                throw new InvalidOperationException(Resources.ContinueWithACircIsNotAllowed);
            }
        }

        /// <summary>
        /// The whole trajectory is added first, and a rejection throws before any target or event
        /// is recorded. The items are then recorded in plan order. Events are only stored locally
        /// here, with no separate AddEvent call.
        /// </summary>
        private void SendTrajectoryToRrs(PlannedMotion plannedMotion)
        {
            if (!owner.RrsMotionController.AddTrajectory(plannedMotion.RrsTrajectory))
            {
                throw new InvalidOperationException("Trajectory could not be added.");
            }

            Log(() => " -> Add trajectory with following items to RRS motion. (" + this.owner.ComponentName + ")",
                1);
            foreach (var item in plannedMotion.Items)
            {
                if (item is PlannedMotionTarget target)
                {
                    if (target.IsHelpPoint)
                    {
                        Log(() => " - Trajectory motion help target with id " + target.TargetId + " from command "
                                  + target.MotionCommand.ToLogDescription() + ". " + "[CurrentRrsMotionTargetCount="
                                  + this.owner.RrsMotionController.TargetCount + "] (" + this.owner.ComponentName + ")", 2);
                    }
                    else
                    {
                        Log(() => " - Trajectory motion target with id " + target.TargetId + " from command "
                                  + target.MotionCommand.ToLogDescription() + ". " + "[CurrentRrsMotionTargetCount="
                                  + this.owner.RrsMotionController.TargetCount + "] (" + this.owner.ComponentName + ")",
                            2);
                    }

                    // The target is enqueued before TargetAdded is raised, so handlers already see
                    // it in ExecutingTargets.
                    executingTargets.Enqueue(target);
                    TargetAdded?.Invoke(this, new TargetAddedEventArgs(target));
                }
                else if (item is PlannedMotionEvent motionEvent)
                {
                    Log(() => " - Trajectory event with id " + motionEvent.Id + " from command "
                              + motionEvent.MotionCommand.ToLogDescription() + ". " + "(" + this.owner.ComponentName + ")", 2);

                    executingEvents[motionEvent.Id] = motionEvent;
                }
            }
        }

        private void SendSingleCommandsToRrs(PlannedMotion plannedMotion)
        {
            // Items are sent in plan order, so events and targets reach RRS interleaved as
            // planned.
            foreach (var item in plannedMotion.Items)
            {
                if (item is PlannedMotionTarget target)
                {
                    SendRrsTarget(target);
                }
                else if (item is PlannedMotionEvent motionEvent)
                {
                    SendRrsEvent(motionEvent);
                }
            }
        }

        private void SendRrsEvent(PlannedMotionEvent plannedMotion)
        {
            // In VC execution events are neither sent nor recorded, so RemovePlannedMotionEvent
            // returns null for them.
            if (this.owner.IsVcMotionExecution)
            {
                return;
            }

            if (!this.owner.RrsMotionController.AddEvent(plannedMotion.EventSpecification))
            {
                throw new InvalidOperationException("Event could not be added.");
            }

            Log(() => $" -> Add event with id {plannedMotion.Id} from command {plannedMotion.MotionCommand.ToLogDescription()} to RRS motion. ({this.owner.ComponentName})", 1);

            // The indexer overwrites any stored event with the same id instead of throwing.
            this.executingEvents[plannedMotion.Id] = plannedMotion;
        }
        
        private void SendRrsTarget(PlannedMotionTarget plannedMotion)
        {
            // AddTarget returns a success flag and an id. Failure throws before the target is
            // recorded, and the id is used only for logging.
            var result = this.owner.RrsMotionController.AddTarget(plannedMotion.Target);
            if (!result.Item1)
            {
                throw new InvalidOperationException("Target could not be added.");
            }

            if (plannedMotion.IsHelpPoint)
            {
                Log(() => $" -> Add motion help target with id {result.Item2} from command {plannedMotion.MotionCommand.ToLogDescription()} to RRS motion. " +
                          $"[CurrentRrsMotionTargetCount={this.owner.RrsMotionController.TargetCount}] ({this.owner.ComponentName})", 1);
            }
            else
            {
                Log(() => $" -> Add motion target with id {result.Item2} from command {plannedMotion.MotionCommand.ToLogDescription()} to RRS motion. " +
                          $"[CurrentRrsMotionTargetCount={this.owner.RrsMotionController.TargetCount}] ({this.owner.ComponentName})", 1);
            }

            executingTargets.Enqueue(plannedMotion);
            TargetAdded?.Invoke(this, new TargetAddedEventArgs(plannedMotion));
        }

        /// <summary>
        /// Single-command blocks are planned from their first command. Both spline block types put
        /// all their commands into one spline plan.
        /// </summary>
        private PlannedMotion PlanCommandBlock(IMotionCommandBlock motionBlock)
        {
            switch (motionBlock.GetBlockType())
            {
                case BlockType.SingleCommand:
                    return PlanSingleMotionCommand(motionBlock.Commands[0], motionBlock);
                case BlockType.SplineBlock:
                    return PlanSplineBlock(motionBlock, motionBlock.Commands);
                case BlockType.PtpSplineBlock:
                    return PlanSplineBlock(motionBlock, motionBlock.Commands);
                default:
                    throw new InvalidOperationException(string.Format("Unexpected motion block {0}.",
                                                                      motionBlock.GetBlockType()));
            }
        }

        /// <summary>
        /// Triggers and stop-when commands yield plans without targets. PTP, LIN and CIRC yield
        /// one-target plans that take any pending stop-when conditions. Spline-type single commands
        /// are planned as one-command spline plans. Constant velocity commands are not handled here
        /// and throw, while in VC execution AddCommand has already dropped them.
        /// </summary>
        private PlannedMotion PlanSingleMotionCommand(IMotionCommand motionCommand, IMotionCommandBlock motionBlock)
        {
            switch (motionCommand)
            {
                case IDistanceTriggerMotionCommand command:
                {
                    var eventSpecification = CreateRrsDistanceTrigger(command, out var additionalInterpreterDelay);
                    return PlannedMotion.ForSingleCommandEvent(eventSpecification, motionCommand, motionBlock,
                                                               additionalInterpreterDelay, HasExecutingTargets);
                }
                case IPathTriggerMotionCommand command:
                {
                    var eventSpecification = CreateRrsPathTrigger(command, out var additionalInterpreterDelay);
                    return PlannedMotion.ForSingleCommandEvent(eventSpecification, motionCommand, motionBlock,
                                                               additionalInterpreterDelay, HasExecutingTargets);
                }
                case IStopWhenMotionCommand command:
                    // The condition is kept for the next target as well as forming its own plan,
                    // so the next PTP, LIN or CIRC target receives it.
                    stopWhenConditionsForTheNextTarget.Add(command);
                    return PlannedMotion.ForSingleCommandStopWhenCondition(command, motionBlock, HasExecutingTargets);
                case ICartesianPtpMotionCommand command:
                    // A null planned motion makes GetDefaultAdjustmentActions include its filter
                    // and load checks, unless VC execution is active.
                    return PlannedMotion.ForSingleCommandTarget(CreateRrsPtpTarget(command),
                                                                GetAdditionalMotionActions(command, null), motionCommand,
                                                                motionBlock, GetStopWhenConditionsForNextTarget(),
                                                                HasExecutingTargets);
                case IJointsPtpMotionCommand command:
                    return PlannedMotion.ForSingleCommandTarget(CreateRrsPtpTarget(command),
                                                                GetAdditionalMotionActions(command, null),
                                                                motionCommand, motionBlock,
                                                                GetStopWhenConditionsForNextTarget(), HasExecutingTargets);
                case ICartesianLinMotionCommand command:
                    return PlannedMotion.ForSingleCommandTarget(CreateRrsLinTarget(command),
                                                                GetAdditionalMotionActions(command, null), motionCommand,
                                                                motionBlock, GetStopWhenConditionsForNextTarget(),
                                                                HasExecutingTargets);
                case ICircMotionCommand command:
                    return PlannedMotion.ForSingleCommandTarget(CreateRrsCircTargets(command),
                                                                GetAdditionalMotionActions(command, null), motionCommand,
                                                                motionBlock, GetStopWhenConditionsForNextTarget(),
                                                                HasExecutingTargets);
                case ICartesianSPtpMotionCommand _:
                    return PlanSplineBlock(motionBlock, new[] {motionCommand});
                case IJointsSPtpMotionCommand _:
                    return PlanSplineBlock(motionBlock, new[] {motionCommand});
                case ICartesianSLinMotionCommand _:
                    return PlanSplineBlock(motionBlock, new[] {motionCommand});
                case ICartesianSplMotionCommand _:
                    return PlanSplineBlock(motionBlock, new[] {motionCommand});
                case ISCircMotionCommand _:
                    return PlanSplineBlock(motionBlock, new[] {motionCommand});
                default:
                    throw new NotSupportedException(string.Format("Unsupported motion command {0}.",
                                                                  motionCommand.GetType()));
            }
        }

        private PlannedMotion PlanSplineBlock(
            IMotionCommandBlock motionBlock,
            IReadOnlyList<IMotionCommand> commands)
        {
            // An empty spline plan that the segments are added to in command order, so the target
            // order follows the block.
            var plannedMotion = PlannedMotion.ForSpline(motionBlock, HasExecutingTargets);
            foreach (var motionCommand in commands)
            {
                PlanSplineBlockSegment(motionCommand, plannedMotion);
            }

            return plannedMotion;
        }

        /// <summary>
        /// Adds one block command to the spline plan. Triggers become events with fresh ids, while
        /// stop-when and constant-velocity commands are stored and wait for the next target. Motion
        /// commands become targets that take those pending lists. The action iterators run only
        /// when enumerated, so their PlannedTargets check sees the count at that time.
        /// </summary>
        private void PlanSplineBlockSegment(IMotionCommand motionCommand, PlannedMotion plannedMotion)
        {
            switch (motionCommand)
            {
                case IDistanceTriggerMotionCommand command:
                {
                    var eventSpecification = CreateRrsDistanceTrigger(command, out var additionalInterpreterDelay);
                    plannedMotion.AddEvent(eventSpecification, command, additionalInterpreterDelay);
                    break;
                }
                case IPathTriggerMotionCommand command:
                {
                    var eventSpecification = CreateRrsPathTrigger(command, out var additionalInterpreterDelay);
                    plannedMotion.AddEvent(eventSpecification, command, additionalInterpreterDelay);
                    break;
                }
                case IStopWhenMotionCommand command:
                    stopWhenConditionsForTheNextTarget.Add(command);
                    plannedMotion.AddStopWhenCondition(command);
                    break;
                case IConstantVelocityMotionCommand command:
                    constantVelocityForTheNextTarget.Add(command);
                    plannedMotion.AddConstantVelocity(command);
                    break;
                case ICartesianSPtpMotionCommand command:
                    plannedMotion.AddTarget(false, CreateRrsPtpTarget(command), command,
                                            GetStopWhenConditionsForNextTarget(), GetConstantVelocityForTheNextTarget(),
                                            GetAdditionalMotionActions(command, plannedMotion));
                    break;
                case IJointsSPtpMotionCommand command:
                    plannedMotion.AddTarget(false, CreateRrsPtpTarget(command), command,
                                            GetStopWhenConditionsForNextTarget(), GetConstantVelocityForTheNextTarget(),
                                            GetAdditionalMotionActions(command, plannedMotion));
                    break;
                case ICartesianSLinMotionCommand command:
                    plannedMotion.AddTarget(false, CreateRrsLinTarget(command), command,
                                            GetStopWhenConditionsForNextTarget(), GetConstantVelocityForTheNextTarget(),
                                            GetAdditionalMotionActions(command, plannedMotion));
                    break;
                case ISCircMotionCommand command:
                    var circTargets = CreateRrsCircTargets(command);
                    // The help target is added first and takes the pending stop-when and
                    // constant-velocity lists, so the end target's calls below return empty lists.
                    plannedMotion.AddTarget(true, circTargets.HelpTarget, command,
                                            GetStopWhenConditionsForNextTarget(), GetConstantVelocityForTheNextTarget(),
                                            GetAdditionalMotionActions(command, plannedMotion));
                    if (circTargets.Angle != null)
                    {
                        // The optional angle target is a help point with no conditions or actions
                        // and is listed under the generic command reference.
                        plannedMotion.AddTarget(true, circTargets.Angle, motionCommand, null, null, null);
                    }

                    plannedMotion.AddTarget(false, circTargets.EndTarget, command,
                                            GetStopWhenConditionsForNextTarget(), GetConstantVelocityForTheNextTarget(), null);
                    break;
                case ICartesianSplMotionCommand command:
                    plannedMotion.AddTarget(false, CreateRrsSplTarget(command), command,
                                            GetStopWhenConditionsForNextTarget(), GetConstantVelocityForTheNextTarget(),
                                            GetAdditionalMotionActions(command, plannedMotion));
                    break;
                default:
                    throw new NotSupportedException(string.Format("Unsupported motion command {0} for a spline block.",
                                                                  motionCommand.GetType()));
            }
        }

        private IRrsEventSpecification CreateRrsDistanceTrigger(IDistanceTriggerMotionCommand command,
                                                                out TimeSpan additionalInterpreterDelay)
        {
            // OnStart is false in this branch, so the first argument below is 1, and the excess of
            // the delay over the minimum is left to the interpreter.
            if (!command.OnStart && command.Delay > MinDistanceTriggerDelayMs)
            {
                var eventSpecification = RrsEventSpecification.FromLandaliaDistanceTrigger(
                    command.OnStart ? 0 : 1, TimeSpan.FromMilliseconds(MinDistanceTriggerDelayMs));
                eventSpecification.Id = ++idCounter;
                eventSpecification.Resolution = TimeSpan.Zero;
                // Subtracting the negative minimum adds its magnitude. For example, Delay 20 gives
                // 20 + 96 = 116 ms.
                additionalInterpreterDelay =
                    TimeSpan.FromMilliseconds(command.Delay - MinDistanceTriggerDelayMs);
                return eventSpecification;
            }
            else
            {
                // Start triggers and delays at or below the minimum go to RRS unchanged, with no
                // extra interpreter delay.
                var eventSpecification = RrsEventSpecification.FromLandaliaDistanceTrigger(
                    command.OnStart ? 0 : 1, TimeSpan.FromMilliseconds(command.Delay));
                eventSpecification.Id = ++idCounter;
                eventSpecification.Resolution = TimeSpan.Zero;
                additionalInterpreterDelay = TimeSpan.Zero;
                return eventSpecification;
            }
        }

        private IRrsEventSpecification CreateRrsPathTrigger(IPathTriggerMotionCommand command,
                                                            out TimeSpan additionalInterpreterDelay)
        {
            // OnStart is false in this branch, so RRS fires at the scaled path point and the
            // interpreter waits the full positive delay. For example, Path 0.3 with Delay 50 gives
            // RRS path 30, RRS delay 0 and interpreter delay 50 ms.
            if (!command.OnStart && command.Delay > PathTriggerDelayThresholdMs)
            {
                var eventSpecification = RrsEventSpecification.FromLandaliaPathTrigger(
                    command.Path * PathTriggerPathFactor, TimeSpan.FromMilliseconds(0), command.OnStart);
                eventSpecification.Id = ++idCounter;
                eventSpecification.Resolution = TimeSpan.Zero;
                additionalInterpreterDelay = TimeSpan.FromMilliseconds(command.Delay);
                return eventSpecification;
            }
            else
            {
                // Start triggers and non-positive delays pass the delay straight to RRS.
                var eventSpecification = RrsEventSpecification.FromLandaliaPathTrigger(
                    command.Path * PathTriggerPathFactor, TimeSpan.FromMilliseconds(command.Delay),
                    command.OnStart);
                eventSpecification.Id = ++idCounter;
                eventSpecification.Resolution = TimeSpan.Zero;
                additionalInterpreterDelay = TimeSpan.Zero;
                return eventSpecification;
            }
        }

        /// <summary>
        /// Each target creation draws exactly one id. The Cartesian variants also receive the
        /// scratch target, and the joint variants do not.
        /// </summary>
        private IRrsMotionTarget CreateRrsPtpTarget(ICartesianPtpMotionCommand motionCommand)
        {
            return SimulationExtensions.CreateRrsMotionTarget(motionCommand, ++idCounter, owner.RrsMotionController, owner.RrsRobotController, 
                                         owner.RobotController, toolBaseHelper, calculationTarget);
        }

        private IRrsMotionTarget CreateRrsPtpTarget(IJointsPtpMotionCommand motionCommand)
        {
            return SimulationExtensions.CreateRrsMotionTarget(motionCommand, ++idCounter, owner.RrsMotionController, owner.RrsRobotController, 
                                         owner.RobotController, toolBaseHelper);
        }

        private IRrsMotionTarget CreateRrsPtpTarget(ICartesianSPtpMotionCommand motionCommand)
        {
            return SimulationExtensions.CreateRrsMotionTarget(motionCommand, ++idCounter, owner.RrsMotionController, owner.RrsRobotController,
                                         owner.RobotController, toolBaseHelper,
                                         calculationTarget);
        }

        private IRrsMotionTarget CreateRrsPtpTarget(IJointsSPtpMotionCommand motionCommand)
        {
            return SimulationExtensions.CreateRrsMotionTarget(motionCommand, ++idCounter, owner.RrsMotionController, owner.RrsRobotController,
                                         owner.RobotController, toolBaseHelper);
        }

        private IRrsMotionTarget CreateRrsLinTarget(ICartesianLinMotionCommand motionCommand)
        {
            return SimulationExtensions.CreateRrsMotionTarget(motionCommand, ++idCounter, owner.RrsMotionController, owner.RrsRobotController, 
                                         owner.RobotController, toolBaseHelper, calculationTarget);
        }

        private IRrsMotionTarget CreateRrsLinTarget(ICartesianSLinMotionCommand motionCommand)
        {
            return SimulationExtensions.CreateRrsMotionTarget(motionCommand, ++idCounter, owner.RrsMotionController, owner.RrsRobotController, 
                                         owner.RobotController, toolBaseHelper, calculationTarget);
        }

        private RrsCircTargets CreateRrsCircTargets(ICircMotionCommand motionCommand)
        {
            // A counter delegate is passed instead of one id, so the extension can draw an id for
            // each target it creates: help, optional angle and end.
            var circTargets = SimulationExtensions.CreateRrsMotionTarget(motionCommand, () => ++idCounter, owner.RrsMotionController, owner.RrsRobotController, owner.RobotController, toolBaseHelper, calculationTarget);

            // VC execution turns a circle into two linear moves: a help target with flyby and
            // orientation mode, followed by the end target.
            if (owner.IsVcMotionExecution)
            {
                circTargets.HelpTarget.RrsMotionType = RrsMotionType.LinearInterpolation;
                circTargets.HelpTarget.SetRcsOrientationInterpolationMode(motionCommand.CartesianMotionData, owner.RrsMotionController);
                circTargets.HelpTarget.VCFlybyData = new VCFlybyParameters(AccuracyMethod.Euclidean, VcFlybyOrientationThresholdDegree);
                circTargets.EndTarget.RrsMotionType = RrsMotionType.LinearInterpolation;
            }

            return circTargets;
        }

        private RrsCircTargets CreateRrsCircTargets(ISCircMotionCommand motionCommand)
        {
            var circTargets = SimulationExtensions.CreateRrsMotionTarget(motionCommand, () => ++idCounter, owner.RrsMotionController, owner.RrsRobotController, owner.RobotController, toolBaseHelper, calculationTarget);

            if (owner.IsVcMotionExecution)
            {
                circTargets.HelpTarget.RrsMotionType = RrsMotionType.LinearInterpolation;
                circTargets.HelpTarget.SetRcsOrientationInterpolationMode(motionCommand.CartesianMotionData, owner.RrsMotionController);
                circTargets.HelpTarget.VCFlybyData = new VCFlybyParameters(AccuracyMethod.Euclidean, VcFlybyOrientationThresholdDegree);
                circTargets.EndTarget.RrsMotionType = RrsMotionType.LinearInterpolation;
            }

            return circTargets;
        }

        private IRrsMotionTarget CreateRrsSplTarget(ICartesianSplMotionCommand motionCommand)
        {
            var splTarget = SimulationExtensions.CreateRrsMotionTarget(motionCommand, ++idCounter, owner.RrsMotionController, 
                                                  owner.RrsRobotController, owner.RobotController, toolBaseHelper, 
                                                  calculationTarget);

            // In VC execution SPL targets are interpolated linearly.
            if (owner.IsVcMotionExecution)
            {
                splTarget.RrsMotionType = RrsMotionType.LinearInterpolation;
            }

            return splTarget;
        }

        /// <summary>
        /// Actions are yielded lazily in this order: default checks, joint speeds, then base
        /// adjustments. The lambdas capture the command and read its data only when the action
        /// runs.
        /// </summary>
        private IEnumerable<AdditionalMotionAction> GetAdditionalMotionActions(ICartesianPtpMotionCommand command,
                                                                               PlannedMotion plannedMotion)
        {
            foreach (var action in GetDefaultAdjustmentActions(command.JointsMotionData, plannedMotion))
            {
                yield return action;
            }

            // This action passes no execution time, so it uses the constructor's default.
            yield return new AdditionalMotionAction("SetJointSpeeds", () =>
            {
                owner.DirectRcsCommands.SetJointSpeeds(command.JointsMotionData);
            });

            foreach (var action in GetBaseAdjustmentActions(command.CartesianTargetDescription.BaseFrame,
                                                            plannedMotion))
            {
                yield return action;
            }
        }

        /// <summary>
        /// Joint PTP targets need no base adjustment, so only default checks and joint speeds are
        /// yielded.
        /// </summary>
        private IEnumerable<AdditionalMotionAction> GetAdditionalMotionActions(IJointsPtpMotionCommand command,
                                                                               PlannedMotion plannedMotion)
        {
            foreach (var action in GetDefaultAdjustmentActions(command.JointsMotionData, plannedMotion))
            {
                yield return action;
            }

            yield return new AdditionalMotionAction("SetJointSpeeds", () =>
            {
                owner.DirectRcsCommands.SetJointSpeeds(command.JointsMotionData);
            });
        }

        /// <summary>
        /// LIN adds Cartesian dynamics after joint speeds, followed by base adjustments.
        /// </summary>
        private IEnumerable<AdditionalMotionAction> GetAdditionalMotionActions(ICartesianLinMotionCommand command,
                                                                               PlannedMotion plannedMotion)
        {
            foreach (var action in GetDefaultAdjustmentActions(command.CartesianMotionData, plannedMotion))
            {
                yield return action;
            }

            yield return new AdditionalMotionAction("SetJointSpeeds", () =>
            {
                owner.DirectRcsCommands.SetJointSpeeds(command.CartesianMotionData);
            });

            yield return new AdditionalMotionAction("SetCartesianDynamics", () =>
            {
                owner.DirectRcsCommands.SetCartesianDynamics(command.CartesianMotionData);
            });

            foreach (var action in GetBaseAdjustmentActions(command.CartesianTargetDescription.BaseFrame,
                                                            plannedMotion))
            {
                yield return action;
            }
        }

        private IEnumerable<AdditionalMotionAction> GetAdditionalMotionActions(ICircMotionCommand command,
                                                                               PlannedMotion plannedMotion)
        {
            foreach (var action in GetDefaultAdjustmentActions(command.CartesianMotionData, plannedMotion))
            {
                yield return action;
            }

            yield return new AdditionalMotionAction("SetJointSpeeds", () =>
            {
                owner.DirectRcsCommands.SetJointSpeeds(command.CartesianMotionData);
            });

            yield return new AdditionalMotionAction("SetCartesianDynamics", () =>
            {
                owner.DirectRcsCommands.SetCartesianDynamics(command.CartesianMotionData);
            });

            // In VC execution a CIRC raises a warning message when its actions run, and the motion
            // is still planned.
            if (owner.IsVcMotionExecution)
            {
                yield return new AdditionalMotionAction("CircNotSupportedMessage", () =>
                {
                    owner.RaiseMessage(MessageSeverity.Warning, Resources.CircNotSupported);
                });
            }

            foreach (var action in GetBaseAdjustmentActions(command.CartesianTargetDescription.BaseFrame,
                                                            plannedMotion))
            {
                yield return action;
            }
        }

        /// <summary>
        /// Spline settings for orientation, gear jerks and ignored external axes are only sent
        /// outside VC execution. The last of them runs before the next target is set on the RCS.
        /// </summary>
        private IEnumerable<AdditionalMotionAction> GetAdditionalMotionActions(ICartesianSPtpMotionCommand command,
                                                                               PlannedMotion plannedMotion)
        {
            var motionData = command.JointsMotionData;
            foreach (var action in GetDefaultAdjustmentActions(motionData, plannedMotion))
            {
                yield return action;
            }

            yield return new AdditionalMotionAction("SetJointSpeeds", () =>
            {
                owner.DirectRcsCommands.SetJointSpeeds(motionData);
            });

            if (!owner.IsVcMotionExecution)
            {
                yield return new AdditionalMotionAction("SetOrientationInterpolationMode", () =>
                {
                    owner.DirectRcsCommands.SetOrientationInterpolationMode(motionData);
                });

                yield return new AdditionalMotionAction("SetSplineGearJerks", () =>
                {
                    owner.DirectRcsCommands.SetSplineGearJerks(motionData);
                });

                yield return new AdditionalMotionAction("SetSplineExAxIgnore", () =>
                {
                    owner.DirectRcsCommands.SetSplineExAxIgnore(motionData.ExternalAxesToIgnore);
                }, MotionActionExecutionTime.BeforeRcsSetNextTarget);
            }

            foreach (var action in GetBaseAdjustmentActions(command.CartesianTargetDescription.BaseFrame,
                                                            plannedMotion))
            {
                yield return action;
            }
        }

        /// <summary>
        /// Same as the Cartesian SPTP variant except that no base adjustment is yielded.
        /// </summary>
        private IEnumerable<AdditionalMotionAction> GetAdditionalMotionActions(IJointsSPtpMotionCommand command,
                                                                               PlannedMotion plannedMotion)
        {
            var motionData = command.JointsMotionData;
            foreach (var action in GetDefaultAdjustmentActions(motionData, plannedMotion))
            {
                yield return action;
            }

            yield return new AdditionalMotionAction("SetJointSpeeds", () =>
            {
                owner.DirectRcsCommands.SetJointSpeeds(motionData);
            });

            if (!owner.IsVcMotionExecution)
            {
                yield return new AdditionalMotionAction("SetOrientationInterpolationMode", () =>
                {
                    owner.DirectRcsCommands.SetOrientationInterpolationMode(motionData);
                });

                yield return new AdditionalMotionAction("SetSplineGearJerks", () =>
                {
                    owner.DirectRcsCommands.SetSplineGearJerks(motionData);
                });

                yield return new AdditionalMotionAction("SetSplineExAxIgnore", () =>
                {
                    owner.DirectRcsCommands.SetSplineExAxIgnore(motionData.ExternalAxesToIgnore);
                }, MotionActionExecutionTime.BeforeRcsSetNextTarget);
            }
        }

        /// <summary>
        /// SLIN combines the Cartesian dynamics of LIN with the spline settings used outside VC
        /// execution.
        /// </summary>
        private IEnumerable<AdditionalMotionAction> GetAdditionalMotionActions(ICartesianSLinMotionCommand command,
                                                                               PlannedMotion plannedMotion)
        {
            var motionData = command.CartesianMotionData;
            foreach (var action in GetDefaultAdjustmentActions(motionData, plannedMotion))
            {
                yield return action;
            }

            yield return new AdditionalMotionAction("SetJointSpeeds", () =>
            {
                owner.DirectRcsCommands.SetJointSpeeds(motionData);
            });

            yield return new AdditionalMotionAction("SetCartesianDynamics", () =>
            {
                owner.DirectRcsCommands.SetCartesianDynamics(motionData);
            });

            if (!owner.IsVcMotionExecution)
            {
                yield return new AdditionalMotionAction("SetOrientationInterpolationMode", () =>
                {
                    owner.DirectRcsCommands.SetOrientationInterpolationMode(motionData);
                });

                yield return new AdditionalMotionAction("SetSplineGearJerks", () =>
                {
                    owner.DirectRcsCommands.SetSplineGearJerks(motionData);
                });

                yield return new AdditionalMotionAction("SetSplineExAxIgnore", () =>
                {
                    owner.DirectRcsCommands.SetSplineExAxIgnore(motionData.ExternalAxesToIgnore);
                }, MotionActionExecutionTime.BeforeRcsSetNextTarget);
            }

            foreach (var action in GetBaseAdjustmentActions(command.CartesianTargetDescription.BaseFrame,
                                                            plannedMotion))
            {
                yield return action;
            }
        }

        private IEnumerable<AdditionalMotionAction> GetAdditionalMotionActions(ISCircMotionCommand command,
                                                                               PlannedMotion plannedMotion)
        {
            var motionData = command.CartesianMotionData;
            foreach (var action in GetDefaultAdjustmentActions(motionData, plannedMotion))
            {
                yield return action;
            }

            yield return new AdditionalMotionAction("SetJointSpeeds", () =>
            {
                owner.DirectRcsCommands.SetJointSpeeds(motionData);
            });

            yield return new AdditionalMotionAction("SetCartesianDynamics", () =>
            {
                owner.DirectRcsCommands.SetCartesianDynamics(motionData);
            });

            // VC execution replaces every spline-specific setting for SCIRC with a warning.
            // Otherwise the circ mode is selected as well, before the next target is set.
            if (owner.IsVcMotionExecution)
            {
                yield return new AdditionalMotionAction("CircNotSupportedMessage", () =>
                {
                    owner.RaiseMessage(MessageSeverity.Warning, Resources.CircNotSupported);
                });
            }
            else
            {
                yield return new AdditionalMotionAction("SetOrientationInterpolationMode", () =>
                {
                    owner.DirectRcsCommands.SetOrientationInterpolationMode(motionData);
                });

                yield return new AdditionalMotionAction("SetSplineGearJerks", () =>
                {
                    owner.DirectRcsCommands.SetSplineGearJerks(motionData);
                });

                yield return new AdditionalMotionAction("SetSplineExAxIgnore", () =>
                {
                    owner.DirectRcsCommands.SetSplineExAxIgnore(motionData.ExternalAxesToIgnore);
                }, MotionActionExecutionTime.BeforeRcsSetNextTarget);

                yield return new AdditionalMotionAction("SelectSplineCircMode", () =>
                {
                    owner.DirectRcsCommands.SelectSplineCircMode(motionData.CircMode);
                }, MotionActionExecutionTime.BeforeRcsSetNextTarget);
            }

            foreach (var action in GetBaseAdjustmentActions(command.CartesianTargetDescription.BaseFrame,
                                                            plannedMotion))
            {
                yield return action;
            }
        }

        /// <summary>
        /// SPL yields the same action sequence as SLIN.
        /// </summary>
        private IEnumerable<AdditionalMotionAction> GetAdditionalMotionActions(ICartesianSplMotionCommand command,
                                                                               PlannedMotion plannedMotion)
        {
            var motionData = command.CartesianMotionData;
            foreach (var action in GetDefaultAdjustmentActions(motionData, plannedMotion))
            {
                yield return action;
            }

            yield return new AdditionalMotionAction("SetJointSpeeds", () =>
            {
                owner.DirectRcsCommands.SetJointSpeeds(motionData);
            });

            yield return new AdditionalMotionAction("SetCartesianDynamics", () =>
            {
                owner.DirectRcsCommands.SetCartesianDynamics(motionData);
            });

            if (!owner.IsVcMotionExecution)
            {
                yield return new AdditionalMotionAction("SetOrientationInterpolationMode", () =>
                {
                    owner.DirectRcsCommands.SetOrientationInterpolationMode(motionData);
                });

                yield return new AdditionalMotionAction("SetSplineGearJerks", () =>
                {
                    owner.DirectRcsCommands.SetSplineGearJerks(motionData);
                });

                yield return new AdditionalMotionAction("SetSplineExAxIgnore", () =>
                {
                    owner.DirectRcsCommands.SetSplineExAxIgnore(motionData.ExternalAxesToIgnore);
                }, MotionActionExecutionTime.BeforeRcsSetNextTarget);
            }

            foreach (var action in GetBaseAdjustmentActions(command.CartesianTargetDescription.BaseFrame,
                                                            plannedMotion))
            {
                yield return action;
            }
        }

        /// <summary>
        /// Filter and axis load checks run at the Initial execution time. They are yielded only
        /// outside VC execution, and only for single commands or for the first target of a spline
        /// plan, when PlannedTargets is still empty at enumeration.
        /// </summary>
        private IEnumerable<AdditionalMotionAction> GetDefaultAdjustmentActions(IMotionData motionData,
                                                                                PlannedMotion plannedMotion)
        {
            if (owner.IsVcMotionExecution)
            {
                yield break;
            }

            if (plannedMotion != null && plannedMotion.PlannedTargets.Count > 0)
            {
                yield break;
            }

            yield return new AdditionalMotionAction("CheckFilterValue", () =>
            {
                // Each lambda reads motionData when the action runs, not when it is yielded.
                owner.RrsRobotController.CheckFilterValue(motionData.Filter);
            }, MotionActionExecutionTime.Initial);

            yield return new AdditionalMotionAction("CheckA1Load", () =>
            {
                owner.RcsData.ModifyLoad("A1", motionData.LoadA1);
            }, MotionActionExecutionTime.Initial);

            yield return new AdditionalMotionAction("CheckA2Load", () =>
            {
                owner.RcsData.ModifyLoad("A2", motionData.LoadA2);
            }, MotionActionExecutionTime.Initial);

            yield return new AdditionalMotionAction("CheckA3Load", () =>
            {
                owner.RcsData.ModifyLoad("A3", motionData.LoadA3);
            }, MotionActionExecutionTime.Initial);
        }

        /// <summary>
        /// Base frame handling is delegated to the tool/base helper, which also receives the plan
        /// being built.
        /// </summary>
        private IEnumerable<AdditionalMotionAction> GetBaseAdjustmentActions(IFrame baseFrame, PlannedMotion plannedMotion)
        {
            return toolBaseHelper.GetBaseAdjustmentActions(baseFrame, plannedMotion);
        }

        /// <summary>
        /// Takes a snapshot and clears the list, so each pending condition goes to exactly one
        /// target. A second call before new conditions arrive returns an empty list.
        /// </summary>
        private IEnumerable<IStopWhenMotionCommand> GetStopWhenConditionsForNextTarget()
        {
            var stopWhens = stopWhenConditionsForTheNextTarget.ToList();
            stopWhenConditionsForTheNextTarget.Clear();
            return stopWhens;
        }

        /// <summary>
        /// Hands pending constant velocity commands to exactly one target, in the same way as
        /// stop-when conditions.
        /// </summary>
        private IEnumerable<IConstantVelocityMotionCommand> GetConstantVelocityForTheNextTarget()
        {
            var constVelList = constantVelocityForTheNextTarget.ToList();
            constantVelocityForTheNextTarget.Clear();
            return constVelList;
        }

        /// <summary>
        /// The message factory is passed on unevaluated, so the string is only built if the owner's
        /// logger calls it.
        /// </summary>
        private void Log(Func<string> message, int indent = 0)
        {
            this.owner.Log(message, indent);
        }

        #endregion
    }
}
