using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// An empty line, possibly carrying only a comment.
    /// </summary>
    public interface IKrlEmptyLine : IKrlStatement, ICommentedItem
    {
    }
}
