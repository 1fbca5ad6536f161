/*
 * Hosts a KRL program model on a controller. It owns the memory manager, variables, signals and
 * position data built from the model and the motion execution. It keeps at most one interpreter
 * per interpreter type in a dictionary that also serves as the lock object. Construction runs in a
 * fixed order: memory first, then controller extensions in two passes, then optionally a
 * background task that selects and starts submit programs named in global structures. Selecting
 * resolves a path to exactly one module, builds and initializes a KRL interpreter, and notifies
 * interpreter extensions and then controller extensions. Deselecting and disposing notify
 * extensions before the interpreter is disposed.
 */
using Landalia.Logging;

using BelneVel.Krl2.Contracts;
using BelneVel.KrlController.Core;
using BelneVel.KrlController.Core.Messaging;
using BelneVel.KrlController.Core.Signals;
using BelneVel.KrlController.Core.Memory;
using BelneVel.KrlController.Extensions;
using BelneVel.KrlController.Memory;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.MotionExecution;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.Processing;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using InterpreterType = BelneVel.KrlController.Core.InterpreterType;
using MessageSeverity = BelneVel.KrlController.Core.Messaging.MessageSeverity;

namespace BelneVel.KrlController
{
    /// <summary>
    /// Controller für die Ausführung eines KRL-Programms auf dem Industrieroboter.
    /// </summary>
    [DebuggerDisplay("{DisplayName}")]
    public sealed class KrlModelController : KrlControllerBase
    {
        /// <summary>
        /// Built-in extensions come first, then the caller's; every controller and interpreter
        /// notification walks them in this order.
        /// </summary>
        readonly List<IKrlControllerExtension> controllerExtensions;
        readonly IKrlInterpreterExtension[] extensions;
        /// <summary>
        /// One interpreter per type. Reads and changes take lock(interpreters), because the submit
        /// task started in the constructor selects programs concurrently.
        /// </summary>
        readonly Dictionary<InterpreterType, Interpreter> interpreters;
        readonly IKrlModel krlModel;

