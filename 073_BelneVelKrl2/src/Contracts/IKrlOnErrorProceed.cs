using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The ON_ERROR_PROCEED statement.
    /// </summary>
    public interface IKrlOnErrorProceed : IKrlInstructionFlow, ICommentedItem
    {
    }
}
