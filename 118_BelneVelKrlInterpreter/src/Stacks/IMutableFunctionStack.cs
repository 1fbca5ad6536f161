using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Stacks
{
    /// <summary>
    /// Represents the statement list of a function.
    /// </summary>
    internal interface IMutableFunctionStack : IFunctionStack
    {
        /// <summary>
        /// Gets or sets the spline segment memory access.
        /// </summary>
        /// <value>
        /// The spline segment memory access.
        /// </value>
        IMemoryAccess SplineSegmentMemoryAccess { get; set; }

        /// <summary>
        /// Clears the function stack.
        /// </summary>
        void Clear();

        /// <summary>
        /// Gets the index of the specified step.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <returns>The index of the specified step.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="step"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">The specified interpreter step is unknown by this function stack.</exception>
        int IndexOf(IInterpreterStep step);

        /// <summary>
        /// Pushes new InterpreterStep with <see cref="StepBehavior.StepThrough"/> on top of
        /// this function stack. This step will be executed after the current one.
        /// </summary>
        /// <param name="statement">The statement.</param>
        void Push(IKrlNode statement);

        /// <summary>
        /// Pushes new InterpreterStep with <see cref="StepBehavior.StepThrough"/> on top of
        /// this function stack. This step will be executed after the current one.
        /// </summary>
        /// <param name="statement">The statement.</param>
        /// <param name="initialization">The initialization of the step.</param>
        void Push(IKrlNode statement, Action<IMutableInterpreterStep> initialization);

        /// <summary>
        /// Pushes new InterpreterStep on top of
        /// this function stack. This step will be executed after the current one.
        /// </summary>
        void Push(InterpreterStep step);

        /// <summary>
        /// Pushes new InterpreterStep with <see cref="StepBehavior.StepThrough"/> for each
        /// statement in <paramref name="statements"/> on top of
        /// this function stack. The statements will be executed after the current one.
        /// </summary>
        /// <param name="statements">The statements.</param>
        void Push(IEnumerable<IKrlNode> statements);

        /// <summary>
        /// Pushes new InterpreterStep with <see cref="StepBehavior.StepThrough"/> for each
        /// statement in <paramref name="statements"/> on top of
        /// this function stack. The statements will be executed after the current one.
        /// </summary>
        /// <param name="statements">The statements.</param>
        /// <param name="initialization">The initialization of the step.</param>
        void Push(IEnumerable<IKrlNode> statements, Action<IMutableInterpreterStep> initialization);

        /// <summary>
        /// Removes the interpreter step at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        void RemoveStepAt(int index);
        
        /// <summary>
        /// Resets this stack to default state.
        /// </summary>
        IInterpreterStep[] Reset();

        /// <summary>
        /// Sets the value of the function.
        /// </summary>
        /// <param name="value">The value.</param>
        void SetResult(object value);

        /// <summary>
        /// Requests that the interpreter resumes the default motion mode when this function stack is popped.
        /// </summary>
        void SetResumeDefaultMotionOnExit();
    }
}
