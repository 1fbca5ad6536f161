namespace Landalia.WorkVisual.Scripting.KrcOnline
{
    using System.Collections.Generic;

    /// <summary>
    /// Provides access to WorkVisual deployment package conflicts.
    /// </summary>
    public interface IScriptingDeploymentConflict
    {
        /// <summary>
        /// Gets the unique Conflict Type.
        /// </summary>
        /// <value>
        /// The Conflict Type.
        /// </value>
        ScriptingDeploymentConflictType ConflictType { get; }

        /// <summary>
        /// Gets the default resolution.
        /// </summary>
        /// <value>
        /// The default resolution.
        /// </value>
        IScriptingDeploymentConflictResolution DefaultResolution { get; }

        /// <summary>
        /// Gets the description of the conflict.
        /// </summary>
        /// <value>
        /// The description of the conflict.
        /// </value>
        string Description { get; }

        /// <summary>
        /// Gets the list of resolutions that can be executed for this conflict.
        /// </summary>
        /// <value>
        /// The resolutions.
        /// </value>
        IEnumerable<IScriptingDeploymentConflictResolution> Resolutions { get; }

        /// <summary>
        /// Gets the title for this conflict.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        string Title { get; }

        /// <summary>
        /// Resolves this conflict using the default resolution.
        /// </summary>
        void Resolve();
    }
}
