using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The ANIN statement.
    /// </summary>
    public interface IKrlAnalogInput : IKrlAnalog, ICommentedItem
    {
    }
}
