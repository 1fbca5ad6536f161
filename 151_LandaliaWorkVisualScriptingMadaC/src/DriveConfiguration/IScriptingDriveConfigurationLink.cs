namespace Landalia.WorkVisual.Scripting.MadaConfiguration.DriveConfiguration
{
    /// <summary>
    /// Interface for global drive configuration links.
    /// </summary>
    public interface IScriptingDriveConfigurationLink : IScriptingObject
    {
        /// <summary>
        /// Gets the type.
        /// </summary>
        LinkType Type { get; }

        /// <summary>
        /// Gets the source.
        /// </summary>
        IScriptingDriveConfigurationNode Source { get; }

        /// <summary>
        /// Gets the source channel.
        /// </summary>
        int SourceChannel { get; }

        /// <summary>
        /// Gets the destination.
        /// </summary>
        IScriptingDriveConfigurationNode Destination { get; }

        /// <summary>
        /// Gets the destination channel.
        /// </summary>
        int DestinationChannel { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is user defined.
        /// </summary>
        bool IsUserDefined { get; }
    }
}
