/*
 * Runs KRL IF statements. The condition is evaluated as a bool through an evaluation cached in the
 * step's runtime data, and once it has a result the statements of the chosen branch are pushed.
 * ENDIF steps complete at once. PushStatement rebuilds the stack when execution is placed on a
 * statement inside the IF, pushing only the branch that holds that statement.
 */
using System;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Processing.Evaluators;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    /// <summary>
    /// Interprets <see cref="IKrlIf" /> statements
    /// </summary>
    [StatementType(
        typeof(If),
        typeof(IKrlIf),
        typeof(EndIf))]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "Returned object is part of stack.")]
    internal class IfInterpreter : StatementInterpreter, IStackModifier
    {
        /// <summary>
        /// Process the specified statement
        /// </summary>
        /// <param name="step">Current step of interpretation</param>
        /// <param name="context">
        /// Context of interpretation (Gets or sets the <see cref="IEvaluateProcessor" /> process factory)
        /// </param>
        /// <returns>Completion state of statement processing</returns>
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            if (step.Statement is EndIf)
            {
                return StatementProcessResult.CompletelyProcessed;
            }
            var ifstatement = step.Statement as IKrlIf;
            if (ifstatement == null)
            {
                throw new ArgumentException("Statement must be a if statement.");
            }
            IEvaluateProcessor evaluation;
            if (!step.RuntimeData.TryGetValue("EvaluateProcessor", out evaluation))
            {
                evaluation = context.Evaluator.CreateEvaluation(ifstatement.Expression, typeof(bool));
                step.SetRuntimeData("EvaluateProcessor", evaluation);
                step.SetStepBehavior(StepBehavior.StepThrough);
            }
            // While the evaluation has no result, the step reports partial processing, and the
            // cached evaluation is reused on the next call instead of being created again.
            if (!evaluation.TryGetValue(context, out var result))
            {
                return StatementProcessResult.PartiallyProcessed;
            }
            // A false condition with no ELSE pushes nothing, and the IF simply completes.
            if ((bool)result)
            {
                // Branch statements are pushed in reverse so the first one ends up on top. Unlike
                // the FOR loop, the IF reports full completion right after pushing its branch.
                context.FunctionStack.Push(ifstatement.Then.Statements.Reverse());
            }
            else if (ifstatement.Else != null)
            {
                context.FunctionStack.Push(ifstatement.Else.Statements.Reverse());
            }
            return StatementProcessResult.CompletelyProcessed;
        }

        /// <summary>
        /// Pushes the statement to the step stack
        /// </summary>
        /// <param name="statement">Statement to push to the step stack</param>
        /// <param name="context">The context of modification</param>
        public void PushStatement(IKrlNode statement, IStackModificationContext context)
        {
            var ifStatement = statement as IKrlIf;
            if (ifStatement == null)
            {
                throw new ArgumentException("Statement must be a if statement.");
            }

            // Three placements are distinguished: on ENDIF only the ENDIF is pushed, inside ELSE
            // the ELSE branch is pushed, and any other selected statement falls to the THEN
            // branch. The IF statement itself is not pushed here.
            if (Equals(context.StatementToSelect, ifStatement.EndIf))
            {
                context.FunctionStack.Push(ifStatement.EndIf);
            }
            else if (ifStatement.Else != null && ifStatement.Else.Statements.Contains(context.StatementToSelect))
            {
                context.PushUntilSelectedStatement(ifStatement.Else.Statements.Reverse());
            }
            else
            {
                context.PushUntilSelectedStatement(ifStatement.Then.Statements.Reverse());
            }
        }
    }
}
