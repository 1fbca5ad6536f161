using JetBrains.Annotations;

namespace BelneVel.CodeGeneration.PlugIn
{
    using BelneVel.CodeGeneration;

    /// <summary>
    /// Interface to hold information about a plugin.
    /// </summary>
    public interface IExtensionInfo
    {
        /// <summary>
        /// Gets or sets the name of a extension component.
        /// </summary>
        [NotNull]
        string ComponentName { get; set; }

        /// <summary>
        /// Gets Priority of a plug-in.
        /// </summary>
        int Priority { get; }

        /// <summary>
        /// Gets or sets the calling mode of a plug-in.
        /// </summary>
        CallingMode Mode { get; set; }
    }
}
