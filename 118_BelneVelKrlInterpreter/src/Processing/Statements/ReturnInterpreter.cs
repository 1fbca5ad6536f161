/*
 * Ends the current function. A return without an expression removes local interrupts, resumes
 * default motion when needed and clears the function stack. A return with an expression first
 * evaluates it against the enclosing Function's type, possibly across several passes, then
 * performs the same cleanup and stores the value as the function result.
 */
using System;
using BelneVel.KrlInterpreter.Processing.Evaluators;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    [StatementType(typeof(Return), typeof(IKrlReturn))]
    internal class ReturnInterpreter : StatementInterpreter
    {
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            var returnStatement = step.Statement as Return;
            if (returnStatement == null)
            {
                throw new ArgumentException("Statement must be a return statement");
            }

            // The expressionless form sets no result; only the cleanup runs.
            if (returnStatement.Expression == null)
            {
                // Remove local interrupts, resume default motion, clear stack
                context.RemoveLocalInterrupts(step.DeactivateAdvanceRunStop);
                context.ResumesDefaultMotionIfNecessary();
                context.FunctionStack.Clear();

                return StatementProcessResult.CompletelyProcessed;
            }

            IEvaluateProcessor evaluator;
            // The evaluator is cached under "ReturnEvaluation" so a partially evaluated expression
            // continues on later passes. The cleanup below runs only after the value is complete.
            if (!step.RuntimeData.TryGetValue("ReturnEvaluation", out evaluator))
            {
                evaluator = context.Evaluator.CreateEvaluation(returnStatement.Expression, returnStatement.GetParent<Function>().Type);
                step.SetRuntimeData("ReturnEvaluation", evaluator);
                step.SetStepBehavior(StepBehavior.StepThrough);
            }

            object value;
            if (!evaluator.TryGetValue(context, out value))
            {
                return StatementProcessResult.PartiallyProcessed;
            }

            // Remove local interrupts, resume default motion, clear stack
            context.RemoveLocalInterrupts(step.DeactivateAdvanceRunStop);
            context.ResumesDefaultMotionIfNecessary();
            context.FunctionStack.Clear();

            context.FunctionStack.SetResult(WrapFunctionResult(value));
            return StatementProcessResult.CompletelyProcessed;
        }

        /// <summary>
        /// Array values are returned wrapped in a KrlArrayPointer; every other value, including
        /// null, is returned unchanged.
        /// </summary>
        private object WrapFunctionResult(object evaluationResult)
        {
            if (evaluationResult is IArray)
            {
                return new KrlArrayPointer((IArray)evaluationResult);
            }

            return evaluationResult;
        }
    }
}
