using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The ENDSPLINE keyword.
    /// </summary>
    public interface IKrlEndSpline : IKrlNode, ICommentedItem
    {
    }
}
