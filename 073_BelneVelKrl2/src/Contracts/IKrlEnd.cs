using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The END or ENDFCT keyword of a function.
    /// </summary>
    public interface IKrlEnd : IKrlNode, ICommentedItem
    {
    }
}
