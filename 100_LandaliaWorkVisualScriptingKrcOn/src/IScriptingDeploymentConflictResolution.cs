namespace Landalia.WorkVisual.Scripting.KrcOnline
{
    /// <summary>
    /// Provides access to WorkVisual deployment conflict resolutions.
    /// </summary>
    public interface IScriptingDeploymentConflictResolution
    {
        /// <summary>
        /// Gets the conflict resolution description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        string Description { get; }

        /// <summary>
        /// Gets a value indicating whether this conflict resolution is the default resolution
        /// for a conflict. The default resolution is the conflict resolution that is invoked,
        /// when executing <see cref="IScriptingDeploymentConflict.Resolve"/>.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is default; otherwise, <c>false</c>.
        /// </value>
        bool IsDefault { get; }

        /// <summary>
        /// Gets the conflict resolution title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        string Title { get; }

        /// <summary>
        /// Executes this conflict resolution.
        /// </summary>
        void Resolve();
    }
}
