/*
 * Commentable statement with four expression parts: device name, exec, file name and filter.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlMoveEmi : IKrlStatement, ICommentedItem
    {
        IKrlExpression DeviceName { get; }

        IKrlExpression Exec { get; }

        IKrlExpression FileName { get; }

        IKrlExpression Filter { get; }
    }
}
