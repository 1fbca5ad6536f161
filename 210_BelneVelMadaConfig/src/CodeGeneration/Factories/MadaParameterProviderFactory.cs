using BelneVel.Atoms;
using BelneVel.MadaConfig.CodeGeneration.Interfaces;
using BelneVel.MadaConfig.CodeGeneration.Providers;

namespace BelneVel.MadaConfig.CodeGeneration.Factories
{
    /// <summary>
    /// One shared factory handing out the machine data parameter provider of a domain object.
    /// </summary>
    public class MadaParameterProviderFactory : IMadaParameterProviderFactory
    {
        private static MadaParameterProviderFactory instance;

        public static IMadaParameterProviderFactory GetInstance()
        {
            return instance ?? (instance = new MadaParameterProviderFactory());
        }

        public IMadaParameterProvider GetMadaParameterProvider(INamedDomainObject domainObject)
        {
            return new LandaliaNgMadaParameterProvider { DomainObject = domainObject };
        }
    }
}