        readonly PositionData positionData;
        readonly SignalData signals;
        readonly Memory.Variables variables;
        private string displayName;
        private readonly KrlExpressionInterpreter expressionInterpreter;
        private readonly MemoryManager memoryManager;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="KrlModelController" />-Klasse.
        /// </summary>
        public KrlModelController(IKrlModel krlModel)
            : this(krlModel, new TraceMotionExecution())
        {
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="KrlModelController" />-Klasse.
        /// </summary>
        public KrlModelController(IKrlModel krlModel, IMotionExecution motionExecution)
            : this(krlModel, motionExecution, Array.Empty<IKrlControllerExtension>(), Array.Empty<IKrlInterpreterExtension>(), true)
        {
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="KrlModelController" />-Klasse.
        /// </summary>
        public KrlModelController(IKrlModel krlModel, IMotionExecution motionExecution, IEnumerable<IKrlInterpreterExtension> extensions, bool startInitialSubmits)
            : this(krlModel, motionExecution, Enumerable.Empty<IKrlControllerExtension>(), extensions, startInitialSubmits)
        {
        }

        /// <summary>
        /// Main constructor; the other constructors fill in defaults such as a
        /// TraceMotionExecution, empty extension lists and startInitialSubmits true. A null
        /// krlModel or extensions throws ArgumentNullException; a null controllerExtensions fails
        /// at AddRange.
        /// </summary>
        public KrlModelController(IKrlModel krlModel, IMotionExecution motionExecution, IEnumerable<IKrlControllerExtension> controllerExtensions, IEnumerable<IKrlInterpreterExtension> extensions, bool startInitialSubmits)
            : base(motionExecution)
        {
            this.krlModel = krlModel ?? throw new ArgumentNullException(nameof(krlModel));
            this.controllerExtensions = new List<IKrlControllerExtension>();
            this.extensions = extensions?.ToArray() ?? throw new ArgumentNullException(nameof(extensions));

            memoryManager = new MemoryManager(krlModel);
            SystemCallManager = new SystemCallManager();
            // Uses the MemoryManager property, which returns the field assigned just above, so
            // memoryManager must be created first.
            expressionInterpreter = new KrlExpressionInterpreter(MemoryManager, SystemCallManager);

            interpreters = new Dictionary<InterpreterType, Interpreter>();
            variables = new Memory.Variables(memoryManager);

            // PositionData throws ArgumentNullException if MotionExecution is null.
            positionData = new PositionData(MotionExecution);

            // BuildInExtensions bekommen als erstes den Controller erstellt. Dadurch
            // stehen den Erweiterungen die globalen Variablen sofort zur Verfügung.
            this.controllerExtensions = BuildInExtensions.Create().ToList();
            this.controllerExtensions.AddRange(controllerExtensions);

            InitializeExtensionsStep1(this.controllerExtensions);

            // Built between the two extension passes: during OnControllerCreated the Signals
            // property is still null, and during OnControllerInitialized it is set.
            signals = new SignalData(memoryManager);

            // Im ersten Schritt wurden bereits globale Variablen im MemoryManager registriert,
            // sodass im zweiten Schritt bereits auf Signale zugegriffen werden kann.
            InitializeExtensionsStep2(this.controllerExtensions);

            // Explizit erst nachdem alles initialisiert wurde
            if (startInitialSubmits)
                StartInitialSubmits();
        }

        public string DisplayName
        {
            // Example: with no name set and RootPath "C:/m", the result is "C:/m"; with both null
            // it is "KrlModelController".
            get => displayName ?? krlModel?.RootPath ?? GetType().Name;
            set => displayName = value;
        }

        public override ControllerCapability Capabilities
            => ControllerCapability.Select |
               ControllerCapability.Run |
               ControllerCapability.Pause |
               ControllerCapability.Stop |
               ControllerCapability.Move |
               ControllerCapability.StepOver |
               ControllerCapability.StepInto |
               ControllerCapability.StepOut;

        public IKrlExpressionInterpreter ExpressionInterpreter => expressionInterpreter;

        public override IReadOnlyCollection<IInterpreter> Interpreters
        {
            // A copy taken under the lock, as the background task may select programs meanwhile.
            get { lock (interpreters) return interpreters.Values.ToArray(); }
        }

        public override IMemoryManager MemoryManager => memoryManager;

        public override IPositionData PositionData => positionData;

        public override ISignals Signals => signals;

        public ISystemCallManager SystemCallManager { get; }

        public override IVariables Variables => variables;

        /// <summary>
        /// Returns null when no interpreter of that type is selected.
        /// </summary>
        public override IInterpreter GetInterpreter(InterpreterType interpreterType)
        {
            lock (interpreters)
            {
                if (!interpreters.TryGetValue(interpreterType, out Interpreter interpreter))
                    return null;
                return interpreter;
            }
        }

        /// <summary>
        /// Returns the KRL interpreter wrapped by the controller's Interpreter object, or null when
        /// none is selected.
        /// </summary>
        public override IKrlInterpreter GetKrlInterpreter(InterpreterType interpreterType)
        {
            lock (interpreters)
            {
                if (interpreters.TryGetValue(interpreterType, out Interpreter interpreter))
                    return interpreter.OriginalInterpreter;
                return null;
            }
        }

        /// <inheritdoc />
        public override void Reload()
        {
        }

        public override void Select(InterpreterType interpreterType, string path)
        {
            // Resolution tries an exact normalized path first and then suffix matches, so a short
            // path can hit several modules and is then rejected.
            var allModules = krlModel.GetModulesForPath(path);
            if (allModules.Count > 1)
                throw new ArgumentException($"Multiple modules found for the specified path \"{path}\".", nameof(path));
            else if (allModules.Count == 0)
                throw new ArgumentException($"No module found for the specified path \"{path}\".", nameof(path));
            // Waits while the background task selects a submit program (StartInitialSubmits).
            lock (interpreters)
                Select(interpreterType, allModules[0]);
        }

        #region IDisposable-Implementierung

        /// <summary>
        /// Each selected interpreter is stopped, announced to controller extensions and disposed.
        /// Then controller extensions are told, and variables, memory, position data and signals
        /// are disposed in that order. Disposed is set even when disposing is false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!Disposed && disposing)
            {
                // Iterates over a copy of the values, so the loop does not enumerate the live
                // dictionary.
                foreach (Interpreter interpreter in interpreters.Values.ToArray())
                {
                    interpreter.Stop();
                    CallControllerInterpreterExtensions(interpreter, false);
                    interpreter.Dispose();
                }

                foreach (var ext in controllerExtensions)
                    ext.OnControllerDisposing(this);

                variables.Dispose();

                memoryManager.Dispose();

                positionData.Dispose();

                signals.Dispose();
            }

            Disposed = true;
        }

        #endregion IDisposable-Implementierung

        /// <summary>
        /// Does nothing when the type has no interpreter. Extensions are told while the interpreter
        /// is still live; it is then disposed and removed, and the Removed event is raised, all
        /// under the lock.
        /// </summary>
        internal override void Deselect(InterpreterType interpreterType)
        {
            lock (interpreters)
            {
                if (!interpreters.TryGetValue(interpreterType, out Interpreter interpreter))
                    return;

                CallInterpreterExtensions(interpreter.OriginalInterpreter, false);
                CallControllerInterpreterExtensions(interpreter, false);
                interpreter.Dispose();
                interpreters.Remove(interpreterType);
                OnInterpretersChanged(new InterpetersChangedEventArgs(InterpreterChangeType.Removed, interpreter));

                if (interpreterType == InterpreterType.Main)
                {
                    // Wichtig, weil sonst System-Aufrufe fehlschlagen (z.B. C_DIS)
                    variables.SetCallStack(null);
                }
            }
        }

        /// <summary>
        /// Passes each controller extension both the wrapper and its underlying KRL interpreter;
        /// the flag chooses between created and disposing.
        /// </summary>
        private void CallControllerInterpreterExtensions(Interpreter interpreter, bool interpreterCreated)
        {
            foreach (var ext in controllerExtensions)
                if (interpreterCreated)
                    ext.OnInterpreterCreated(this, interpreter, interpreter.OriginalInterpreter);
                else
                    ext.OnInterpreterDisposing(this, interpreter, interpreter.OriginalInterpreter);
        }

        /// <summary>
        /// Interpreter extensions see only the KRL interpreter; during Select they are called
        /// before Initialize runs.
        /// </summary>
        private void CallInterpreterExtensions(IKrlInterpreter interpreter, bool interpreterCreated)
        {
            foreach (var ext in extensions)
                if (interpreterCreated)
                    ext.OnInterpreterCreated(this, interpreter);
                else
                    ext.OnInterpreterDisposing(this, interpreter);
        }

        /// <summary>
        /// Calls OnControllerCreated on each extension with a new creation context. The finally
        /// clears PreventScopeCreation even when an extension throws, and that exception then
        /// leaves the constructor.
        /// </summary>
        private void InitializeExtensionsStep1(IEnumerable<IKrlControllerExtension> extensionsToInitialize)
        {
            try
            {
                // Erweiterungen dürfen zu diesem Zeitpunkt keine Scopes erstellen,
                // weil der Controller sonst keine Variablen bereitstellen kann.
                memoryManager.PreventScopeCreation = true;

                foreach (var ext in extensionsToInitialize)
                    ext.OnControllerCreated(this, new KrlControllerCreationContext(memoryManager, MotionExecution, krlModel));
            }
            finally
            {
                memoryManager.PreventScopeCreation = false;
            }
        }

        /// <summary>
        /// Second pass, run once signals exist; no scope restriction applies here.
        /// </summary>
        private void InitializeExtensionsStep2(IEnumerable<IKrlControllerExtension> extensionsToInitialize)
        {
            foreach (var ext in extensionsToInitialize)
                ext.OnControllerInitialized(this);
        }

        /// <summary>
        /// Callers hold lock(interpreters). A module without a source file throws before the try
        /// and reaches the caller. Any later failure is reported through AddMessage instead of
        /// being thrown.
        /// </summary>
        private void Select(InterpreterType interpreterType, IKrlModule krlModule)
        {
            if (!krlModule.HasSourceFile())
                throw new InvalidOperationException("The module with the name " + krlModule.Name + " has no source file.");

            // An existing interpreter of the same type is deselected first. Add below needs the
            // key to be free; otherwise its ArgumentException ends in the catch.
            if (interpreters.TryGetValue(interpreterType, out Interpreter deletedInterpreter))
                deletedInterpreter.Deselect();

            try
            {
                // Main drives MotionExecution directly. Submit types get a SubmitMotionExecution
                // derived from it plus the controller's SubmitThrottlingAction, while Main runs
                // without throttling.
                IMotionExecution motionExecution = interpreterType == InterpreterType.Main ? MotionExecution :
                    SubmitMotionExecution.ForMotionExecution(MotionExecution);

                var throttlingAction = interpreterType == InterpreterType.Main ? null : SubmitThrottlingAction;

                IUninitializedKrlInterpreter uninitializedInterpreter = KrlInterpreterBuilder.ForFunction(krlModule.SourceFile.MainFunction)
                    .WithInterpreterType(interpreterType.ToKrlInterpreterInterpreterType())
                    .WithMemoryManager(memoryManager)
                    .WithMotionExecution(motionExecution)
                    .WithInterpreterMessages(new ControllerMessages(this))
                    .WithThrottling(throttlingAction)
                    .Build();
                // Interpreter extensions receive the interpreter before Initialize.
                CallInterpreterExtensions(uninitializedInterpreter, true);
                uninitializedInterpreter.Initialize();

                // KrlInterpreter ist nun initialisiert und kann daher für Debugging verwendet werden
                Interpreter interpreter = new Interpreter(this, krlModel, interpreterType, uninitializedInterpreter, krlModule);
                interpreters.Add(interpreterType, interpreter);
                OnInterpretersChanged(new InterpetersChangedEventArgs(InterpreterChangeType.Added, interpreter));

                if (interpreterType == InterpreterType.Main)
                {
                    // Variables resolve through the main program's call stack; Deselect resets it
                    // to null.
                    variables.SetCallStack(uninitializedInterpreter.CallStack);
                }

                // Controller extensions are told last, after the Added event and the call-stack
                // update.
                CallControllerInterpreterExtensions(interpreter, true);
            }
            catch (Exception exc)
            {
                AddMessage(MessageSeverity.Error, exc.Message);
            }
        }

        /// <summary>
        /// Example: MODULE "X()" with COLD_BOOT_RUN ON selects the module found for path "X" and
        /// starts it. A blank or whitespace MODULE selects nothing.
        /// </summary>
        private void SelectAndStartSubmit(InterpreterType interpreterType, string variableName)
        {
            // The global structure must hold MODULE as a character array and COLD_BOOT_RUN as an enum. Any
            // other type, for example a non-enum COLD_BOOT_RUN, throws out to StartInitialSubmits.
            IStructure structure = memoryManager.GetGlobalScope().GetValue<IStructure>(variableName, Requesters.Default);
            string submitName = ((IArray)structure["MODULE"]).GetStringValue();

            if (!string.IsNullOrWhiteSpace(submitName))
            {
                // Goes through the public Select, which takes lock(interpreters) again. Monitor
                // locks are reentrant, so the lock the caller already holds does not deadlock.
                // Replace removes every "()" in the name.
                Select(interpreterType, submitName.Replace("()", ""));

                EnumValue coldBootRun = (EnumValue)structure["COLD_BOOT_RUN"];
                // Only the exact, case-sensitive text "ON" starts the program; otherwise it stays
                // selected but not started.
                if (coldBootRun.StringValue == "ON")
                    GetInterpreter(interpreterType).Start();
            }
        }

        /// <summary>
        /// Maps each submit interpreter type to the global structure that names its program.
        /// </summary>
        private void StartInitialSubmits()
        {
            Dictionary<InterpreterType, string> submitRunVariables = new Dictionary<InterpreterType, string>
            {
                { InterpreterType.Sub1, "$PRO_I_O_SYS" },
                { InterpreterType.Sub2, "$PRO_I_O_PROC_ID3" },
                { InterpreterType.Sub3, "$PRO_I_O_PROC_ID4" },
                { InterpreterType.Sub4, "$PRO_I_O_PROC_ID5" },
                { InterpreterType.Sub5, "$PRO_I_O_PROC_ID6" },
                { InterpreterType.Sub6, "$PRO_I_O_PROC_ID7" },
                { InterpreterType.Sub7, "$PRO_I_O_PROC_ID8" },
                { InterpreterType.Sub8, "$PRO_I_O_PROC_ID9" }
            };
            // Runs on the thread pool and is not awaited, so the constructor returns before any
            // submit is selected. The lock is taken per entry, so other calls can run between
            // submits. A failure in one entry is reported and the loop goes on.
            Task.Run(() =>
            {
                foreach (KeyValuePair<InterpreterType, string> submitRunVariable in submitRunVariables)
                {
                    try
                    {
                        // Callers wait while a program is selected and started here.
                        lock (interpreters)
                            SelectAndStartSubmit(submitRunVariable.Key, submitRunVariable.Value);
                    }
                    catch (Exception exc)
                    {
                        AddMessage(MessageSeverity.Error, exc.Message);
                    }
                }
            });
        }
    }
}
