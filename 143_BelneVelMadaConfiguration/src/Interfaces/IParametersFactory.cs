/*
 * Builds a typed IParameters view of a domain object for a given environment context; T must be a
 * reference type implementing IParameters.
 */
using BelneVel.Atoms;

namespace BelneVel.MadaConfiguration.Interfaces
{
    public interface IParametersFactory
    {
        T GetParameters<T>(INamedDomainObject domainObject, IEnvironmentContext environmentContext) where T : class, IParameters;
    }
}
