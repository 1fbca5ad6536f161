using BelneVel.Atoms;

namespace BelneVel.RoboTeam.CodeGeneration
{
    /// <summary>
    /// Gives the KRL name of a named domain object.
    /// </summary>
    public interface IDomainObjectNameProvider : INameProvider<INamedDomainObject>
    {
    }
}
