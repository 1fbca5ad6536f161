/*
 * Declaration contract for items that may be global, exposing the flag and its modifier node.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlCanBeGlobal : IKrlDeclaration, ICommentedItem
    {
        bool Global { get; }

        IKrlGlobalModifier GlobalModifier { get; }
    }
}
