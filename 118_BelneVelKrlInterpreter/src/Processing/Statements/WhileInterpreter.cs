/*
 * Runs a WHILE loop by pushing its body again on each pass. Each time the While step is processed,
 * the condition is evaluated; if it is true, the EndWhile marker and the body are pushed above the
 * pending While step, which is processed again when the body finishes. A false condition completes
 * the While step, and the loop ends. PushStatement builds this layout when execution is placed
 * inside the loop body.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Processing.Evaluators;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    [StatementType(typeof(While), typeof(EndWhile))]
    internal class WhileInterpreter : StatementInterpreter, IStackModifier
    {
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            if(step.Statement is EndWhile)
                return StatementProcessResult.CompletelyProcessed;

            var whileStatement = step.Statement as While;

            if(whileStatement == null)
                throw new ArgumentException("Statement must be a while statement.");

            // While the condition is still being evaluated, the step stays pending and nothing is
            // pushed.
            if(TryGetConditionValue(step, context, whileStatement, out var conditionValue) == false)
                return StatementProcessResult.PartiallyProcessed;

            if(conditionValue == false)
                return StatementProcessResult.CompletelyProcessed;

            // The PartiallyProcessed result below keeps the While step under its body, so the
            // condition is checked again after EndWhile completes.
            context.FunctionStack.Push(whileStatement.EndWhile);
            context.FunctionStack.Push(whileStatement.Statements.Reverse());

            return StatementProcessResult.PartiallyProcessed;
        }

        private static bool TryGetConditionValue(IMutableInterpreterStep step, IInterpreterContext context, While whileStatement, out bool conditionValue)
        {
            if(!step.RuntimeData.TryGetValue<IEvaluateProcessor>("ConditionEvaluation", out var conditionEvaluation))
            {
                conditionEvaluation = context.Evaluator.CreateEvaluation(whileStatement.Expression, typeof(bool));

                step.SetRuntimeData("ConditionEvaluation", conditionEvaluation);

                step.SetStepBehavior(Stacks.StepBehavior.StepThrough);
            }

            conditionValue = false;
            if(!conditionEvaluation.TryGetValue(context, out var conditionObject))
                return false;

            // Removing the finished evaluator makes the next pass build a new one, so the
            // condition is read again on each pass instead of reusing the first result.
            step.RemoveRuntimeData("ConditionEvaluation");

            conditionValue = (bool)conditionObject;

            // Once a value is obtained, the step behaviour becomes StepBreak, replacing the
            // StepThrough set when the evaluator was created.
            step.SetStepBehavior(Stacks.StepBehavior.StepBreak);

            return true;
        }

        public void PushStatement(IKrlNode statement, IStackModificationContext context)
        {
            var whileStatement = statement as While;

            if(whileStatement == null)
                throw new ArgumentException("Statement must be a while statement.");

            // Pushes the While step itself, then EndWhile, then the body statements from the last
            // one back to the selected statement's line, matching the layout that Process builds.
            context.FunctionStack.Push(whileStatement);
            context.FunctionStack.Push(whileStatement.EndWhile);

            foreach(var s in whileStatement.Statements.Reverse())
            {
                // Earlier statements are skipped unless they are stack modifiers that can descend
                // toward the selected statement; the walk stops at the first earlier statement.
                if(s.Line >= context.StatementToSelect.Line)
                {
                    context.FunctionStack.Push(s);

                    continue;
                }

                // not the statement we are looking for, but we are inside the code flow
                var stackModifier = context.InterpreterFactory.GetStatementInterpreter(s) as IStackModifier;

                if(stackModifier == null)
                    break;

                // The modifier receives the same context, so it can push its own statements down
                // to StatementToSelect, as SwitchInterpreter.PushStatement does.
                stackModifier.PushStatement(s, context);

                break;
            }
        }
    }
}
