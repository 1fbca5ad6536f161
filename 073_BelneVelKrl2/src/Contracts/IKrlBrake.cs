/*
 * Commentable statement contract exposing ForceFlags together with a separate boolean Force
 * property.
 */
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlBrake : IKrlStatement, ICommentedItem
    {
        ForceFlags Flags { get; }

        bool Force { get; }
    }
}
