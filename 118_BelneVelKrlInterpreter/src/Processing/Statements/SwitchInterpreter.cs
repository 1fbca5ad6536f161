/*
 * Runs a switch statement. The selector expression is evaluated, possibly across several calls of
 * Process. The first case whose ids match then has its statements pushed onto the function stack
 * above the EndSwitch marker; if none matches, the default block is pushed instead. Enum selectors
 * are matched by case-insensitive name, and every other selector is converted to int and compared
 * by number. The EndSwitch marker completes at once, so it only closes the block. PushStatement
 * builds the same stack layout when execution is placed on a statement inside the switch, pushing
 * only the branch that holds that statement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    [StatementType(typeof(Switch), typeof(IKrlSwitchStatement), typeof(EndSwitch))]
    internal class SwitchInterpreter : StatementInterpreter, IStackModifier
    {
        public override StatementProcessResult Process([NotNull] Stacks.IMutableInterpreterStep step, [NotNull] IInterpreterContext context)
        {
            // An EndSwitch at the top of the stack means the chosen branch has finished, so
            // nothing is left to do for it.
            if (step.Statement is EndSwitch)
                return StatementProcessResult.CompletelyProcessed;

            var switchStatement = step.Statement as IKrlSwitchStatement;

            if (switchStatement == null)
                throw new ArgumentException("Statement must be a switch statement.");

            Stacks.IMutableFunctionStack stack = context.FunctionStack;

            // While the evaluation is not finished, PartiallyProcessed keeps this step on the
            // stack, and Process is called again with the same cached evaluator.
            if(!TryEvaluateExpression(step, context, switchStatement.Expression, out var evaluateProcessor))
                return StatementProcessResult.PartiallyProcessed;

            // The matching strategy is chosen from the static type of the selector expression, not
            // from the runtime value.
            if (switchStatement.Expression.GetResultingType().IsEnum())
            {
                // The evaluation already succeeded in TryEvaluateExpression, so this second read
                // only fetches the finished value.
                evaluateProcessor.TryGetValue(context, out var evaluateObject);
                var enumValue = (EnumValue)evaluateObject;

                foreach(var c in switchStatement.Cases)
                {
                    var enumValues = GetEnumValueStrings(c, context);

                    // The comparison ignores case under the invariant culture, so a case id
                    // spelled red matches an enum value whose StringValue is RED.
                    if(enumValues.Any(v => v.Equals(enumValue.StringValue, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        // EndSwitch is pushed first so that it sits below the branch body, and the
                        // statements are reversed so that the first one of the case ends up on
                        // top. Only the first matching case runs; there is no fall-through.
                        stack.Push(switchStatement.EndSwitch);
                        stack.Push(c.Statements.Reverse());
                        return StatementProcessResult.CompletelyProcessed;
                    }
                }
            }
            else
            {
                // A char selector is compared by its code. For example, 'A' becomes 65 and matches
                // a case constant of 65.
                int value = GetValueAsInt(evaluateProcessor, context);

                foreach(var c in switchStatement.Cases)
                {
                    var values = GetValues<int>(c, context);

                    if(values.Any(v => v.Equals(value)))
                    {
                        stack.Push(switchStatement.EndSwitch);
                        stack.Push(c.Statements.Reverse());
                        return StatementProcessResult.CompletelyProcessed;
                    }
                }
            }

            // This is reached only when no case matched. The EndSwitch marker is still pushed so
            // the block closes the same way, and a switch with no default goes straight to it.
            stack.Push(switchStatement.EndSwitch);

            if(switchStatement.Default != null)
                stack.Push(switchStatement.Default.Statements.Reverse());

            return StatementProcessResult.CompletelyProcessed;
        }

        /// <summary>
        /// Reads the finished selector value and turns it into an int. An int passes through
        /// unchanged, a char becomes its code, and anything else goes through Convert.ChangeType,
        /// which throws if the value cannot be converted.
        /// </summary>
        private static int GetValueAsInt(Evaluators.IEvaluateProcessor evaluateProcessor, IInterpreterContext context)
        {
            evaluateProcessor.TryGetValue(context, out var evaluateObject);

            if(evaluateObject is int intValue)
                return intValue;

            if(evaluateObject is char charValue)
                return charValue;

            return (int)Convert.ChangeType(evaluateObject, TypeCode.Int32);
        }

        /// <summary>
        /// Creates the selector evaluation once and caches it in the step's runtime data under
        /// EvaluateProcessor, so later calls for the same step resume it instead of starting over.
        /// The step behaviour is set to StepThrough only when the evaluation is first created.
        /// Returns whether the value is available yet.
        /// </summary>
        private static bool TryEvaluateExpression(Stacks.IMutableInterpreterStep step, IInterpreterContext context,
            IKrlExpression switchStatementExpression, out Evaluators.IEvaluateProcessor evaluateProcessor)
        {
            if(!step.RuntimeData.TryGetValue<Evaluators.IEvaluateProcessor>("EvaluateProcessor", out evaluateProcessor))
            {
                evaluateProcessor = context.Evaluator.CreateEvaluation(switchStatementExpression, switchStatementExpression.GetResultingType());

                step.SetRuntimeData("EvaluateProcessor", evaluateProcessor);

                step.SetStepBehavior(Stacks.StepBehavior.StepThrough);
            }

            return evaluateProcessor.TryGetValue(context, out var evaluateObject);
        }

        /// <summary>
        /// Lazily yields each case id as T. Literal constants are converted directly, and named
        /// constants are first evaluated through the evaluator and then converted. Because the
        /// sequence is lazy, Any in Process stops evaluating ids at the first match.
        /// </summary>
        private IEnumerable<T> GetValues<T>(IKrlSwitchCase switchCase, IInterpreterContext context)
        {
            foreach(var switchId in switchCase.SwitchIds)
            {
                if(switchId is ConstantValueSwitchId constantValue)
                    yield return (T)Convert.ChangeType(constantValue.Constant.GetValue(), typeof(T));

                if(switchId is ConstantIdSwitchId constantId)
                {
                    var elem = constantId.GetIdReference();
                    var evaluation = context.Evaluator.CreateEvaluation(new Expression(elem), typeof(T));

                    evaluation.TryGetValue(context, out var constVal);

                    yield return (T)Convert.ChangeType(constVal, typeof(T));
                }
            }
        }

        /// <summary>
        /// Works like GetValues but yields strings. Literal ids are converted with
        /// Convert.ChangeType to string, and named ids are evaluated as EnumValue and reduced to
        /// their StringValue.
        /// </summary>
        private IEnumerable<string> GetEnumValueStrings(IKrlSwitchCase switchCase, IInterpreterContext context)
        {
            foreach(var switchId in switchCase.SwitchIds)
            {
                if(switchId is ConstantValueSwitchId constantValue)
                    yield return (string)Convert.ChangeType(constantValue.Constant.GetValue(), typeof(string));

                if(switchId is ConstantIdSwitchId constantId)
                {
                    var elem = constantId.GetIdReference();
                    var evaluation = context.Evaluator.CreateEvaluation(new Expression(elem), typeof(EnumValue));

                    evaluation.TryGetValue(context, out var constVal);

                    yield return ((EnumValue)constVal).StringValue;
                }
            }
        }

        /// <summary>
        /// Builds the stack for a jump to a statement inside this switch without evaluating the
        /// selector. EndSwitch is always pushed, followed by the body of whichever case or default
        /// contains StatementToSelect, through PushUntilSelectedStatement. If the target is
        /// EndSwitch itself, or lies in no branch, only the marker is pushed.
        /// </summary>
        public void PushStatement(IKrlNode statement, IStackModificationContext context)
        {
            var switchStatement = statement as IKrlSwitchStatement;

            if(switchStatement == null)
                throw new ArgumentException("Statement must be a switch statement.");

            context.FunctionStack.Push(switchStatement.EndSwitch);

            if(Equals(context.StatementToSelect, switchStatement.EndSwitch))
                return;

            foreach(var statementCase in switchStatement.Cases)
            {
                // The first case whose statements contain the target wins, and the default block
                // is then not examined.
                if(statementCase.Statements.Contains(context.StatementToSelect))
                {
                    context.PushUntilSelectedStatement(statementCase.Statements.Reverse());

                    return;
                }
            }

            if(switchStatement.Default != null && switchStatement.Default.Statements.Contains(context.StatementToSelect))
                context.PushUntilSelectedStatement(switchStatement.Default.Statements.Reverse());
        }
    }
}
