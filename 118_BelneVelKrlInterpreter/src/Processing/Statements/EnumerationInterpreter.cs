using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;
using BelneVel.KrlInterpreter.Exceptions;
using BelneVel.KrlInterpreter.Stacks;

namespace BelneVel.KrlInterpreter.Processing.Statements
{
    /// <summary>
    /// Interprets <see cref="IKrlEnumDeclaration"/> statements
    /// </summary>
    [StatementType(
        typeof(Krl2.ObjectModel.EnumDeclaration),
        typeof(IKrlEnumDeclaration))]
    internal class EnumerationInterpreter : StatementInterpreter
    {
        /// <summary>
        /// Initializes a step in the function stack
        /// </summary>
        /// <param name="step">Step to initialize</param>
        public override void InitializeStep(IMutableInterpreterStep step)
        {
            // The step behavior is set before the base initialization, so base code may still
            // change it.
            step.SetStepBehavior(StepBehavior.StepThroughOnInit);
            base.InitializeStep(step);
        }

        /// <summary>
        /// Process the specified statement
        /// </summary>
        /// <param name="step">Current step of interpretation</param>
        /// <param name="context">Context of interpretation</param>
        /// <returns>Completion state of statement processing</returns>
        public override StatementProcessResult Process(IMutableInterpreterStep step, IInterpreterContext context)
        {
            var enumeration = step.Statement as IKrlEnumDeclaration;
            if (enumeration == null)
            {
                throw new ArgumentException("Statement must be of type IKrlEnumDeclaration.");
            }
            // The enum type must already be registered; this statement only checks for it and does
            // not register it.
            if (!context.MemoryAccess.ContainsType(enumeration.Name))
            {
                throw InterpreterException.Unknown($"The type '{enumeration.Name}' was not found in memory scope.");
            }
            return StatementProcessResult.CompletelyProcessed;
        }
    }
}
