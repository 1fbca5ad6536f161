/*
 * Handles CONTINUE by calling SetDeactivateAdvanceRunStop(true) on the step just before it in the
 * current function stack.
 */
using System;
using BelneVel.KrlInterpreter.Processing.Statements;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing.MotionStatements
{
    [StatementType(typeof(BelneVel.Krl2.ObjectModel.Continue), typeof(BelneVel.Krl2.Contracts.IKrlContinue))]
    internal class ContinueInterpreter : StatementInterpreter
    {
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            // The attribute also names IKrlContinue, but only the concrete Continue type passes
            // this check.
            if (!(step.Statement is BelneVel.Krl2.ObjectModel.Continue))
                throw new ArgumentException("Statement must be of type Continue.");

            var indexOfPreviousFunction = context.FunctionStack.IndexOf(step) - 1;
            // When the step is first in the stack, or its index is negative, there is no earlier
            // step and nothing is marked.
            if (indexOfPreviousFunction >= 0)
            {
                ((IMutableInterpreterStep) context.FunctionStack[indexOfPreviousFunction])
                    .SetDeactivateAdvanceRunStop(true);
            }

            return StatementProcessResult.CompletelyProcessed;
        }
    }
}
