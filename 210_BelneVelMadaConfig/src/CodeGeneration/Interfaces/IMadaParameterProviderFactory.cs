/*
 * Creates an IMadaParameterProvider for a given named domain object.
 */
using BelneVel.Atoms;

namespace BelneVel.MadaConfig.CodeGeneration.Interfaces
{
  public interface IMadaParameterProviderFactory
  {
    IMadaParameterProvider GetMadaParameterProvider(INamedDomainObject domainObject);
  }
}
