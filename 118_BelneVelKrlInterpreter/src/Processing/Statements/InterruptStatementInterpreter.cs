/*
 * Applies an interrupt control statement (On, Off, Enable or Disable) to the interrupt manager.
 * With no number, it targets every interrupt; with a number, it targets the single interrupt whose
 * priority that number evaluates to. Process picks the path: ProcessAll for the unnumbered form,
 * or the per-priority Process overload after evaluating the number. Both helpers map each
 * statement type to exactly one manager call and throw ArgumentOutOfRangeException for any other
 * enum value.
 */
using System;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Interrupts;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    [StatementType(typeof(InterruptStatement), typeof(IKrlInterrupt))]
    internal class InterruptStatementInterpreter : StatementInterpreter
    {
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            var statement = step.Statement as IKrlInterrupt;
            if (statement == null)
            {
                throw new ArgumentException("Statement must be an interrupt.");
            }

            // Without a number nothing needs evaluating, so the statement always finishes in a
            // single pass and the step behavior is left as initialised.
            if (statement.Number == null)
            {
                ProcessAll(statement.StatementType, context.InterruptManager);
            }
            else
            {
                step.SetStepBehavior(StepBehavior.StepThrough);
                int priority;
                // The number is evaluated to an int and used directly as the priority key; while
                // evaluation is unfinished the step stays PartiallyProcessed and no manager call
                // is made.
                if (!statement.Number.TryEvaluate("Number", step, context, out priority))
                {
                    return StatementProcessResult.PartiallyProcessed;
                }
                Process(statement.StatementType, priority, context.InterruptManager);
            }

            return StatementProcessResult.CompletelyProcessed;
        }

        /// <summary>
        /// Maps On, Off, Enable and Disable to ActivateAll, DeactivateAll, EnableAll and DisableAll
        /// respectively.
        /// </summary>
        private void ProcessAll(InterruptStatementType statementType, IMutableInterruptManager interruptManager)
        {
            switch (statementType)
            {
                case InterruptStatementType.On:
                    interruptManager.ActivateAll();
                    break;
                case InterruptStatementType.Off:
                    interruptManager.DeactivateAll();
                    break;
                case InterruptStatementType.Enable:
                    interruptManager.EnableAll();
                    break;
                case InterruptStatementType.Disable:
                    interruptManager.DisableAll();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("statementType", statementType, null);
            }
        }

        /// <summary>
        /// Same mapping as ProcessAll but for one priority; for example, an Off statement whose
        /// number evaluates to 3 calls Deactivate(3).
        /// </summary>
        private void Process(InterruptStatementType statementType, int priority, IMutableInterruptManager interruptManager)
        {
            switch (statementType)
            {
                case InterruptStatementType.On:
                    interruptManager.Activate(priority);
                    break;
                case InterruptStatementType.Off:
                    interruptManager.Deactivate(priority);
                    break;
                case InterruptStatementType.Enable:
                    interruptManager.Enable(priority);
                    break;
                case InterruptStatementType.Disable:
                    interruptManager.Disable(priority);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("statementType", statementType, null);
            }
        }
    }
}
