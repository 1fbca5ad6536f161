using System.Collections.Generic;
using BelneVel.CatalogGeneratorConsole.Configuration;
using JetBrains.Annotations;

namespace BelneVel.CatalogGeneratorConsole.Interfaces
{
    /// <summary>
    ///     The catalog build action factory.
    /// </summary>
    public interface IBuildActionFactory
    {
        /// <summary>
        ///     Creates the actions.
        /// </summary>
        /// <param name="configuration">
        ///     The configuration.
        /// </param>
        /// <returns>
        ///     A list of available catalog <see cref="IBuildAction"/>.
        /// </returns>
        IEnumerable<IBuildAction> CreateActions([NotNull] CatalogGeneratorConfiguration configuration);
    }
}
