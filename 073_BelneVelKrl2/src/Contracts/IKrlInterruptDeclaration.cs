/*
 * Commentable interrupt declaration statement with brake and call parts, and a settable condition,
 * global flag and priority expression.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlInterruptDeclaration : IKrlStatement, ICommentedItem
    {
        IKrlBrake BrakeStatement { get; }

        IKrlCall Call { get; }
        
        IKrlExpression Condition { get; set; }

        bool Global { get; set; }
        
        IKrlAddition Priority { get; set; }
    }
}
