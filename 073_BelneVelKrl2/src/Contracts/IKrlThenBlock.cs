using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The THEN branch of an IF statement.
    /// </summary>
    public interface IKrlThenBlock : IStatementContainer, ObjectModel.ICommentedItem
    {
    }
}
