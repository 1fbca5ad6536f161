/*
 * Declaration contract for a fold, linking to its end fold and holding a string value.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlFold : IKrlDeclaration, ICommentedItem
    {
        IKrlEndFold EndFold { get; }

        string Value { get; }
    }
}
