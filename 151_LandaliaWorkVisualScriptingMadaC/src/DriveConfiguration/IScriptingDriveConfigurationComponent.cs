namespace Landalia.WorkVisual.Scripting.MadaConfiguration.DriveConfiguration
{
    /// <summary>
    /// Interface for global drive configuration components.
    /// </summary>
    public interface IScriptingDriveConfigurationComponent : IScriptingDriveConfigurationNode, IScriptingObject
    {
        /// <summary>
        /// Gets the component type.
        /// </summary>
        string ComponentType { get; }
    }
}
