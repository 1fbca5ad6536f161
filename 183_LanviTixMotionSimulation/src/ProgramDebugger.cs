/*
 * Tracks which program statement the interpreter is at, and which statement its current motion
 * belongs to. It listens to the interpreter's debug call stack and maps each step's KRL node,
 * through the managed program of its module, to a statement. Programs are cached per module. Each
 * change event fires only when the resolved statement is a different instance. The constructor
 * resolves both statements at once, so they hold values before any step event arrives.
 */
using System;
using System.Collections.Concurrent;
using LanviTix.MotionSimulationInterface;
using LanviTix.ProgrammingCore.Programs;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter;
using BelneVel.KrlInterpreter.Stacks;
using TelveVo.Create3D;

namespace LanviTix.MotionSimulation
{
    class ProgramDebugger : IProgramDebugger
    {
        readonly IProgramManager programManager;
        readonly IKrlInterpreter interpreter;
        /// <summary>
        /// Fills on demand in GetManagedProgram; entries are never removed while the debugger
        /// lives.
        /// </summary>
        readonly ConcurrentDictionary<IKrlModule, IManagedProgram> moduleProgramsMappingCache;

        bool disposed;
        IStatement motionStatement;
        IStatement currentStatement;

        public ProgramDebugger(IProgramManager programManager, IKrlInterpreter interpreter)
        {
            if (programManager is null)
                throw new ArgumentNullException(nameof(programManager));

            if (interpreter is null)
                throw new ArgumentNullException(nameof(interpreter));

            this.programManager = programManager;
            this.interpreter = interpreter;
            moduleProgramsMappingCache = new ConcurrentDictionary<IKrlModule, IManagedProgram>();

            // Subscribes before resolving the initial values. Setting them here fires no handlers,
            // since none can be attached yet.
            interpreter.DebugCallStack.Changed += OnCurrentStepChanged;
            interpreter.DebugCallStack.MotionStepChanged += OnMotionStepChanged;
            UpdateCurrentStatement();
            UpdateMotionStatement();
        }

        /* ----- EVENTS ---------------------------------------------------------------- */

        public event EventHandler CurrentStatementChanged;

        public event EventHandler MotionStatementChanged;

        /* ----- PROPERTIES ------------------------------------------------------------ */

        public IStatement CurrentStatement
        {
            get => currentStatement;
            private set
            {
                // Reference comparison, so resolving the same statement again raises no event.
                if (currentStatement == value)
                    return;

                currentStatement = value;
                CurrentStatementChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns null for a null node, a node without a module, a module with no managed program,
        /// or a program without a line resolver. Otherwise it asks the resolver for the node's
        /// line.
        /// </summary>
        public IStatement GetStatement(IKrlNode krlStatement)
        {
            if (krlStatement is null)
                return null;

            if (krlStatement.HasModule == false)
                return null;

            return GetManagedProgram(krlStatement.Module)?.LineResolver?.GetStatement(krlStatement.Line);
        }

        public IStatement MotionStatement
        {
            get => motionStatement;
            private set
            {
                if (motionStatement == value)
                    return;

                motionStatement = value;
                MotionStatementChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /* ----- METHODS --------------------------------------------------------------- */

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Unsubscribes only on the first disposing call; the flag is set in every case.
            if (!disposed & disposing)
            {
                interpreter.DebugCallStack.Changed -= OnCurrentStepChanged;
                interpreter.DebugCallStack.MotionStepChanged -= OnMotionStepChanged;
            }

            disposed = true;
        }

        void OnMotionStepChanged(object sender, EventArgs e) => UpdateMotionStatement();

        void OnCurrentStepChanged(object sender, DebugCallStackChangedEventArgs e) => UpdateCurrentStatement();

        void UpdateMotionStatement() => MotionStatement = GetStatement(interpreter.DebugCallStack.MotionStep);

        void UpdateCurrentStatement() => CurrentStatement = GetStatement(interpreter.DebugCallStack.CurrentStep);

        /// <summary>
        /// A null step resolves to a null statement, through the null node check in the public
        /// overload.
        /// </summary>
        IStatement GetStatement(IDebugStep step) => GetStatement(step?.Statement);

        IManagedProgram GetManagedProgram(IKrlModule module)
        {
            // A null program from the manager is cached too, so later lookups for that module
            // return null without asking again.
            if (moduleProgramsMappingCache.TryGetValue(module, out var program))
                return program;

            program = programManager.GetProgram(module);
            // If another thread added the module first, TryAdd keeps that entry and this call
            // still returns its own lookup.
            moduleProgramsMappingCache.TryAdd(module, program);

            return program;
        }
    }
}
