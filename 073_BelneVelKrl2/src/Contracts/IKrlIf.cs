/*
 * If statement contract that spans lines: a condition expression, then and else blocks, and the
 * matching end node.
 */
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlIf : IKrlInstructionFlow, ICommentedItem, ISpanLines
    {
        IKrlExpression Expression { get; }

        IKrlThenBlock Then { get; }

        IKrlElseBlock Else { get; }

        IKrlEndIf EndIf { get; }
    }
}
