/*
 * Carries out an assignment statement. It marks the step as step-through, evaluates the target and
 * the value through TryEvaluateAssignment, and writes the value into the target memory. If
 * evaluation cannot finish in this pass, it returns PartiallyProcessed and writes nothing. A
 * structure value that is still a prototype is rejected, and FindVariableNameForValue only serves
 * to name the variable in that error. After a write, CheckForCyclicFlag registers the expression
 * with the cyclic task manager when the target is a single-index $CYCFLAG element.
 */
namespace BelneVel.KrlInterpreter.Processing.Statements
{
    using System;
    using System.Linq;

    using BelneVel.KrlInterpreter.Memory;
    using BelneVel.KrlInterpreter.Stacks;

    using BelneVel.Krl2;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.ObjectModel;

    using static BelneVel.KrlInterpreter.Processing.ProcessingExtensions;

    /// ************************************************************************
    /// <summary>
    /// Interpreter for Statement<see cref="IKrlNode"/>
    /// "assignment" and <see cref="Assignment"/>
    /// </summary>
    /// ************************************************************************
    [StatementType(typeof(Assignment), typeof(IKrlAssignment))]
    internal class AssignmentInterpreter : StatementInterpreter
    {
        #region Public Methods and Operators

        /// ------------------------------------------------------------------------------------------------
        /// <summary>
        /// Process the <see cref="Assignment"/>.
        /// </summary>
        /// <remarks>
        /// Evaluates the assignment expression and assigns it to an atomic assignment variable.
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
            var assignment = step.Statement as IKrlAssignment;
            // The as-cast yields null for any statement that does not implement IKrlAssignment, so
            // such a statement fails here before the step is touched.
            if (assignment == null)
            {
                throw new ArgumentException("Statement must be an assignment.");
            }

            // This is set before evaluation, so it also applies when the method returns
            // PartiallyProcessed below.
            step.SetStepBehavior(StepBehavior.StepThrough);

            // A false result means the value is not available yet. The step returns
            // PartiallyProcessed and no memory is changed.
            if (!assignment.TryEvaluateAssignment("Assignment", step, context, out var memoryValue, out var result))
            {
                return StatementProcessResult.PartiallyProcessed;
            }

            // A prototype structure counts as uninitialized, so it is never stored.
            if (result is IStructure structure && structure.IsPrototype)
            {
                throw new VariableNotInitializedException(FindVariableNameForValue(assignment.Expression, result, context));
            }

            memoryValue.SetValue(result, context.InterpreterRequester);

            // This runs only after the write succeeded, so a flag is registered only for an
            // assignment that took effect.
            this.CheckForCyclicFlag(context, memoryValue, assignment.Expression);

            return StatementProcessResult.CompletelyProcessed;
        }

        /// <summary>
        /// Walks each distinct identifier name in the expression and returns the first one whose
        /// current value, read as Requesters.System, is the same object as value (object ==
        /// compares references). For "X = Y", where Y holds the prototype, it returns "Y". If
        /// nothing matches, it falls back to the expression's KRL text.
        /// </summary>
        private static string FindVariableNameForValue(IKrlExpression expression, object value, IInterpreterContext context)
        {
            foreach (var krlIdentifierReference in expression.GetAllTerms().OfType<IKrlIdentifierReference>().Select(x => x.Name).Distinct())
            {
                if (context.MemoryAccess.TryGet(krlIdentifierReference, out var memValue) && memValue.GetValue(Requesters.System) == value)
                {
                    return krlIdentifierReference;
                }
            }

            return expression.ToKrl();
        }

        #endregion

        /// ------------------------------------------------------------------------------------------------
        /// <summary>
        /// Check if variable is a cyclic flag
        /// </summary>
        /// <param name="context"></param>
        /// <param name="memoryValue"></param>
        /// <param name="assignmentExpression"></param>
        /// ------------------------------------------------------------------------------------------------
        private void CheckForCyclicFlag(IInterpreterContext context, IMemoryValue memoryValue, IKrlExpression assignmentExpression)
        {
            var indexedMemoryValue = memoryValue as IIndexedMemoryValue;
            if (indexedMemoryValue?.Indices == null)
            {
                return;
            }

            // Only a target with exactly one index that has a value passes. A multi-index element
            // or an unresolved index is ignored.
            if (indexedMemoryValue.Indices.Length != 1 || !indexedMemoryValue.Indices[0].HasValue)
            {
                return;
            }

            if (!indexedMemoryValue.Name.StartsWith("$CYCFLAG[", StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            // For $CYCFLAG[3] this registers index 3 together with the written memory value, the
            // assignment expression and the current function stack.
            context.CyclicTaskManager.RegisterCyclicFlag(indexedMemoryValue.Indices[0].Value, memoryValue, assignmentExpression, context.FunctionStack);
        }
    }
}
