using BelneVel.CatalogGeneratorConsole.Configuration;

namespace BelneVel.CatalogGeneratorConsole.Interfaces
{
    /// <summary>
    ///     The configuration provider interface.
    /// </summary>
    public interface IConfigurationProvider
    {
        /// <summary>
        /// Gets the user config accessor.
        /// </summary>
        IUserConfigAccessor UserConfigAccessor { get; }

        /// <summary>
        ///     The get configuration.
        /// </summary>
        /// <returns>
        ///     The <see cref="CatalogGeneratorConfiguration" /> object.
        /// </returns>
        CatalogGeneratorConfiguration GetConfiguration();
    }
}
