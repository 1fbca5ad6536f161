/*
 * Checks at run time that a signal declaration's identifier exists in interpreter memory, throwing
 * InterpreterException.Unknown when it does not. Otherwise the step completes without changing any
 * state.
 */
using System;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.Memory;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    [StatementType(typeof(Signal), typeof(IKrlSignalDeclaration))]
    internal class SignalInterpreter : StatementInterpreter
    {
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            var signal = step.Statement as IKrlSignalDeclaration;
            if (signal == null)
            {
                throw new ArgumentException("Statement must be of type IKrlSignalDeclaration.");
            }

            // Only the identifier name is looked up; no other part of the declaration is inspected
            // here.
            var identifier = signal.Identifier.Name;

            if (!context.MemoryAccess.Contains(identifier))
            {
                throw InterpreterException.Unknown("Signal definition for signal'" + identifier + "' could not be found.");
            }

            return StatementProcessResult.CompletelyProcessed;
        }
    }
}
