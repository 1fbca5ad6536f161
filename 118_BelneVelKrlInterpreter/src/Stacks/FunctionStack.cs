/*
 * Holds the pending steps of one function activation in a list whose last element is the current
 * step. Push adds steps built by the injected factory. MoveToNext removes executed steps, files
 * them in processedSteps by statement, and makes the last remaining step current, updating the
 * steps' IsCurrent flags and raising events. Reset hands back every processed and pending step and
 * empties both collections. CalculatePriority gives a trigger with priority -1 a priority just
 * above the highest 40–80 priority on the call stack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Interrupts;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Stacks
{
    internal class FunctionStack
        : IMutableFunctionStack
    {
        /// <summary>
        /// This is the caller's list, stored as given. The last element is the current step.
        /// </summary>
        private readonly IList<InterpreterStep> stack;
        /// <summary>
        /// Entries are keyed by statement, so running the same statement again overwrites the
        /// earlier step, and only the latest step per statement is kept.
        /// </summary>
        private readonly IDictionary<IKrlNode, InterpreterStep> processedSteps;
        private readonly Func<IKrlNode, bool, InterpreterStep> stepFactory;
        private InterpreterStep currentStep;

        public FunctionStack(
            IKrlFunction function,
            FunctionType type,
            int? priority,
            IKrlCall call,
            IInterrupt interrupt,
            int? triggerId,
            IMemoryScope memoryScope,
            IList<InterpreterStep> stack,
            Func<IKrlNode, bool, InterpreterStep> stepFactory,
            bool isHidden)
        {
            this.Function = function ?? throw new ArgumentNullException("function");
            this.Type = type;
            this.Priority = priority;
            this.Call = call;
            this.MemoryScope = memoryScope ?? throw new ArgumentNullException("memoryScope");
            this.stack = stack;
            this.stepFactory = stepFactory;
            this.IsHidden = isHidden;
            // Enumerable.Last throws on an empty list, so the stack passed in must already hold at
            // least one step.
            this.currentStep = stack.Last();
            this.currentStep.SetIsCurrent(true);
            this.ResumeDefaultMotionOnExit = false;
            this.Interrupt = interrupt;
            this.TriggerId = triggerId;
            this.processedSteps = new Dictionary<IKrlNode, InterpreterStep>();
        }

        public event EventHandler<FunctionStackChangedEventArgs> Changed;
        public event EventHandler CurrentStepChanged;
        public event EventHandler IsCurrentChanged;

        public bool IsCurrent { get; private set; }
        public FunctionType Type { get; }
        public int? Priority { get; private set; }

        public bool ResumeDefaultMotionOnExit { get; private set; }

        public IKrlFunction Function { get; }
        public bool IsHidden { get; }

        public IMemoryScope MemoryScope { get; }
        public IInterpreterStep CurrentStep => this.currentStep;

        public int CurrentLine => this.CurrentStep?.Statement.Line ?? -1;

        public string Path => this.Function.Module.SourcePath;

        /// <summary>
        /// This is true when no steps are left, or when exactly one step is left and it has
        /// executed. For example, a single executed step gives true, while two steps give false.
        /// </summary>
        public bool IsCompleted => this.Count == 1 && this.currentStep.IsExecuted || this.Count == 0;

        public IMemoryAccess SplineSegmentMemoryAccess { get; set; }

        public IKrlCall Call { get; }

        public IInterrupt Interrupt { get; }

        public int? TriggerId { get; }

        public object Result { get; private set; }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public IEnumerator<IInterpreterStep> GetEnumerator()
        {
            return this.stack.GetEnumerator();
        }

        public int Count => this.stack.Count;

        public IInterpreterStep[] Reset()
        {
            // The steps are materialised before clearing, because GetProcessed reads lazily from
            // the collections that are emptied next.
            var oldStep = this.GetProcessed().ToArray();
            this.processedSteps.Clear();
            this.stack.Clear();
            this.Changed?.Invoke(this, new FunctionStackChangedEventArgs(null, StackChangeType.Reset));
            return oldStep;
        }

        public void SetResult(object value)
        {
            this.Result = value;
        }

        public IInterpreterStep this[int index] => this.stack[index];

        public void Clear()
        {
            // The loop iterates over a copy, because removing from the list while enumerating it
            // directly would throw.
            foreach (var step in this.stack.ToArray())
            {
                if (step != this.CurrentStep)
                {
                    // remove everything but the current step
                    this.stack.Remove(step);
                    this.Changed?.Invoke(this, new FunctionStackChangedEventArgs(step, StackChangeType.Pop));
                }
            }
        }

        public void Push(IKrlNode statement)
        {
            this.Push(statement, null);
        }

        public void Push(IKrlNode statement, Action<IMutableInterpreterStep> initialization)
        {
            // The factory receives IsHidden so new steps follow this function's visibility.
            // Initialization runs before the push, so Changed listeners see the finished step.
            var step = this.stepFactory(statement, this.IsHidden);
            initialization?.Invoke(step);
            this.Push(step);
        }

        public void Push(IEnumerable<IKrlNode> statements, Action<IMutableInterpreterStep> initialization)
        {
            foreach (var statement in statements)
            {
                this.Push(statement, initialization);
            }
        }

        public void Push(InterpreterStep step)
        {
            this.stack.Add(step);
            this.Changed?.Invoke(this, new FunctionStackChangedEventArgs(step, StackChangeType.Push));
        }

        public void Push(IEnumerable<IKrlNode> statements)
        {
            foreach (var statement in statements)
            {
                this.Push(statement);
            }
        }

        internal void CalculatePriority(CallStack callStack)
        {
            // Only a trigger whose priority is the value -1 is recalculated.
            if (this.Type == FunctionType.Trigger && this.Priority.HasValue && this.Priority.Value == -1)
            {
                // The result is one more than the highest priority between 40 and 80 found on the
                // call stack, starting from 39. For example, stacks at 45 and 60 give 61, and no
                // such stacks give 40.
                var maxPriority = 39;
                foreach (var stack in callStack.Where(f => f.Priority.HasValue && (f.Priority.Value >= 40 && f.Priority.Value <= 80)))
                {
                    if (stack.Priority.HasValue)
                    {
                        maxPriority = Math.Max(maxPriority, stack.Priority.Value);
                    }
                }

                this.Priority = maxPriority + 1;
            }
        }

        public int IndexOf(IInterpreterStep step)
        {
            // The list is scanned from the end with reference equality, so the last occurrence is
            // found. The result is -1 if the step is absent.
            for (int i = this.stack.Count - 1; i >= 0; i--)
            {
                if (this.stack[i] == step)
                {
                    return i;
                }
            }
            return -1;
        }

        public void RemoveStepAt(int index)
        {
            // Unlike the other removals, this raises no Changed event.
            this.stack.RemoveAt(index);
        }

        public void SetResumeDefaultMotionOnExit()
        {
            // The flag may only be set on Interrupt or Trigger functions.
            if (this.Type != FunctionType.Interrupt && this.Type != FunctionType.Trigger)
            {
                throw new InvalidOperationException("Settings the resume with default motion flag is only allowed in interrupts.");
            }

            this.ResumeDefaultMotionOnExit = true;
        }

        public void MoveToNext(out InterpreterStep step)
        {
            // The backward scan keeps RemoveAt from shifting indices that have not been visited
            // yet. The Count > 1 guard always leaves one step so Last() works. For example, [A
            // done, B, C done] becomes [B], and [A done, B done] keeps A.
            for (int i = this.stack.Count - 1; i >= 0; i--)
            {
                if (this.stack[i].IsExecuted && this.stack.Count > 1)
                {
                    var doneStep = this.stack[i];
                    this.stack.RemoveAt(i);
                    this.processedSteps[doneStep.Statement] = doneStep;
                    this.Changed?.Invoke(this, new FunctionStackChangedEventArgs(doneStep, StackChangeType.Pop));
                }
            }

            var lastStep = this.stack.Last();
            // The old step is un-flagged and CurrentStepChanged is raised only when a different
            // step became current.
            var currentStepChanged = lastStep != this.currentStep;
            if (currentStepChanged)
            {
                this.currentStep.SetIsCurrent(false);
            }

            this.currentStep = lastStep;
            this.currentStep.SetIsCurrent(true);
            step = this.currentStep;
            if (currentStepChanged)
            {
                this.CurrentStepChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public override string ToString()
        {
            return string.Format("Current: {0}, Total: {1}", this.CurrentStep, this.stack.Count);
        }

        public void SetIsCurrent(bool value)
        {
            if (this.IsCurrent != value)
            {
                this.IsCurrent = value;
                this.IsCurrentChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Processed steps are yielded first, then pending steps whose statement is not already a
        /// processed key, so each statement appears once.
        /// </summary>
        private IEnumerable<IInterpreterStep> GetProcessed()
        {
            foreach (var step in this.processedSteps.Values)
            {
                yield return step;
            }

            foreach (var step in this.stack)
            {
                if (!this.processedSteps.ContainsKey(step.Statement))
                {
                    yield return step;
                }
            }
        }
    }
}
