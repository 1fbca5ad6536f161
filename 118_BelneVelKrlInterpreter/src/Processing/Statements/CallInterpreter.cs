/*
 * Runs a call statement, possibly over several passes of the same step. The first pass creates a
 * call processor through the CallResolver, stores it in the step's runtime data and marks the step
 * as step-through. Later passes reuse the stored processor instead of starting the call again.
 * Each pass returns CompletelyProcessed once the processor yields a result, otherwise
 * PartiallyProcessed.
 */
namespace BelneVel.KrlInterpreter.Processing.Statements
{
    using System;
    using BelneVel.KrlInterpreter.Exceptions;
    using BelneVel.KrlInterpreter.Stacks;
    using BelneVel.Krl2;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.ObjectModel;
    using Properties;
    using static ProcessingExtensions;

    /// ************************************************************************
    /// <summary>
    /// Interpreter for Statement<see cref="IKrlNode"/> <see cref="Call"/>
    /// </summary>
    /// ************************************************************************
    [StatementType(typeof(Call), typeof(IKrlCall))]
    internal class CallInterpreter : StatementInterpreter
    {
        #region Public Methods and Operators

        /// ------------------------------------------------------------------------------------------------
        /// <summary>
        /// Process the <see cref="Call"/>.
        /// </summary>
        /// <remarks>
        /// The runtime state must be initialized already.
        /// </remarks>
        /// <param name="step">
        /// The step.
        /// </param>
        /// <param name="context">
        /// The interpreter context.
        /// </param>
        /// <returns>
        /// The <see cref="StatementProcessResult"/>
        /// </returns>
        /// ------------------------------------------------------------------------------------------------
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            if (!(step.Statement is IKrlCall call))
            {
                throw new ArgumentException("Statement must be an IKrlCall.");
            }

            // The "CallProcessor" entry ties the processor to this step, so a re-entered step
            // continues the same call.
            if (!step.RuntimeData.TryGetValue("CallProcessor", out ICallProcessor processor))
            {
                processor = context.CallResolver.CreateCall(call);
                step.SetRuntimeData("CallProcessor", processor);
                step.SetStepBehavior(StepBehavior.StepThrough);
            }

            IStatementInterpreterData data = null;
            // Only processors that implement IInterpreterStepAware receive per-pass invocation
            // data. For any other processor, data stays null.
            if (processor is IInterpreterStepAware interpreterStepAware)
            {
                data = interpreterStepAware.BeginInvocation(step, context);
            }

            try
            {
                // The call's result value is discarded here. Only whether the call finished
                // decides the return value.
                if (processor.TryGetCallResult(context.CallResolver, context.MemoryAccess, context.InterpreterRequester, out _))
                {
                    return StatementProcessResult.CompletelyProcessed;
                }

                return StatementProcessResult.PartiallyProcessed;
            }
            finally
            {
                // Invocation data is disposed on every pass, including when TryGetCallResult
                // throws.
                data?.Dispose();
            }
        }

        #endregion
    }
}
