namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Provides the parameters of a drive filter.
    /// </summary>
    public interface IFilter
    {
        /// <summary>
        /// Gets the id.
        /// </summary>
        IProperty<string> Id { get; }

        /// <summary>
        /// Gets the name of the configuration file.
        /// </summary>
        IProperty<string> ConfigFileName { get; }
    }
}
