/*
 * Commentable instruction-flow contract carrying one addition expression.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlConfirm : IKrlInstructionFlow, ICommentedItem
    {
        IKrlAddition Expression { get; }
    }
}
