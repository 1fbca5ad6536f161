using System;
using BelneVel.Krl2.Contracts;
using BelneVel.KrlInterpreter.Memory;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    /// <summary>
    /// Interprets a <see cref="IKrlDeclaration" /> statement
    /// </summary>
    [StatementType(typeof(IVariableDeclaration), typeof(Krl2.ObjectModel.VariableDeclaration))]
    internal class DeclarationInterpreter : StatementInterpreter
    {
        /// <summary>
        /// Initializes a step in the function stack
        /// </summary>
        /// <param name="step">Step to initialize</param>
        public override void InitializeStep(IMutableInterpreterStep step)
        {
            // Declarations are stepped through at initialization, so a user never stops on a
            // declaration line.
            step.SetStepBehavior(StepBehavior.StepThroughOnInit);
        }

        /// <summary>
        /// Process the specified statement
        /// </summary>
        /// <param name="step">Current step of interpretation</param>
        /// <param name="context">Context of interpretation</param>
        /// <returns>Completion state of statement processing</returns>
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            var declaration = step.Statement as IKrlDeclaration;
            if (declaration == null)
            {
                throw new ArgumentException("Statement must be a DeclarationStatement");
            }
            // Other declaration kinds pass through as completely processed without any memory
            // check.
            var statement = declaration as IVariableDeclaration;
            if (statement != null)
            {
                Interpret(context.MemoryAccess, statement);
            }
            return StatementProcessResult.CompletelyProcessed;
        }

        /// <summary>
        /// Verifies only that memory was already allocated for each declared identifier; it
        /// allocates nothing and assigns no value.
        /// </summary>
        private static void Interpret(IMemoryAccess memoryAccess, IVariableDeclaration variableDeclaration)
        {
            // A declaration with zero identifiers passes without any check.
            for (int index = 0; index < variableDeclaration.IdentifierCount; index++)
            {
                IKrlIdentifier identifier = variableDeclaration.GetIdentifier(index);
                if (!memoryAccess.Contains(identifier.Name))
                {
                    // The first missing identifier aborts the check, so later identifiers are not
                    // reported.
                    throw Exceptions.InterpreterException.Unknown($"Memory for '{identifier.Name}' was not allocated.");
                }
            }
        }
    }
}
