/*
 * Drives a simulated robot's motion for a KRL interpreter: queued motion command blocks become
 * targets for an RRS motion controller, and the controller's callbacks become interpreter events.
 * Execute, RunExecute and the resume methods add blocks to a MotionPlanner. When the robot is idle
 * and no stop flag is set, they call PlanNextCommandBlocksAndStartMotion, which sends one planned
 * motion and starts it in real or fast simulation. Target-reached callbacks then either plan the
 * next motion for blending or end the motion and clear isMoving, while stop, brake and stop-when
 * handling goes through MotionStopHelper. The isMoving flag and the planner state are shared by
 * dispatcher, thread-pool and controller callback threads and guarded by movingLock. The remaining
 * members expose RCS features such as motion mode, speed override, spline settings, distance and
 * tech values and a 12 ms tick event, several of which only store the value on the VC module.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Landalia.Logging;
using LanviTix.ProgrammingCore.Execution.Helper;
using LanviTix.ProgrammingCore.Execution.Planning;
using LanviTix.ProgrammingCore.Statements;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.MotionExecution.Commands;
using BelneVel.KrlInterpreter.MotionExecution.FunctionGenerator;
using BelneVel.KrlInterpreter.MotionExecution.Types;
using TelveVo.Create3D;
using TelveVo.Create3D.Internal;
using TelveVo.Create3D.Rrs;
using TelveVo.Create3D.Rrs.Landalia;
using IE6Axis = BelneVel.KrlInterpreter.MotionExecution.IE6Axis;
using IE6Pos = BelneVel.KrlInterpreter.MotionExecution.IE6Pos;
using RrsMotionMode = TelveVo.Create3D.Rrs.Landalia.MotionMode;
using TargetReachedEventArgs = BelneVel.KrlInterpreter.MotionExecution.TargetReachedEventArgs;
using RrsTargetReachedEventArgs = TelveVo.Create3D.TargetReachedEventArgs;
using Resources = LanviTix.ProgrammingCore.Properties.Resources;

namespace LanviTix.ProgrammingCore.Execution
{
    /// <summary>
    ///     Klasse zur Ausführung der Bewegung des Roboters.
    /// </summary>
    public class LanviTixMotionExecution : IMotionFeatureAdvanceRunHandling, IMotionExecution, IDisposable, IMotionFeatureProgramEnd, IMotionFeatureStopRobot, IMotionFeaturePositionCalculation, ILanviTixMotionExecution, IMotionFeatureDistanceDataProvider, IMotionFeatureDynamicLin, IMotionFeatureExternalBase, IMotionFeatureFunctionGeneratorDataProvider, IMotionFeatureFunctionGenerator, IMotionFeatureMotionMode, IMotionFeaturePalletizingMode, IMotionFeatureSpeedOverride, IMotionFeatureSplineMotionProfile, IMotionFeatureSplineVelocityRestrictions
    {
        #region static readonly fields

        /// <summary>
        /// Shared by all instances. Log writes trace output to it, and failed RCS setting writes go
        /// to its warning level.
        /// </summary>
        private static readonly ILogger Logger = LoggerFactory.GetLogger<LanviTixMotionExecution>();

        #endregion

        #region constants

        /// <summary>
        /// When the RRS motion controller's ModuleId equals this value, the instance runs as VC
        /// execution and skips the RCS-only calls: InitLandaliaRcs, distance and tech value
        /// polling, and the motion mode, spline and override commands.
        /// </summary>
        private const int VcModuleId = 1;

        /// <summary>
        /// Name of the stop-robot flag owned by StopRobot and ReleaseRobotStop. MotionStopHelper
        /// may hold other flags as well, and HasAnyStopRobotFlags checks them all, so removing this
        /// one alone does not resume motion while another flag is set.
        /// </summary>
        private const string StopFromSubmitFlag = "StopFromSubmit";

        /// <summary>
        /// Slice length in seconds (12 ms) for the Tick schedule. The constructor also moves a
        /// CycleTimeAccuracy of 0.1 to this same 0.012.
        /// </summary>
        private const double RcsInterpolationTick = 0.012;

        #endregion

        #region readonly fields

        /// <summary>
        /// Supplies the current simulation time. It is handed to the TimeTracker, and Log uses it
        /// to prefix output window lines with seconds.
        /// </summary>
        private readonly Func<TimeSpan> simulationTimeProvider;

        #endregion

        #region fields

        /// <summary>
        /// Guards isMoving together with planner and stop-helper reads and writes made from the
        /// dispatcher, thread-pool tasks and RRS callbacks. Most start decisions re-check their
        /// conditions inside this lock.
        /// </summary>
        private readonly object movingLock;

        /// <summary>
        /// Wraps the controller's per-call RCS events. The constructor subscribes to the
        /// initial-position and after-next-step events, and SetSpeedOverride attaches one-shot
        /// handlers through the RcsMotionEvents property.
        /// </summary>
        private readonly RcsMotionEvents rcsMotionEvents;

        #endregion

        #region Readonly complex fields

        /// <summary>
        /// Holds the queue of command blocks, the planned and executing targets, and the planned
        /// events that the callbacks look up by id.
        /// </summary>
        private readonly MotionPlanner motionPlanner;

        /// <summary>
        /// Owns stop-robot flags, braking and stop-when registration. It is built after
        /// motionPlanner because it takes the planner as an argument.
        /// </summary>
        private readonly MotionStopHelper motionStopHelper;

        /// <summary>
        /// Started in the constructor with a callback that raises PositionChanged. Its cached Pos
        /// and Joints back the current-position getters.
        /// </summary>
        private readonly PositionWatcher positionWatcher;

        private readonly FunctionGeneratorHelper functionGeneratorHelper;

        #endregion

        #region fields

        private bool disposed;

        /// <summary>
        /// True from the moment a start is decided, before the dispatcher runs the planning, until
        /// a completion callback finds no more motion commands or a stop flag. Concurrent callers
        /// read it under movingLock, so only one of them starts a motion.
        /// </summary>
        private bool isMoving;

        /// <summary>
        /// Re-entrancy guard for FastSimulationRun. It is set while RunMotion executes, so nested
        /// starts coming from callbacks only call StartMotion on the controller.
        /// </summary>
        private bool isInRunMotion = false;

        /// <summary>
        /// Backing field for IsRobotStopped, whose setter raises IsRobotStoppedChanged only on a
        /// real change.
        /// </summary>
        private bool isRobotStopped;

        #endregion

        #region IMotionFeatureAdvanceRunHandling

        /// <summary>
        /// Raised by WaitForMotionsInTargetQueue when a blend needs a next target but the planner
        /// holds no motion command yet.
        /// </summary>
        public event EventHandler ForceNextTarget;

        /// <summary>
        /// The four methods below only set flags. Of these flags, only IsWaitingForCompletedMotion
        /// is read in this class: it makes WaitForMotionsInTargetQueue give up instead of asking
        /// for more targets.
        /// </summary>
        public void WaitForMotionAdvance() => IsWaitingForMotionAdvance = true;

        public void StopWaitForMotionAdvance() => IsWaitingForMotionAdvance = false;

        public void WaitForCompletedMotion() => IsWaitingForCompletedMotion = true;

        public void StopWaitForCompletedMotion() => IsWaitingForCompletedMotion = false;

        public bool IsWaitingForMotionAdvance { get; private set; }

        public bool IsWaitingForCompletedMotion { get; private set; }

        /// <summary>
        /// Returns whether the planner holds a motion command to blend into. If none is queued and
        /// no completed-motion wait is active, it raises ForceNextTarget. It then polls up to five
        /// times with delays of 15, 30, 45, 60 and 75 ms, at most 225 ms in total, blocking the
        /// calling thread. The lock is taken only for each read, so Execute can add commands while
        /// this waits.
        /// </summary>
        private bool WaitForMotionsInTargetQueue()
        {
            bool hasUnprocessedMotionCommands;
            lock (movingLock) hasUnprocessedMotionCommands = motionPlanner.HasUnprocessedMotionCommands;
            if (hasUnprocessedMotionCommands)
            {
                return true;
            }
            // A completed-motion wait fails at once, without raising ForceNextTarget.
            if (IsWaitingForCompletedMotion)
            {
                return false;
            }

            ForceNextTarget?.Invoke(this, EventArgs.Empty);

            int retryCount = 1;
            // The completed-motion flag is re-read every round, so another thread setting it ends
            // the polling early with the last read result.
            while (!hasUnprocessedMotionCommands && !IsWaitingForCompletedMotion && retryCount <= 5)
            {
                Task.Delay(15 * retryCount).Wait();
                retryCount++;
                lock (movingLock) hasUnprocessedMotionCommands = motionPlanner.HasUnprocessedMotionCommands;
            }

            return hasUnprocessedMotionCommands;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Passes no machine info provider and no application, so Application and World stay null.
        /// </summary>
        public LanviTixMotionExecution(
            IRobotExecutor robotExecutor,
            IMessageService messageService,
            Func<TimeSpan> simulationTimeProvider,
            bool outputWindowLogging,
            Dispatcher dispatcher)
        : this(robotExecutor, messageService, simulationTimeProvider, null, outputWindowLogging, dispatcher)            
        { }

        /// <summary>
        /// Passes no application, so Application and World stay null.
        /// </summary>
        public LanviTixMotionExecution(
            IRobotExecutor robotExecutor,
            IMessageService messageService,
            Func<TimeSpan> simulationTimeProvider,
            IAdditionalMachineInfoProvider machineInfoProvider,
            bool outputWindowLogging,
            Dispatcher dispatcher)
            : this(robotExecutor, null, messageService, simulationTimeProvider, machineInfoProvider, outputWindowLogging, dispatcher)
        { }

        /// <summary>
        /// Constructor of the motion simulation (183): the other version's flag for logging guard
        /// decelerations; the output window logging stays off.
        /// </summary>
        public LanviTixMotionExecution(
            IRobotExecutor robotExecutor,
            IApplication application,
            IMessageService messageService,
            Func<TimeSpan> simulationTimeProvider,
            IAdditionalMachineInfoProvider machineInfoProvider,
            bool logGuardDeceleration,
            Dispatcher dispatcher,
            bool outputWindowLogging = false)
            : this(robotExecutor, application, messageService, simulationTimeProvider, machineInfoProvider, outputWindowLogging, dispatcher)
        {
            // Only this constructor sets LogGuardDeceleration; the other constructors leave it
            // false.
            LogGuardDeceleration = logGuardDeceleration;
        }

        /// <summary>Whether guard decelerations are logged (set by the motion simulation's constructor).</summary>
        public bool LogGuardDeceleration { get; }

        /// <summary>
        /// The order of steps matters. First come the properties that InitLandaliaRcs and Log read:
        /// controller, component name and the output window flag. Then the controller events are
        /// subscribed before any motion can start. The palletizing mode is applied last, after the
        /// RCS has been initialised.
        /// </summary>
        public LanviTixMotionExecution(
            IRobotExecutor robotExecutor,
            IApplication application,
            IMessageService messageService,
            Func<TimeSpan> simulationTimeProvider,
            IAdditionalMachineInfoProvider machineInfoProvider,
            bool outputWindowLogging,
            Dispatcher dispatcher)
        {
            this.simulationTimeProvider = simulationTimeProvider;

            Dispatcher = dispatcher;
            OutputWindowLogging = outputWindowLogging;
            RobotExecutor = robotExecutor;
            Application = application;
            // Null when no application is passed. RaiseEventsOccurred with a delay and the Tick
            // registration both use Application.Simulation.
            World = application?.World;
            MessageService = messageService;
            MachineInfoProvider = machineInfoProvider;

            RobotController = robotExecutor.Controller;
            // Null when the controller has no node or component. It is used only in log texts.
            ComponentName = RobotController.Node?.Component?.Name;
            RrsRobotController = robotExecutor.RrsRobotController;

            // Initialize the RRS motion controller.
            RrsMotionController = RrsRobotController.GetRrsRobotInstance().GetMotionController();
            RrsMotionController.TargetReached += OnTargetReached;
            RrsMotionController.EventOccurred += OnEventOccurred;
            RrsLandaliaMotionController = RrsMotionController as IRrsLandaliaMotionController;
            // Decides once between VC and RCS execution; every RCS-only branch below checks this
            // flag.
            IsVcMotionExecution = RrsMotionController.ModuleId == VcModuleId;
            // True only for a non-VC RCS module whose RcsModule string contains "8.5". Such
            // modules skip the parameter setup in InitLandaliaRcs and the distance and tech value
            // polling. While moving, they receive a speed override before the next motion type
            // selection.
            IsKss85RcsModule = !IsVcMotionExecution && (RrsRobotController?.RcsModule?.Contains("8.5") ?? false);
            // A missing property yields -1, which fails the test. Only a value within 0.001 of 0.1
            // is replaced: 0.1005 becomes 0.012, while 0.05 would be kept.
            if (Math.Abs(RrsRobotController.GetPropertyValue("CycleTimeAccuracy", -1d) - 0.1) < 0.001)
            {
                // change cycle time accuracy of component to 12 ms, to the same as RCS.
                RrsRobotController.SetPropertyValue("CycleTimeAccuracy", 0.012);
            }

            // Initialize TimeTracker to receive motion information on every RCS step callback
            RrsMotionController.InterpolationDataReceiver = new TimeTracker(simulationTimeProvider, OnRcsInterpolationEnd);
            functionGeneratorHelper = new FunctionGeneratorHelper(this);

            // Runs before the lock and the helpers exist. It throws InvalidOperationException when
            // OV_ACT cannot be read, which aborts construction.
            InitLandaliaRcs();

            movingLock = new object();
            isMoving = false;

            DirectRcsCommands = new RcsDirectMotionCommands(RrsMotionController);
            RcsData = new RcsData(this);

            // Motion events
            rcsMotionEvents = new RcsMotionEvents(RrsMotionController);
            // Before every initial position the targetid mode is written again. After every next
            // step the distance and tech values are refreshed.
            rcsMotionEvents.BeforeSetInitialPosition += OnBeforeSetInitialPosition;
            rcsMotionEvents.AfterGetNextStep += OnRcsTick;

            // Motion planning
            motionPlanner = new MotionPlanner(this);
            // Planner targets are re-raised as this class's TargetAdded event.
            motionPlanner.TargetAdded += OnMotionPlannerTargetAdded;

            // Position watching
            positionWatcher = PositionWatcher.Start(RobotController, OnPositionChanged);

            // Stop and brake handling
            motionStopHelper = new MotionStopHelper(this, motionPlanner);
            isRobotStopped = false;

            // Mode
            MotionExecutionMode = MotionExecutionMode.RealSimulation;

            // Palletizing mode
            currentPalletizingMode = PalletizingMode.Off;
            // currentPalletizingMode was set to Off just above. A default of Ccs therefore sends
            // the mode to the RCS, while a default of Off sends nothing.
            SetPalletizingMode(GetDefaultPalletizingMode());

            // The message is built lazily, as Log describes.
            Log(() => "Interpreter motion execution initialized. (" + ComponentName + ")");
        }

        public event EventHandler<ErrorsOccurredEventArgs> ErrorsOccurred;

        public event EventHandler<EventsOccurredEventArgs> EventsOccurred;

        public event EventHandler<MessagesOccurredEventArgs> MessagesOccurred;

        public event EventHandler<PositionChangedEventArgs> PositionChanged;

        public event EventHandler<TargetAddedEventArgs> TargetAdded;

        /// <summary>
        /// Raised right after TargetReached with the planned target itself, and only when
        /// TargetReached has a subscriber.
        /// </summary>
        public event EventHandler<SimulationTargetReachedEventArgs> SimulationTargetReached;

        public event EventHandler<TargetReachedEventArgs> TargetReached;

        /// <summary>
        /// Raised by the IsRobotStopped setter, only when the value actually changes.
        /// </summary>
        public event EventHandler IsRobotStoppedChanged;

        /// <summary>
        /// Queues all blocks and plans in FastSimulation mode, so StartMotion calls RunMotion
        /// through FastSimulationRun instead of StartMotion on the controller. The previous mode is
        /// restored in finally, even if enumerating the blocks throws. Unlike Execute, this method
        /// checks neither isMoving nor stop flags.
        /// </summary>
        public void RunExecute(IEnumerable<IMotionCommandBlock> motionBlocks)
        {
            MotionExecutionMode previousMode = MotionExecutionMode;
            try
            {
                foreach (IMotionCommandBlock motionBlock in motionBlocks)
                {
                    motionPlanner.AddCommand(motionBlock);
                }

                MotionExecutionMode = MotionExecutionMode.FastSimulation;
                PlanNextCommandBlocksAndStartMotion();
            }
            finally
            {
                MotionExecutionMode = previousMode;
            }
        }

        public IRrsMotionController RrsMotionController { get; }

        public IRrsLandaliaMotionController RrsLandaliaMotionController { get; }

        public IRrsRobotController RrsRobotController { get; }

        public IRcsMotionEvents RcsMotionEvents => rcsMotionEvents;

        public bool IsVcMotionExecution { get; }

        public bool IsKss85RcsModule { get; }

        /// <summary>
        /// Read by StartMotion to choose between RrsMotionController.StartMotion and
        /// FastSimulationRun; the constructor sets RealSimulation.
        /// </summary>
        public MotionExecutionMode MotionExecutionMode { get; set; }

        #endregion

        /// <summary>
        /// Both frame lookups delegate to the planner's ToolBaseHelper.
        /// </summary>
        public string GetBaseFromFrame(IFrame baseFrame, int baseNumber)
        {
            return motionPlanner.ToolBaseHelper.GetBaseFromFrame(baseFrame, baseNumber);
        }

        public string GetToolFromFrame(IFrame toolFrame, ILoadData load)
        {
            return motionPlanner.ToolBaseHelper.GetToolFromFrame(toolFrame, load);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Resumes only when the controller is idle, commands are waiting and no stop flag is set.
        /// After the 100 ms delay, planning runs on a thread-pool thread under movingLock.
        /// </summary>
        public void Continue()
        {
            // This pre-check avoids starting a delayed task when the controller still has targets,
            // nothing is queued or a stop flag is set.
            if (RrsMotionController.TargetCount != 0 || !motionPlanner.HasUnprocessedCommands || motionStopHelper.HasAnyStopRobotFlags())
            {
                return;
            }

            // After 100 ms the same conditions plus isMoving are checked again under movingLock,
            // because during the delay another caller may have started a motion or set a stop
            // flag. Unlike ContinuePath, this path leaves IsRobotStopped unchanged.
            Task.Delay(100).ContinueWith(t =>
            {
                lock (movingLock)
                {
                    if (isMoving || motionStopHelper.HasAnyStopRobotFlags() || RrsMotionController.TargetCount != 0 || !motionPlanner.HasUnprocessedCommands)
                    {
                        return;
                    }

                    isMoving = true;
                    PlanNextCommandBlocksAndStartMotion();
                }
            });
        }

        public void Stop()
        {
        }

        public void Reset()
        {
            // Clears the planner first, then the stop helper; isMoving and IsRobotStopped are not
            // touched.
            motionPlanner.Reset();
            motionStopHelper.Reset();
        }

        /// <summary>
        /// The returned task comes from the helper and is created while movingLock is held; any
        /// wait on it happens after the lock is released.
        /// </summary>
        public Task BrakePath(BrakeMode brakeMode)
        {
            lock (movingLock)
            {
                return motionStopHelper.BrakePath(brakeMode);
            }
        }

        public void ContinuePath()
        {
            lock (movingLock)
            {
                // Resumes only if the helper accepts the continue. Planning is then posted to the
                // dispatcher, so isMoving is set under the lock first to keep concurrent starts
                // out. IsRobotStopped is cleared, which raises IsRobotStoppedChanged.
                if (!motionStopHelper.ContinuePath())
                {
                    return;
                }

                if (RrsMotionController.TargetCount != 0 || !motionPlanner.HasUnprocessedCommands || motionStopHelper.HasAnyStopRobotFlags())
                {
                    return;
                }

                if (!isMoving && !motionStopHelper.HasAnyStopRobotFlags() && RrsMotionController.TargetCount == 0 && motionPlanner.HasUnprocessedCommands)
                {
                    IsRobotStopped = false;
                    isMoving = true;
                    Dispatcher.BeginInvoke(new Action(PlanNextCommandBlocksAndStartMotion));
                }
            }
        }

        public IE6Pos GetCurrentCartesianPosition()
        {
            // Returns the watcher's cached pose, not a fresh read from the controller.
            return positionWatcher.Pos;
        }

        public IE6Axis GetCurrentJointPositions()
        {
            // Returns the watcher's cached joints, not a fresh read from the controller.
            return positionWatcher.Joints;
        }

        public void Execute(IMotionCommandBlock motionBlock)
        {
            // Adds the block under movingLock. A motion starts only for an ordinary block while
            // the robot is idle and unstopped; trigger and stop-when blocks never start one. While
            // isMoving is true, the block waits in the planner until a target-reached callback
            // plans it.
            lock (movingLock)
            {
                motionPlanner.AddCommand(motionBlock);

                if (!motionBlock.IsTriggerOrStopWhen() && !isMoving && !motionStopHelper.HasAnyStopRobotFlags())
                {
                    // Set before posting, so a second Execute that arrives before the dispatcher
                    // runs only queues its block.
                    isMoving = true;
                    OnMotionStarted();

                    Log(() => " -> Motion is started cause of the new block in the queue.", 1);

                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // The time tracker is reset before a fresh start, as MotionFullyCompleted
                        // also does before planning the next motion.
                        RrsMotionController.ResetTimeTracker();
                        PlanNextCommandBlocksAndStartMotion();
                    }));
                }
            }
        }

        public IE6Axis GetJointsPosition(IE6Pos position, IFrame toolFrame, IFrame baseFrame, InterpolationMode interpolationMode)
        {
            return motionPlanner.GetJointsPosition(position, toolFrame, baseFrame, interpolationMode);
        }

        public IE6Pos GetCartesianPosition(IE6Axis position, IFrame toolFrame, IFrame baseFrame, InterpolationMode interpolationMode)
        {
            return motionPlanner.GetCartesianPosition(position, toolFrame, baseFrame, interpolationMode);
        }

        public void ProgramEnd()
        {
            // BlendingSplinePoint instance parameter ist gesetzt und der Interpreter ist beim Ende des Programms.
            // Da er keine weiteren SPLINE-Bewegungen gibt, wird die SPLINE Bewegung vom letzten Interpreter Ziel wiederholt bis zum MoveRobot-Flag.
            if (motionPlanner.SplineApproximationPointStopTarget != null && ReferenceEquals(motionPlanner.SplineApproximationPointStopTarget, motionPlanner.LastReachedMotionTarget))
            {
                Log(() => "Program ends, but there is a remaining blended spline motion. Start again.");
                // Dispatcher.Invoke blocks the caller until StartMotion has run on the dispatcher
                // thread.
                Dispatcher.Invoke(StartMotion);
            }
        }

        public bool StopRobot(BelneVel.KrlInterpreter.MotionExecution.RobotStopType type)
        {
            // Always returns true. A second call while the submit flag is set changes nothing.
            // When the robot is idle it is marked stopped at once. When it is moving, only an info
            // message is raised, and IsRobotStopped stays false until OnMotionStopped sets it
            // after the running motion ends.
            lock (movingLock)
            {
                if (motionStopHelper.HasStopRobotFlag(StopFromSubmitFlag))
                // An Submit-stop robot flag has been set already. (Because of a previous call to StopRobot()).
                {
                    return true;
                }

                // Set the StopRobot flag. This has to be immediately processed.
                motionStopHelper.SetStopRobotFlag(StopFromSubmitFlag);

                if (isMoving)
                // The stop is triggered while the robot is moving.
                {
                    RaiseMessage(MessageSeverity.Info, Resources.RoboterStoppedNotSupported);
                }
                else
                {
                    RaiseMessage(MessageSeverity.Info, Resources.RoboterStoppedFromSubmit);
                    IsRobotStopped = true;
                }

                return true;
            }
        }

        public void ReleaseRobotStop()
        {
            // Does nothing unless the submit flag is set. After the flag is removed, motion
            // restarts and IsRobotStopped is cleared only when the robot is idle and no other stop
            // flag remains, so another flag keeps the robot stopped.
            lock (movingLock)
            {
                if (!motionStopHelper.HasStopRobotFlag(StopFromSubmitFlag))
                {
                    return;
                }

                motionStopHelper.RemoveStopRobotFlag(StopFromSubmitFlag);

                RaiseMessage(MessageSeverity.Info, Resources.RoboterReleased);

                if (!isMoving && !motionStopHelper.HasAnyStopRobotFlags())
                {
                    if (RrsMotionController.TargetCount == 0 && motionPlanner.HasUnprocessedCommands)
                    {
                        // Posted to the dispatcher instead of running under the lock. Unlike
                        // ContinuePath, isMoving is not set here before posting.
                        Dispatcher.BeginInvoke(new Action(() => PlanNextCommandBlocksAndStartMotion()));
                    }

                    IsRobotStopped = false;
                }
            }
        }

        public bool IsRobotStopped
        {
            get => isRobotStopped;
            // The setter is public and is also used by StopRobot and the stop-when paths.
            // Subscribers are notified only on a real change, on the thread that made it.
            set
            {
                if (isRobotStopped == value)
                {
                    return;
                }

                isRobotStopped = value;

                if (IsRobotStoppedChanged != null)
                {
                    IsRobotStoppedChanged(this, EventArgs.Empty);
                }
            }
        }

        public IMessageService MessageService { get; }

        public IAdditionalMachineInfoProvider MachineInfoProvider { get; }

        public Dispatcher Dispatcher { get; }

        public IRobotController RobotController { get; }

        public IRobotExecutor RobotExecutor { get; }

        public IApplication Application { get; }

        public ISimWorld World { get; }

        /// <summary>
        /// Looked up on every access; InitLandaliaRcs reads EnableSafeMonitoring from it.
        /// </summary>
        public IKrlRobotExecutor KrlRobotExecutor => RobotController.Node?.Component.GetKrlExecutor();

        public bool OutputWindowLogging { get; }

        public string ComponentName { get; }

        public bool HasExecutingTargets => motionPlanner.HasExecutingTargets;

        public bool IsMoving => isMoving;

        internal RcsDirectMotionCommands DirectRcsCommands { get; }

        internal AdditionalMotionAdjustments CurrentAdditionalMotionAdjustments { get; set; }

        #endregion

        #region IDisposable Members

        /// <summary>
        ///     Veranlasst das aufräumen des Objektes
        /// </summary>
        /// <param name="disposing">true wenn aufgelöst</param>
        protected virtual void Dispose(bool disposing)
        {
            // The cleanup runs once. Palletizing is switched off first, while the RCS controller
            // is still connected. Then the position watcher, event subscriptions, planner, stop
            // helper and RCS events are released, and the tick chain is stopped.
            if (!disposed & disposing)
            {
                SetPalletizingMode(PalletizingMode.Off);

                positionWatcher.Dispose();

                RrsMotionController.TargetReached -= OnTargetReached;
                RrsMotionController.EventOccurred -= OnEventOccurred;

                rcsMotionEvents.BeforeSetInitialPosition -= OnBeforeSetInitialPosition;
                rcsMotionEvents.AfterGetNextStep -= OnRcsTick;

                motionPlanner.TargetAdded -= OnMotionPlannerTargetAdded;
                motionPlanner.Dispose();

                motionStopHelper.Dispose();

                rcsMotionEvents.Dispose();
                // Clearing the flag makes any pending tick callback return without scheduling
                // another one.
                UnregisterTick();
            }

            disposed = true;
        }

        #endregion

        internal RcsData RcsData { get; }

        internal void RaiseMessage(MessageSeverity severity, string text)
        {
            // Each message goes to the message service asynchronously through WriteMessage. It is
            // also raised on MessagesOccurred with the current cached joints and pose, message id
            // 0 and 0 as the third argument.
            WriteMessage(text);

            MessagesOccurred?.Invoke(
                this,
                new MessagesOccurredEventArgs(
                    GetCurrentJointPositions(),
                    GetCurrentCartesianPosition(),
                    0,
                    new[] {
                        new MotionMessage(
                            0,
                            severity,
                            text)
                    }));
        }

        /// <summary>
        /// Writes a debug log message in the KRL message service panel.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="indent">The indent for better readability.</param>
        internal void Log(Func<string> message, int indent = 0)
        {
            // The message factory is invoked only when one of the two outputs is active, so
            // callers can build costly strings inside the lambda.
            if (!OutputWindowLogging && !Logger.IsTraceEnabled)
            {
                return;
            }

            string text = message.Invoke();
            Logger.Trace(text);

            if (OutputWindowLogging)
            {
                // Example: at 12.345 s, component Robot1, indent 1 and thread 7, the line reads
                // "12.345: Robot1 [KRL]   text [7]". It has three spaces after [KRL]: one from the
                // format and two from the indent.
                string formattedMessage = $"{simulationTimeProvider().TotalSeconds:0.000}: {ComponentName} [KRL] {new string(' ', indent * 2)}{text} [{Thread.CurrentThread.ManagedThreadId}]";
                WriteMessage(formattedMessage);
            }
        }

        internal void WriteMessage(string text)
        {
            // Always posted asynchronously, so any thread can call it, including one holding
            // movingLock, without waiting for the dispatcher.
            Dispatcher.BeginInvoke(new Action(() => MessageService.AppendMessage(text, MessageLevel.Information)));
        }

        #region helper methods

        private void InitLandaliaRcs()
        {
            // Only a non-VC Landalia controller is set up. The OV_ACT values are discarded: only
            // the success of the read is checked, and a failure throws. Modules other than the 8.5
            // kind then get two RCS parameters written and the executor's safe-monitoring flag
            // forwarded, and failures there are only logged.
            if (IsVcMotionExecution || RrsLandaliaMotionController == null)
            {
                return;
            }

            IList<double> data = new List<double>();
            if (!RrsLandaliaMotionController.GetMotionData("OV_ACT", out int _, out int status, out data))
            {
                throw new InvalidOperationException(Resources.FailedToInitializeRcsModule);
            }

            // In later release of the KSS 8.5 and KSS 8.6 the mentioned parameters will be set by architecture tool or rcs_sim_startup.xvc. 
            // In the actual versions the architecture tool implementation is inconsistent with the modulo adaptation in KSS.
            // These parameters are only functional for KSS 8.7 modules.
            if (!IsKss85RcsModule)
            {
                // Set parameter values of RCS $ENABLE_SPLINE_FLYBY_MANAGEMENT. Otherwise spline blending does not work.
                ModifyRcsData("ENABLE_SPLINE_FLYBY_MANAGEMENT", "TRUE");
                // OnBeforeSetInitialPosition writes the same value again before every initial
                // position.
                ModifyRcsData("CURRENT_TARGETID_MODE", "FORCED_BY_LASTSTEP");
                // The flag is passed as 1 or 0. A false return is logged with the first status
                // value only.
                if (!RrsLandaliaMotionController.EnableSafeMonitoring(KrlRobotExecutor.EnableSafeMonitoring ? 1 : 0, out int status2, out status))
                {
                    Log(() => $"LanviTixMotionExcecution: EnableSafeMonitoring failed with status {status2}.");
                }
            }
        }

        private void OnPositionChanged()
        {
            PositionChanged?.Invoke(this, new PositionChangedEventArgs());
        }

        private void OnErrorsOccurred(int targetId, Exception ex)
        {
            ErrorsOccurred?.Invoke(this, new ErrorsOccurredEventArgs(targetId, ex));
        }

        #endregion

        #region RRS event handler

        private void OnEventOccurred(object sender, RrsEventOccurredEventArgs e)
        {
            Log(() => $"Interpreter motion execution received event occurred event with id {e.EventId} and time {e.SimulationTime} from RRS motion. ({ComponentName})");
            RaiseEventsOccurred(e.EventId, e.SimulationTime);
        }

        private void OnTargetReached(object sender, RrsTargetReachedEventArgs e)
        {
            // Each controller event type goes to one handler. A request for the next motion
            // triggers blend planning, while the three no-new-motion types report the target. An
            // unknown event type throws ArgumentOutOfRangeException out of the callback.
            if (e.TargetId < 0)
            {
                // Helper target, added by blending spEvent data of program start. Do not handle
                return;
            }

            Log(() => $"Interpreter motion execution received target reached event '{e.EventType}' with id {e.TargetId} {motionPlanner.ExecutingTargets.ToLogDescription(e.TargetId)}" +
                      $" from RRS motion. [CurrentRrsMotionTargetCount={RrsMotionController.TargetCount}] ({ComponentName})");

            switch (e.EventType)
            {
                case TargetReachedEventType.CompletedMotionStepSendNextMotion:
                    NextTargetRequestedForPlanning();
                    break;
                case TargetReachedEventType.MotionFullyCompletedNoNewMotion:
                    MotionFullyCompleted(e.TargetId);
                    break;
                case TargetReachedEventType.MotionCompletedToBlendingPointNoNewMotion:
                    MotionCompletedToBlendingPoint(e.TargetId);
                    break;
                case TargetReachedEventType.StoppingAtApproximationPointNoNewMotion:
                    StoppingAtApproximationPoint(e.TargetId);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #region target reached event handling

        private void NextTargetRequestedForPlanning()
        {
            // Handle blend-execution, if no stop robot flags are there.
            lock (movingLock)
            {
                if (motionStopHelper.HasAnyStopRobotFlags())
                {
                    Log(() => " -> Blending is not executed cause we have a stop robot command. (" + ComponentName + ")", 1);
                    return;
                }

                if (motionStopHelper.CurrentBrake != null && motionStopHelper.CurrentBrake.IsBraking)
                {
                    Log(() => " -> Blending is not executed cause we have a brake command. (" + ComponentName + ")", 1);
                    return;
                }
            }

            // Trigger continue of program to make sure there are actual motions in the run queue.
            bool foundMotions = WaitForMotionsInTargetQueue();
            if (foundMotions)
            {
                lock (movingLock)
                {
                    PlanNextCommandBlocksAndStartMotion();
                }
            }
            else
            {
                Log(() => " -> Interpreter motion execution queue does not contain any motion. Blending is not possible. (" + ComponentName + ")", 1);
            }
        }

        private void MotionFullyCompleted(int targetId)
        {
            lock (movingLock)
            {
                // The target is reported only when SetBrakeCompleted returns completed as false.
                // Afterwards the motion either ends or continues. It ends when no motion commands
                // are left or a stop flag is set: isMoving is cleared and OnMotionStopped may mark
                // the robot stopped. Otherwise the time tracker is reset and the next motion is
                // planned at once.
                motionStopHelper.SetBrakeCompleted(out bool completed);
                if (!completed)
                {
                    RaiseTargetReached(targetId, TargetReachedReason.MotionFullyCompleted);
                }

                if (!motionPlanner.HasUnprocessedMotionCommands || motionStopHelper.HasAnyStopRobotFlags())
                {
                    isMoving = false;
                    OnMotionStopped();
                }
                else
                {
                    RrsMotionController.ResetTimeTracker();
                    PlanNextCommandBlocksAndStartMotion();
                }
            }
        }

        private void MotionCompletedToBlendingPoint(int targetId)
        {
            // Reports the target with reason MotionFullyCompleted, but takes no lock and plans
            // nothing.
            RaiseTargetReached(targetId, TargetReachedReason.MotionFullyCompleted);
        }

        private void StoppingAtApproximationPoint(int targetId)
        {
            // Works like MotionFullyCompleted, with reason StoppingAtApproximationPoint and
            // without resetting the time tracker before planning.
            lock (movingLock)
            {
                motionStopHelper.SetBrakeCompleted(out bool completed);
                if (!completed)
                {
                    RaiseTargetReached(targetId, TargetReachedReason.StoppingAtApproximationPoint);
                }

                if (!motionPlanner.HasUnprocessedMotionCommands || motionStopHelper.HasAnyStopRobotFlags())
                {
                    isMoving = false;
                    OnMotionStopped();
                }
                else
                {
                    PlanNextCommandBlocksAndStartMotion();
                }
            }
        }
        #endregion

        #endregion

        #region non-RRS event handler

        private void PlanNextCommandBlocksAndStartMotion()
        {
            try
            {
                // Processes queued commands until one motion is sent. Commands that yield no
                // targets are sent right away, and the loop moves on. The first motion with
                // targets is either held back by a fulfilled stop-when condition or sent and
                // started, and the loop ends. Example: a queue of two target-less commands
                // followed by a motion sends both commands, then the motion.
                while (motionPlanner.HasUnprocessedCommands)
                {
                    motionPlanner.ProcessNextCommand();

                    if (motionPlanner.NextPlannedMotion.PlannedTargets.Count == 0)
                    {
                        // No targets created just send motion command
                        motionPlanner.SendPlannedMotion();
                        continue;
                    }

                    if (HasHandleableStopWhenConditions(motionPlanner.NextPlannedMotion, out var handleableStopWhenConditions))
                    {
                        RegisterStopByStopWhenConditions(handleableStopWhenConditions);
                        // Nothing is sent here. Planning resumes through
                        // ContinueMotionOfStopWhenConditions once the helper calls back.
                        break;
                    }

                    SendAndStartMotion();
                    break;
                }
            }
            catch (Exception ex)
            {
                // Any exception goes to ErrorsOccurred with target id -1 instead of escaping to
                // the caller, which may be a dispatcher action or an RRS callback.
                OnErrorsOccurred(-1, ex);
            }
        }

        private void SendAndStartMotion()
        {
            // A motion with synchronization data is neither sent nor started here. Send and start
            // wait for a callback that CoordinatedMotionStart invokes once all participating
            // targets have arrived. Any other motion is sent and started at once.
            if (motionPlanner.NextPlannedMotion.MotionSynchronization != null)
            {
                Log(() => "Next target is a RoboTeam motion sync target. Wait for participating targets for a coordinated start.", 1);

                void Callback()
                {
                    Log(() => "All RoboTeam participating motion targets arrived. Send and start motion.", 1);
                    // Send the next command
                    motionPlanner.SendPlannedMotion();
                    StartMotion();
                }

                CoordinatedMotionStart.AddMotionSyncMotion(motionPlanner.NextPlannedMotion.MotionSynchronization, Callback);
                return;
            }

            // Send the next command
            motionPlanner.SendPlannedMotion();
            StartMotion();
        }

        private void RegisterStopByStopWhenConditions(IList<IStopWhenMotionCommand> stopWhenConditions)
        {
            // Marks the robot stopped and idle and lets the stop helper watch the conditions. When
            // the helper calls back, the continuation is posted to the dispatcher.
            IsRobotStopped = true;
            isMoving = false;

            RaiseMessage(MessageSeverity.Info, Resources.RoboterStoppedFromStopWhen);

            motionStopHelper.RegisterStopWhen(
                stopWhenConditions,
                () => Dispatcher.BeginInvoke(new Action(ContinueMotionOfStopWhenConditions)));
        }

        private void ContinueMotionOfStopWhenConditions()
        {
            // Runs on the dispatcher. It clears the stop state under the lock and posts planning
            // again instead of planning inline.
            RaiseMessage(MessageSeverity.Info, Resources.RoboterReleasedByStopWhen);

            lock (movingLock)
            {
                IsRobotStopped = false;
                isMoving = true;
                Dispatcher.BeginInvoke(new Action(PlanNextCommandBlocksAndStartMotion));
            }
        }

        private bool HasHandleableStopWhenConditions(PlannedMotion plannedMotion, out IList<IStopWhenMotionCommand> handleableStopWhenConditions)
        {
            // Only conditions on the first target of a motion that starts from standstill, with
            // OnStart true and |Path| ≤ 1e-8, are handleable; every other condition raises a
            // warning. The method returns true with that list only if one of them is already
            // fulfilled, and otherwise clears the list. Example: two targets, each with an OnStart
            // zero-path condition and no previous targets, give one handleable condition and one
            // warning.
            List<IStopWhenMotionCommand> unhandleableStopWhenConditions = new List<IStopWhenMotionCommand>(1);
            handleableStopWhenConditions = new List<IStopWhenMotionCommand>(1);

            bool isFirstTarget = true;
            foreach (PlannedMotionTarget target in plannedMotion.PlannedTargets)
            {
                foreach (var c in target.AssignedStopWhenConditions)
                {
                    // Nur wenn es die erste Bewegung ist, diese keine Ueberschleifbewegung sondern eine Stop-Position ist und gerade keine Bewegung durchgeführt wird.
                    if (c.OnStart == true && Math.Abs(c.Path) <= 1e-8 && !plannedMotion.HasPreviousExecutingTargets && isFirstTarget)
                    {
                        handleableStopWhenConditions.Add(c);
                    }
                    else
                    {
                        unhandleableStopWhenConditions.Add(c);
                    }
                }

                isFirstTarget = false;
            }

            if (unhandleableStopWhenConditions.Count > 0)
            {
                RaiseMessage(MessageSeverity.Warning, Resources.StopWhenNotSupported);
            }

            if (handleableStopWhenConditions.Count > 0)
            {
                if (handleableStopWhenConditions.Any(c => c.IsConditionFulfilled()))
                {
                    return true;
                }
            }

            handleableStopWhenConditions.Clear();
            return false;
        }

        private void RaiseEventsOccurred(int eventId, double simulationTime)
        {
            // The planned event is removed before the subscriber check, so it is dropped even when
            // no one listens. Unknown ids and missing subscribers are only logged.
            PlannedMotionEvent plannedEvent = motionPlanner.RemovePlannedMotionEvent(eventId);
            if (plannedEvent == null)
            {
                Log(() => $" -> Interpreter motion execution events occurred event is not raised. No planned event for id {eventId} found. ({ComponentName})", 1);
                return;
            }
            if (EventsOccurred == null)
            {
                Log(() => " -> Interpreter motion execution events occurred event is not raised. No subscriber attached to events occurred event. " +
                        $"Planned event with id {eventId} is ignored. ({ComponentName})", 1);
                return;
            }

            // Reported time = controller time + event offset in milliseconds + interpreter delay.
            // Example: 2 s + 40 ms + 100 ms gives 2.14 s.
            TimeSpan time = RrsMotionController.GetCurrentTime(false) + TimeSpan.FromMilliseconds(simulationTime) + plannedEvent.AdditionalInterpreterDelay;
            if (plannedEvent.AdditionalInterpreterDelay == TimeSpan.Zero)
            {
                Log(() => $" -> Interpreter motion execution raises events occurred event for id {plannedEvent.MotionCommand.Id}. ({ComponentName})");
                EventsOccurredEventArgs args = new EventsOccurredEventArgs(GetCurrentJointPositions(), GetCurrentCartesianPosition(), time,
                    new[] {new MotionEvent(plannedEvent.MotionCommand.Id, time.TotalMilliseconds)});
                EventsOccurred?.Invoke(this, args);
                return;
            }

            Log(() => $" -> Interpreter motion execution received the previously adjusted event for id {plannedEvent.MotionCommand.Id}" +
                      $" and delayed the triggering of the event by {plannedEvent.AdditionalInterpreterDelay.TotalMilliseconds} ms. ({ComponentName})");
            // The delay is passed in seconds, for example 0.1 for 100 ms. Positions are read when
            // the callback fires, not when the event arrived.
            Application.Simulation.ScheduleCallback(plannedEvent.AdditionalInterpreterDelay.TotalSeconds, SimEventSchedulingOrder.Normal, (t) =>
            {
                Log(() => $" -> Interpreter motion execution raises events occurred event for id {plannedEvent.MotionCommand.Id}. ({ComponentName})");
                EventsOccurredEventArgs args = new EventsOccurredEventArgs(GetCurrentJointPositions(), GetCurrentCartesianPosition(), time,
                    new[] {new MotionEvent(plannedEvent.MotionCommand.Id, time.TotalMilliseconds)});
                EventsOccurred?.Invoke(this, args);
            });
        }

        private void RaiseTargetReached(int targetId, TargetReachedReason reason)
        {
            // Already handled on approximation stop event.
            if (motionPlanner.SplineApproximationPointStopTarget?.TargetId == targetId)
            {
                Log(() => " -> Interpreter motion execution target reached event is not raised, because it has already been raised on approximation stop before. (" + ComponentName + ")", 1);
                return;
            }

            // Remove target and raise target reached event.
            PlannedMotionTarget plannedMotionTarget = motionPlanner.DequeuePlannedMotionTarget(targetId, reason);
            if (plannedMotionTarget == null)
            {
                Log(() => $" -> Interpreter motion execution target reached event is not raised. No planned motion for target id {targetId} found. ({ComponentName})", 1);
                return;
            }

            if (plannedMotionTarget.IsHelpPoint)
            {
                Log(() => $" -> Interpreter motion execution target reached event is not raised. Planned target with id {targetId} is ignored, because it is a circular help point. ({ComponentName})", 1);
                return;
            }

            // The delegate copy makes the null check and the call use the same subscriber list.
            EventHandler<TargetReachedEventArgs> handler = TargetReached;
            if (handler == null)
            {
                Log(() => $" -> Interpreter motion execution target reached event is not raised. No subscriber attached to target reached event. " +
                          $"Planned target with id {targetId} is ignored. ({ComponentName})", 1);
                return;
            }

            IE6Pos cartesianCurrent = GetCurrentCartesianPosition();
            IE6Axis jointsCurrent = GetCurrentJointPositions();

            Log(() => $" -> Interpreter motion execution raises target reached event for target with id {targetId}. (Reason={reason}) ({ComponentName})");

            // Target times come from GetCurrentTime(true), whereas RaiseEventsOccurred uses
            // GetCurrentTime(false).
            TimeSpan time = RrsMotionController.GetCurrentTime(true);

            handler(this, new TargetReachedEventArgs(time, plannedMotionTarget.MotionCommand.Id, cartesianCurrent, jointsCurrent));
            SimulationTargetReached?.Invoke(this, new SimulationTargetReachedEventArgs(plannedMotionTarget));
        }

        #endregion

        #region private methods

        private void StartMotion()
        {
            // Any mode besides these two throws InvalidOperationException. When the call comes
            // from PlanNextCommandBlocksAndStartMotion, that exception reaches ErrorsOccurred.
            switch (MotionExecutionMode)
            {
                case MotionExecutionMode.RealSimulation:
                {
                    Log(() => $"Start the RRS motion. ({ComponentName})");
                    RrsMotionController.StartMotion();
                    break;
                }
                case MotionExecutionMode.FastSimulation:
                {
                    FastSimulationRun();
                    break;
                }
                default:
                    throw new InvalidOperationException($"Unknown motion execution mode {MotionExecutionMode}.");
            }
        }

        private void FastSimulationRun()
        {
            // The outer call runs the controller with RunMotion. Target-reached callbacks fired
            // while RunMotion executes can plan further motions, and those land in the else
            // branch, where StartMotion only adds them to the run. After the run, a false result
            // or remaining targets are reported as a MotionException with id -1, and finally
            // clears the guard.
            if (!isInRunMotion)
            {
                try
                {
                    isInRunMotion = true;
                    Log(() => $"Run the RRS motion. ({ComponentName})");
                    if (!RrsMotionController.RunMotion())
                    {
                        OnErrorsOccurred(-1, new MotionException("Run motion failed."));
                    }

                    if (RrsMotionController.TargetCount > 0)
                    {
                        OnErrorsOccurred(-1, new MotionException("Not all targets reached."));
                    }
                }
                finally
                {
                    isInRunMotion = false;
                }
            }
            else
            {
                Log(() => $"Start the RRS motion. ({ComponentName})");
                RrsMotionController.StartMotion();
            }
        }

        #endregion

        #region motion processor event handling

        private void OnMotionPlannerTargetAdded(object sender, TargetAddedEventArgs e)
        {
            TargetAdded?.Invoke(this, e);
        }

        private void OnMotionStarted()
        {
        }

        private void OnMotionStopped()
        {
            // Completes a StopRobot that arrived while the robot was moving: once the motion ends
            // with a stop flag set, the stopped message is raised and IsRobotStopped becomes true,
            // unless it already is.
            if (motionStopHelper.HasAnyStopRobotFlags() && !IsRobotStopped)
            {
                // Set StopRobot flag
                RaiseMessage(MessageSeverity.Info, Resources.RoboterStoppedFromSubmit);
                IsRobotStopped = true;
            }
        }

        private void OnBeforeSetInitialPosition(object sender, RcsMotionCallEventArgs e)
        {
            // Unconditional, so modules of the 8.5 kind, which skip this parameter in
            // InitLandaliaRcs, also receive it here.
            ModifyRcsData("CURRENT_TARGETID_MODE", "FORCED_BY_LASTSTEP");
        }

        private void OnRcsTick(object sender, RcsMotionCallEventArgs e)
        {
            // Both updates return early for VC and 8.5 modules, so on those the cached values keep
            // their initial zeros.
            UpdateDistanceValues();
            UpdateTechValues();
        }

        #endregion

        private void ModifyRcsData(string parameterId, string parameterValue)
        {
            // Only RrsNegativeStatusException is caught and logged, so a rejected parameter does
            // not stop initialisation; other exceptions propagate.
            try
            {
                RrsLandaliaMotionController.RrsRobotInstance.ModifyRcsData(1, parameterId, parameterValue);
            }
            catch (RrsNegativeStatusException ex)
            {
                Log(() => $"LanviTixMotionExcecution: ModifyRcsData {parameterId}={parameterValue} lead to an exeception {ex}: {ex.Message}, hresult {ex.HResult} from RCS service.");
            }
        }

        #region IMotionFeatureDistanceDataProvider

        public event EventHandler DistanceChanged;

        public DistanceValues GetDistanceValues()
        {
            // Returns the value cached by the last RCS step; before the first step, or on VC and
            // 8.5 modules, it is all zeros.
            return distanceValues;
        }

        private DistanceValues RequestDistanceFromRcs()
        {
            IList<double> data = new List<double>();
            // Throws when the DISTANCE read fails. The first three returned values become the
            // DistanceValues.
            if (!RrsLandaliaMotionController.GetMotionData("DISTANCE", out int _, out int status, out data))
            {
                throw new InvalidOperationException("Failed to request DISTANCE from the RCS module.");
            }

            return new DistanceValues(data[0], data[1], data[2]);
        }

        private void UpdateDistanceValues()
        {
            if (IsVcMotionExecution || IsKss85RcsModule)
            {
                return;
            }

            // Runs inside the RCS after-next-step callback, so a failed read throws there.
            // DistanceChanged fires after every successful read, whether or not the values
            // changed.
            distanceValues = RequestDistanceFromRcs();
            DistanceChanged?.Invoke(this, EventArgs.Empty);
        }

        private DistanceValues distanceValues = new DistanceValues(0, 0, 0);

        #endregion

        #region IMotionFeatureDynamicLin

        public int GetDynamicLinMode()
        {
            return currentDynamicLinMode;
        }

        public void SetDynamicLinMode(int value)
        {
            // On VC only the value is stored. On an RCS module a failed $CP_VEL_MODE write is
            // logged as a warning and the value is still stored, so GetDynamicLinMode reports it
            // either way.
            if (!IsVcMotionExecution && !RrsLandaliaMotionController.SetCpVelMode(value, out int statusCode))
            {
                Logger.Warn($"Setting $CP_VEL_MODE {value} in RCS failed. StatusCode = {statusCode}");
            }
            currentDynamicLinMode = value;
        }

        /// <summary>
        /// Starts at 0 and is never read back from the RCS.
        /// </summary>
        private int currentDynamicLinMode;

        #endregion

        #region IMotionFeatureExternalBase: External base

        public IReadOnlyDictionary<string, object> GetExternalBaseApplicationData(IFrame baseFrame, ExternalBaseMode mode)
        {
            // Keys compare case-insensitively, so "robot" finds the Robot entry. Gen mode adds the
            // conveyor base frame, looked up with base number -1, and the planner's
            // NextPlannedMotion at call time.
            var applicationData = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);

            applicationData.Add("Robot", RobotController.RootNode.Component);
            applicationData.Add("MotionExecution", this);
            applicationData.Add("Conveyor", motionPlanner.ToolBaseHelper.GetConveyor(baseFrame));

            // Will be filled when a function generator is initialized.
            if (mode == ExternalBaseMode.Gen)
            {
                applicationData.Add("ConveyorBase", motionPlanner.ToolBaseHelper.GetBaseFrameFromFrame(baseFrame, -1));
                applicationData.Add("Motion", motionPlanner.NextPlannedMotion);
            }

            return applicationData;
        }

        #endregion

        #region IMotionFeatureFunctionGeneratorDataProvider

        public event EventHandler TechValuesChanged;

        public double[] GetTechValues()
        {
            // Returns the cached array itself. Each update replaces the array with a new one, so a
            // caller keeps the values of the update it read.
            return currentTechValues;
        }

        private double[] RequestTechValuesFromRcs()
        {
            IList<double> data = new List<double>();
            // Throws when TECHVAL cannot be read; exactly the first six returned values are
            // copied.
            if (!RrsLandaliaMotionController.GetMotionData("TECHVAL", out int _, out int status, out data))
            {
                throw new InvalidOperationException("Failed to request TECHVAL from the RCS module.");
            }

            return new double[6]
            {
                data[0],
                data[1],
                data[2],
                data[3],
                data[4],
                data[5],
            };
        }

        private void UpdateTechValues()
        {
            if (IsVcMotionExecution || IsKss85RcsModule)
            {
                return;
            }

            currentTechValues = RequestTechValuesFromRcs();
            TechValuesChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Six zeros until the first RCS step updates it.
        /// </summary>
        private double[] currentTechValues = new double[6];

        #endregion

        #region IMotionFeatureFunctionGenerator

        public void InitializeFunctionGenerators(IEnumerable<IFunctionGeneratorParameterSet> parameterSets)
        {
            functionGeneratorHelper.InitializeFunctionGenerators(parameterSets);
        }

        public void UpdateFunctionGenerators(FunctionGeneratorUpdateReason updateReason, IFunctionGeneratorParameterSet parameterSet)
        {
            functionGeneratorHelper.UpdateFunctionGenerators(updateReason, parameterSet);
        }

        #endregion

        #region IMotionFeatureMotionMode

        public IReadOnlyList<string> GetSupportedMotionModes()
        {
            // MotionModes derives the list from the Landalia controller, with a delegate that
            // returns MotionModes.All.
            return MotionModes.GetSupportedMotionModes(RrsLandaliaMotionController, () => MotionModes.All);
        }

        public string GetCurrentMotionMode()
        {
            // Filled lazily: the first call reads the mode from the RCS, or uses Standard on VC.
            // Later calls return the cached string until SetMotionMode changes it.
            if (string.IsNullOrEmpty(currentMotionMode))
            {
                currentMotionMode = IsVcMotionExecution ? MotionModes.Standard : GetActualMotionModeFromRcs();
            }

            return currentMotionMode;
        }

        public void SetMotionMode(string motionMode)
        {
            // VC stores any string unchecked. Otherwise the name must appear in the supported
            // list, compared case-insensitively, or InvalidOperationException is thrown. Its
            // upper-case form then picks the RCS mode. The cache changes only when the RCS accepts
            // the mode. Example: "dynamic" passes the check, maps to MVD and is stored as
            // "dynamic".
            if (IsVcMotionExecution)
            {
                currentMotionMode = motionMode;
                return;
            }

            if (!IsMotionModeSupported(motionMode))
            {
                throw new InvalidOperationException(string.Format(Resources.MotionModeNotSupported, motionMode));
            }

            bool modeSet;
            switch (motionMode.ToUpperInvariant())
            {
                case "STANDARD":
                    modeSet = RrsLandaliaMotionController.SetMotionMode(RrsMotionMode.MVP, out int statusCode);
                    break;

                case "DYNAMIC":
                    modeSet = RrsLandaliaMotionController.SetMotionMode(RrsMotionMode.MVD, out statusCode);
                    break;

                case "PATH":
                    modeSet = RrsLandaliaMotionController.SetMotionMode(RrsMotionMode.MVPT, out statusCode);
                    break;

                case "ECO":
                    modeSet = RrsLandaliaMotionController.SetMotionMode(RrsMotionMode.MVE, out statusCode);
                    break;

                // A supported name outside these four cases ends here and throws
                // NotSupportedException.
                default:
                    throw new NotSupportedException($"Motion mode {motionMode} is not supported.");
            }

            if (modeSet)
            {
                currentMotionMode = motionMode;
            }
        }

        private bool IsMotionModeSupported(string motionMode)
        {
            return GetSupportedMotionModes().Any(supportedMotionMode => motionMode.Equals(supportedMotionMode, StringComparison.InvariantCultureIgnoreCase));
        }

        private string GetActualMotionModeFromRcs()
        {
            // A failed read and any code other than 0 to 3 both fall back to Standard.
            if (!RrsLandaliaMotionController.GetActualMotionMode(out int _, out int currentModus))
            {
                return MotionModes.Standard;
            }

            switch (currentModus)
            {
                case 0:
                    return MotionModes.Standard;

                case 1:
                    return MotionModes.Dynamic;

                case 2:
                    return MotionModes.Path;

                case 3:
                    return MotionModes.Eco;

                default:
                    return MotionModes.Standard;
            }
        }

        private string currentMotionMode;

        #endregion

        #region IMotionFeaturePalletizingMode

        public PalletizingMode GetDefaultPalletizingMode()
        {
            ISimComponent component = RobotController?.Node?.Component;
            // Ccs only when a provider exists and reports the robot's component as palletizing;
            // without a component or provider the default is Off.
            if (component != null && MachineInfoProvider != null && MachineInfoProvider.IsPalletizingRobot(component))
            {
                return PalletizingMode.Ccs;
            }

            return PalletizingMode.Off;
        }

        /// <summary>
        /// A no-op for VC execution or without a Landalia controller, so the stored mode stays at
        /// its last RCS value. The mode is stored before sending, and the RCS result is ignored.
        /// </summary>
        public void SetPalletizingMode(PalletizingMode value)
        {
            if (IsVcMotionExecution || RrsLandaliaMotionController == null)
            {
                return;
            }

            if (value == currentPalletizingMode)
            {
                return;
            }

            currentPalletizingMode = value;
            // Ccs is sent as 1 and every other mode as 0.
            if (value == PalletizingMode.Ccs)
            {
                RrsLandaliaMotionController.SelectPalMode(1, out int _);
            }
            else
            {
                RrsLandaliaMotionController.SelectPalMode(0, out int _);
            }
        }

        /// <summary>
        /// Set to Off in the constructor and compared against each new value, so an unchanged mode
        /// is not sent again.
        /// </summary>
        private PalletizingMode currentPalletizingMode;

        #endregion

        #region IMotionFeatureSpeedOverride

        public void SetSpeedOverride(double newSpeed)
        {
            // LastSetSpeedOverride records every request, even on VC, where the call only writes a
            // message. When the robot is idle, the override is applied at once through
            // Dispatcher.Invoke, which blocks while movingLock is held. When it is moving, a
            // one-shot handler is attached. On 8.5 modules it applies the override before the next
            // motion type selection, effective at the next target. On other modules it applies it
            // before the next step with becomesEffectiveAtNextTarget false.
            LastSetSpeedOverride = newSpeed;
            if (IsVcMotionExecution)
            {
                WriteMessage(string.Format(Resources.SetSpeedOverrideNotSupportedForVC, newSpeed));
                return;
            }

            lock (movingLock)
            {
                if (!isMoving)
                {
                    // Execute directly if robot is not moving.
                    Dispatcher.Invoke(() => RcsSetSpeedOverride(newSpeed, true));
                }
                else
                {
                    // Execute on event because robot is currutently moving.
                    if (IsKss85RcsModule)
                    {
                        // Override was sent via sendMotionData. Override will be applied in next motion segment for modules which do not provide/know the BeforeSelectMotionType event.
                        WriteMessage(string.Format(Resources.SetSpeedOverrideNotSupportedForThisRobot, newSpeed));
                        // Declared as null first so the lambda can refer to itself and unsubscribe
                        // on its first call; each registered handler therefore runs once.
                        EventHandler<RcsMotionCallEventArgs> onBeforeSelectMotionType = null;
                        onBeforeSelectMotionType = (o, args) =>
                        {
                            RcsMotionEvents.BeforeSelectMotionType -= onBeforeSelectMotionType;
                            RcsSetSpeedOverride(newSpeed, true);
                        };
                        RcsMotionEvents.BeforeSelectMotionType += onBeforeSelectMotionType;
                    }
                    else
                    {
                        // Same one-shot pattern, on BeforeGetNextStep.
                        EventHandler<RcsMotionCallEventArgs> onBeforeGetNextStep = null;
                        onBeforeGetNextStep = (o, args) =>
                        {
                            RcsMotionEvents.BeforeGetNextStep -= onBeforeGetNextStep;
                            RcsSetSpeedOverride(newSpeed, false);
                        };
                        RcsMotionEvents.BeforeGetNextStep += onBeforeGetNextStep;
                    }
                }
            }
        }

        /// <summary>
        /// Sets velocity in mm/s or rad/s for given profile and switches to that motion profile.      
        /// </summary>
        public void SetApplicationVelocity(bool mode, double velocity)
        {
            // Does nothing when the direct commands do not support the application speed.
            if (DirectRcsCommands.IsSetApplicationSpeedSupported())
            {
                DirectRcsCommands.SetApplicationSpeed(mode, velocity);
            }
        }

        private void RcsSetSpeedOverride(double newSpeed, bool becomesEffectiveAtNextTarget)
        {
            // Workaround - use sendMotionData instead of setSpeedOverride if SetAppOverride is supported.
            // Reason: Current RRS service implementation is using SetAppVelMode to change ov_pro within motion segements.
            // Otherwise (none end if blend segment read ahead) the method does not have any effect.
            if (DirectRcsCommands.IsSetApplicationOverrideSupported())
            {
                // On this path becomesEffectiveAtNextTarget is ignored; only the controller
                // fallback below receives it.
                DirectRcsCommands.SetApplicationOverride(newSpeed);
            }
            else
            {
                RrsMotionController.SetSpeedOverride(newSpeed, becomesEffectiveAtNextTarget, true);
            }
        }

        /// <summary>
        /// Null until the first SetSpeedOverride call.
        /// </summary>
        public double? LastSetSpeedOverride { get; private set; }

        #endregion IMotionFeatureSpeedOverride

        #region IMotionFeatureSplineMotionProfile

        public SplineMotionProfile GetCurrentSplineMotionProfile()
        {
            return currentSplineMotionProfile;
        }

        public void SetSplineMotionProfile(SplineMotionProfile splineMotionProfile)
        {
            // Set RCS SPL_VEL_MODE only for ISimMotionEngine models.
            if (!IsVcMotionExecution && !RrsLandaliaMotionController.SelectSplineProfileType(GetRcsProfileType(splineMotionProfile), out int statusCode))
            {
                Logger.Warn($"Setting $SPL_VEL_MODE {splineMotionProfile} in RCS failed. StatusCode = {statusCode}");
            }
            currentSplineMotionProfile = splineMotionProfile;
        }

        private static SplineProfileType GetRcsProfileType(SplineMotionProfile splineMotionProfile)
        {
            // Smooth maps to Default and Trapezoid to Trapeze; any other value throws
            // ArgumentOutOfRangeException.
            switch (splineMotionProfile)
            {
                case SplineMotionProfile.Smooth:
                    return SplineProfileType.Default;

                case SplineMotionProfile.Trapezoid:
                    return SplineProfileType.Trapeze;

                default:
                    throw new ArgumentOutOfRangeException(nameof(splineMotionProfile), splineMotionProfile, null);
            }
        }

        private SplineMotionProfile currentSplineMotionProfile;

        #endregion

        #region IMotionFeatureSplineVelocityRestrictions

        public ISplineVelocityRestrictions GetVelocityRestrictions()
        {
            return currentSplineVelocityRestrictions;
        }

        public void SetVelocityRestrictions(ISplineVelocityRestrictions value)
        {
            // The RCS is updated before the field is replaced because
            // SetRcsSplineVelocityRestriction compares against the current restrictions. With the
            // steps swapped, nothing would ever be sent.
            if (!IsVcMotionExecution)
            {
                SetRcsSplineVelocityRestriction(value);
            }
            currentSplineVelocityRestrictions = value;
        }

        private static SplVelRestrictionParameterValue GetValueFromActivatedFlag(bool activated)
        {
            if (!activated)
            {
                return SplVelRestrictionParameterValue.Off;
            }

            return SplVelRestrictionParameterValue.On;
        }

        private void SetRcsSplineVelocityRestriction(ISplineVelocityRestrictions value)
        {
            // Sends only the flags that differ from the current restrictions, with one
            // SelectSplVelRestriction call per changed flag out of nine. Example: if only
            // CartesianJerkActivated changes from false to true, a single On is sent for
            // CartesianJerk.
            if (currentSplineVelocityRestrictions.OrientationVelocityActivated != value.OrientationVelocityActivated)
            {
                SetRcsSplineVelocityRestriction(SplVelRestrictionParameterNumber.OrientationVelocity, GetValueFromActivatedFlag(value.OrientationVelocityActivated));
            }

            if (currentSplineVelocityRestrictions.CartesianAccelerationActivated != value.CartesianAccelerationActivated)
            {
                SetRcsSplineVelocityRestriction(SplVelRestrictionParameterNumber.CartesianAcceleration, GetValueFromActivatedFlag(value.CartesianAccelerationActivated));
            }

            if (currentSplineVelocityRestrictions.OrientationAccelerationActivated != value.OrientationAccelerationActivated)
            {
                SetRcsSplineVelocityRestriction(SplVelRestrictionParameterNumber.OrientationAcceleration, GetValueFromActivatedFlag(value.OrientationAccelerationActivated));
            }

            if (currentSplineVelocityRestrictions.CartesianJerkActivated != value.CartesianJerkActivated)
            {
                SetRcsSplineVelocityRestriction(SplVelRestrictionParameterNumber.CartesianJerk, GetValueFromActivatedFlag(value.CartesianJerkActivated));
            }

            if (currentSplineVelocityRestrictions.OrientationJerkActivated != value.OrientationJerkActivated)
            {
                SetRcsSplineVelocityRestriction(SplVelRestrictionParameterNumber.OrientationJerk, GetValueFromActivatedFlag(value.OrientationJerkActivated));
            }

            if (currentSplineVelocityRestrictions.RobotAxesAccelerationActivated != value.RobotAxesAccelerationActivated)
            {
                SetRcsSplineVelocityRestriction(SplVelRestrictionParameterNumber.RobotAxesAcceleration, GetValueFromActivatedFlag(value.RobotAxesAccelerationActivated));
            }

            if (currentSplineVelocityRestrictions.RobotAxesJerkActivated != value.RobotAxesJerkActivated)
            {
                SetRcsSplineVelocityRestriction(SplVelRestrictionParameterNumber.RobotAxesJerk, GetValueFromActivatedFlag(value.RobotAxesJerkActivated));
            }

            if (currentSplineVelocityRestrictions.ExternalAxesAccelerationActivated != value.ExternalAxesAccelerationActivated)
            {
                SetRcsSplineVelocityRestriction(SplVelRestrictionParameterNumber.ExternalAxesAcceleration, GetValueFromActivatedFlag(value.ExternalAxesAccelerationActivated));
            }

            if (currentSplineVelocityRestrictions.ExternalAxesJerkActivated != value.ExternalAxesJerkActivated)
            {
                SetRcsSplineVelocityRestriction(SplVelRestrictionParameterNumber.ExternalAxesJerk, GetValueFromActivatedFlag(value.ExternalAxesJerkActivated));
            }
        }

        private void SetRcsSplineVelocityRestriction(SplVelRestrictionParameterNumber parameterNumber, SplVelRestrictionParameterValue parameterValue)
        {
            // A rejected parameter is logged, and the remaining flags are still sent.
            if (!RrsLandaliaMotionController.SelectSplVelRestriction(parameterNumber, parameterValue, out int statusCode))
            {
                Logger.Warn($"Setting $SPL_VEL_RESTR {parameterNumber} to {parameterValue} in RCS failed. StatusCode = {statusCode}");
            }
        }

        /// <summary>
        /// The first SetVelocityRestrictions call sends only the flags that differ from this
        /// default.
        /// </summary>
        private ISplineVelocityRestrictions currentSplineVelocityRestrictions = SplineVelocityRestrictions.Default;

        #endregion

        #region IMotionFeatureTick

        /// <summary>
        /// Allows to receive motion information for every RCS tick.
        /// </summary>
        public event EventHandler Tick
        {
            add
            {
                // Both accessors run under tickRegistration: the first subscriber starts the 12 ms
                // schedule, and removing the last one stops it.
                lock (tickRegistration)
                {
                    tick += value;
                    if (tick != null)
                    {
                        RegisterTick();
                    }
                }
            }

            remove
            {
                lock (tickRegistration)
                {
                    tick -= value;
                    if (tick == null)
                    {
                        UnregisterTick();
                    }
                }
            }
        }

        private void OnRcsInterpolationEnd()
        {
            // TimeTracker calls this at the end of each RCS interpolation. While ticks are
            // registered, it raises Tick in addition to the simulation schedule.
            if (tickRegistered)
            {
                tick?.Invoke(this, EventArgs.Empty);
            }
        }

        private void RegisterTick()
        {
            // Registration is idempotent through tickRegistered. The first callback is aligned to
            // the next 12 ms boundary of simulation time.
            if (tickRegistered)
            {
                return;
            }

            Application.Simulation.ScheduleCallback(GetNextTickSlice(), SimEventSchedulingOrder.Normal, OnSimulationTickCallback);
            tickRegistered = true;
        }

        /// <summary>
        /// Example: at 0.030 s elapsed, 0.030 / 0.012 = 2.5 truncates to 2, the next boundary is 3
        /// × 0.012 = 0.036, so the callback is scheduled 0.006 s ahead.
        /// </summary>
        private double GetNextTickSlice()
        {
            // Schedule in 12 ms slices
            return ((int)(Application.Simulation.Elapsed / RcsInterpolationTick) + 1) * RcsInterpolationTick - Application.Simulation.Elapsed;
        }

        private void OnSimulationTickCallback(double simulationtime)
        {
            // Each callback raises Tick and schedules the next one a fixed 12 ms later; once
            // tickRegistered is false, nothing is rescheduled and the chain ends.
            if (!tickRegistered)
            {
                return;
            }
            tick?.Invoke(this, EventArgs.Empty);
            Application.Simulation.ScheduleCallback(RcsInterpolationTick, SimEventSchedulingOrder.Normal, OnSimulationTickCallback);
        }

        private void UnregisterTick()
        {
            // Only clears the flag. The pending simulation callback still fires but returns
            // without acting.
            tickRegistered = false;
        }

        /// <summary>
        /// Subscriber list behind the Tick event, changed only under tickRegistration.
        /// </summary>
        private EventHandler tick;

        private bool tickRegistered;

        private readonly object tickRegistration = new object();

        #endregion

    }
}
