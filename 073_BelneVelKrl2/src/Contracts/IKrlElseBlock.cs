using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Interfaces;

namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The ELSE branch of an IF statement.
    /// </summary>
    public interface IKrlElseBlock : IStatementContainer, ICommentedItem
    {
    }
}
