/*
 * Returns an IMadaAtomizer for a given named domain object.
 */
namespace BelneVel.MadaConfiguration.Interfaces
{
    using Atoms;

    public interface IMadaAtomizerFactory
    {
        IMadaAtomizer GetAtomizer(INamedDomainObject domainObject);
    }
}
