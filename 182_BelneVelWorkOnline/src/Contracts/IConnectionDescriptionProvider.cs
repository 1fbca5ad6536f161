/*
 * Supplies a connection description on request.
 */
using BelneVel.WorkOnline.Connections;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IConnectionDescriptionProvider
    {
        ConnectionDescription GetConnectionDescription();
    }
}
