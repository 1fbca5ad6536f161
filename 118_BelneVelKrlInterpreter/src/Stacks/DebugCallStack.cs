/*
 * Keeps a debugger view of the call stack, with one DebugStep per function activation. Every
 * change copies the current DebugCallStackData, edits the copy, and swaps it in through
 * ExchangeStackData, then raises Changed as Push, Changed, Pop or Reset. Because the old list is
 * never modified after a swap, an enumerator taken earlier keeps walking a stable snapshot. Only
 * the top step's IsExecutedChanged is subscribed, so when that step finishes, its snapshot is
 * rebuilt. The current motion target is tracked separately as a DebugMotionStep and raises
 * MotionStepChanged only when it actually changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Motion;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Stacks
{
    internal class DebugCallStack
        : IDebugCallStack
    {
        /// <summary>
        /// This object is replaced as a whole on every change and never edited in place, which
        /// keeps handed-out enumerators valid.
        /// </summary>
        private DebugCallStackData current;
        private DebugMotionStep currentMotion;

        public DebugCallStack()
        {
            this.current = new DebugCallStackData(new List<DebugStep>());
            this.currentMotion = null;
        }

        public event EventHandler<DebugCallStackChangedEventArgs> Changed;
        public event EventHandler MotionStepChanged;

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public IEnumerator<IDebugStep> GetEnumerator()
        {
            return this.current.Stack.GetEnumerator();
        }

        public int Count => this.current.Stack.Count;

        public IDebugStep this[int index] => this.current.Stack[index];

        public IDebugStep CurrentStep => this.current.Current;

        public IDebugStep MotionStep => this.currentMotion;

        public void Set(FunctionStack currentFunction, InterpreterStep currentStep)
        {
            DebugCallStackData clonedStack = this.current.Clone();
            // A new entry is pushed when the stack is empty or when the top entry belongs to a
            // different FunctionStack, compared by reference.
            if (clonedStack.Current == null || clonedStack.Current.FunctionStack != currentFunction)
            {
                // push
                clonedStack.Push(new DebugStep(currentStep.StepNumber, currentFunction, currentStep));
                this.ExchangeStackData(clonedStack);
                this.Changed?.Invoke(this, new DebugCallStackChangedEventArgs(StackChangeType.Push, clonedStack.Current));
            }
            else
            {
                // For the same function, the top entry is replaced only when the step object
                // differs or when its IsExecuted flag no longer matches the value captured in the
                // DebugStep. Otherwise nothing is swapped and no event is raised.
                if (clonedStack.Current.IsExecuted != currentStep.IsExecuted || clonedStack.Current.InterpreterStep != currentStep)
                {
                    // replace
                    clonedStack.ReplaceCurrent(new DebugStep(currentStep.StepNumber, currentFunction, currentStep));
                    this.ExchangeStackData(clonedStack);
                    this.Changed?.Invoke(this, new DebugCallStackChangedEventArgs(StackChangeType.Changed, clonedStack.Current));
                }
            }
        }

        public void Remove(FunctionStack functionStack)
        {
            DebugCallStackData clonedStack = this.current.Clone();
            // The top entry is captured before removal so the Pop event carries the step that was
            // removed.
            DebugStep current = clonedStack.Current;
            // This throws InvalidOperationException unless functionStack is on top. In that case
            // the swap and the event are skipped and this.current is left untouched.
            clonedStack.RemoveLast(functionStack);
            this.ExchangeStackData(clonedStack);
            this.Changed?.Invoke(this, new DebugCallStackChangedEventArgs(StackChangeType.Pop, current));
        }

        public void Clear()
        {
            DebugCallStackData clonedStack = this.current.Clone();
            clonedStack.Clear();
            this.ExchangeStackData(clonedStack);
            this.Changed?.Invoke(this, new DebugCallStackChangedEventArgs(StackChangeType.Reset, null));
        }

        public void SetMotion(IMotionTarget target)
        {
            // A null target clears the motion step, and the event is raised only if a step was set
            // before.
            if (target == null)
            {
                if (this.currentMotion != null)
                {
                    this.currentMotion = null;
                    this.MotionStepChanged?.Invoke(this, EventArgs.Empty);
                }
            }
            else if (this.currentMotion == null || this.currentMotion.MotionTarget != target)
            {
                this.currentMotion = new DebugMotionStep(target);
                this.MotionStepChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public override string ToString()
        {
            return string.Format("Count: {0}, CurrentStep: {1}, MotionStep: {2}", this.Count, this.CurrentStep, this.MotionStep);
        }

        /// <summary>
        /// The handler is moved from the old top step to the new one so exactly one InterpreterStep
        /// is observed at a time. If the same InterpreterStep stays on top, unsubscribing and then
        /// subscribing again still leaves a single subscription.
        /// </summary>
        private void ExchangeStackData(DebugCallStackData clonedData)
        {
            if (this.current.Current != null)
            {
                this.current.Current.InterpreterStep.IsExecutedChanged -= this.OnIsExecutedChanged;
            }

            if (clonedData.Current != null)
            {
                clonedData.Current.InterpreterStep.IsExecutedChanged += this.OnIsExecutedChanged;
            }

            this.current = clonedData;
        }

        /// <summary>
        /// This handler runs only while a top entry exists, because ExchangeStackData unsubscribes
        /// when the stack becomes empty. Rebuilding the DebugStep refreshes its captured IsExecuted
        /// value.
        /// </summary>
        private void OnIsExecutedChanged(object sender, EventArgs e)
        {
            var clonedStack = this.current.Clone();
            clonedStack.ReplaceCurrent(new DebugStep(clonedStack.Current.StepNumber, clonedStack.Current.FunctionStack, clonedStack.Current.InterpreterStep));
            this.ExchangeStackData(clonedStack);
            this.Changed?.Invoke(this, new DebugCallStackChangedEventArgs(StackChangeType.Changed, clonedStack.Current));
        }

        /// <summary>
        /// A list together with a cached Current, which always equals the last list element or null
        /// when the list is empty.
        /// </summary>
        private class DebugCallStackData
        {
            public readonly List<DebugStep> Stack;
            public DebugStep Current;

            public DebugCallStackData(List<DebugStep> stack)
            {
                this.Stack = stack;
                var count = this.Stack.Count;
                this.Current = count == 0 ? null : stack[count - 1];
            }

            public void Push(DebugStep step)
            {
                this.Current = step;
                this.Stack.Add(step);
            }

            public DebugCallStackData Clone()
            {
                // The extra capacity slot lets a following Push avoid growing the list.
                var newStack = new List<DebugStep>(this.Stack.Count + 1);
                newStack.AddRange(this.Stack);
                return new DebugCallStackData(newStack);
            }

            /// <summary>
            /// The list must not be empty here. Callers reach this only when Current is non-null.
            /// </summary>
            public void ReplaceCurrent(DebugStep debugStep)
            {
                this.Stack[this.Stack.Count - 1] = debugStep;
                this.Current = debugStep;
            }

            public void Clear()
            {
                this.Stack.Clear();
                this.Current = null;
            }

            public void RemoveLast(FunctionStack functionStack)
            {
                // The function being removed must be the one on top, so entries can only be
                // removed in last-in, first-out order.
                if (this.Current == null || this.Current.FunctionStack != functionStack)
                {
                    throw new InvalidOperationException();
                }
                else
                {
                    this.Stack.RemoveAt(this.Stack.Count - 1);
                    this.Current = this.Stack.Count == 0 ? null : this.Stack[this.Stack.Count - 1];
                }
            }
        }
    }
}


namespace BelneVel.KrlInterpreter.Stacks
{

    public class DebugCallStackChangedEventArgs : EventArgs
    {
        public DebugCallStackChangedEventArgs(StackChangeType changeType, IDebugStep step)
        {
            this.ChangeType = changeType;
            // Step is null for Reset events.
            this.Step = step;
        }

        public StackChangeType ChangeType { get; }
        public IDebugStep Step { get; }

        public override string ToString()
        {
            return string.Format("ChangeType: {0}, Step: {1}", this.ChangeType, this.Step);
        }
    }
}


namespace BelneVel.KrlInterpreter.Stacks
{
    /// <summary>
    /// Presents a motion target as a debug step. IsExecuted is always false and there is no trigger
    /// id, while StepNumber, Statement and FunctionType are read live from the target.
    /// </summary>
    internal class DebugMotionStep
        : IDebugStep
    {
        public DebugMotionStep(IMotionTarget motionTarget)
        {
            this.MotionTarget = motionTarget;
        }

        public long StepNumber => this.MotionTarget.StepNumber;

        public bool IsExecuted => false;

        /// <summary>
        /// The function is found by walking up from the motion's statement with GetParentNode.
        /// </summary>
        public IKrlFunction Function => this.Statement.GetParentNode<IKrlFunction>();

        public IKrlNode Statement => this.MotionTarget.Statement;

        public FunctionType FunctionType => this.MotionTarget.FunctionType;

        public int? FunctionTriggerId => null;

        public IMotionTarget MotionTarget { get; }

        // convenience

        public override string ToString()
        {
            // This returns an empty string when the target has no statement.
            return this.Statement?.ToKrl() ?? "";
        }
    }
}


namespace BelneVel.KrlInterpreter.Stacks
{
    /// <summary>
    /// IsExecuted is copied once, in the constructor, while Function, Statement and the other
    /// members read through to the live objects. DebugCallStack compares this copy against the live
    /// step to detect completion.
    /// </summary>
    internal class DebugStep
        : IDebugStep
    {
        public DebugStep(long stepNumber, IFunctionStack functionStack, IInterpreterStep interpreterStep)
        {
            this.IsExecuted = interpreterStep.IsExecuted;
            this.StepNumber = stepNumber;
            this.FunctionStack = functionStack;
            this.InterpreterStep = interpreterStep;
        }

        public long StepNumber { get; }

        public bool IsExecuted { get; }

        public IKrlFunction Function => this.FunctionStack.Function;

        public IKrlNode Statement => this.InterpreterStep.Statement;

        public FunctionType FunctionType => this.FunctionStack.Type;

        public int? FunctionTriggerId => this.FunctionStack.TriggerId;

        public IFunctionStack FunctionStack { get; }

        public IInterpreterStep InterpreterStep { get; }

        // convenience

        public override string ToString()
        {
            return string.Format("{0} (IsExecuted={1})", this.Statement?.ToKrl(), this.IsExecuted);
        }
    }
}
