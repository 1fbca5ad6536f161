/*
 * One executable statement with the flags the interpreter sets while running it, plus a small
 * runtime-data dictionary that is only created when needed. Most setters just store their value,
 * but IsExecuted, IsCurrent and runtime-data changes raise events. DebugCallStack listens to
 * IsExecutedChanged, and FunctionStack drives IsCurrent. StepNumber stays -1 until it is assigned
 * from inside the assembly.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Stacks
{
    internal class InterpreterStep
        : IMutableInterpreterStep
    {
        /// <summary>
        /// One shared, empty, read-only dictionary is returned by every step that has no data, so
        /// no step allocates a dictionary until it needs one.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, object> EmptyRuntimeData = new System.Collections.ObjectModel.ReadOnlyDictionary<string, object>(new Dictionary<string, object>());

        /// <summary>
        /// This is null until the first SetRuntimeData or RemoveRuntimeData call.
        /// </summary>
        private Dictionary<string, object> runtimeData;

        public InterpreterStep(IKrlNode statement)
        {
            this.Statement = statement ?? throw new ArgumentNullException("statement");
            this.IsExecuted = false;
            this.StepBehavior = StepBehavior.StepBreak;
            this.AdvanceRunStop = false;
            this.IsMotionCommand = false;
            this.runtimeData = null;
            this.StepNumber = -1;
        }

        public event EventHandler IsCurrentChanged;
        public event EventHandler IsExecutedChanged;
        public event EventHandler RuntimeDataChanged;

        public long StepNumber { get; internal set; }
        public bool IsExecuted { get; private set; }
        public bool ProceedOnError { get; private set; }
        public bool IsCurrent { get; private set; }
        public bool IsHidden { get; private set; }

        public IKrlNode Statement { get; }

        public StepBehavior StepBehavior { get; private set; }

        public bool DeactivateAdvanceRunStop { get; private set; }

        public bool AdvanceRunStop { get; private set; }

        public bool IsMotionCommand { get; private set; }

        public IReadOnlyDictionary<string, object> RuntimeData
        {
            get
            {
                // The field is read once into a local so the null check and the returned value use
                // the same reference.
                var data = this.runtimeData;
                return data ?? EmptyRuntimeData;
            }
        }

        public void SetExecuted()
        {
            this.IsExecuted = true;
            // The event is raised on every call, even if the step was already executed.
            // DebugCallStack rebuilds its top entry in response.
            this.IsExecutedChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SetDeactivateAdvanceRunStop(bool value)
        {
            this.DeactivateAdvanceRunStop = value;
        }

        public void SetAdvanceRunStop(bool value)
        {
            this.AdvanceRunStop = value;
        }

        public void SetIsMotionCommand(bool value)
        {
            this.IsMotionCommand = value;
        }

        public void SetStepBehavior(StepBehavior value)
        {
            this.StepBehavior = value;
        }

        public void SetProceedOnError(bool value)
        {
            this.ProceedOnError = value;
        }

        public void SetRuntimeData(string key, object value)
        {
            if (this.runtimeData == null)
            {
                // The dictionary starts small, with capacity 2.
                this.runtimeData = new Dictionary<string, object>(2);
            }

            // An existing key is overwritten, and the event is raised on every call.
            this.runtimeData[key] = value;
            this.RuntimeDataChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RemoveRuntimeData(string key)
        {
            if (this.runtimeData == null)
            {
                // Removing a key also creates the dictionary when it is null, and the event is
                // raised even if the key was absent.
                this.runtimeData = new Dictionary<string, object>(2);
            }

            this.runtimeData.Remove(key);
            this.RuntimeDataChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SetIsCurrent(bool value)
        {
            // The event is raised only when the value actually changes, so repeated calls from
            // MoveToNext stay silent.
            if (this.IsCurrent != value)
            {
                this.IsCurrent = value;
                this.IsCurrentChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void SetIsHidden(bool value)
        {
            this.IsHidden = value;
        }

        // convenience

        public override string ToString()
        {
            return string.Format(
                "{0}-Step: {1} (IsExecuted: {2}, StepBehavior: {3}, AdvanceRunStop: {4})",
                this.Statement.GetType().Name,
                this.Statement.ToKrl(),
                this.IsExecuted,
                this.StepBehavior,
                this.AdvanceRunStop);
        }
    }
}
