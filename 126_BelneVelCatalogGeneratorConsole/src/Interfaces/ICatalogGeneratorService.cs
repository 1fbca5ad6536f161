using BelneVel.CatalogGeneratorConsole.Configuration;
using BelneVel.CatalogGeneratorConsole.ErrorHandling;

namespace BelneVel.CatalogGeneratorConsole.Interfaces
{
    /// <summary>
    /// Interface of the catalog generator service
    /// </summary>
    public interface ICatalogGeneratorService
    {
        /// <summary>
        /// Runs this instance.
        /// </summary>
        void Run(IConfigurationProvider configurationProvider);
    }
}
