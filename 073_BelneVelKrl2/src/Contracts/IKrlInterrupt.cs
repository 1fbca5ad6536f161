/*
 * Commentable interrupt instruction with a settable number expression and a statement type value.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlInterrupt : IKrlInstructionFlow, ICommentedItem
    {
        IKrlAddition Number { get; set; }

        InterruptStatementType StatementType { get; }
    }
}
