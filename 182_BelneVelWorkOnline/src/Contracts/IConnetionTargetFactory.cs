/*
 * Builds a connection target from a description; callers must handle a null result.
 */
using JetBrains.Annotations;
using BelneVel.WorkOnline.Connections;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IConnetionTargetFactory
    {
        [CanBeNull]
        IConnectionTarget CreateTarget(ConnectionDescription connectionDescription);
    }
}
