using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Landalia.Logging;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlController.Core;
using BelneVel.KrlController.Core.IO;
using BelneVel.KrlController.Core.Memory;
using BelneVel.KrlController.Core.Messaging;
using BelneVel.KrlController.Core.Signals;
using BelneVel.KrlController.Extensions;
using BelneVel.KrlController.Memory;
using BelneVel.KrlController.Model;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.MotionExecution;
using InterpreterType = BelneVel.KrlController.Core.InterpreterType;
using MessageSeverity = BelneVel.KrlController.Core.Messaging.MessageSeverity;

namespace BelneVel.KrlController
{
    /// <summary>
    /// Controls and provides access to KRL interpreters.
    /// </summary>
    /// <seealso cref="BelneVel.KrlController.KrlControllerBase" />
    public class KrlController : KrlControllerBase
    {
        /// <summary>
        /// Interpreter extensions are called before Initialize when an interpreter is built, and
        /// again before it is disposed on deselect.
        /// </summary>
        private readonly IKrlInterpreterExtension[] extensions;
        private readonly IKrlFileSystem fileSystem;
        /// <summary>
        /// Caller extensions come first, followed by the built-in ones appended in the constructor,
        /// so callbacks run in that order.
        /// </summary>
        private readonly List<IKrlControllerExtension> controllerExtensions;
        /// <summary>
        /// Completes once the model, memory manager, variables, position data and signals exist;
        /// every public accessor except MemoryManager blocks on it.
        /// </summary>
        private readonly Task initializeTask;

        /// <summary>
        /// Holds at most one interpreter per type; Select replaces the entry and Deselect removes
        /// it.
        /// </summary>
        private readonly Dictionary<InterpreterType, Interpreter> interpreters;
        
        /// <summary>
        /// Assigned only inside InitializeAsync, so it stays null until initialization has
        /// finished.
        /// </summary>
        private MemoryManager memoryManager;
        private KrlFileBasedModel model;
        private Variables variables;
        private PositionData positionData;
        private SignalData signals;

