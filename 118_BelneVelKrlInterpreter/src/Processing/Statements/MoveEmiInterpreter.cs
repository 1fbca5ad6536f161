/*
 * Marks each MoveEmi step with an advance run stop at initialisation; Process rejects any
 * statement that is not a MoveEmi with an ArgumentException.
 */
using System;
using BelneVel.KrlInterpreter.Stacks;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    internal class MoveEmiInterpreter : StatementInterpreter
    {
        public override void InitializeStep(IMutableInterpreterStep step)
        {
            base.InitializeStep(step);
            step.SetAdvanceRunStop(true);
        }

        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            if (!(step.Statement is MoveEmi))
            {
                throw new ArgumentException("Statement must be of type MoveEmi.");
            }

            throw new NotImplementedException("The interpreter for the statement type MoveEmi was not implemented yet.");
        }
    }
}
