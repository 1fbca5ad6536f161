using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    /// <summary>
    /// The ENDSWITCH keyword.
    /// </summary>
    public interface IKrlEndSwitch : IKrlNode, ICommentedItem
    {
    }
}
