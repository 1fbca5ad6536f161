/*
 * Tracks the statement the KRL interpreter is executing and passes it to the executor. As an
 * interpreter extension it reacts only to Normal interpreters. On creation it hooks state changes,
 * motion step changes and call stack changes, with call stack changes sampled every 100 ms through
 * Rx. On disposal it unhooks everything and clears. Each update prefers the call stack's motion
 * step over its current step, maps the step's module to a managed program (cached per module), and
 * resolves the statement from the step's line. When the interpreter reaches the Disposed state,
 * the executor is told the program finished.
 */
using System;
using System.Collections.Concurrent;
using System.Reactive.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlController;
using BelneVel.KrlController.Core;
using BelneVel.KrlInterpreter;
using InterpreterType = BelneVel.KrlInterpreter.InterpreterType;
using BelneVel.KrlInterpreter.Stacks;
using LanviTix.ProgrammingCore.Programs;
using TelveVo.Create3D;

namespace LanviTix.ProgrammingCore.Execution
{
    /// <summary>
    /// Updates the executing statement corresponding to the current debug step of the
    /// <see cref="IKrlInterpreter"/>.
    /// </summary>
    public class LanviTixExecutingStatementUpdater : IKrlInterpreterExtension, IDisposable
    {
        /// <summary>
        /// The executor passed in must also implement IKrlRobotExecutorInitializer, or this cast
        /// throws InvalidCastException.
        /// </summary>
        private readonly IKrlRobotExecutorInitializer target;
        /// <summary>
        /// Captured once, so a later change to the executor's ProgramManager is not seen by this
        /// updater.
        /// </summary>
        private readonly IProgramManager programManager;
        /// <summary>
        /// Sample delivers on a scheduler thread, so lookups can run at the same time as the
        /// event-driven ones; the concurrent dictionary allows that.
        /// </summary>
        private readonly ConcurrentDictionary<IKrlModule, IManagedProgram> moduleProgramsMappingCache;
        private bool disposed;
        private IKrlInterpreter currentInterpreter;
        private IDebugCallStack currentCallStack;
        private IDisposable currentStepChangeSubscription;

        public LanviTixExecutingStatementUpdater(IKrlRobotExecutor executor)
        {
            this.target = (IKrlRobotExecutorInitializer)executor;
            this.programManager = executor.ProgramManager;
            this.moduleProgramsMappingCache = new ConcurrentDictionary<IKrlModule, IManagedProgram>();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void OnInterpreterCreated(IKrlController controller, IKrlInterpreter interpreter)
        {
            // Interpreters of any other type are ignored and leave the current subscriptions
            // untouched.
            if (interpreter.InterpreterType != InterpreterType.Normal)
            {
                return;
            }

            this.currentInterpreter = interpreter;
            this.currentCallStack = interpreter.DebugCallStack;
            this.currentInterpreter.StateChanged += OnCurrentStateChanged;
            this.currentCallStack.MotionStepChanged += OnMotionStepChanged;
            // A local copy, so the remove handler unsubscribes from this call stack even after the
            // field has been reset.
            var callStack = this.currentCallStack;
            // Select drops the event args, and Sample emits at most once per 100 ms: thirty
            // changes inside one window produce a single update, and a window with no change
            // produces none.
            this.currentStepChangeSubscription = Observable
                                                 .FromEventPattern<DebugCallStackChangedEventArgs>(
                                                     h => callStack.Changed += h,
                                                     h => callStack.Changed -= h)
                                                 .Select(x => (object)null)
                                                 .Sample(TimeSpan.FromMilliseconds(100))
                                                 .Subscribe(_ => OnStepChanged());
            // Updates right away, so the executor reflects the interpreter's current position
            // without waiting for the first event.
            UpdateExecutingStatement();
        }

        public void OnInterpreterDisposing(IKrlController controller, IKrlInterpreter interpreter)
        {
            if (interpreter.InterpreterType != InterpreterType.Normal)
            {
                return;
            }

            Clear();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed && disposing)
            {
                Clear();
            }

            this.disposed = true;
        }

        private void Clear()
        {
            if (!(this.currentInterpreter is null))
            {
                this.currentInterpreter.StateChanged -= OnCurrentStateChanged;
            }

            if (!(this.currentCallStack is null))
            {
                this.currentCallStack.MotionStepChanged -= OnMotionStepChanged;
            }

            this.currentStepChangeSubscription?.Dispose();
            this.currentInterpreter = null;
            this.currentCallStack = null;
            this.currentStepChangeSubscription = null;
            // Drops the cached module-to-program pairs of the finished interpreter.
            this.moduleProgramsMappingCache.Clear();
            // With the call stack now null, this passes a null statement and clears the executor's
            // current statement.
            UpdateExecutingStatement();
        }

        private void OnStepChanged()
        {
            UpdateExecutingStatement();
        }

        private void OnMotionStepChanged(object sender, EventArgs e)
        {
            UpdateExecutingStatement();
        }

        private void OnCurrentStateChanged(object sender, EventArgs e)
        {
            // Only the Disposed state matters here; every other state change is ignored.
            if (this.currentInterpreter.State == InterpreterExecutionState.Disposed)
            {
                this.target.SetProgramFinished();
            }
        }

        private void UpdateExecutingStatement()
        {
            // MotionStep wins whenever it is non-null, otherwise CurrentStep is used; with no call
            // stack both are null, and the statement becomes null.
            var debugStep = this.currentCallStack?.MotionStep ?? this.currentCallStack?.CurrentStep;
            var statement = GetStatement(debugStep);
            this.target.SetCurrentStatement(statement);
        }

        private IStatement GetStatement(IDebugStep step)
        {
            var node = step?.Statement;
            // A step with no statement, or a statement outside any module, maps to no statement.
            if (node is null || !node.HasModule)
            {
                return null;
            }

            var managedProgram = GetManagedProgram(node.Module);

            // A module with no managed program yields null; otherwise the step's line is resolved
            // through that program's line resolver.
            return managedProgram?.LineResolver.GetStatement(step.Statement.Line);
        }

        private IManagedProgram GetManagedProgram(IKrlModule module)
        {
            if (this.moduleProgramsMappingCache.TryGetValue(module, out var managedProgram))
            {
                return managedProgram;
            }

            managedProgram = this.programManager.GetProgram(module);
            // Null results are cached too, so an unmanaged module is not looked up again until
            // Clear; if two threads race, TryAdd keeps the first value stored.
            this.moduleProgramsMappingCache.TryAdd(module, managedProgram);
            return managedProgram;
        }
    }
}
