using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting.MadaConfiguration.DriveConfiguration
{
    /// <summary>
    /// Interface for global drive configuration drive units.
    /// </summary>
    public interface IScriptingDriveConfigurationDriveUnit : IScriptingDriveConfigurationNode, IScriptingObject
    {
        /// <summary>
        /// Gets the type.
        /// </summary>
        DriveUnitType Type { get; }

        /// <summary>
        /// Gets the drives.
        /// </summary>
        IReadOnlyList<IScriptingDriveConfigurationDriveReference> Drives { get; }
    }
}
