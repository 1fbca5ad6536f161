/*
 * Keeps the visibility of every position frame in the world in step with the active program. A
 * frame is shown only if it belongs to the active program, either directly or through a position
 * statement, and is not in the interaction ignore set. Initialize hooks context, program,
 * connection, readiness, synchronization and simulation events, each of which funnels into
 * UpdatePositionVisibility, and subscribes to begin and end interaction messages; Exit removes the
 * same handlers. A begin message that targets a robot root fills the ignore set with joint
 * positions and snapshots their joint values. The matching end message writes those values back
 * and empties the set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using Landalia.Logging;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Conversion;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Statements;
using SimulationStateChangedEventArgs = LanviTix.ProgrammingCore.SimulationStateChangedEventArgs;
using Caliburn.Micro;

namespace LanviTix.Programming
{
    /// <summary>
    /// Plugin that handles showing and hiding of position frames.
    /// </summary>
    [Export(typeof(IPlugin)), Export(typeof(IPositionHandling))]
    public partial class PositionHandling : IPlugin, IPositionHandling, Caliburn.Micro.IHandle<BeginInteractionMessage>, Caliburn.Micro.IHandle<EndInteractionMessage>
    {
        /// <summary>
        /// One logger shared by all instances; it traces interaction start and end and the timing
        /// and counts of each visibility update.
        /// </summary>
        private static readonly ILogger Logger = LoggerFactory.GetLogger<PositionHandling>();

        /// <summary>
        /// Initializes a new instance of the <see cref="PositionHandling"/> class.
        /// </summary>
        [ImportingConstructor]
        public PositionHandling(
            IApplication application,
            Caliburn.Micro.IEventAggregator eventAggregator,
            IApplicationContext applicationContext,
            IRenderService renderService,
            IProgrammingEnvironment programmingEnvironment)
        {
            this.Application = application;
            this.EventAggregator = eventAggregator;
            this.ApplicationContext = applicationContext;
            this.RenderService = renderService;
            this.ProgrammingEnvironment = programmingEnvironment;

            // Starts as an empty set so UpdatePositionVisibility can call Contains before any
            // interaction has happened.
            this.interactionIgnoreJointPositions = new HashSet<IPositionFrame>();
        }

        /// <inheritdoc />
        public void Handle(BeginInteractionMessage message)
        {
            // For any target that is not a robot root, the ignore set and backups are reset, so
            // state from an earlier interaction is not carried into this one.
            if (!IsRobRootManipulationTarget(message.Target))
            {
                this.interactionIgnoreJointPositions = new HashSet<IPositionFrame>();
                this.jointPositionBackups = null;
                return;
            }

            // Only position frames among the target objects are kept; joint positions in this list
            // stay visible during the interaction.
            var targetObjects = message.Target?.TargetObjects?.OfType<IPositionFrame>().ToList();

            // Example: joint positions A, B and C exist and the target objects contain B, so the
            // ignore set becomes {A, C}.
            var ignore = new HashSet<IPositionFrame>();
            foreach (var position in GetAllPositions().Where(p => p.IsJointsPosition()))
            {
                if (targetObjects is null || !targetObjects.Contains(position))
                {
                    ignore.Add(position);
                }
            }

            this.interactionIgnoreJointPositions = ignore;
            // Each ignored frame's joint values are snapshotted now, before manipulation starts,
            // so that the end message can write them back.
            this.jointPositionBackups = this.interactionIgnoreJointPositions.Select(p => new PositionBackup(p)).ToList();

            // Applies the new ignore set at once, hiding the ignored joint positions.
            UpdatePositionVisibility();
            Logger.Trace(
                $"Start interaction with {this.interactionIgnoreJointPositions.Count} ignored joint position frames.");
        }

        /// <inheritdoc />
        public void Handle(EndInteractionMessage message)
        {
            // The field is read and cleared before restoring, so a second end message without a
            // new begin restores nothing.
            var backups = this.jointPositionBackups;
            this.jointPositionBackups = null;

            // Null when no begin message was handled or when the last one was for a target that is
            // not a robot root.
            if (backups is not null)
            {
                foreach (var backup in backups)
                {
                    backup.Restore();
                }
            }

            // Emptying the set makes every position of the active program eligible to be shown
            // again.
            this.interactionIgnoreJointPositions = new HashSet<IPositionFrame>();

            UpdatePositionVisibility();
            Logger.Trace("End interaction.");
        }

        /// <inheritdoc />
        public void Initialize()
        {
            this.ApplicationContext.ContextChanged += this.OnApplicationContextChanged;
            this.ProgrammingEnvironment.ActiveProgramChanged += this.OnActiveProgramChanged;
            this.ProgrammingEnvironment.ActiveOnlineConnectionChanged += this.OnOnlineConnectionChanged;
            this.ProgrammingEnvironment.IsActiveProgramManagerReadyChanged += this.OnIsActiveProgramManagerReadyChanged;
            this.ProgrammingEnvironment.ProgramSynchronizationStateChanged +=
                this.OnProgramSynchronizationStateChanged;

            this.ProgrammingEnvironment.SimulationControl.SimulationStateChanged += this.OnSimulationStateChanged;

            // Registers this instance for the BeginInteractionMessage and EndInteractionMessage
            // handlers.
            this.EventAggregator.Subscribe(this);
        }

        /// <inheritdoc />
        public void Exit()
        {
            // Mirrors Initialize, removing exactly the handlers added there.
            this.ApplicationContext.ContextChanged -= this.OnApplicationContextChanged;
            this.ProgrammingEnvironment.ActiveProgramChanged -= this.OnActiveProgramChanged;
            this.ProgrammingEnvironment.ActiveOnlineConnectionChanged -= this.OnOnlineConnectionChanged;
            this.ProgrammingEnvironment.IsActiveProgramManagerReadyChanged -= this.OnIsActiveProgramManagerReadyChanged;
            this.ProgrammingEnvironment.ProgramSynchronizationStateChanged -=
                this.OnProgramSynchronizationStateChanged;
            this.ProgrammingEnvironment.SimulationControl.SimulationStateChanged -= this.OnSimulationStateChanged;

            this.EventAggregator.Unsubscribe(this);
        }

        /// <summary>
        /// Updates the visibility of all position frames.
        /// </summary>
        public void UpdatePositionVisibility()
        {
            // Used only to report the duration in the trace message.
            var stopwatch = Stopwatch.StartNew();

            // Computed once per update; it is a hash set or an empty array, so the Contains calls
            // in the loop stay cheap.
            var activePositions = GetActiveProgramPositions();

            int visibleCount = 0;
            int hiddenCount = 0;
            foreach (var position in GetAllPositions())
            {
                // Rule: shown only if the frame is in the active program and not ignored. Example:
                // a frame of the active program is hidden while it is in the ignore set and shown
                // again after the end message; frames of other programs are always hidden.
                position.IsVisible =
                    activePositions.Contains(position) && !this.interactionIgnoreJointPositions.Contains(position);

                if (position.IsVisible)
                {
                    visibleCount++;
                }
                else
                {
                    hiddenCount++;
                }
            }

            // A single render request after all frames have been updated, not one per frame.
            this.RenderService.RequestRender();

            stopwatch.Stop();
            Logger.Trace(
                $"{nameof(this.UpdatePositionVisibility)}: {stopwatch.Elapsed.TotalMilliseconds} ms, {visibleCount} visible, {hiddenCount} hidden, {nameof(this.ActiveProgram)}={this.ActiveProgram?.Name}.");
        }

        /// <summary>
        /// Determines whether the target is a robot component with an executor or the world node of such a robot.
        /// </summary>
        private static bool IsRobRootManipulationTarget(IManipulationTarget? manipulationTarget)
        {
            // Needs exactly one target object; a null target or a null object list gives false.
            if (manipulationTarget?.TargetObjects is null || manipulationTarget.TargetObjects.Count() != 1)
                return false;

            // TCP manipulation targets never count, even when their object belongs to a robot.
            if (manipulationTarget is IRobotTcpManipulationTarget)
                return false;

            var targetObject = manipulationTarget.TargetObjects.FirstOrDefault();
            // A component that has an executor qualifies directly.
            if (targetObject is ISimComponent component)
            {
                if (component.GetKrlExecutor() is not null)
                    return true;
            }

            // A node qualifies only if it is its robot controller's world node; any other node of
            // the same robot gives false.
            if (targetObject is ISimNode node)
            {
                if (node.Component?.GetKrlExecutor() is not null) // If target is landalia robot node with executor
                {
                    // Only need the manipulation of the root node
                    var rootNode = node.Component.GetRobot()?.RobotController?.RobotWorldNode;
                    return rootNode is not null && rootNode == node;
                }
            }

            return false;
        }

        private void OnProgramSynchronizationStateChanged(object? sender,
            ManagedProgramSynchronizationStateChangedEventArgs e)
        {
            // Works on the underlying program; a missing or invalid program ends the handler.
            var p = e.Program?.OriginalProgram;
            if (p is null || !p.IsValid)
                return;

            // Only the active program reaching Synchronized triggers a refresh; synchronization
            // changes of other programs are ignored.
            if (p == this.ActiveProgram && e.Program.SynchronizationState == SynchronizationState.Synchronized)
            {
                this.UpdatePositionVisibility();
            }
        }

        /// <summary>
        /// This handler and the ones below recompute visibility on every event, with no filtering.
        /// </summary>
        private void OnSimulationStateChanged(object? sender, SimulationStateChangedEventArgs e)
        {
            this.UpdatePositionVisibility();
        }

        private void OnIsActiveProgramManagerReadyChanged(object? sender, EventArgs e)
        {
            this.UpdatePositionVisibility();
        }

        private void OnOnlineConnectionChanged(object? sender, EventArgs e)
        {
            this.UpdatePositionVisibility();
        }

        private void OnActiveProgramChanged(object? sender, EventArgs e)
        {
            this.UpdatePositionVisibility();
        }

        private void OnApplicationContextChanged(object? sender, EventArgs e)
        {
            this.UpdatePositionVisibility();
        }

        /// <summary>
        /// A lazy iterator that walks valid components, then the first executor of each, then its
        /// valid programs, then their valid positions. Each enumeration walks the world again.
        /// </summary>
        private IEnumerable<IPositionFrame> GetAllPositions()
        {
            // With no world loaded it yields nothing, so an update then only requests a render.
            if (this.Application.World == null)
            {
                yield break;
            }

            foreach (var component in this.Application.World.Components.Where(c => c.IsValid))
            {
                // Only the first executor behavior of a component is considered.
                var executor = component.Behaviors.OfType<IExecutor>().FirstOrDefault();
                if (executor is not null && executor.IsValid)
                {
                    foreach (var program in executor.Programs.Where(p => p.IsValid))
                    {
                        foreach (var position in program.Positions.Where(p => p.IsValid))
                        {
                            yield return position;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unites the program's own valid positions with those referenced by position statements
        /// anywhere in it. With no active program it returns an empty array, which hides every
        /// frame.
        /// </summary>
        private ICollection<IPositionFrame> GetActiveProgramPositions()
        {
            var program = this.ActiveProgram;
            if (program == null)
            {
                return Array.Empty<IPositionFrame>();
            }

            // Initial capacity of 30; the set grows as needed.
            var result = new HashSet<IPositionFrame>(30);

            foreach (var position in program.Positions.Where(p => p.IsValid))
            {
                result.Add(position);
            }

            foreach (var positionStatement in program.GetAllStatements().OfType<IPositionStatement>())
            {
                // Positions referenced by statements are added as well, so they are shown even
                // when they are missing from the program's own position list.
                foreach (var position in positionStatement.Positions.Where(p => p.IsValid && !result.Contains(p)))
                {
                    result.Add(position);
                }
            }

            return result;
        }

        /// <summary>
        /// Null when there is no active program or when it is invalid; callers treat both cases as
        /// no active program.
        /// </summary>
        private IProgram? ActiveProgram
        {
            get
            {
                var p = this.ProgrammingEnvironment.ActiveProgram?.OriginalProgram;
                if (p is null || !p.IsValid)
                    return null;

                return p;
            }
        }

        /// <summary>
        /// Gets the application.
        /// </summary>
        public IApplication Application { get; }

        /// <summary>
        /// Gets the event aggregator.
        /// </summary>
        public Caliburn.Micro.IEventAggregator EventAggregator { get; }

        /// <summary>
        /// Gets the application context.
        /// </summary>
        public IApplicationContext ApplicationContext { get; }

        /// <summary>
        /// Gets the render service.
        /// </summary>
        public IRenderService RenderService { get; }

        /// <summary>
        /// Gets the programming environment.
        /// </summary>
        public IProgrammingEnvironment ProgrammingEnvironment { get; }

        /// <summary>
        /// Frames hidden during an interaction. The field is always replaced with a new set and
        /// never changed in place.
        /// </summary>
        private HashSet<IPositionFrame> interactionIgnoreJointPositions;
        /// <summary>
        /// Set only during an interaction that targets a robot root; null otherwise.
        /// </summary>
        private List<PositionBackup>? jointPositionBackups;

        /// <summary>
        /// Snapshot of one frame's joint values, taken at construction.
        /// </summary>
        private class PositionBackup
        {
            public PositionBackup(IPositionFrame positionFrame)
            {
                this.PositionFrame = positionFrame;
                // Converts the frame's current position parts into the joint model at the time of
                // the backup.
                this.OriginalPosition = positionFrame.ToKrlModelJoints(positionFrame.GetPositionParts());
            }

            private BelneVel.Krl2.DataModel.IKrlE6Axis OriginalPosition { get; }

            private IPositionFrame PositionFrame { get; }

            public void Restore()
            {
                // Writes the snapshot back into the same frame.
                this.PositionFrame.FillPosition(this.OriginalPosition);
            }
        }
    }
}
