/*
 * Implements REPEAT…UNTIL through the function stack. A Repeat pushes its Until and then its
 * reversed body, then completes, so the body runs once before the condition is checked. An Until
 * evaluates its boolean condition, possibly over several passes. If the condition is false, it
 * pushes the Repeat again to start another iteration; if true, nothing is pushed and execution
 * continues past the loop. PushStatement rebuilds the Until-plus-body layout when execution is
 * placed inside the loop.
 */
using System;
using System.Linq;
using BelneVel.KrlInterpreter.Processing.Evaluators;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    [StatementType(typeof(Repeat), typeof(Until))]
    internal class RepeatUntilInterpreter : StatementInterpreter, IStackModifier
    {
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            var until = step.Statement as Until;
            if (until != null)
            {
                bool conditionValue;
                if (!TryGetConditionValue(step, context, until, out conditionValue))
                {
                    return StatementProcessResult.PartiallyProcessed;
                }

                // For example, a condition that evaluates to false pushes the Repeat, which then
                // pushes the Until and the body again for one more iteration.
                if (!conditionValue)
                {
                    context.FunctionStack.Push(until.Repeat);
                }

                return StatementProcessResult.CompletelyProcessed;
            }

            var repeat = step.Statement as Repeat;
            if (repeat == null)
            {
                throw new ArgumentException("Statement must be a Repeat statement.");
            }

            context.FunctionStack.Push(repeat.Until);
            context.FunctionStack.Push(repeat.Statements.Reverse());

            return StatementProcessResult.CompletelyProcessed;
        }

        /// <summary>
        /// The evaluation object is kept in step runtime data under "ConditionEvaluation", so an
        /// unfinished evaluation resumes on the next pass instead of restarting. Once a value is
        /// available it is removed, so the key never carries over to another check. The step is
        /// StepThrough while evaluating and StepBreak once the value is known.
        /// </summary>
        private static bool TryGetConditionValue(IMutableInterpreterStep step, IInterpreterContext context, Until untilStatement, out bool conditionValue)
        {
            IEvaluateProcessor condition;
            if (!step.RuntimeData.TryGetValue("ConditionEvaluation", out condition))
            {
                condition = context.Evaluator.CreateEvaluation(untilStatement.Expression, typeof(bool));
                step.SetRuntimeData("ConditionEvaluation", condition);
                step.SetStepBehavior(StepBehavior.StepThrough); 
            }

            conditionValue = false;
            object value;
            if (!condition.TryGetValue(context, out value))
            {
                return false;
            }

            step.RemoveRuntimeData("ConditionEvaluation");
            // The evaluation was created with bool as its target type, so the result is cast
            // directly.
            conditionValue = (bool)value;
            step.SetStepBehavior(StepBehavior.StepBreak);
            return true;
        }

        public void PushStatement(IKrlNode statement, IStackModificationContext context)
        {
            var repeat = statement as Repeat;
            if (repeat == null)
            {
                throw new ArgumentException("Statement must be a Repeat statement.");
            }

            // Unlike LoopInterpreter, the Repeat itself is not pushed, because Process completes a
            // Repeat immediately and the Until re-pushes it when another iteration is needed.
            context.FunctionStack.Push(repeat.Until);
            context.PushUntilSelectedStatement(repeat.Statements.Reverse());
        }
    }
}
