/*
 * Commentable for statement that contains statements. It has a settable starting assignment, a To
 * expression, an integer step and a link to its end node.
 */
using BelneVel.Krl2.Interfaces;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlFor : IKrlInstructionFlow, ICommentedItem, IStatementContainer
    {
        IKrlEndFor EndFor { get; }

        IKrlAssignment From { get; set; }

        int Step { get; }

        IKrlAddition To { get; }
    }
}