        private static readonly ILogger Logger = LoggerFactory.GetLogger<KrlController>();

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlController"/> class.
        /// </summary>
        /// <param name="fileSystem">The KRL file system this controller operates on.</param>
        /// <param name="motionExecution">The motion execution interface.</param>
        public KrlController(IKrlFileSystem fileSystem, IMotionExecution motionExecution)
            : this(fileSystem, motionExecution, Enumerable.Empty<IKrlInterpreterExtension>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlController"/> class.
        /// </summary>
        /// <param name="fileSystem">The KRL file system this controller operates on.</param>
        /// <param name="motionExecution">The motion execution interface.</param>
        /// <param name="extensions">The KRL interpreter extensions to use.</param>
        public KrlController(
            IKrlFileSystem fileSystem,
            IMotionExecution motionExecution,
            IEnumerable<IKrlInterpreterExtension> extensions)
            : this(fileSystem, motionExecution, Enumerable.Empty<IKrlControllerExtension>(), extensions)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KrlController"/> class.
        /// </summary>
        /// <param name="fileSystem">The KRL file system this controller operates on.</param>
        /// <param name="motionExecution">The motion execution interface.</param>
        /// <param name="controllerExtensions">The KRL controller extensions to use.</param>
        /// <param name="extensions">The KRL interpreter extensions to use.</param>
        public KrlController(
            IKrlFileSystem fileSystem,
            IMotionExecution motionExecution,
            IEnumerable<IKrlControllerExtension> controllerExtensions,
            IEnumerable<IKrlInterpreterExtension> extensions)
            : base(motionExecution)
        {
            // The null-conditional keeps a null motion from failing here; the base constructor has
            // already thrown ArgumentNullException for it.
            Logger.Info($"Initialize KRL controller with motion \"{motionExecution?.GetType().Name}\".");

            this.fileSystem = fileSystem;
            // ToList copies the caller's sequence, so appending the built-in extensions leaves the
            // argument unchanged.
            this.controllerExtensions = controllerExtensions?.ToList() ?? throw new ArgumentNullException(nameof(controllerExtensions));
            this.controllerExtensions.AddRange(BuildInExtensions.Create());
            this.extensions = extensions?.ToArray() ?? throw new ArgumentNullException(nameof(extensions));

            interpreters = new Dictionary<InterpreterType, Interpreter>();

            // Initialization runs asynchronously, so the constructor returns before the model is
            // loaded; fields set by it stay null until WaitForInit returns.
            initializeTask = InitializeAsync();
            // Runs on the thread pool and blocks there until initialization completes. Failures
            // for a single submit become controller messages rather than exceptions.
            Task.Run(StartInitialSubmits);
        }

        /// <summary>
        /// Gets the capabilities of this instance.
        /// </summary>
        /// <value>
        /// The capabilities of this instance.
        /// </value>
        public override ControllerCapability Capabilities => ControllerCapability.All;

        /// <summary>
        /// Gets all interpreters currently managed by this controller.
        /// </summary>
        /// <value>
        /// The interpreters.
        /// </value>
        public override IReadOnlyCollection<IInterpreter> Interpreters =>
            WaitForInitAndReturn(() =>
            {
                // A copy taken under the lock, as the background task may select programs meanwhile.
                lock (interpreters)
                    return interpreters.Values.ToArray();
            });

        /// <summary>
        /// Gets the variables.
        /// </summary>
        /// <value>
        /// The variables.
        /// </value>
        public override IVariables Variables => WaitForInitAndReturn(() => variables);

        /// <summary>
        /// Gets the position data.
        /// </summary>
        /// <value>
        /// The position data.
        /// </value>
        public override IPositionData PositionData => WaitForInitAndReturn(() => positionData);

        /// <summary>
        /// Gets the signals.
        /// </summary>
        /// <value>
        /// The signals.
        /// </value>
        public override ISignals Signals => WaitForInitAndReturn(() => signals);

        /// <summary>
        /// Gets the memory manager.
        /// This property is usually used by extensions only.
        /// </summary>
        /// <value>
        /// The memory manager.
        /// </value>
        public override IMemoryManager MemoryManager => memoryManager;

        /// <summary>
        /// Gets the specified interpreter.
        /// If the interpreter is not available, <c>null</c> is returned.
        /// </summary>
        /// <param name="interpreterType">The interpreter type.</param>
        /// <returns>
        /// The interpreter.
        /// </returns>
        public override IInterpreter GetInterpreter(InterpreterType interpreterType)
        {
            // Blocks until initialization has finished and rethrows any exception it raised.
            WaitForInit();

            lock (interpreters)
            {
                if (!interpreters.TryGetValue(interpreterType, out var interpreter))
                {
                    return null;
                }

                return interpreter;
            }
        }

        /// <summary>
        /// Gets the specified interpreter.
        /// This method is usually used by extensions only.
        /// </summary>
        /// <param name="interpreterType">The interpreter type.</param>
        /// <returns>
        /// The interpreter.
        /// </returns>
        public override IKrlInterpreter GetKrlInterpreter(InterpreterType interpreterType)
        {
            WaitForInit();

            lock (interpreters)
            {
                if (!interpreters.TryGetValue(interpreterType, out var interpreter))
                {
                    return null;
                }

                // Returns the wrapped interpreter built by KrlInterpreterBuilder, not the Interpreter
                // wrapper.
                return interpreter.OriginalInterpreter;
            }
        }

        /// <summary>
        /// Reload this instance.
        /// </summary>
        public override void Reload()
        {
            // Type, path, step mode and state are captured before the interpreters are torn down,
            // so each can be rebuilt afterwards.
            var interpreterData = interpreters.Values.Select(InterpreterData.FromInterpreter).ToArray();

            // ToArray takes a snapshot, because Deselect removes entries from the dictionary
            // during the loop.
            foreach (var interpreter in interpreters.Values.ToArray())
            {
                interpreter.Stop();
                interpreter.Deselect();
            }

            // The model is refreshed and memory reset before reselecting, so the new interpreters
            // bind to the reloaded files and fresh memory.
            model.RefreshAsync(fileSystem).GetAwaiter().GetResult();
            memoryManager.Reset();

            // Only interpreters that existed before the reload are reselected. One whose file has
            // disappeared is skipped silently; any other exception ends the reload.
            foreach (var data in interpreterData)
            {
                try
                {
                    Select(data.InterpreterType, data.Path);
                    var interpreter = GetInterpreter(data.InterpreterType);

                    interpreter.StepMode = data.StepMode;

                    // The main interpreter is never restarted automatically. A submit is restarted
                    // only if it was Running before the reload.
                    if (interpreter.InterpreterType != InterpreterType.Main && data.State == InterpreterState.Running)
                    {
                        interpreter.Start();
                    }
                }
                catch (FileNotFoundException)
                {
                }
            }
        }

        /// <summary>
        /// Selects an interpreter.
        /// </summary>
        /// <param name="interpreterType">The interpreter type.</param>
        /// <param name="path">The path.</param>
        /// <exception cref="InvalidOperationException">
        /// Multiple modules found for the specified path {path}.
        /// </exception>
        /// <exception cref="FileNotFoundException">
        /// No module found for the specified path {path}.
        /// </exception>
        public override void Select(InterpreterType interpreterType, string path)
        {
            WaitForInit();

            var modules = PathResolver.GetModulesForPath(model.Model, path);

            // The path has to resolve to exactly one module; zero matches and several matches are
            // both rejected.
            if (modules.Count > 1)
            {
                throw new InvalidOperationException($"Multiple modules found for the specified path \"{path}\".");
            }

            if (modules.Count == 0)
            {
                throw new FileNotFoundException($"No module found for the specified path \"{path}\".", path);
            }

            // Waits while the background task selects a submit program (StartInitialSubmits).
            lock (interpreters)
            {
                Select(interpreterType, modules[0]);
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The non-short-circuit & evaluates both operands; the result equals && because both
            // are bool.
            if (!Disposed & disposing)
            {
                // Interpreters are stopped and disposed before the extensions are notified and
                // before the shared memory objects are disposed.
                foreach (var interpreter in interpreters.Values.ToArray())
                {
                    interpreter.Stop();
                    interpreter.Dispose();
                }

                foreach (IKrlControllerExtension extension in controllerExtensions)
                {
                    extension.OnControllerDisposing(this);
                }

                // These are null if initialization never completed, in which case disposing throws
                // here.
                variables.Dispose();
                memoryManager.Dispose();
                positionData.Dispose();
                signals.Dispose();
            }

            Disposed = true;
        }

        internal override void Deselect(InterpreterType interpreterType)
        {
            lock (interpreters)
            {
                if (!interpreters.TryGetValue(interpreterType, out var interpreter))
                {
                    return;
                }

                // Extensions are told about the disposal while the interpreter is still alive and
                // registered.
                CallInterpreterExtensions(interpreter.OriginalInterpreter, false);
                CallControllerInterpreterExtensions(interpreter, false);

                interpreter.Dispose();

                interpreters.Remove(interpreterType);
                OnInterpretersChanged(new InterpetersChangedEventArgs(InterpreterChangeType.Removed, interpreter));

                // After the main interpreter goes away, the variables no longer point at its call
                // stack.
                if (interpreterType == InterpreterType.Main)
                {
                    variables.SetCallStack(null);
                }
            }
        }

        private async Task InitializeAsync()
        {
            // ConfigureAwait(false) matters because the sync accessors block with GetResult;
            // resuming on a captured context could otherwise deadlock.
            model = await KrlFileBasedModel.LoadAsync(fileSystem).ConfigureAwait(false);
            memoryManager = new MemoryManager(model.Model);
            variables = new Variables(memoryManager);
            positionData = new PositionData(MotionExecution);

            // Every extension receives OnControllerCreated before any receives
            // OnControllerInitialized.
            foreach (IKrlControllerExtension extension in controllerExtensions)
            {
                extension.OnControllerCreated(
                    this,
                    new KrlControllerCreationContext(memoryManager, MotionExecution, model.Model));
            }

            signals = new SignalData(memoryManager);

            foreach (IKrlControllerExtension extension in controllerExtensions)
            {
                extension.OnControllerInitialized(this);
            }
        }

        private void CallInterpreterExtensions(IKrlInterpreter interpreter, bool interpreterCreated)
        {
            foreach (var extension in extensions)
            {
                if (interpreterCreated)
                {
                    extension.OnInterpreterCreated(this, interpreter);
                }
                else
                {
                    extension.OnInterpreterDisposing(this, interpreter);
                }
            }
        }

        private void CallControllerInterpreterExtensions(Interpreter interpreter, bool interpreterCreated)
        {
            foreach (IKrlControllerExtension extension in controllerExtensions)
            {
                if (interpreterCreated)
                {
                    extension.OnInterpreterCreated(this, interpreter, interpreter.OriginalInterpreter);
                }
                else
                {
                    extension.OnInterpreterDisposing(this, interpreter, interpreter.OriginalInterpreter);
                }
            }
        }

        private void Select(InterpreterType interpreterType, IKrlModule krlModule)
        {
            if (!krlModule.HasSourceFile())
            {
                throw new InvalidOperationException($"The module with the name {krlModule.Name} has no source file.");
            }

            // An existing interpreter of the same type is deselected first so that Add below does
            // not throw on a duplicate key.
            if (interpreters.TryGetValue(interpreterType, out var bla))
            {
                bla.Deselect();
            }

            try
            {
                // Submits get their own SubmitMotionExecution wrapper; only Main drives the
                // controller's motion execution directly.
                IMotionExecution motionExecution =
                    interpreterType != InterpreterType.Main
                        ? SubmitMotionExecution.ForMotionExecution(MotionExecution)
                        : MotionExecution;
                // Main is never throttled; submits use the current SubmitThrottlingAction, read at
                // selection time.
                var submitThrottlingAction = interpreterType == InterpreterType.Main ? null : SubmitThrottlingAction;
                IUninitializedKrlInterpreter originalInterpreter = KrlInterpreterBuilder
                    .ForFunction(krlModule.SourceFile.MainFunction)
                    .WithInterpreterType(interpreterType.ToKrlInterpreterInterpreterType())
                    .WithMemoryManager(memoryManager)
                    .WithMotionExecution(motionExecution)
                    .WithInterpreterMessages(new ControllerMessages(this))
                    .WithThrottling(submitThrottlingAction)
                    .Build();

                // Interpreter extensions see the interpreter before Initialize, while it is still
                // uninitialized.
                CallInterpreterExtensions(originalInterpreter, true);

                originalInterpreter.Initialize();

                var interpreter = new Interpreter(this, model.Model, interpreterType, originalInterpreter, krlModule);

                // The interpreter is registered and announced before controller extensions are
                // notified, so they can already find it through GetInterpreter.
                interpreters.Add(interpreterType, interpreter);
                OnInterpretersChanged(new InterpetersChangedEventArgs(InterpreterChangeType.Added, interpreter));

                if (interpreterType == InterpreterType.Main)
                {
                    variables.SetCallStack(originalInterpreter.CallStack);
                }

                CallControllerInterpreterExtensions(interpreter, true);
            }
            catch (Exception e)
            {
                // The failure is recorded as a controller message and then rethrown, so callers
                // still see the exception.
                AddMessage(MessageSeverity.Error, e.Message);

                throw;
            }
        }

        private void SelectAndStartSubmit(InterpreterType interpreterType, string variableName)
        {
            var variable = memoryManager.GetGlobalScope().GetValue<IStructure>(variableName, Requesters.Default);
            // The MODULE field is read as a string. An empty or whitespace value means no submit
            // is configured, and the method returns without doing anything.
            var module = ((IArray)variable["MODULE"]).GetStringValue();

            if (string.IsNullOrWhiteSpace(module))
            {
                return;
            }

            // Strips a trailing "()" call suffix, so "SPS()" resolves as the path "SPS".
            Select(interpreterType, module.Replace("()", ""));

            var coldBootRun = ((EnumValue) variable["COLD_BOOT_RUN"]).StringValue == "ON";

            if (coldBootRun)
            {
                GetInterpreter(interpreterType)?.Start();
            }
        }

        private void StartInitialSubmits()
        {
            WaitForInit();

            // Maps each submit interpreter type to the system variable that names its module.
            var submits = new Dictionary<InterpreterType, string>
            {
                {InterpreterType.Submit, "$PRO_I_O_SYS"},
                {InterpreterType.Submit2, "$PRO_I_O_PROC_ID3"},
                {InterpreterType.Submit3, "$PRO_I_O_PROC_ID4"},
                {InterpreterType.Submit4, "$PRO_I_O_PROC_ID5"},
                {InterpreterType.Submit5, "$PRO_I_O_PROC_ID6"},
                {InterpreterType.Submit6, "$PRO_I_O_PROC_ID7"},
                {InterpreterType.Submit7, "$PRO_I_O_PROC_ID8"},
                {InterpreterType.Submit8, "$PRO_I_O_PROC_ID9"},
            };

            // Each submit is tried independently, so one failing entry does not stop the rest.
            foreach (var submit in submits)
            {
                try
                {
                    // Callers wait while a program is selected and started here.
                    lock (interpreters)
                    {
                        SelectAndStartSubmit(submit.Key, submit.Value);
                    }
                }
                catch (Exception e)
                {
                    AddMessage(MessageSeverity.Error, e.Message);
                }
            }
        }

        private void WaitForInit()
        {
            initializeTask.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Waits for initialization before evaluating, so func can rely on the fields set in
        /// InitializeAsync.
        /// </summary>
        private T WaitForInitAndReturn<T>(Func<T> func)
        {
            WaitForInit();

            return func.Invoke();
        }
    }
}
