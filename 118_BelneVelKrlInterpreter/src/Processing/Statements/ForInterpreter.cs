/*
 * Runs a KRL FOR loop as a step that is processed again after each pass of its body. The first
 * calls create evaluations of the start and end expressions and cache them in the step's runtime
 * data, and while either has no result the step reports partial processing. Once both are known,
 * the counter is set to the start value or later advanced by the step width. While the counter has
 * not passed the end value, the ENDFOR and the body are pushed above the loop step. PushStatement
 * rebuilds the same layout when execution is placed at a statement inside the loop.
 */
using System;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Processing.Evaluators;
using BelneVel.KrlInterpreter.Stacks;
using BaseDataType = BelneVel.Krl2.ObjectModel.BaseDataType;
using For = BelneVel.Krl2.ObjectModel.For;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    /// <summary>
    /// Interprets <see cref="IKrlFor" /> statements
    /// </summary>
    [StatementType(
        typeof(For),
        typeof(IKrlFor),
        typeof(EndFor),
        typeof(IKrlEndFor))]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "Returned object is part of stack.")]
    internal class ForInterpreter : StatementInterpreter, IStackModifier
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
            // An ENDFOR step has no work of its own and completes at once.
            if (step.Statement is EndFor)
            {
                return StatementProcessResult.CompletelyProcessed;
            }
            var forStatement = step.Statement as For;
            if (forStatement == null)
            {
                throw new ArgumentException("Statement must be a for statement.");
            }
            // Neither termination test below applies to a step width of zero, so it is rejected
            // before any evaluation.
            if (forStatement.Step == 0)
            {
                throw InterpreterException.Unknown("Step 0 is not allowed.");
            }
            object fromValue;
            // A missing start or end value returns PartiallyProcessed so the cached evaluation can
            // continue on a later call.
            if (!TryGetFromValue(step, context, forStatement, out fromValue))
            {
                return StatementProcessResult.PartiallyProcessed;
            }
            int toValue;
            if (!TryGetToValue(step, context, forStatement, out toValue))
            {
                return StatementProcessResult.PartiallyProcessed;
            }
            // Initialize for-loop, if not already initialized
            string counterName = forStatement.From.Identifier.Name;

            bool initialized;
            // The "LoopStarted" flag separates the first pass, which assigns the start value, from
            // later passes, which add the step width. The start value is fetched on every call but
            // used only on the first.
            if (!step.RuntimeData.TryGetValue("LoopStarted", out initialized))
            {
                step.SetStepBehavior(StepBehavior.StepBreak);
                context.MemoryAccess.Get(counterName).SetValue(fromValue, context.InterpreterRequester);
                step.SetRuntimeData("LoopStarted", true);
            }
            // Increment counter
            else
            {
                var value = context.MemoryAccess.Get(counterName).GetValue<int>(context.InterpreterRequester) + forStatement.Step;
                context.MemoryAccess.Get(counterName).SetValue(value, context.InterpreterRequester);
            }

            // Evaluate statements, if loop not terminated
            int counter = context.MemoryAccess.Get(counterName).GetValue<int>(context.InterpreterRequester);
            if (forStatement.Step > 0 && counter > toValue)
            {
                return StatementProcessResult.CompletelyProcessed;
            }
            // With a negative step the loop ends once the counter falls below the end value; for
            // example 5 TO 1 STEP -2 runs with 5, 3 and 1 and stops at -1.
            if (forStatement.Step < 0 && counter < toValue)
            {
                return StatementProcessResult.CompletelyProcessed;
            }

            // ENDFOR is pushed before the body, and the body is pushed in reverse order, so the
            // first body statement ends up on top and ENDFOR comes after the last one.
            context.FunctionStack.Push(forStatement.EndFor);
            context.FunctionStack.Push(forStatement.Statements.Reverse());

            // Partial processing keeps this step beneath the body, so it runs again for the next
            // increment and end test.
            return StatementProcessResult.PartiallyProcessed;
        }

        /// <summary>
        /// On the first call only, the counter must be declared and be a non-array integer
        /// variable. The start expression is then evaluated against the counter's data type.
        /// </summary>
        private static bool TryGetFromValue(IMutableInterpreterStep step, IInterpreterContext context, For forStatement, out object value)
        {
            IEvaluateProcessor fromEvaluation;
            if (!step.RuntimeData.TryGetValue("FromEvaluation", out fromEvaluation))
            {
                if (forStatement.From.IdReference.GetDeclaration() == null)
                {
                    throw new VariableNotFoundException(forStatement.From.IdReference.Name);
                }
                if (!IsValidForCounter(forStatement.From.IdReference))
                {
                    throw new InvalidVariableTypeException(InterpreterError.ForCounterVariableIsNotInt(forStatement.From.IdReference.Name));
                }
                IKrlDataType fromType = forStatement.From.IdReference.GetDataType();
                fromEvaluation = context.Evaluator.CreateEvaluation(forStatement.From.Expression, fromType);
                step.SetRuntimeData("FromEvaluation", fromEvaluation);
                step.SetStepBehavior(StepBehavior.StepThrough);
            }
            value = null;
            if (!fromEvaluation.TryGetValue(context, out var fromResult))
            {
                return false;
            }
            value = fromResult;
            return true;
        }

        private static bool IsValidForCounter(IKrlIdentifierReference fromIdReference)
        {
            var identifierType = fromIdReference.GetDataType() as BaseDataType;
            if (identifierType != null && identifierType.Type == Krl2.Contracts.BaseTypeEnum.Integer)
            {
                var decl = fromIdReference.GetDeclaration() as IVariableDeclaration;
                if (decl != null && !decl.Type.IsArray())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The end expression is evaluated with the counter's data type, and its result must be a
        /// boxed int for the cast below. toValue stays -1 while no result is available.
        /// </summary>
        private static bool TryGetToValue(IMutableInterpreterStep step, IInterpreterContext context, For forStatement, out int toValue)
        {
            IEvaluateProcessor toEvaluation;
            if (!step.RuntimeData.TryGetValue("ToEvaluation", out toEvaluation))
            {
                toEvaluation = context.Evaluator.CreateEvaluation(forStatement.To, forStatement.From.IdReference.GetDataType());
                step.SetRuntimeData("ToEvaluation", toEvaluation);
                step.SetStepBehavior(StepBehavior.StepThrough);
            }
            toValue = -1;
            if (!toEvaluation.TryGetValue(context, out var toResult))
            {
                return false;
            }
            toValue = (int)toResult;
            return true;
        }

        /// <summary>
        /// Pushes the statement to the step stack
        /// </summary>
        /// <param name="statement">Statement to push to the step stack</param>
        /// <param name="context">The context of modification</param>
        public void PushStatement(IKrlNode statement, IStackModificationContext context)
        {
            var forStatement = statement as For;
            if (forStatement == null)
            {
                throw new ArgumentException("Statement must be a for statement.");
            }
            // An existing step for the loop is reused when one is present, so its runtime data
            // (the started flag and cached evaluations) carries over; otherwise the statement
            // itself is pushed.
            PushStepOrStatement(context, forStatement);
            context.FunctionStack.Push(forStatement.EndFor);

            // When ENDFOR is the selected statement, no body statements are pushed.
            if (Equals(context.StatementToSelect, forStatement.EndFor))
            {
                return;
            }

            context.PushUntilSelectedStatement(forStatement.Statements.Reverse());
        }

        private static void PushStepOrStatement(IStackModificationContext context, IKrlNode forStatement)
        {
            if (context.OriginalSteps.TryGetValue(forStatement, out var originalStep))
            {
                context.FunctionStack.Push((InterpreterStep)originalStep);
            }
            else
            {
                context.FunctionStack.Push(forStatement);
            }
        }
    }
}
