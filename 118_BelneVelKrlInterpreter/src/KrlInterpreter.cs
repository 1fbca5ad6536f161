using BelneVel.Krl2.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.CommentProcessing;
using BelneVel.KrlInterpreter.Cyclic;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.Interrupts;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Memory.Values.MotionRelevant;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.Processing;
using BelneVel.KrlInterpreter.Processing.Advance;
using BelneVel.KrlInterpreter.Processing.Evaluators;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.KrlInterpreter.Timers;
using BelneVel.KrlInterpreter.Tracing;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Switch = BelneVel.Krl2.ObjectModel.Switch;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BelneVel.KrlInterpreter
{
    /// <summary>
    /// Interpreter for the robot language (KRL)
    /// </summary>
    [DebuggerDisplay("{InterpreterType} : {CallStack?.CurrentFunction?.Function?.Name} ({State})")]
    public class KrlInterpreter
        : IMutableKrlInterpreter, IUninitializedKrlInterpreter, ICommentConfigurable
    {
        private readonly CallStack callStack;
        private readonly IMutableCommentProcessor commentProcessor;
        private readonly CyclicTaskManager cyclicTaskManager;
        private readonly DebugCallStack debugCallStack;
        private readonly Evaluator evaluator;
        private readonly object executeSyncObj;
        private readonly InterpreterStopwatch interpreterStopwatch;
        private readonly InterruptManager interruptManager;
        private readonly InterpreterMessages messages;
        private readonly MotionQueue motionQueue;
        private readonly IStatementInterpreterFactory statementInterpreterFactory;
        private readonly Action throttlingAction;
        private IWait currentWait;
        private bool disposed;
        private InterpreterStop interpreterStop;
        private InterpreterExecutionState state;
        private bool advanceRunStopSkip;

        /// <inheritdoc cref="IExecutable.Name"/>
        public string Name { get; } = "Interpreter";

        /// <param name="interpreterType">The type of this interpreter.</param>
        /// <param name="function">The function to interpret.</param>
        /// <param name="memoryManager">The memory manager to hold all the used variables.</param>
        /// <param name="motion">The motion execution implementation.</param>
        /// <param name="messages">Optional messages object to resolve display and dialog messages. If <c>null</c> the default implementations will be used which do nothing.</param>
        /// <param name="throttlingAction">An action that is invoked in the <see cref="ExecuteAsync(CancellationToken)"/> loop after each interpreter step in order to reduce processor usage. There are no guaranties regarding the execution order in relation to other background tasks (like <see cref="IMemoryManager.GetGlobalScope"/>.<see cref="IMemoryAccess.OnMemoryAccessed"/>). This throttling action is also used in synchronous <see cref="Execute(CancellationToken)"/> methods because other background tasks with different will continue to run in the foreground and shortening as reaction time would not make any sense.</param>
        internal KrlInterpreter(InterpreterType interpreterType, [NotNull] IKrlFunction function, [NotNull] IMemoryManager memoryManager, [NotNull] IMotionExecution motion, [CanBeNull] IInterpreterMessages messages, [CanBeNull] Action throttlingAction)
        {
            InterpreterType = interpreterType;
            Function = function ?? throw new ArgumentNullException(nameof(function));
            MemoryManager = memoryManager ?? throw new ArgumentNullException(nameof(memoryManager));
            Motion = motion ?? throw new ArgumentNullException(nameof(motion));
            // Must come after Motion is assigned, because registration passes Motion to the global
            // values.
            RegisterMotionAccess(MemoryManager);
            ExecutionCustomization = new ExecutionCustomization();
            this.messages = messages == null ? new InterpreterMessages() : new InterpreterMessages(messages);
            SystemCallManager = new SystemCallManager();
            interruptManager = new InterruptManager(this);
            cyclicTaskManager = new CyclicTaskManager();
            commentProcessor = new CommentProcessorManager();
            commentProcessor.Register(new SettingsCommentProcessor());
            commentProcessor.Register(new SetVarCommentProcessor());
            commentProcessor.Register(new AssertionCommentProcessor());
            statementInterpreterFactory = new StatementInterpreterFactory();
            debugCallStack = new DebugCallStack();
            motionQueue = new MotionQueue(this, Motion, debugCallStack, MemoryManager);
            evaluator = new Evaluator();
            currentWait = null;
            interpreterStopwatch = new InterpreterStopwatch();
            Timers = TimerManager.GetTimers(MemoryManager.GetGlobalScope());
            executeSyncObj = new object();
            callStack = new CallStack(CreateFunctionStackForMainFunction(Function, false), debugCallStack);
            this.throttlingAction = throttlingAction;
            advanceRunStopSkip = false;
            // Registers this interpreter last, after every field has been set.
            RegisterInterpreterAccess(MemoryManager);
        }

        ~KrlInterpreter()
        {
            Dispose(false);
        }

        /// <inheritdoc cref="IKrlInterpreter.CurrentWaitChanged"/>
        public event EventHandler<WaitChangedEventArgs> CurrentWaitChanged;

        /// <inheritdoc cref="IKrlInterpreter.StateChanged"/>
        public event EventHandler StateChanged;

        /// <inheritdoc cref="ICommentConfigurable.GetSettingType"/>
        public Type GetSettingType(string settingName)
        {
            if (string.Equals(settingName, "StatementDelay", StringComparison.OrdinalIgnoreCase))
                return typeof(int);

            return null;
        }

        /// <inheritdoc cref="ICommentConfigurable.SetEvaluatedValue"/>
        public bool SetEvaluatedValue(string settingName, object value)
        {
            if (string.Equals(settingName, "StatementDelay", StringComparison.OrdinalIgnoreCase))
            {
                StatementDelay = TimeSpan.FromMilliseconds((int)value);
                return true;
            }

            return false;
        }

        /// <inheritdoc cref="ICommentConfigurable.SetRawValue"/>
        public bool SetRawValue(string settingName, string value)
        {
            // Returns true for the known name even when parsing fails; the previous delay is then
            // kept.
            if (string.Equals(settingName, "StatementDelay", StringComparison.OrdinalIgnoreCase))
            {
                if (TimeSpan.TryParse(value, CultureInfo.InvariantCulture, out TimeSpan statementDelay))
                {
                    StatementDelay = statementDelay;
                }

                return true;
            }

            return false;
        }

        /// <inheritdoc cref="IKrlInterpreter.SystemCallManager"/>
        public ISystemCallManager SystemCallManager { get; }

        /// <summary>
        /// Releases all used resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc cref="IKrlInterpreter.InterpreterType"/>
        public InterpreterType InterpreterType { get; }

        /// <inheritdoc cref="IKrlInterpreter.Function"/>
        public IKrlFunction Function { get; }

        /// <inheritdoc cref="IKrlInterpreter.MemoryManager"/>
        public IMemoryManager MemoryManager { get; }

        /// <inheritdoc cref="IKrlInterpreter.Motion"/>
        public IMotionExecution Motion { get; }

        /// <inheritdoc cref="IKrlInterpreter.CommentProcessors"/>
        public ICommentProcessorManager CommentProcessors => commentProcessor;

        /// <inheritdoc cref="IKrlInterpreter.InterruptManager"/>
        public IInterruptManager InterruptManager => interruptManager;

        /// <inheritdoc cref="IKrlInterpreter.CyclicTaskManager"/>
        public ICyclicTaskManager CyclicTaskManager => cyclicTaskManager;

        /// <inheritdoc cref="IKrlInterpreter.State"/>
        public InterpreterExecutionState State
        {
            get => state;
            private set
            {
                if (state == value)
                    return;

                state = value;
                interpreterStopwatch.SetState(state, CurrentWait?.WaitType);
                StateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <inheritdoc cref="IKrlInterpreter.MotionQueue"/>
        public IMotionQueue MotionQueue => motionQueue;

        /// <inheritdoc cref="IKrlInterpreter.Timers"/>
        public ITimers Timers { get; }

        /// <inheritdoc cref="IKrlInterpreter.CallStack"/>
        public ICallStack CallStack => callStack;

        /// <inheritdoc cref="IKrlInterpreter.DebugCallStack"/>
        public IDebugCallStack DebugCallStack => debugCallStack;

        /// <inheritdoc cref="IKrlInterpreter.StatementDelay"/>
        public TimeSpan StatementDelay { get; set; }

        /// <inheritdoc cref="IKrlInterpreter.CurrentWait"/>
        public IWait CurrentWait => currentWait;

        
        /// <inheritdoc cref="IKrlInterpreter.ExecutedStepsCount"/>
        public long ExecutedStepsCount { get; private set; }

        /// <inheritdoc cref="IKrlInterpreter.RunningTime"/>
        public InterpreterTimeSpan RunningTime => interpreterStopwatch.Elapsed;

        /// <inheritdoc cref="IKrlInterpreter.Messages"/>
        public IInterpreterMessages Messages => messages;

        /// <inheritdoc cref="IKrlInterpreter.LastExecuteException"/>
        public Exception LastExecuteException { get; private set; }

        /// <inheritdoc cref="IKrlInterpreter.ExecutionCustomization"/>
        public IExecutionCustomization ExecutionCustomization { get; }


        /// <summary>
        /// Processes the KRL steps until the end of the KRL program is reached.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token used to cancel the execution early.</param>
        /// <returns>A task that represents the process task.</returns>
        public Task ExecuteAsync(CancellationToken cancellationToken)
        {
            return ExecuteAsync(cancellationToken, null);
        }

        /// <summary>
        /// Processes the KRL steps until the end of the KRL program is reached or <paramref name="stopCondition"/> is meet.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token used to cancel the execution early.</param>
        /// <param name="stopCondition">A function to determine if the execution should stop (this function is called for each step and <c>true</c> means to stop).</param>
        /// <returns>A task that represents the process task.</returns>
        public Task ExecuteAsync(CancellationToken cancellationToken, Func<IInterpreterStep, bool> stopCondition)
        {
            EnsureInitialized();
            return Task.Factory.StartNew(() =>
            {
                using (GetExecuteLock())
                    ProcessUntilEnd(cancellationToken, stopCondition);
            }, cancellationToken, TaskCreationOptions.LongRunning, TaskScheduler.Current);
        }

        /// <summary>
        /// Synchronously processes the KRL steps until the end of the KRL program is reached (similar to <see cref="ExecuteAsync(CancellationToken)"/> but synchronous and in the invoking thread).
        /// </summary>
        /// <param name="cancellationToken">A cancellation token used to cancel the execution early.</param>
        public void Execute(CancellationToken cancellationToken)
        {
            EnsureInitialized();
            using (GetExecuteLock())
                ProcessUntilEnd(cancellationToken, null);
        }

        /// <summary>
        /// Synchronously processes the KRL steps until the end of the KRL program is reached or <paramref name="stopCondition"/> is meet (similar to <see cref="ExecuteAsync(CancellationToken, Func{IInterpreterStep,bool})"/> but synchronous and in the invoking thread).
        /// </summary>
        /// <param name="cancellationToken">A cancellation token used to cancel the execution early.</param>
        /// <param name="stopCondition">A function to determine if the execution should stop (this function is called for each step and <c>true</c> means to stop).</param>
        public void Execute(CancellationToken cancellationToken, Func<IInterpreterStep, bool> stopCondition)
        {
            EnsureInitialized();
            using (GetExecuteLock())
                ProcessUntilEnd(cancellationToken, stopCondition);
        }

        /// <summary>
        /// Processes a single KRL step.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token used to cancel the execution early.</param>
        /// <returns>A task that represents the process task.</returns>
        public Task ExecuteSingleStepAsync(CancellationToken cancellationToken)
        {
            EnsureInitialized();
            return Task.Run(() =>
            {
                using (GetExecuteLock())
                    ProcessSingleStep(cancellationToken);
            }, cancellationToken);
        }

        /// <summary>
        /// Synchronously processes a single KRL step (same as <see cref="ExecuteSingleStepAsync"/> but synchronous in the invoking thread).
        /// </summary>
        /// <param name="cancellationToken">A cancellation token used to cancel the execution early.</param>
        public void ExecuteSingleStep(CancellationToken cancellationToken)
        {
            // Blocks the calling thread on the async task, so calling it from the executing thread
            // throws because the lock is already held.
            ExecuteSingleStepAsync(cancellationToken).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Processes the KRL steps until the program ends, an error occurred or a trigger, interrupt or a new paused motion occurs.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token used to cancel the execution early.</param>
        /// <param name="stopCondition">A function to determine if the execution should stop (this function is called for each step and <c>true</c> means to stop).</param>
        /// <returns>A task that represents the process task.</returns>
        public Task ExecuteMotionStepAsync(CancellationToken cancellationToken, Func<IInterpreterStep, bool> stopCondition)
        {
            EnsureInitialized();
            return Task.Run(() =>
            {
                using (GetExecuteLock())
                    ProcessMotionStep(cancellationToken, stopCondition);
            }, cancellationToken);
        }
        /// <inheritdoc cref="ExecuteMotionStepAsync(CancellationToken, Func{IInterpreterStep,bool})"/>
        public Task ExecuteMotionStepAsync(CancellationToken cancellationToken)
        {
            return ExecuteMotionStepAsync(cancellationToken, null);
        }

        /// <summary>
        /// Synchronously processes the KRL steps until the program ends, an error occurred or a trigger, interrupt or a new paused motion occurs (same as <see cref="ExecuteMotionStepAsync"/> but synchronous in the invoking thread).
        /// </summary>
        /// <param name="cancellationToken">A cancellation token used to cancel the execution early.</param>
        public void ExecuteMotionStep(CancellationToken cancellationToken)
        {
            ExecuteMotionStepAsync(cancellationToken).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Resets the interpreter.
        /// A running task must be cancelled manually before calling this method.
        /// </summary>
        public void Reset()
        {
            EnsureInitialized();
            ResetInternal();
        }

        /// <summary>
        /// Sets the current wait implementation.
        /// Passing <c>null</c> resets it and processing continues immediately.
        /// </summary>
        public void SetCurrentWait(IWait wait)
        {
            // Equal waits are ignored, so setting the same wait twice raises no events.
            if (Equals(currentWait, wait))
                return;

            IWait oldWait = currentWait;
            currentWait = wait;

            // Check if wait is already completed (optimization). Otherwise, the wait may be stuck if no further wait-state change happens automatically.
            if (currentWait == null || !currentWait.IsAlreadyCompleted)
            {
                // Update stopwatch if the wait does take some time.
                interpreterStopwatch.SetState(State, currentWait?.WaitType);
                CurrentWaitChanged?.Invoke(this, new WaitChangedEventArgs(oldWait, currentWait));
                return;
            }

            // Wait is already completed.
            // Start and stop waiting for the event in order to provide this event to other components (e.g. visualization).
            CurrentWaitChanged?.Invoke(this, new WaitChangedEventArgs(oldWait, currentWait));
            currentWait = null;
            CurrentWaitChanged?.Invoke(this, new WaitChangedEventArgs(wait, null));
        }


        /// <inheritdoc cref="IMutableKrlInterpreter.Stop"/>
        public void Stop()
        {
            EnsureInitialized();
            interpreterStop?.Stop();
        }

        /// <inheritdoc cref="IInterpreterMessages.StopDueHalt"/>
        public void StopDueHalt()
        {
            if (ExecutionCustomization.SuppressHalt)
                return;

            Stop();
        }

        /// <inheritdoc cref="IMutableKrlInterpreter.SelectLine"/>
        public void SelectLine(int line)
        {
            EnsureInitialized();

            using (GetExecuteLock())
            {
                IKrlNode statementToSelect = GetStatementToSelect(line);

                if (statementToSelect == null)
                    throw new InvalidLineSelectException();

                ModifyFunctionStack(statementToSelect);
                messages.ResetOnLineSelect();
            }
        }

        /// <summary>
        /// Only one skip token can be active at a time. Disposing it ends the skip; a second
        /// dispose has no effect.
        /// </summary>
        public IDisposable CreateAdvanceRunStopSkip()
        {
            if (advanceRunStopSkip)
                throw new InvalidOperationException("Advance run stop skip token already active.");

            advanceRunStopSkip = true;
            return new AdvanceRunStopSkipToken(this);
        }

        private sealed class AdvanceRunStopSkipToken : IDisposable
        {
            private readonly KrlInterpreter owner;
            private bool disposed;

            public AdvanceRunStopSkipToken(KrlInterpreter owner)
            {
                this.owner = owner;
            }

            public void Dispose()
            {
                if (!disposed)
                    owner.advanceRunStopSkip = false;
                disposed = true;
            }
        }


        /// <summary>
        /// Initializes the interpreter and calls <see cref="Reset"/>.
        /// </summary>
        public IKrlInterpreter Initialize()
        {
            // Only one call is allowed; all run methods throw until it has completed.
            if (IsInitialized)
                throw new InvalidOperationException("This interpreter was already initialized.");

            ResetInternal();
            IsInitialized = true;

            return this;
        }

        /// <summary>
        /// Returns if the interpreter was already <see cref="Initialize"/>d.
        /// </summary>
        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Releases all unmanaged and optionally managed resources held by this instance.
        /// </summary>
        /// <param name="disposing">If set to <c>true</c> the managed resources will be disposed as well.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only managed parts are released, and only on the first explicit dispose;
            // finalization merely marks the object as disposed.
            if (!disposed && disposing)
            {
                interruptManager.Dispose();
                cyclicTaskManager.Dispose();
                motionQueue.Dispose();
                messages.Dispose();

                foreach (IFunctionStack item in CallStack)
                    (item.MemoryScope as IVolatileMemoryScope)?.Dispose();
            }

            disposed = true;
        }

        #region Internal

        internal void ActivateMotionWait()
        {
            State = InterpreterExecutionState.ActiveMotionWait;
        }

        internal void DeactivateMotionWait()
        {
            State = InterpreterExecutionState.Active;
        }

        /// <summary>
        /// Calls made inside an interrupt or trigger inherit its type, priority, trigger id and
        /// interrupt, so the nested function keeps the caller's handling of advance and advance-run
        /// stops.
        /// </summary>
        internal FunctionStack PushFunctionStackForCall(IKrlCall call, IList<object> arguments)
        {
            FunctionType type = callStack.CurrentFunction.Type == FunctionType.Trigger || callStack.CurrentFunction.Type == FunctionType.Interrupt ? callStack.CurrentFunction.Type : FunctionType.Call;
            int? triggerId = callStack.CurrentFunction.TriggerId;
            int? priority = callStack.CurrentFunction.Type == FunctionType.Trigger || callStack.CurrentFunction.Type == FunctionType.Interrupt ? callStack.CurrentFunction.Priority : null;
            IInterrupt interrupt = callStack.CurrentFunction.Type == FunctionType.Interrupt ? callStack.CurrentFunction.Interrupt : null;
            // Hidden status is inherited, so everything called from a hidden function is also
            // hidden.
            var functionStack = CreateFunctionStackForCall(call, arguments, type, priority, interrupt, triggerId, callStack.CurrentFunction.IsHidden || IsHiddenFunction(call.GetCalledFunction()));
            callStack.Push(functionStack, out _);
            return functionStack;
        }

        internal void PushFunctionStackForInterruptCall(Interrupt interrupt)
        {
            IKrlCall call = interrupt.InterruptDeclaration.Call;
            var functionStack = CreateFunctionStackForCall(call, interrupt.CallParameters, FunctionType.Interrupt, interrupt.Priority, interrupt, null, callStack.CurrentFunction.IsHidden || IsHiddenFunction(call.GetCalledFunction()));

            // If the push makes the interrupt the active level, the running step is cut short so
            // the handler starts immediately.
            callStack.Push(functionStack, out bool isNextActivationType);
            if (isNextActivationType)
            {
                // Interrupt current function
                interpreterStop?.Interrupt();
            }
        }

        internal void PushFunctionStackForTriggerCall(IKrlCall triggerCall, object[] triggerResolvedCallArguments, int triggerPriority, int triggerId)
        {
            // System calls are invoked immediately with the global scope and no function stack, so
            // they run even when no KRL evaluation is possible.
            if (CallResolver.IsSystemCall(triggerCall))
            {
                // Execute system call directly because this can be done immediately without KRL evaluation (and a function stack).
                // This is e.g. required if a trigger calls INTERRUPT DECL or SIGNAL.
                CallSystemFunctionInTrigger(triggerCall, triggerResolvedCallArguments);
                return;
            }

            var functionStack = CreateFunctionStackForCall(triggerCall, triggerResolvedCallArguments, FunctionType.Trigger, triggerPriority, null, triggerId, callStack.CurrentFunction.IsHidden || IsHiddenFunction(triggerCall.GetCalledFunction()));

            callStack.Push(functionStack, out bool isNextActivationType);
            if (isNextActivationType)
            {
                // Interrupt current function
                interpreterStop?.Interrupt();
            }
        }

        internal void SetMotionError(Exception exception)
        {
            interpreterStop?.Stop(exception);
        }

        #endregion

        #region Private

        /// <summary>
        /// Motion commands, steps that opt out, interrupt and trigger functions, and an active skip
        /// token all bypass the advance-run stop.
        /// </summary>
        private bool IsAdvanceRunStopActiveForStep(FunctionStack functionStack, InterpreterStep step)
        {
            if (step.DeactivateAdvanceRunStop || step.IsMotionCommand)
            {
                return false;
            }
            if (functionStack.Type == FunctionType.Interrupt || functionStack.Type == FunctionType.Trigger)
            {
                return false;
            }
            if (advanceRunStopSkip)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks if the <see cref="IKrlFunction"/> is part of the BAS or COLLMONLIB modules.
        /// Hidden functions are stepped through without highlighting.
        /// </summary>
        /// <param name="function">The called function.</param>
        /// <returns>A value indicating whether the function is part of the BAS or COLLMONLIB module.</returns>
        private static bool IsHiddenFunction(IKrlFunction function)
        {
            return function.Module != null
                && ("BAS".Equals(function.Module.Name, StringComparison.InvariantCultureIgnoreCase) || "COLLMONLIB".Equals(function.Module.Name, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Memory access is chosen by priority: a spline segment scope wins, then the
        /// advance-run-stop interceptor, then the plain function scope.
        /// </summary>
        private InterpreterContext CreateContext(bool isAdvanceRunStopActive, FunctionStack functionStack, CancellationToken cancellationToken)
        {
            var context = new InterpreterContext
            {
                Interpreter = this,
                CancellationToken = cancellationToken,
                CallStack = callStack,
                FunctionStack = functionStack,
                MotionExecution = Motion,
                MotionQueue = motionQueue,
                Evaluator = evaluator,
                InterruptManager = interruptManager,
                CyclicTaskManager = cyclicTaskManager,
                CommentProcessor = commentProcessor,
                InterpreterRequester = Requesters.ForInterpreter(this, cancellationToken),
                CallResolver = new CallResolver(this, evaluator, cyclicTaskManager, cancellationToken)
            };
            if (functionStack.SplineSegmentMemoryAccess != null)
            {
                // Spline blocks do not support nested calls and are run in parallel in separated scopes by definition.
                context.MemoryAccess = functionStack.SplineSegmentMemoryAccess;
            }
            else if (isAdvanceRunStopActive)
            {
                // Every memory access through this interceptor may wait on the motion queue, which
                // makes reads synchronous with the main run.
                var advanceRunStopResolver = new AdvanceRunStopMemoryAccessInterceptor(functionStack.MemoryScope, motionQueue.Wait);
                context.MemoryAccess = advanceRunStopResolver;
                context.ToDispose = new IDisposable[] { advanceRunStopResolver };
            }
            else
            {
                context.MemoryAccess = functionStack.MemoryScope;
            }

            return context;
        }

        /// <summary>
        /// Builds a function's stack and runs its leading step-through statements right away. For
        /// interrupts with BRAKE, the brake step is pushed so it runs before the handler body.
        /// </summary>
        private FunctionStack CreateFunctionStackForCall(IKrlCall call, IList<object> arguments, FunctionType type, int? priority, IInterrupt interrupt, int? triggerId, bool isHidden)
        {
            IKrlFunction function = call.GetCalledFunction();

            // Raised before a memory scope is created, so an unresolved call allocates nothing.
            if (function == null)
                throw InterpreterException.Unknown($"The called function \"{call.FunctionName}\" could not be resolved.");

            IVolatileMemoryScope scope = MemoryManager.CreateFunctionScope(function, arguments);
            IList<InterpreterStep> steps = GetInitialSteps(function, isHidden);

            var functionStack = new FunctionStack(function, type, priority, call, interrupt, triggerId, scope, steps, CreateStep, isHidden);

            // Handle BRAKE
            IKrlBrake brake = interrupt?.InterruptDeclaration?.BrakeStatement;
            if (brake != null)
            {
                var brakeStep = CreateStep(brake, isHidden);
                functionStack.Push(brakeStep);
            }

            ProcessInitialSteps(functionStack);

            return functionStack;
        }

        /// <summary>
        /// The constructor passes false because initial steps run during Initialize/ResetInternal,
        /// not before the object is fully built.
        /// </summary>
        private FunctionStack CreateFunctionStackForMainFunction(IKrlFunction function, bool processInitialSteps)
        {
            var functionStack = new FunctionStack(function, FunctionType.Main, null, null, null, null, MemoryManager.CreateFunctionScope(function), GetInitialSteps(function, false), CreateStep, false);

            if (processInitialSteps)
                ProcessInitialSteps(functionStack);

            return functionStack;
        }

        private InterpreterStep CreateStep(IKrlNode statement, bool isHidden)
        {
            var step = new InterpreterStep(statement);

            GetStatementInterpreter(statement).InitializeStep(step);
            step.SetIsHidden(isHidden);

            return step;
        }

        private void EnsureInitialized()
        {
            if (!IsInitialized)
                throw new InvalidOperationException("This interpreter was not initialized yet.");
        }

        /// <summary>
        /// A zero delay still goes through Task.Delay; only negative values skip it. Cancellation
        /// ends the delay silently, and the caller checks the token.
        /// </summary>
        private void ExecuteStatementDelay(CancellationToken cancellationToken)
        {
            if (StatementDelay < TimeSpan.Zero)
                return;

            try
            {
                Task.Delay(StatementDelay, cancellationToken).Wait(cancellationToken);
            }
            catch (OperationCanceledException) { }
        }

        /// <summary>
        /// Line selection applies to the innermost frame when it belongs to the same function.
        /// Otherwise the call stack resumes to the first frame running that function, and deeper
        /// frames are dropped. If no frame matches, the selection is rejected.
        /// </summary>
        private FunctionStack FindCorrectFunctionStack(IKrlNode statementToSelect)
        {
            var statementFunction = statementToSelect.GetParentNode<IKrlFunction>();

            if (Equals(statementFunction, callStack.Last().Function))
                return (FunctionStack)callStack.CurrentFunction;

            foreach (var functionStack in callStack)
            {
                if (functionStack.Function == statementFunction)
                {
                    callStack.ResumeToFunction(functionStack);
                    return (FunctionStack)functionStack;
                }
            }

            throw new InvalidLineSelectException();
        }

        /// <summary>
        /// Non-blocking: a second concurrent run, reset or line select throws instead of waiting.
        /// The returned object releases the monitor when disposed.
        /// </summary>
        private IDisposable GetExecuteLock()
        {
            if (Monitor.TryEnter(executeSyncObj))
                return new KrlInterpreterExecuteLockRelease(executeSyncObj);

            throw new InvalidOperationException("Interpreter is active. Action is not allowed.");
        }

        /// <summary>
        /// Steps are stored in reverse with the end statement first, so they pop off as a stack in
        /// source order and the end statement comes last.
        /// </summary>
        private IList<InterpreterStep> GetInitialSteps(IKrlFunction function, bool isHidden)
        {
            var steps = new List<InterpreterStep>() { CreateStep(function.End, isHidden) };
            steps.AddRange(function.Statements.Reverse().Select(s => CreateStep(s, isHidden)));
            return steps;
        }

        private IStatementInterpreter GetStatementInterpreter(IKrlNode statement)
        {
            var result = statementInterpreterFactory.GetStatementInterpreter(statement);

            return result ?? throw new UnknownStatementException(statement);
        }

        /// <summary>
        /// Closing keywords that share a line with their block map to their end node. Spline
        /// elements inside a generated block and ENDSPLINE lines cannot be selected.
        /// </summary>
        private IKrlNode GetStatementToSelect(int line)
        {
            IKrlStatement statement = Function.GetStatement<IKrlStatement>(line);

            if (statement is IKrlSplineElement spe)
            {
                if (spe.Block == null)
                {
                    // After the spline block is generated, the SPLINE and ENDSPLINE blocks are replaced without a SplineElement element.
                    return spe;
                }

                throw new InvalidLineSelectException();
            }

            if (statement is IKrlSplineBlock spb && spb.EndSpline.Line == line)
                throw new InvalidLineSelectException();

            if (statement is IKrlIf krlIf && krlIf.EndIf.Line == line)
                return krlIf.EndIf;

            if (statement is Loop loop && loop.EndLoop.Line == line)
                return loop.EndLoop;

            if (statement is While krlWhile && krlWhile.EndWhile.Line == line)
                return krlWhile.EndWhile;

            if (statement is Repeat repeat && repeat.Until.Line == line)
                return repeat.Until;

            if (statement is For krlFor && krlFor.EndFor.Line == line)
                return krlFor.EndFor;

            if (statement is Switch @switch && @switch.EndSwitch.Line == line)
                return @switch.EndSwitch;

            return statement;
        }

        /// <summary>
        /// Runs under the execute lock, so it throws while a run is active. The main function's
        /// initial steps are executed again as part of the reset.
        /// </summary>
        private void ResetInternal()
        {
            using (GetExecuteLock())
            {
                callStack.Reset(CreateFunctionStackForMainFunction(Function, true));

                motionQueue.Reset();
                interruptManager.Reset();
                cyclicTaskManager.Reset();
                ExecutedStepsCount = 0;
                messages.ResetOnInterpreterReset();
                State = InterpreterExecutionState.Initialized;
                Motion.Reset();
            }
        }

        private bool IsCompleted()
        {
            return callStack.IsCompleted && MotionQueue.Targets.Count == 0;
        }

        /// <summary>
        /// Rebuilds the selected frame so the selected statement is next. Existing steps are reused
        /// by statement so their state is kept, then the call stack moves to it.
        /// </summary>
        private void ModifyFunctionStack(IKrlNode statementToSelect)
        {
            FunctionStack functionStackToModify = FindCorrectFunctionStack(statementToSelect);
            Dictionary<IKrlNode, IInterpreterStep> oldSteps = functionStackToModify.Reset().ToDictionary(x => x.Statement);
            StackModificationContext context = new StackModificationContext(functionStackToModify, statementToSelect, oldSteps, statementInterpreterFactory);

            functionStackToModify.Push(functionStackToModify.Function.End);
            context.PushUntilSelectedStatement(functionStackToModify.Function.Statements.Reverse());

            callStack.MoveToNext(out _, out _);
        }

        /// <summary>
        /// Shared frame for every execution mode. It sets Active only when steps remain, creates a
        /// fresh InterpreterStop per run, and always ends in End or Stopped. It always calls
        /// Motion.Stop and raises ProgramEnd only on the transition into End.
        /// </summary>
        private void Process(Action<InterpreterStop> action, CancellationToken cancellationToken)
        {
            LastExecuteException = null;
            InterpreterExecutionState previousState = State;

            if (!callStack.IsCompleted)
                State = InterpreterExecutionState.Active;
            // Replaced on every run, so Stop, Interrupt and SetMotionError act only on the run in
            // progress; before the first run they do nothing.
            interpreterStop = new InterpreterStop(cancellationToken);

            bool stopWithException = false;
            try
            {
                motionQueue.MainRunActions.Start(cancellationToken);
                action(interpreterStop);

                // Errors reported through the stop object, such as motion errors from
                // SetMotionError, surface here as the run's exception after the action returns.
                if (interpreterStop.Exception != null)
                {
                    stopWithException = true;
                    LastExecuteException = interpreterStop.Exception;
                    throw interpreterStop.Exception;
                }
            }
            catch (Exception ex)
            {
                LastExecuteException = ex;
                throw;
            }
            finally
            {
                // End requires both an empty call stack and an empty motion queue; a finished
                // program with queued motions counts as Stopped.
                State = IsCompleted() ? InterpreterExecutionState.End : InterpreterExecutionState.Stop;
                interpreterStop.Dispose();

                // An exception from Motion.Stop is rethrown only when no stop exception is already
                // propagating, so the first error is the one the caller sees.
                try
                {
                    Motion.Stop();
                }
                catch (Exception ex)
                {
                    // Do not hide original exception if present
                    if (!stopWithException)
                    {
                        LastExecuteException = ex;
                        throw;
                    }
                }

                // Invoke program end only first time
                if (State == InterpreterExecutionState.End && previousState != InterpreterExecutionState.End)
                {
                    if (Motion is IMotionFeatureProgramEnd featureMotion)
                        featureMotion.ProgramEnd();
                }
            }
        }

        /// <summary>
        /// Executes leading StepThroughOnInit steps, such as declarations, at creation time. If the
        /// same step comes back after being processed, it was not completed; throwing prevents an
        /// endless loop.
        /// </summary>
        private void ProcessInitialSteps(FunctionStack functionStack)
        {
            functionStack.MoveToNext(out var current);

            while (current.StepBehavior == StepBehavior.StepThroughOnInit)
            {
                ProcessStep(functionStack, current, CancellationToken.None);

                functionStack.MoveToNext(out var next);

                if (current == next)
                    throw InterpreterException.Unknown("Initial statement not executed completely.");

                current = next;
            }
        }

        /// <summary>
        /// Runs steps until a motion command has been processed, then waits until that motion
        /// completes.
        /// </summary>
        private void ProcessMotionStep(CancellationToken cancellationToken, Func<IInterpreterStep, bool> stopCondition)
        {
            Process(stop =>
            {
                // If there are still motions left, process it only.
                // Do not yet step into the next KRL steps. otherwise the next step may switch the execution state without any longer running motions.
                if (motionQueue.Targets.Count > 0)
                {
                    Motion.Continue();
                    motionQueue.Wait.WaitForCompletedMotion(stop.StopToken, false);
                    return;
                }

                Motion.Continue();
                while (!stop.IsStopRequested && !callStack.IsCompleted)
                {
                    ProcessNextStep(stop.StepStopToken, stopCondition);

                    // Checked after the step, so the motion command itself is executed before the
                    // loop breaks.
                    if (callStack.CurrentStep.IsMotionCommand)
                        break;
                }
                if (!stop.IsStopRequested)
                    motionQueue.Wait.WaitForCompletedMotion(stop.StopToken, false);
            }, cancellationToken);
        }

        /// <summary>
        /// Advances and runs steps until one that is visible and does not step through has been
        /// processed, so hidden and step-through statements never become a pause point. The stop
        /// condition is checked both before and after each step.
        /// </summary>
        private void ProcessNextStep(CancellationToken cancellationToken, Func<IInterpreterStep, bool> stopCondition)
        {
            bool CheckStopCondition(InterpreterStep currentStep)
            {
                // Always check stop condition after each step in order to react on breakpoints etc.
                if (stopCondition != null && stopCondition(currentStep))
                {
                    Stop();
                    return true;
                }

                return false;
            }

            bool processingDone;
            do
            {
                ExecuteStatementDelay(cancellationToken);

                // MoveToNext before processing in order to display erroneous step's next step on display.
                callStack.MoveToNext(out var currentFunctionStack, out var currentStep);
                if (CheckStopCondition(currentStep))
                    return;

                // Hidden steps do not stop the interpreter because the user cannot debug or read their statements anyway.
                processingDone = !currentStep.IsHidden && currentStep.StepBehavior != StepBehavior.StepThrough;

                ProcessStep(currentFunctionStack, currentStep, cancellationToken);

                if (CheckStopCondition(currentStep))
                    return;

                // Runs after every step, including the ones skipped inside a single step, so
                // throttling also applies to synchronous execution.
                throttlingAction?.Invoke();

            } while (!processingDone && !cancellationToken.IsCancellationRequested && !callStack.IsCompleted);
        }

        /// <summary>
        /// Pending motions are finished first; otherwise exactly one visible step runs and the
        /// method waits until its motion completes.
        /// </summary>
        private void ProcessSingleStep(CancellationToken cancellationToken)
        {
            Process(stop =>
            {
                // If there are still motions left, process it only.
                // Do not yet step into the next KRL steps. otherwise the next step may switch the execution state without any longer running motions.
                if (motionQueue.Targets.Count > 0)
                {
                    Motion.Continue();
                    motionQueue.Wait.WaitForCompletedMotion(stop.StopToken, false);
                    return;
                }

                Motion.Continue();
                ProcessNextStep(stop.StepStopToken, null);
                if (!stop.IsStopRequested)
                    motionQueue.Wait.WaitForCompletedMotion(stop.StopToken, false);
            }, cancellationToken);
        }

        /// <summary>
        /// Runs one statement. An OperationCanceledException leaves the step unfinished so it is
        /// processed again on the next run. An InterpreterException is written to $ERR and rethrown
        /// unless the step proceeds on error; in that case the step is finished as if it succeeded.
        /// </summary>
        private void ProcessStep(FunctionStack functionStack, InterpreterStep step, CancellationToken cancellationToken)
        {
            IStatementInterpreter interpreter = GetStatementInterpreter(step.Statement);
            InterpreterContext context = null;

            // Just a function to not paste this multiple times around.
            void FinishStep()
            {
                step.SetExecuted();
                ProcessComment(step, context, cancellationToken);
            }

            try
            {
                // Interrupt and trigger motions must wait for the motion queue before their
                // context is built, so they cannot queue motions ahead of the main program.
                WaitForInterruptMotionAdvance(functionStack, step, cancellationToken);
                var isAdvanceRunStopActive = IsAdvanceRunStopActiveForStep(functionStack, step);
                // The advance-run stop waits for all queued motions to complete before the
                // statement reads any memory.
                if (isAdvanceRunStopActive && step.AdvanceRunStop)
                {
                    motionQueue.Wait.WaitForCompletedMotion(cancellationToken, true);
                }
                context = CreateContext(isAdvanceRunStopActive, functionStack, cancellationToken);

                // Wraps to 0 instead of overflowing, so after long.MaxValue steps the count
                // restarts at 1.
                if (ExecutedStepsCount == long.MaxValue)
                    ExecutedStepsCount = 0;

                ExecutedStepsCount++;

                var stepResult = interpreter.Process(step, context);

                // Steps that report anything other than Done are not marked executed and their
                // comment is not processed, so the same step runs again later.
                if (stepResult == StatementProcessResult.CompletelyProcessed)
                {
                    // Advance run stop needs to be done before spline handling because it needs to be done before a spline will be moved.
                    // Advance run stop is also finished before motion is finished. After run stop was active for a single motion, it follows the expected behaviour.
                    WaitForMotionAdvance(functionStack, step, cancellationToken);
                    FinishStep();
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is handled outside of this method. Step needs to be handled once again in order to have all information later.
            }
            catch (InterpreterException ex)
            {
                SetErrorInformation(step, ex);
                if (!step.ProceedOnError)
                    throw;

                FinishStep();
            }
            finally
            {
                // Disposes the advance-run-stop interceptor created in CreateContext; the context
                // stays null if an exception occurs before it is built.
                context?.Dispose();
            }
        }

        /// <summary>
        /// Processes the comment (if any) within the current context.
        /// </summary>
        /// <param name="step">The current step.</param>
        /// <param name="context">The current interpreter context.</param>
        /// <param name="cancellationToken">Can ge used to cancel this function.</param>
        private void ProcessComment(IMutableInterpreterStep step, IInterpreterContext context, CancellationToken cancellationToken)
        {
            if (!(step.Statement is ICommentedItem item))
                return;

            // Skip always the beginning (FOLD or ENDFOLD) statement even if executed as part of a FOLD statement.
            if (step.Statement is IKrlFold || step.Statement is IKrlEndFold)
                return;

            string comment = item.Comment?.TrimStart();
            if (!string.IsNullOrEmpty(comment))
            {
                context.CommentProcessor.Process(comment, step, context, cancellationToken);
            }
        }

        /// <summary>
        /// Runs steps until the call stack is empty and the motion queue has drained, then waits
        /// for pending pulses before returning. A stop request ends the loop at any point; the
        /// finally block in Process then sets the state to Stopped unless IsCompleted holds.
        /// </summary>
        private void ProcessUntilEnd(CancellationToken cancellationToken, Func<IInterpreterStep, bool> stopCondition)
        {
            Process(stop =>
            {
                Motion.Continue();
                while (!stop.IsStopRequested)
                {
                    // The loop can continue with a completed call stack while motions are still
                    // pending, so stepping is skipped here instead of ending the loop.
                    if (!callStack.IsCompleted)
                        ProcessNextStep(stop.StepStopToken, stopCondition);

                    /*
                        * Ensure that all motions are done before the function stack is empty.
                        * Run-in-run motions push the motions if they have more block movements.
                        * If the last movements is done in the middle of a loop or call, the last completed
                        * check would abort if it is only checked if the call stack is empty.
                        * Checking it with the motion queue keeps the loop running until all motions are
                        * done and the result block event is implemented.
                        */
                    if (!stop.IsStopRequested && callStack.IsCompleted)
                    {
                        motionQueue.Wait.WaitForCompletedMotion(stop.StepStopToken, false);

                        /*
                         * Pulses are checked after ensuring that all motions are done.
                         * Motions may request new or extend pulse conditions, 
                         * e.g. motions with RCO.
                         */
                        if (callStack.IsCompleted)
                        {
                            // A motion finished by the wait above may have pushed new steps again,
                            // so the call stack is checked a second time before pulses are awaited
                            // and the loop is left.
                            cyclicTaskManager.WaitForCompletedPulses(stop.StepStopToken);
                            return;
                        }
                    }
                }
            }, cancellationToken);
        }

        /// <summary>
        /// The exception is stored in the current function's scope even when $ERR is missing; $ERR
        /// fields are filled only if that structure exists.
        /// </summary>
        private void SetErrorInformation(InterpreterStep step, InterpreterException exception)
        {
            CallStack.CurrentFunction.MemoryScope.SetValue("@Exception", exception, Requesters.System);

            if (!CallStack.CurrentFunction.MemoryScope.TryGetValue("$ERR", Requesters.System, out IStructure dollarErr))
                return;

            dollarErr["NUMBER"] = exception.ErrorNumber;
            dollarErr["LINE_NR"] = step.Statement.Line;
            dollarErr["INTERPRETER"] = this.InterpreterType.GetNameEnum();
            // Defaults to 0 for main and normal functions, which have no priority.
            dollarErr["INT_PRIO"] = CallStack.CurrentFunction?.Priority ?? 0;
            bool isInterrupt = CallStack.CurrentFunction?.Type == FunctionType.Interrupt;
            dollarErr["INT_TYPE"] = isInterrupt ? new EnumValue("I_INTERRUPT") : new EnumValue("I_NORMAL");
            bool isTrigger = CallStack.CurrentFunction?.Type == FunctionType.Trigger;
            dollarErr["TRIGGER_TYPE"] = isTrigger ? new EnumValue("TRG_REGULAR") : new EnumValue("TRG_NONE");
        }

        /// <summary>
        /// Main-program motions wait until the queue is within $ADVANCE; interrupts and triggers
        /// use 0, so they wait for the queue to drain.
        /// </summary>
        private void WaitForMotionAdvance(FunctionStack functionStack, InterpreterStep step, CancellationToken cancellationToken)
        {
            if (!step.IsMotionCommand)
                return;

            // Do not use $ADVANCE from main program in a trigger or interrupt
            int advance = functionStack.Type == FunctionType.Trigger || functionStack.Type == FunctionType.Interrupt
                                            ? 0
                                            : functionStack.MemoryScope.GetValue<int>("$ADVANCE", Requesters.System);
            motionQueue.Wait.WaitForMotionAdvance(advance, cancellationToken, true);
        }

        private void WaitForInterruptMotionAdvance(FunctionStack functionStack, InterpreterStep step, CancellationToken cancellationToken)
        {
            if (!step.IsMotionCommand)
                return;

            // Trigger- and interrupt-called functions (and sub-functions) may not move more robots in the main-program than currently active after the interrupt.
            if (functionStack.Type != FunctionType.Trigger && functionStack.Type != FunctionType.Interrupt)
                return;

            // Interrupt functions do not use $ADVANCE.
            motionQueue.Wait.WaitForMotionAdvance(0, cancellationToken, true);
        }

        /// <summary>
        /// Return values are ignored, so assigning a system call's result inside a trigger does not
        /// fail.
        /// </summary>
        private void CallSystemFunctionInTrigger(IKrlCall triggerCall, object[] triggerResolvedCallArguments)
        {
            IInvocationContext context = new InvocationContext(MemoryManager.GetGlobalScope(), this, evaluator, cyclicTaskManager, Requesters.System, Motion, MotionQueue, triggerCall, isTriggerCall: false, CancellationToken.None, callStack.CurrentStep);

            SystemCallManager.Invoke(triggerCall.FunctionName, context, triggerResolvedCallArguments);

            /*
            Note: Do not check return type
            This happens also in original robot implementation.
            For example this call in a trigger does not throw an exception: Joint_Relative = Posret(100, $AXIS_RET)
            */
        }

        /// <summary>
        /// Gives the listed global values access to the motion; each one found is cast directly and
        /// must implement IMemoryMotionAccess.
        /// </summary>
        private void RegisterMotionAccess(IMemoryManager memoryManager)
        {
            var globalScope = memoryManager.GetGlobalScope();

            foreach (var name in MotionMemoryValues.Names)
            {
                if (globalScope.TryGet(name, out IMemoryValue value))
                    ((IMemoryMotionAccess)value).RegisterMotion(Motion);
            }
        }

        /// <summary>
        /// Gives the interpreter to those values that support it; others are skipped without error.
        /// </summary>
        private void RegisterInterpreterAccess(IMemoryManager memoryManager)
        {
            var globalScope = memoryManager.GetGlobalScope();
            foreach (var name in MotionMemoryValues.Names)
            {
                if (globalScope.TryGet(name, out IMemoryValue value))
                    (value as IMemoryInterpreterAccess)?.RegisterInterpreter(this);
            }
        }

        #endregion
    }
}
