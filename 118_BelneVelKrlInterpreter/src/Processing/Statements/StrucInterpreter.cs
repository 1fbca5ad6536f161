/*
 * Verifies at run time that a struc declaration's type name is registered in memory. When it is
 * not, it throws an InterpreterException with ErrorType.UnknownInterpreterError. Otherwise the
 * step completes without changing any state.
 */
using System;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Exceptions;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    [StatementType(typeof(StrucDeclaration), typeof(IKrlStrucDeclaration))]
    internal class StrucInterpreter : StatementInterpreter
    {
        public override void InitializeStep(IMutableInterpreterStep step)
        {
            // StepThroughOnInit is set before calling the base initialisation, unlike the other
            // interpreters here, which set their flags after it.
            step.SetStepBehavior(StepBehavior.StepThroughOnInit);
            base.InitializeStep(step);
        }

        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            var strucDecl = step.Statement as IKrlStrucDeclaration;
            if (strucDecl == null)
            {
                throw new ArgumentException("Statement must be of type IKrlStrucDeclaration.");
            }

            if (!context.MemoryAccess.ContainsType(strucDecl.Name))
            {
                throw new InterpreterException(new InterpreterError(ErrorType.UnknownInterpreterError, "The type '" + strucDecl.Name + "' was not found in memory."));
            }

            return StatementProcessResult.CompletelyProcessed;
        }
    }
}
