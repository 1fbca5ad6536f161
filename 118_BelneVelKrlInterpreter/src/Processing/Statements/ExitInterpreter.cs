/*
 * Handles an EXIT statement by removing the steps at lower indexes than the exit step from the
 * function stack. Removal runs up to and including the nearest loop evaluator, so execution leaves
 * the innermost enclosing loop.
 */
using System;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    /// <summary>
    /// Interprets <see cref="IKrlExitStatement"/> statements
    /// </summary>
    [StatementType(
        typeof(Krl2.ObjectModel.Exit),
        typeof(IKrlExitStatement))]
    internal class ExitInterpreter : StatementInterpreter
    {
        /// <summary>
        /// Process the specified statement
        /// </summary>
        /// <param name="step">Current step of interpretation</param>
        /// <param name="context">Context of interpretation</param>
        /// <returns>Completion state of statement processing</returns>
        public override StatementProcessResult Process(IMutableInterpreterStep step,
            IInterpreterContext context)
        {
            if (!(step.Statement is IKrlExitStatement))
            {
                throw new ArgumentException("Statement must be a exit statement.");
            }

            PopToLoop(step, context.FunctionStack);
            return StatementProcessResult.CompletelyProcessed;
        }

        private void PopToLoop(IInterpreterStep step, IMutableFunctionStack functionStack)
        {
            // Walks from the entry just below the exit step toward index 0, so removing at the
            // current index never shifts the entries still to be visited. If no loop evaluator is
            // found, every step below the exit step is removed.
            for (int index = functionStack.IndexOf(step) - 1; index >= 0; index--)
            {
                IInterpreterStep indexStep = functionStack[index];
                functionStack.RemoveStepAt(index);
                // The loop evaluator is removed before this test, so the loop step itself is gone
                // as well.
                if (indexStep.Statement is IKrlLoopEvaluator)
                {
                    break;
                }
            }
        }
    }
}
