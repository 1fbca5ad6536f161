/*
 * Declaration contract for a fold end, linking back to its fold and holding a string value.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlEndFold : IKrlDeclaration, ICommentedItem
    {
        IKrlFold Fold { get; }

        string Value { get; }
    }
}
