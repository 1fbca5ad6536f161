using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The TIME_BLOCK START statement.
    /// </summary>
    public interface IKrlTimeBlockStart : IKrlTimeBlock, IKrlSplineElement, ICommentedItem
    {
    }
}
