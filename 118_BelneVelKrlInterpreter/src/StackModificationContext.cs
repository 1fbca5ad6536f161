/*
 * Rebuilds a function stack so that execution can resume at a chosen statement. Statements before
 * it are handed to their statement interpreters, which push their own parts back through this same
 * context. Statements from its line onward are pushed directly.
 */
using System;
using System.Collections.Generic;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Processing;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter
{
    internal class StackModificationContext : IStackModificationContext
    {
        public StackModificationContext(FunctionStack functionStack, IKrlNode statementToSelect, IDictionary<IKrlNode, IInterpreterStep> originalSteps, IStatementInterpreterFactory interpreterFactory)
        {
            FunctionStack = functionStack ?? throw new ArgumentNullException(nameof(functionStack));
            StatementToSelect = statementToSelect ?? throw new ArgumentNullException(nameof(statementToSelect));
            OriginalSteps = originalSteps ?? throw new ArgumentNullException(nameof(originalSteps));
            InterpreterFactory = interpreterFactory ?? throw new ArgumentNullException(nameof(interpreterFactory));
        }

        public IKrlNode StatementToSelect { get; }
        public IStatementInterpreterFactory InterpreterFactory { get; }

        public void PushUntilSelectedStatement(IEnumerable<IKrlNode> statements)
        {
            foreach (var statement in statements)
            {
                var found = statement.Line >= StatementToSelect.Line;

                if (found)
                {
                    FunctionStack.Push(statement);
                    continue;
                }

                var statementInterpreter = InterpreterFactory.GetStatementInterpreter(statement) as IStackModifier;

                // If the statement interpreter is null, it's not a statement that contains code
                if (statementInterpreter == null)
                {
                    // This ends the whole loop, so no later statement in this sequence is pushed,
                    // even one at or after the target line.
                    break;
                }

                statementInterpreter.PushStatement(statement, this);
            }
        }

        public IDictionary<IKrlNode, IInterpreterStep> OriginalSteps { get; }
        public FunctionStack FunctionStack { get; }
    }
}
