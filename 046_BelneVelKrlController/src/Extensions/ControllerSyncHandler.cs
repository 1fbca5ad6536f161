/*
 * Provides the cooperation system calls that let several KRL controllers work together: program
 * and motion sync points, shared workspaces, and remote commands and reads on another controller.
 * Sync points are sync labels obtained from the shared IRoboTeamSyncManager. Each controller sets
 * its own part of a label and then blocks on the wait handles of the partners whose bits are set
 * in the cooperation bit mask. Workspaces are per-id semaphores from the same manager, and the
 * ones this handler currently holds are tracked in takenWorkSpaces. Blocking waits are published
 * to the interpreter as a Wait whose release callback simulates a cancellation, so a reset or
 * cancel can free a blocked controller without failing the call.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Landalia.Logging;
using BelneVel.Krl2;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlController.Core;
using BelneVel.KrlController.Properties;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.Processing;
using BelneVel.KrlInterpreter.Processing.Statements;
using BelneVel.KrlInterpreter.Processing.SystemCalls;
using InterpreterType = BelneVel.KrlController.Core.InterpreterType;

namespace BelneVel.KrlController.Extensions
{
    /// <summary>
    /// Implements robot cooperation motions.
    /// </summary>
    [SystemCallProvider]
    [DebuggerDisplay("{GetDebuggerDisplayName()}")]
    public class ControllerSyncHandler : IMotionSyncHandler
    {
        #region Fields

        /// <summary>
        /// Maps cooperation index (the $COOP_KRC index) to a partner controller name.
        /// GetNamesToWaitFor reads it to turn bit masks into names, and the debugger display lists
        /// it.
        /// </summary>
        private readonly IDictionary<int, string> indexToName;

        /// <summary>
        /// Holds the sync label that SetAndWait is currently blocked on. If a real cancellation
        /// ends the wait, the field is not cleared, so the next SetAndWait call sets and waits on
        /// this same label again instead of creating one from its own sync id.
        /// </summary>
        private ISyncLabel activeSyncLabel;

        /// <summary>
        /// Records the workspace semaphores this controller has acquired, keyed by space id. The
        /// semaphore objects themselves come from SyncManager and are shared between controllers;
        /// this map only shows which of them this handler holds and must release.
        /// </summary>
        private readonly ConcurrentDictionary<int, SemaphoreSlim> takenWorkSpaces =
            new ConcurrentDictionary<int, SemaphoreSlim>();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerSyncHandler"/> class.
        /// </summary>
        public ControllerSyncHandler(
            KrlModelController krlController,
            CoopInfo coopInfo,
            IDictionary<int, string> indexToName,
            IRoboTeamSyncManager syncManager
            )
        {
            // The controller and cooperation info are required, and the handler's Name is taken
            // from the local name in the cooperation info. The sync manager and index map are
            // stored as given.
            this.Controller = krlController ?? throw new ArgumentNullException(nameof(krlController));
            this.CoopInfo = coopInfo ?? throw new ArgumentNullException(nameof(coopInfo));
            this.Name = coopInfo.LocalName;
            this.SyncManager = syncManager;
            this.indexToName = indexToName;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the address of the handler.
        /// Generally this is the ip
        /// </summary>
        public string Address => this.CoopInfo.LocalAddress;

        /// <summary>
        /// Gets the controller.
        /// </summary>
        public KrlModelController Controller { get; }

        /// <summary>
        /// Gets the coop information
        /// </summary>
        public CoopInfo CoopInfo { get; }

        /// <summary>
        /// Gets the name of the controller.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the synchronization.
        /// </summary>
        public IRoboTeamSyncManager SyncManager { get; }

        /// <summary>
        /// Gets the work spaces.
        /// </summary>
        public IDictionary<int, string> WorkSpaces { get; private set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Gets the motion sync metadata for the given cooperation index.
        /// </summary>
        public IDictionary<string, object> GetMotionSyncMetadata(int cooperationIndex)
        {
            // The result is empty when the index resolves to no controller, or to one that is not
            // a KrlModelController; otherwise it has exactly the two entries added below.
            var data = new Dictionary<string, object>(2);
            // GetController looks the partner up by name first and falls back to its address.
            var ctrl = this.GetController(cooperationIndex) as KrlModelController;
            if (ctrl != null)
            {
                data.Add("MotionExecution", ctrl.MotionExecution);
                data.Add("Controller", ctrl);
            }
            return data;
        }

        /// <summary>
        /// Implements the blocking side of a motion sync: the MotionSync built by SyncCommand is
        /// attached to the next motion, and this handler is called with it when that motion runs.
        /// </summary>
        public void WaitForMotionSync(IInvocationContext invocationContext, IMotionSync motionSync)
        {
            if (invocationContext == null) throw new ArgumentNullException(nameof(invocationContext));
            if (motionSync == null) throw new ArgumentNullException(nameof(motionSync));

            // Unless the current step disables the advance-run stop, all queued motions finish
            // first, so the robot is physically at the sync point before it reports itself there.
            if (!invocationContext.CurrentStep.DeactivateAdvanceRunStop)
                invocationContext.MotionQueue.Wait.WaitForCompletedMotion(invocationContext.CancellationToken, true);

            // The sync id and bit mask carried by the motion sync decide which label is set and
            // which partners are waited for.
            this.SetAndWait(invocationContext, motionSync.SyncId, motionSync.CooperationBitMask, WaitType.MotionSync);
        }

        /// <summary>
        /// Cancels the sync point.
        /// </summary>
        [SystemCall("CANCELPROGSYNC", "EXTFCTP RET_C_PSYNC_E CANCELPROGSYNC (CANCEL_PSYNC_E CMD:IN,CHAR ID_NAME[64]:IN)")]
        public EnumValue CancelProgSync(
            IInvocationContext context,
            EnumValue cancelType,
            IArray idArray)
        {
            // CANCEL_ID resets only this controller's part of one named label; the enum and id are
            // compared ignoring case.
            if (string.Equals(cancelType.StringValue, "CANCEL_ID", StringComparison.OrdinalIgnoreCase))
            {
                var id = idArray.GetStringValue();
                var label = this.SyncManager.GetLabel(this.Name, id);
                if (label == null)
                {
                    // An unknown id is reported to the KRL program as ID_INVALID rather than
                    // thrown.
                    Logger.Trace(this.Name + " could not find the sync point '" + id + "'.");
                    return new EnumValue("ID_INVALID");
                }
                label.Reset(this.Name);

                Logger.Trace(this.Name + " canceled sync point '" + id + "'.");
                return new EnumValue("CANCEL_OK");
            }

            // CANCEL_ALL hands the reset of every label for this controller to the sync manager,
            // and its boolean result picks between the two return values below.
            if (string.Equals(cancelType.StringValue, "CANCEL_ALL", StringComparison.OrdinalIgnoreCase))
            {
                if (this.SyncManager.ResetAllSyncLabels(this.Name))
                    return new EnumValue("CANCEL_ERROR");

                return new EnumValue("NO_SYNCS");
            }

            // Any other cancel type yields UNKNOWN without changing any label.
            return new EnumValue("UNKNOWN");
        }

        /// <summary>
        /// Returns the names of all configured partners, in the dictionary's own order.
        /// </summary>
        public IEnumerable<string> GetConfiguredControllerNames()
        {
            return this.indexToName.Values;
        }

        /// <summary>
        /// Checks to see whether this handler has a work space
        /// </summary>
        public bool HasWorkspace(int spaceId) => this.takenWorkSpaces.ContainsKey(spaceId);

        /// <summary>
        /// Allows one controller to send a command to another
        /// </summary>
        [SystemCall("REMOTECMD", "EXTFCTP BOOL REMOTECMD(CHAR IP_ADDR[24] :IN,CHAR CMD[128] :IN)")]
        public bool RemoteCommand(
            IInvocationContext context,
            IArray addressArray,
            IArray commandArray)
        {
            // REMOTECMD and REMOTEREAD share the same preamble: the address string is resolved to
            // another handler through the sync manager.
            if (context == null) throw new ArgumentNullException(nameof(context));
            if (addressArray == null) throw new ArgumentNullException(nameof(addressArray));
            if (commandArray == null) throw new ArgumentNullException(nameof(commandArray));

            var address = addressArray.GetStringValue();
            var target = this.SyncManager.GetSyncHandler(address);
            // An address with no registered handler becomes an interpreter error for the KRL
            // program.
            if (target == null)
                throw new InterpreterException(
                    InterpreterError.AddressNotAvailable(address));

            // Addressing the local controller itself is rejected as an invalid argument.
            if (target == this)
                throw new InvalidInvocationException(
                    new InterpreterError(ErrorType.InvalidArgument, Resources.InvalidArgumentLocalHost));

            var command = commandArray.GetStringValue();

            // Whether the command is an interpreter action (RUN, STOP and so on), an assignment or
            // a WAIT FOR is decided in ExecuteRemoteCommand.
            return this.ExecuteRemoteCommand(context, target, command);
        }

        /// <summary>
        /// Allows one controller to read a variable from another
        /// </summary>
        [SystemCall(
            "REMOTEREAD",
            "EXTFCTP CHAR[256] REMOTEREAD(CHAR IP_ADDR[24] :IN, CHAR VARIABLE[128] :IN, INT  ERROR :OUT)")]
        public IArray RemoteRead(
            IInvocationContext context,
            IArray addressArray,
            IArray variableArray,
            IMemoryValue error)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            if (addressArray == null) throw new ArgumentNullException(nameof(addressArray));
            if (variableArray == null) throw new ArgumentNullException(nameof(variableArray));

            // The target is resolved and validated exactly as in RemoteCommand.
            var address = addressArray.GetStringValue();
            var target = this.SyncManager.GetSyncHandler(address);
            if (target == null)
                throw new InterpreterException(
                    InterpreterError.AddressNotAvailable(address));

            if (target == this)
                throw new InvalidInvocationException(
                    new InterpreterError(ErrorType.InvalidArgument, Resources.InvalidArgumentLocalHost));

            var expression = variableArray.GetStringValue();

            // For now read one coop at a time. 
            Logger.Trace(this.Name + " is reading " + expression + " form controller '" + target.Name + "'.");
            // The read runs synchronously on the target's expression interpreter, and its error
            // code is written into the caller's ERROR output.
            return target.LocalRead(expression, error);
        }

        /// <summary>
        /// Creates a sync point.
        /// </summary>
        [SystemCall("SYNCCMD", "EXTP SYNCCMD (SYNCTYPE SYNC_T :IN, CHAR ID_NAME[64] :IN, INT COOP_LIST :IN)")]
        public void SyncCommand(
            IInvocationContext context,
            EnumValue syncType,
            IArray idArray,
            int coopBitMask)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            if (idArray == null) throw new ArgumentNullException(nameof(idArray));

            // PROGSYNC is handled now, in ProgSync, while MOTIONSYNC is only attached to the next
            // motion; both keywords are matched ignoring case.
            if (string.Equals(syncType.StringValue, "PROGSYNC", StringComparison.OrdinalIgnoreCase))
            {
                var syncId = idArray.GetStringValue();
                this.ProgSync(context, syncId, coopBitMask);
            }
            else if (string.Equals(syncType.StringValue, "MOTIONSYNC", StringComparison.OrdinalIgnoreCase))
            {
                var syncId = idArray.GetStringValue();
                this.MotionSync(context, syncId, coopBitMask);
            }
            else
                throw new NotSupportedException("Sync wit type " + syncType.StringValue + " is not supported yet.");
        }

        /// <summary>
        /// Releases a workspace.
        /// </summary>
        [SystemCall("WSPACEGIVE", "EXTFCTP BOOL WSPACEGIVE (INT SPACEID : IN)")]
        public bool WorkspaceGive(IInvocationContext context, int spaceId)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));

            // The space id is checked before its name is looked up, and the first check also loads
            // the workspace table.
            this.EnsureWorkSpaceValid(context, spaceId);

            string spaceName = this.WorkSpaces[spaceId];
            Logger.Trace(this.Name + " enqueued release of '" + spaceName + "' into motion queue");
            // The release is registered as a motion action, so the semaphore is freed only when
            // motion execution reaches this point in the program, not while the advance run is
            // still ahead of the robot.
            context.RegisterMotionAction(() =>
                {
                    // Releasing happens only when this handler actually holds the workspace, so a
                    // second give, or a give without a take, leaves the shared semaphore's count
                    // unchanged.
                    if (!this.takenWorkSpaces.TryRemove(spaceId, out var semaphore)) return;
                    semaphore.Release();
                    Logger.Trace(this.Name + " released workspace '" + spaceName + "'.");
                });

            // Always reports success; the release itself happens later.
            return true;
        }

        /// <summary>
        /// Takes a workspace.
        /// </summary>
        [SystemCall("WSPACETAKE", "EXTFCTP BOOL WSPACETAKE(INT SPACEID: IN, INT ADVANCE: IN)")]
        public bool WorkspaceTake(IInvocationContext context, int spaceId, int advance)
        {
            if (context == null) throw new ArgumentNullException(nameof(context));
            this.EnsureWorkSpaceValid(context, spaceId);

            // Wait for other motions to complete.
            if (advance == 0 && !context.CurrentStep.DeactivateAdvanceRunStop)
                context.MotionQueue.Wait.WaitForCompletedMotion(context.CancellationToken, true);

            // With ADVANCE = 0 the call blocks after motions have completed and returns whether
            // the workspace was taken. Any other value enqueues the take as an asynchronous motion
            // action and returns false at once.
            if (advance == 0)
            {
                // Wait for the workSpace
                return this.TakeWorkspace(context, spaceId, context.CancellationToken);
            }
            this.EnqueueTakeWorkspace(context, spaceId);
            return false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Used for a PROGSYNC without the interpreter-wait bit: the label is created now, but this
        /// controller marks it as reached only when the motion queue executes the registered
        /// action.
        /// </summary>
        private void EnqueueMotionAction(IInvocationContext context, string syncId)
        {
            var syncLabel = this.SyncManager.InitializeSyncLabel(this.Name, syncId);

            IMotionAction action = context.RegisterMotionAction(
                () =>
                    {
                        syncLabel.Set(this.Name);
                        Logger.Trace(this.Name + " reached sync point '" + syncLabel.Id + "'.");
                    });

            // The action is linked to the label for this controller, so the sync manager can
            // associate the queued action with this controller's part of the label.
            syncLabel.SetMotionAction(this.Name, action);

            // The "enqueued" trace is written only if the action is still waiting in the queue
            // after registration.
            if (action.State == MotionActionState.Queued)
                Logger.Trace(this.Name + " enqueued sync point '" + syncLabel.Id + "' into motion queue.");
        }

        private void EnsureWorkSpaceValid(IInvocationContext context, int spaceId)
        {
            // A space id counts as valid only if it has a configured name that is not blank.
            bool IsWorkSpace(int id)
            {
                return this.WorkSpaces.TryGetValue(id, out var spaceName) && !string.IsNullOrWhiteSpace(spaceName);
            }

            // The table is built lazily on first use and cached for the handler's lifetime, so
            // later changes to $WS_CONFIG are not picked up. If the variable is missing, the table
            // stays empty and every id is rejected.
            if (this.WorkSpaces == null)
                this.WorkSpaces = this.InitWorkSpaces(context);
            if (!IsWorkSpace(spaceId)) throw new InvalidInvocationException(InterpreterError.UndefinedWorkSpace(spaceId));
        }

        /// <summary>
        /// Runs on the target handler (called as target.ExecuteCommand). Any exception from the
        /// expression interpreter is logged and turned into false, so a bad remote assignment never
        /// aborts the caller's program.
        /// </summary>
        private bool ExecuteCommand(string command)
        {
            if (command == null) throw new ArgumentNullException(nameof(command));

            try
            {
                this.Controller.ExpressionInterpreter.Execute(command);
                return true;
            }
            catch (Exception e)
            {
                Logger.Info("Remote command failed with message: " + e.Message);
                return false;
            }
        }

        private bool ExecuteRemoteCommand(IInvocationContext context, ControllerSyncHandler target, string command)
        {
            // Interpreter actions such as RUN, STOP, CANCEL and RESET are recognised by the regex
            // before any KRL parsing is tried.
            if (RemoteCmdInterpreterCommand.TryParse(command, out RemoteCmdInterpreterCommand interpreterCommand))
                return this.ExecuteRemoteCommand(target, interpreterCommand);

            var interpreter = this.Controller;
            // The command is parsed with the local controller's model, but it is executed or
            // monitored on the target.
            var krlCommand = interpreter.MemoryManager.Model.ParseCommand(command);

            if (krlCommand.IsAssignment())
            {
                return target.ExecuteCommand(command);
            }
            // A WAIT FOR blocks the local program until the condition becomes true on the target
            // controller.
            if (krlCommand.TryGetWaitFor(out var waitfor))
            {
                var simulateCancellation = new WaitSimulateCancellation(context.CancellationToken);
                // A Wait is published on the local interpreter, so that cancelling or resetting
                // the local program fires the simulate callback and ends the block.
                context.SetCurrentWait(
                    new Wait(
                        krlCommand.Statement,
                        WaitType.WaitFor,
                        TimeSpan.Zero,
                        simulateCancellation.Simulate));
                try
                {
                    // The condition monitor is evaluated against the target's variables and is
                    // disposed once the wait ends.
                    using (var monitor = target.Controller.ExpressionInterpreter.GetConditionMonitor(waitfor.Expression.ToKrl(), true)
                    )
                    {
                        monitor.Wait(simulateCancellation.Token);
                    }
                }
                catch (Exception exception)
                {
                    // Any failure, including a cancellation, is reported to KRL as false.
                    Logger.Debug("Waiting for command " + command + " failed.", exception);
                    return false;
                }

                return true;
            }

            // Parsed commands that are neither assignments nor WAIT FOR are not executed and
            // return false.
            return false;
        }

        private bool ExecuteRemoteCommand(ControllerSyncHandler target, RemoteCmdInterpreterCommand command)
        {
            try
            {
                // The target's KRL interpreter is fetched once and used by the STOP, CANCEL and
                // RESET branches; RUN selects through the controller.
                var interpreter = target.Controller.GetInterpreter(InterpreterType.KRLInterpreter);
                switch (command.Action)
                {
                    case InterpreterCommandAction.Run:
                        // Trailing parentheses are removed from the program name: "Prog()" becomes
                        // "Prog", while "Prog" stays as it is.
                        var lineName = command.Argument.TrimEnd('(', ')');
                        target.Controller.Select(InterpreterType.KRLInterpreter, lineName);
                        break;
                    case InterpreterCommandAction.Stop:
                        // When the target has no KRL interpreter, there is nothing to stop, and
                        // STOP still reports success.
                        if (interpreter == null) return true;

                        interpreter.Stop();
                        return true;
                    case InterpreterCommandAction.Cancel:
                        // CANCEL refuses to deselect a program that is still running and returns
                        // false.
                        if (interpreter.State == InterpreterState.Running)
                            return false;

                        target.Controller.Deselect(InterpreterType.KRLInterpreter);
                        return true;
                    case InterpreterCommandAction.Reset:
                        interpreter.Reset();
                        return true;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                return true;
            }
            catch
            {
                // Every exception, including the out-of-range default, ends as a false result for
                // the KRL caller.
                return false;
            }
        }

        private string GetDebuggerDisplayName()
        {
            // Produces text like "Name: $COOP_KRC[2]=A, $COOP_KRC[3]=B".
            var sb = new StringBuilder(this.Name + ": ");
            foreach (var pair in this.indexToName)
            {
                sb.Append($"$COOP_KRC[{pair.Key}]={pair.Value}, ");
            }

            // Drops the trailing ", ". With no entries it drops the ": " after the name instead.
            sb.Length -= 2;

            return sb.ToString();
        }

        /// <summary>
        /// Bit n-1 of the mask selects cooperation index n, and bit 0 is left to
        /// InterpreterShouldWait. For mask 5 (binary 101), index 3 is selected because 5 &amp; (1
        /// &lt;&lt; 2) = 4, and bit 0 is not turned into a name.
        /// </summary>
        private IEnumerable<string> GetNamesToWaitFor(int coopBitMask)
        {
            bool IsCoopSelected(int index)
            {
                // Additive operators bind tighter than shifts, so this computes 1 << (index - 1).
                return (coopBitMask & 1 << index - 1) != 0;
            }

            // Only indices 2 through 15 are scanned, so mask bits above bit 14 are ignored.
            for (int i = 2; i < 16; i++)
            {
                var coopIndex = i;

                if (!IsCoopSelected(coopIndex))
                    continue;

                // A selected bit without a configured partner fails the whole sync before any
                // waiting starts.
                if (!this.indexToName.TryGetValue(coopIndex, out var name))
                {
                    throw new InvalidInvocationException(new InterpreterError(
                        ErrorType.InvalidArgument,
                        $"The coop krc index for value {coopIndex} is not configured"));
                }

                // The iterator is lazy; SetAndWait materialises it with ToArray so a configuration
                // error is thrown before the label is set.
                yield return name;
            }
        }

        /// <summary>
        /// $WS_CONFIG is read as a 1-based KRL array, and each element's WS_NAME becomes the entry
        /// for its position, so space id 1 maps to the first element.
        /// </summary>
        private IDictionary<int, string> InitWorkSpaces(IInvocationContext context)
        {
            var dict = new Dictionary<int, string>();
            if (context.MemoryAccess.TryGetValue("$WS_CONFIG", context.Requester, out IArray array))
            {
                for (int i = 1; i <= array.Length; i++)
                {
                    var element = array.GetValue<IStructure>(i).GetValue<IArray>("WS_NAME");

                    dict[i] = element.GetStringValue();
                }
            }

            return dict;
        }

        /// <summary>
        /// Bit 0 of COOP_LIST decides whether the local program blocks at a PROGSYNC (set) or only
        /// enqueues its arrival into the motion queue (clear).
        /// </summary>
        private bool InterpreterShouldWait(int coopBitMask)
        {
            return (coopBitMask & 1) == 1;
        }

        /// <summary>
        /// Runs on the target controller. Only the first line of the evaluated text is returned,
        /// packed into a 256-character KRL array, and ERROR is always written before returning.
        /// </summary>
        private IArray LocalRead(string expression, IMemoryValue error)
        {
            try
            {
                string text = Controller.ExpressionInterpreter.EvaluateToString(expression);
                text = text.Split(new[] {Environment.NewLine}, StringSplitOptions.None).FirstOrDefault();

                error.SetValue(0, Requesters.Default);
                return KrlArray.FromString(256, text);
            }
            catch (VariableNotFoundException)
            {
                // An unknown variable yields error 2047 and a single-space result.
                error.SetValue(2047, Requesters.Default);
                return KrlArray.FromString(256, " ");
            }
            catch (VariableNotInitializedException)
            {
                // An uninitialised variable is not treated as an error: ERROR is 0 and the result
                // is a single space.
                error.SetValue(0, Requesters.Default);
                return KrlArray.FromString(256, " ");
            }
            catch (InterpreterException e)
            {
                // Other interpreter errors pass their own error number through to ERROR.
                error.SetValue(e.ErrorNumber, Requesters.Default);
                return KrlArray.FromString(256, " ");
            }
        }

        private void ProgSync(IInvocationContext context, string syncId, int coopBitMask)
        {
            // The mask must select at least one partner besides bit 0, so 0, 1 and negative masks
            // are rejected.
            if (coopBitMask <= 1)
                throw new InvalidInvocationException(
                    InterpreterError.InvalidArgument("COOP_LIST"));

            var interpreterShouldWait = this.InterpreterShouldWait(coopBitMask);

            // Wait for other motions to complete.
            if (interpreterShouldWait && !context.CurrentStep.DeactivateAdvanceRunStop)
                context.MotionQueue.Wait.WaitForCompletedMotion(context.CancellationToken, true);

            // The blocking path sets the label immediately; the queued path sets it only when
            // motion reaches this point.
            if (interpreterShouldWait)
                this.SetAndWait(context, syncId, coopBitMask, WaitType.ProgSync);
            else // enqueue sync into motion queue
                this.EnqueueMotionAction(context, syncId);
        }

        /// <summary>
        /// Sets at the local sync point and waits for the other controllers to reach.
        /// </summary>
        private void SetAndWait(
            IInvocationContext context,
            string syncId,
            int coopBitMask,
            WaitType waitType
        )
        {
            // A label left by a wait that was really cancelled is reused first, so a restarted
            // step rejoins the same sync point.
            var syncLabel = this.activeSyncLabel ?? this.SyncManager.InitializeSyncLabel(this.Name, syncId);
            // Partner names are resolved before anything is set, so an unconfigured index throws
            // without marking this controller as arrived.
            string[] controllerNames = this.GetNamesToWaitFor(coopBitMask).ToArray();

            // Only a mutable interpreter can publish a Wait. With any other interpreter, the label
            // has been initialised but is neither set nor waited on.
            if (context.Interpreter is IMutableKrlInterpreter interpreter)
            {
                var simulateCancellation = new WaitSimulateCancellation(context.CancellationToken);

                var statement = (IKrlStatement) context.Interpreter.CallStack.CurrentStep.Statement;
                var waitMessage = string.Format(Resources.WaitFor, string.Join(", ", controllerNames));

                var wait = new Wait(statement, waitType, TimeSpan.Zero, () =>
                        {
                            // Release blocking wait if execution gets canceled or reset.
                            simulateCancellation.Simulate();

                        }) {WaitMessage = waitMessage};
                // Publishing the wait lets the interpreter show which controllers are awaited and
                // lets it release this call through the simulate callback.
                interpreter.SetCurrentWait(wait);
                try
                {
                    Logger.Trace(this.Name + " reached sync point '" + syncLabel.Id + "'.");
                    syncLabel.Set(this.Name);

                    // Keep the sync label in memory. Should a Fold USER move while waiting it must be set and reached
                    // again.
                    this.activeSyncLabel = syncLabel;

                    // Wait for other controllers to reach sync point here.
                    this.WaitForOtherControllers(syncLabel, controllerNames, simulateCancellation);
                    // Cleared only after every partner has been reached. A real cancellation skips
                    // this line and leaves the label for the next attempt.
                    this.activeSyncLabel = null;
                }
                catch (OperationCanceledException)
                {
                    // ignore cancellation if it was simulated
                    if (!simulateCancellation.SimulateRequested)
                        throw;
                    // A simulated release counts as finished, so the label is forgotten.
                    this.activeSyncLabel = null;
                }
                finally
                {
                    // The published wait is always withdrawn, whether the sync completed, was
                    // simulated or failed.
                    interpreter.SetCurrentWait(null);
                }
            }
        }

        /// <summary>
        /// The motion queue later calls the registered delegate with its execute mode and
        /// cancellation token.
        /// </summary>
        private void EnqueueTakeWorkspace(IInvocationContext context, int spaceId)
        {
            context.RegisterAsyncMotionAction(
                (m, c) => this.TakeWorkspaceAsync(m, context, spaceId, c));
        }

        private void TakeWorkspaceAsync(MotionActionExecuteMode executeMode, IInvocationContext context, int spaceId,
            CancellationToken cancellationToken)
        {
            // In Execute mode the take simply blocks. In any other mode a non-blocking attempt
            // comes first, followed by a blocking wait that is bracketed by the @SystemOverride
            // changes below.
            if (executeMode == MotionActionExecuteMode.Execute)
            {
                this.TakeWorkspace(context, spaceId, cancellationToken);
                return;
            }

            if (this.TryTakeWorkspaceFast(spaceId))
                return;

            string spaceName = this.WorkSpaces[spaceId];
            var semaphore = this.SyncManager.GetWorkspaceSemaphore(spaceId);

            var simulateCancellation = this.SetCurrentWaitToWorkspaceWait(context, spaceName, cancellationToken);

            // @SystemOverride is set to 0 while this controller waits for the workspace and is set
            // back to 100 in the finally block, whether the take succeeded or not.
            context.MemoryAccess.SetValue("@SystemOverride", 0d, Requesters.System);
            try
            {
                semaphore.Wait(simulateCancellation.Token);
                // TryAdd's result is ignored here; the semaphore has been acquired either way.
                this.takenWorkSpaces.TryAdd(spaceId, semaphore);
                Logger.Trace(this.Name + " took workspace '" + spaceName + "'.");
            }
            catch (OperationCanceledException)
            {
                // ignore cancellation if it was simulated
                if (!simulateCancellation.SimulateRequested)
                    throw;

                Logger.Trace("Waiting for workspace '" + spaceName + "' by controller '" +
                             this.Name + "' was simulated.");
            }
            finally
            {
                context.MemoryAccess.SetValue("@SystemOverride", 100d,
                    Requesters.System);
                context.SetCurrentWait(null);
            }
        }

        /// <summary>
        /// Succeeds without blocking if the workspace is already held, or if the shared semaphore
        /// can be entered immediately (Wait(0)).
        /// </summary>
        private bool TryTakeWorkspaceFast(int spaceId)
        {
            if (this.takenWorkSpaces.ContainsKey(spaceId))
                return true;

            string spaceName = this.WorkSpaces[spaceId];
            var semaphore = this.SyncManager.GetWorkspaceSemaphore(spaceId);

            if (!semaphore.Wait(0))
                return false;

            this.takenWorkSpaces.TryAdd(spaceId, semaphore);
            Logger.Trace(this.Name + " took workspace '" + spaceName + "'.");
            return true;
        }

        private bool TakeWorkspace(IInvocationContext context, int spaceId, CancellationToken cancellationToken)
        {
            // Taking a workspace this controller already holds returns true at once and does not
            // enter the semaphore a second time.
            if (this.takenWorkSpaces.ContainsKey(spaceId))
            {
                // Workspace is already taken (is own workspace)
                return true;
            }

            string spaceName = this.WorkSpaces[spaceId];
            var semaphore = this.SyncManager.GetWorkspaceSemaphore(spaceId);

            var simulateCancellation = this.SetCurrentWaitToWorkspaceWait(context, spaceName, cancellationToken);
            try
            {
                semaphore.Wait(simulateCancellation.Token);
                // The result is false only if the id was already in the map, even though the
                // semaphore was still entered.
                var result = this.takenWorkSpaces.TryAdd(spaceId, semaphore);
                Logger.Trace(this.Name + " took workspace '" + spaceName + "'.");
                return result;
            }
            catch (OperationCanceledException)
            {
                // ignore cancellation if it was simulated
                if (!simulateCancellation.SimulateRequested)
                    throw;

                Logger.Trace("Waiting for workspace '" + spaceName + "' by controller '" +
                             this.Name + "' was simulated.");
            }
            finally
            {
                context.SetCurrentWait(null);
            }

            // Reached only after a simulated cancellation, meaning the workspace was not taken.
            return false;
        }

        /// <summary>
        /// Creates and publishes a workspace wait for the current statement, and returns its
        /// simulated-cancellation source so the caller can block on its token and tell a simulated
        /// release from a real cancellation.
        /// </summary>
        private WaitSimulateCancellation SetCurrentWaitToWorkspaceWait(IInvocationContext context,
            string workSpaceName, CancellationToken cancellationToken)
        {
            var simulateCancellation = new WaitSimulateCancellation(cancellationToken);

            var wait = new Wait(
                (IKrlStatement) context.Interpreter.CallStack.CurrentStep.Statement,
                WaitType.WorkspaceSemaphore,
                TimeSpan.Zero,
                () => { simulateCancellation.Simulate(); })
            {
                WaitMessage = string.Format(Resources.WaitForWorkspace, workSpaceName)
            };
            context.SetCurrentWait(wait);
            return simulateCancellation;
        }

        private void WaitForOtherControllers(
            ISyncLabel syncLabel,
            string[] controllerNames,
            WaitSimulateCancellation simulateCancellation)
        {
            // The handles come back in the same order as the names, so index i of one array
            // matches index i of the other.
            var waitHandles = syncLabel.GetWaitHandles(controllerNames);
            for (int i = 0; i < controllerNames.Length; i++)
            {
                var waitHandle = waitHandles[i];
                // Partners that have already set the label are skipped. The others are awaited one
                // at a time, so the total wait lasts until the slowest partner arrives or the
                // token is cancelled.
                if (!waitHandle.IsSet)
                {
                    var controllerName = controllerNames[i];
                    Logger.Trace(
                        this.Name + " is waiting for controller '" + controllerName + "' to reach sync point '" +
                        syncLabel.Id + "'.");
                    waitHandle.Wait(simulateCancellation.Token);
                }
            }
        }

        /// <summary>
        /// MOTIONSYNC does not block here. The sync is stored as the queue's next motion sync,
        /// which later reaches WaitForMotionSync when that motion runs.
        /// </summary>
        private void MotionSync(IInvocationContext context, string syncId, int coopBitMask)
        {
            ((IMutableMotionQueue) context.MotionQueue).NextMotionSync = new MotionSync(
                syncId,
                coopBitMask,
                context.MemoryAccess,
                context.Interpreter.SystemCallManager);
        }

        /// <summary>
        /// The cooperation index is resolved by configured name first; the address is used only
        /// when there is no name or no controller with that name. The result is null when neither
        /// lookup succeeds.
        /// </summary>
        private IKrlController GetController(int cooperationIndex)
        {
            string name = this.CoopInfo.GetNameForCoopIndex(cooperationIndex);
            if (!string.IsNullOrEmpty(name))
            {
                var byName = this.SyncManager.GetControllerByName(name);
                if (byName != null) return byName;
            }

            string address = this.CoopInfo.GetAddressForCoopIndex(cooperationIndex);
            if (!string.IsNullOrEmpty(address))
            {
                var byName = this.SyncManager.GetControllerByAddress(address);
                if (byName != null) return byName;
            }

            return null;
        }

        #endregion

        #region Static Fields

        private static readonly ILogger Logger = LoggerFactory.GetLogger<ControllerSyncHandler>();

        #endregion

        /// <summary>
        /// Represents a parsed remote interpreter command: one of four action words plus the raw
        /// text that follows it.
        /// </summary>
        private class RemoteCmdInterpreterCommand
        {
            /// <summary>
            /// The command word must make up the whole input, after optional leading whitespace,
            /// with an optional argument after whitespace or slashes. Matching is case-sensitive here, even though CreateCommand
            /// compares ignoring case.
            /// </summary>
            private static readonly Regex Regex =
                new Regex("^\\s*(?<Command>RUN|CANCEL|STOP|RESET)((?<Separator>\\s|\\/|\\\\)+(?<Arg>.*))?$");

            private RemoteCmdInterpreterCommand(InterpreterCommandAction action, string argument)
            {
                this.Action = action;
                this.Argument = argument;
            }

            public InterpreterCommandAction Action { get; }

            public string Argument { get; }

            internal static bool TryParse(string input, out RemoteCmdInterpreterCommand command)
            {
                // The Arg group is empty when no argument follows. "STOP" gives Arg "", "RUN
                // /Prog()" gives Arg "Prog()", and "RUNX" does not match because the word must be
                // followed by a separator or the end of the input.
                var match = Regex.Match(input);
                if (match.Success)
                {
                    command = CreateCommand(match.Groups["Command"].Value, match.Groups["Arg"].Value);
                }
                else
                {
                    command = null;
                }

                return command != null;
            }

            /// <summary>
            /// Maps the captured word to an action, ignoring case.
            /// </summary>
            private static RemoteCmdInterpreterCommand CreateCommand(string command, string arguments)
            {
                if (string.Equals(command, "RUN", StringComparison.OrdinalIgnoreCase))
                    return new RemoteCmdInterpreterCommand(InterpreterCommandAction.Run, arguments);
                if (string.Equals(command, "STOP", StringComparison.OrdinalIgnoreCase))
                    return new RemoteCmdInterpreterCommand(InterpreterCommandAction.Stop, arguments);
                if (string.Equals(command, "CANCEL", StringComparison.OrdinalIgnoreCase))
                    return new RemoteCmdInterpreterCommand(InterpreterCommandAction.Cancel, arguments);
                if (string.Equals(command, "RESET", StringComparison.OrdinalIgnoreCase))
                    return new RemoteCmdInterpreterCommand(InterpreterCommandAction.Reset, arguments);

                throw new ArgumentException(nameof(command));
            }
        }

        /// <summary>
        /// The four remote interpreter actions that ExecuteRemoteCommand switches on.
        /// </summary>
        private enum InterpreterCommandAction
        {
            Run,
            Stop,
            Cancel,
            Reset
        }
    }
}
