namespace Landalia.WorkVisual.Scripting.MadaConfiguration.DriveConfiguration
{
    /// <summary>
    /// Interface for global drive configuration nodes.
    /// </summary>
    public interface IScriptingDriveConfigurationNode : IScriptingObject
    {
        /// <summary>
        /// Gets the name of the node.
        /// </summary>
        string Name { get; }
    }

    /// <summary>
    /// Internal variant of the node that exposes the view-model node behind it, so internal code
    /// can reach it while the public interface hides it.
    /// </summary>
    internal interface IScriptingDriveConfigurationNodeInternal : IScriptingDriveConfigurationNode, IScriptingObject
    {
        BelneVel.MadaConfiguration.WorkVisual.ViewModel.NodeViewModel OriginalNode { get; }
    }
}
