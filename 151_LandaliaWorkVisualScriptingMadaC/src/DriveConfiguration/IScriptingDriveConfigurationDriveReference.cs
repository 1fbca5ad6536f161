namespace Landalia.WorkVisual.Scripting.MadaConfiguration.DriveConfiguration
{
    /// <summary>
    /// Interface for global drive configuration drive reference.
    /// </summary>
    public interface IScriptingDriveConfigurationDriveReference
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the machine.
        /// </summary>
        IScriptingMachine Machine { get; }

        /// <summary>
        /// Gets the drive.
        /// </summary>
        IScriptingDrive Drive { get; }
    }
}
