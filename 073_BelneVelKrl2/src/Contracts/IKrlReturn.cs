/*
 * Commentable instruction-flow contract carrying one expression.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlReturn : IKrlInstructionFlow, ICommentedItem
    {
        IKrlExpression Expression { get; }
    }
}
