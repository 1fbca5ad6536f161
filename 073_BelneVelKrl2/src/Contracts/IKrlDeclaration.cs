using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// A declaration inside a data list or a function head.
    /// </summary>
    public interface IKrlDeclaration : IKrlStatement, ICommentedItem
    {
    }
}
