/*
 * Builds LoggerResultMessages from a resource key and any number of string parameters passed
 * through params.
 */
using BelneVel.Inspection.VersionIndependent.Contracts.Data;

namespace BelneVel.Inspection.VersionIndependent.Contracts.Operation
{
    public interface IMessageGenerator
    {
        LoggerResultMessages CreateMessage(string resourceKey, params string[] parameters);
    }
}
