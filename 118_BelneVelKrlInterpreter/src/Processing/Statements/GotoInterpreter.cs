/*
 * Carries out a GOTO by searching for its label in the enclosing statement containers, from the
 * innermost outward. At each container the stack steps of that container's statements are removed.
 * When the label is found there, that container's statements from its last one back to the label
 * are pushed, so execution continues at the label. A label that no enclosing container holds
 * raises InvalidKrlProgramException.
 */
using System;
using System.Linq;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    /// <summary>
    /// Interprets a <see cref="IKrlGoto"/> statement
    /// </summary>
    [StatementType(
        typeof(Goto),
        typeof(IKrlGoto))]
    internal class GotoInterpreter : StatementInterpreter
    {
        /// <summary>
        /// Process the specified statement
        /// </summary>
        /// <param name="step">Current step of interpretation</param>
        /// <param name="context">Context of interpretation</param>
        /// <returns>Completion state of statement processing</returns>
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            var gotoStatement = step.Statement as IKrlGoto;
            if (gotoStatement == null)
            {
                throw new ArgumentException("Statement must be of type IKrlGoto.");
            }

            IStatementContainer scope = gotoStatement.GetParentNode<IStatementContainer>();
            while (scope != null)
            {
                // Clearing happens before the search, so each container passed on the way out also
                // loses its pending steps. Example: a GOTO inside an IF branch whose label lies in
                // the function body first clears the branch, then the function's pending
                // statements, including the IF itself.
                ClearScopeStatements(context, scope);
                GotoLabel gotoLabelStatement = FindLabelInScope(scope, gotoStatement.Identifier.Name);
                if (gotoLabelStatement == null)
                {
                    scope = scope.GetParentNode<IStatementContainer>();
                    continue;
                }
                // When the scope is the function itself, the function END is pushed first, so it
                // still runs after the scope's statements.
                if (Equals(scope, context.FunctionStack.Function))
                {
                    context.FunctionStack.Push(context.FunctionStack.Function.End);
                }
                // Pushing stops right after the label, so the label is on top and the statements
                // before it are not run again.
                foreach (IKrlStatement statement in scope.Statements.Reverse())
                {
                    context.FunctionStack.Push(statement);
                    if (Equals(statement, gotoLabelStatement))
                    {
                        return StatementProcessResult.CompletelyProcessed;
                    }
                }
            }
            throw new InvalidKrlProgramException($"Goto label '{gotoStatement.Identifier.Name}' could not be found.");
        }

        private void ClearScopeStatements(IInterpreterContext context, IStatementContainer scope)
        {
            var statementsInScope = new System.Collections.Generic.HashSet<IKrlStatement>(scope.Statements);
            // Walks from the highest index down, so removing an entry never shifts the ones still
            // to be checked.
            for (int index = context.FunctionStack.Count - 1; index >= 0; index--)
            {
                IInterpreterStep itemStep = context.FunctionStack[index];
                if (statementsInScope.Contains<IKrlNode>(itemStep.Statement))
                {
                    context.FunctionStack.RemoveStepAt(index);
                }
            }
        }

        private static GotoLabel FindLabelInScope(IStatementContainer scope, string name)
        {
            // Label names match without regard to case.
            return scope.Statements.OfType<GotoLabel>()
                .FirstOrDefault(x => string.Equals(x.Id.Name, name, StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
