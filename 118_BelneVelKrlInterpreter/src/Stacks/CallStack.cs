/*
 * Keeps the interpreter's list of active function frames, with the root frame given to Reset at
 * the bottom, and decides which frame and step run next. Push inserts frames by priority but does
 * not make them current. MoveToNext pops completed frames from the top and advances the top frame.
 * ResumeToFunction pops frames down to a chosen one whether or not they are completed. Reset,
 * Push, MoveToNext and ResumeToFunction all run under stackLock, so Changed,
 * CurrentFunctionChanged and CurrentStepChanged are raised inside that lock on the calling thread.
 */
using BelneVel.KrlInterpreter.Memory;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.KrlInterpreter.Stacks
{
    /// <summary>
    /// IMutableCallStack backed by a list.
    /// </summary>
    internal class CallStack : IMutableCallStack
    {
        /// <summary>
        /// Taken by every structural change; Count, the indexer and enumeration read the list
        /// without taking it.
        /// </summary>
        private readonly object stackLock;
        /// <summary>
        /// Index 0 is the bottom (root) frame and the last element is the top; Push may insert
        /// below the top.
        /// </summary>
        private readonly List<FunctionStack> stack;
        /// <summary>
        /// Mirrors the current frame and step for debugging; popped frames are removed from it and
        /// Reset clears it.
        /// </summary>
        private readonly DebugCallStack debugCallStack;
        /// <summary>
        /// The frame whose IsCurrent flag is set. Only MoveToNext, ResumeToFunction and Reset
        /// change it, so a frame pushed on top is not current until the next move.
        /// </summary>
        private FunctionStack currentFunction;
        private InterpreterStep currentStep;
        /// <summary>
        /// Source of step numbers; Reset sets it back to 0.
        /// </summary>
        private long stepNumberCounter;

        public CallStack(FunctionStack mainFunctionStack, DebugCallStack debugCallStack)
        {
            stackLock = new object();
            stack = new List<FunctionStack>();
            this.debugCallStack = debugCallStack;
            // Reset does the initial setup, so its events fire here while no handlers can be
            // attached yet.
            Reset(mainFunctionStack);
        }

        /// <summary>
        /// Occurs when the stack changes.
        /// </summary>
        public event EventHandler<CallStackChangedEventArgs> Changed;

        /// <summary>
        /// Occurs when the current function changes.
        /// </summary>
        public event EventHandler CurrentFunctionChanged;

        /// <summary>
        /// Occurs when the current step changes.
        /// </summary>
        public event EventHandler CurrentStepChanged;

        /// <summary>
        /// Gets the top-most function stack currently on top of the stack.
        /// </summary>
        public IFunctionStack CurrentFunction => currentFunction;

        /// <summary>
        /// Gets the next step the stack will transition into.
        /// </summary>
        /// <remarks>
        /// This property does not change state.
        /// </remarks>
        public IInterpreterStep CurrentStep => currentStep;

        public int Count => stack.Count;

        /// <summary>
        /// With one frame left, completion is that frame's own state; with none, the stack counts
        /// as completed; with two or more it is not completed, even if the top frame is.
        /// </summary>
        public bool IsCompleted => Count == 1 ? CurrentFunction.IsCompleted : Count == 0;

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IFunctionStack this[int index] => stack[index];

        public IEnumerator<IFunctionStack> GetEnumerator()
        {
            return stack.GetEnumerator();
        }

        /// <summary>
        /// Resumes the stack until the specified function stack is the top-most
        /// function stack on the stack.
        /// </summary>
        /// <param name="functionStack">The target function stack.</param>
        public void ResumeToFunction(IFunctionStack functionStack)
        {
            lock (stackLock)
            {
                // Checked first, so an unknown target throws before any frame is popped.
                if (!stack.Contains(functionStack))
                {
                    throw new InvalidOperationException("Specified function not on the stack.");
                }

                // Pops every frame above the target, completed or not, but never the bottom frame;
                // if the target is the bottom frame, the loop stops when Count reaches 1.
                while (stack.Count > 1 && stack[stack.Count - 1] != functionStack)
                {
                    // Each popped frame's volatile memory scope is disposed before observers and
                    // the debug stack are told of the pop.
                    FunctionStack poppedStack = stack[stack.Count - 1];
                    stack.RemoveAt(stack.Count - 1);
                    (poppedStack.MemoryScope as IVolatileMemoryScope)?.Dispose();
                    Changed?.Invoke(this, new CallStackChangedEventArgs(poppedStack, StackChangeType.Pop));
                    debugCallStack.Remove(poppedStack);
                }

                FunctionStack currentFunctionToResumeTo = stack.Last();
                bool currentFunctionChanged = currentFunctionToResumeTo != currentFunction;
                if (currentFunctionChanged)
                {
                    // The old frame drops its IsCurrent flag before the new frame sets it.
                    currentFunction.SetIsCurrent(false);
                }

                currentFunction = currentFunctionToResumeTo;
                currentFunction.SetIsCurrent(true);
                // Advances the target frame to its next step, and that step is marked executed
                // before it becomes CurrentStep.
                currentFunction.MoveToNext(out InterpreterStep stepToResumeTo);
                stepToResumeTo.SetExecuted();

                if (currentFunctionChanged)
                {
                    // Raised only after currentFunction is assigned, so handlers reading
                    // CurrentFunction see the new frame.
                    CurrentFunctionChanged?.Invoke(this, EventArgs.Empty);
                }

                bool currentStepChanged = currentStep != stepToResumeTo;
                currentStep = stepToResumeTo;
                // Numbering happens before CurrentStepChanged fires, so handlers see a StepNumber
                // of at least 1 for a step that had none.
                EnsureStepNumber(currentStep);
                if (currentStepChanged)
                {
                    CurrentStepChanged?.Invoke(this, EventArgs.Empty);
                }

                debugCallStack.Set(currentFunction, currentStep);
            }
        }

        /// <summary>
        /// Resets the stack to contain only the specified root function.
        /// </summary>
        /// <param name="mainFunctionStack">The new root function stack.</param>
        public void Reset(FunctionStack mainFunctionStack)
        {
            lock (stackLock)
            {
                // The counter restarts, so the first unnumbered step after Reset gets number 1.
                stepNumberCounter = 0;
                // Scopes of all old frames are disposed before the list is cleared; the Reset
                // change event carries no function.
                foreach (var functionStack in stack)
                {
                    (functionStack.MemoryScope as IVolatileMemoryScope)?.Dispose();
                }

                stack.Clear();
                stack.Add(mainFunctionStack);
                currentFunction = mainFunctionStack;
                currentFunction.SetIsCurrent(true);
                // The root frame is not advanced here; its existing CurrentStep becomes the
                // current step.
                currentStep = (InterpreterStep)mainFunctionStack.CurrentStep;

                EnsureStepNumber(currentStep);
                Changed?.Invoke(this, new CallStackChangedEventArgs(null, StackChangeType.Reset));
                CurrentFunctionChanged?.Invoke(this, EventArgs.Empty);

                debugCallStack.Clear();
                debugCallStack.Set(currentFunction, currentStep);
            }
        }

        /// <summary>
        /// Pushes a function to the stack.
        /// </summary>
        public void Push(FunctionStack functionStack, out bool placedOnTop)
        {
            lock (stackLock)
            {
                // Priority is computed against the stack as it is before insertion, and
                // GetInsertIndex relies on that value.
                functionStack.CalculatePriority(this);
                int insertIndex = GetInsertIndex(functionStack);
                // True only when the frame lands at the end of the list. For example, pushing
                // priority 2 onto priorities [null, 5, 3] places it on top, while pushing 4
                // inserts it at index 2, below the 3, and reports false.
                placedOnTop = insertIndex == Count;
                stack.Insert(insertIndex, functionStack);
                Changed?.Invoke(this, new CallStackChangedEventArgs(functionStack, StackChangeType.Push));
            }
        }

        /// <summary>
        /// Pops functions if they are completed and moves to the next step to execute.
        /// </summary>
        public void MoveToNext(out FunctionStack functionStack, out InterpreterStep step)
        {
            lock (stackLock)
            {
                // Pops completed frames one after another, so a chain of finished callers unwinds
                // in one call; the bottom frame stays even when completed.
                while (stack.Count > 1 && stack[stack.Count - 1].IsCompleted)
                {
                    FunctionStack poppedStack = stack[stack.Count - 1];
                    stack.RemoveAt(stack.Count - 1);
                    (poppedStack.MemoryScope as IVolatileMemoryScope)?.Dispose();
                    Changed?.Invoke(this, new CallStackChangedEventArgs(poppedStack, StackChangeType.Pop));
                    debugCallStack.Remove(poppedStack);
                }

                FunctionStack currentFunctionToMoveTo = stack.Last();
                bool currentFunctionChanged = currentFunctionToMoveTo != currentFunction;
                if (currentFunctionChanged)
                {
                    currentFunction.SetIsCurrent(false);
                }

                currentFunction = currentFunctionToMoveTo;
                currentFunction.SetIsCurrent(true);

                functionStack = currentFunction;
                // The out frame is the top frame; step is whatever that frame yields when
                // advanced.
                currentFunction.MoveToNext(out step);

                if (currentFunctionChanged)
                {
                    CurrentFunctionChanged?.Invoke(this, EventArgs.Empty);
                }

                bool currentStepChanged = currentStep != step;
                currentStep = step;
                EnsureStepNumber(currentStep);
                if (currentStepChanged)
                {
                    CurrentStepChanged?.Invoke(this, EventArgs.Empty);
                }

                debugCallStack.Set(currentFunction, currentStep);
            }
        }

        /// <summary>
        /// A missing prio2 always loses, a missing prio1 loses to any value, and otherwise the
        /// numerically smaller or equal value wins. For example, (3, 5) and (3, 3) give true, (5,
        /// 3) gives false, and (null, null) gives true.
        /// </summary>
        private static bool IsHigherPrior(int? prio1, int? prio2)
        {
            if (!prio2.HasValue)
            {
                return true;
            }

            if (!prio1.HasValue)
            {
                return false;
            }

            return prio1.Value <= prio2.Value;
        }

        private void EnsureStepNumber(InterpreterStep interpreterStep)
        {
            // A step keeps its first number; only a step with a negative StepNumber gets a new
            // one, so revisiting a step does not renumber it.
            if (interpreterStep.StepNumber < 0)
            {
                interpreterStep.StepNumber = GetNextStepNumber();
            }
        }

        private int GetInsertIndex(FunctionStack functionStack)
        {
            // Scans from the top down and inserts just above the first frame that the new one
            // outranks or ties, so among equal priorities the newest sits highest. An entry with
            // null priority is outranked by anything, and if nothing is outranked the frame goes
            // to index 0.
            for (int i = Count; i > 0; i--)
            {
                if (IsHigherPrior(functionStack.Priority, this[i - 1].Priority))
                {
                    return i;
                }
            }

            return 0;
        }

        private long GetNextStepNumber()
        {
            // Near long.MaxValue the counter drops to 0, so the next number is 1 again and numbers
            // can repeat after that point.
            if (stepNumberCounter > long.MaxValue - 1000)
            {
                // reset step number counter if we are close to the max so that overflows
                // of this nummerator won't happen
                stepNumberCounter = 0;
            }

            return ++stepNumberCounter;
        }
    }
}
