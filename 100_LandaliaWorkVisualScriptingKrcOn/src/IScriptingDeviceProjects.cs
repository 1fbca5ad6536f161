namespace Landalia.WorkVisual.Scripting.KrcOnline
{
    /// <summary>
    /// Describes projects of a device.
    /// </summary>
    public interface IScriptingDeviceProjects
    {
        /// <summary>
        /// Gets the name of the active project.
        /// </summary>
        /// <value>
        /// The name of the active project.
        /// </value>
        string ActiveProject { get; }

        /// <summary>
        /// Gets the name of the base project.
        /// </summary>
        /// <value>
        /// The name of the base project.
        /// </value>
        string BaseProject { get; }

        /// <summary>
        /// Gets the name of the initial project.
        /// </summary>
        /// <value>
        /// The name of the initial project.
        /// </value>
        string InitialProject { get; }

        /// <summary>
        /// Gets the names of the projects.
        /// </summary>
        /// <value>
        /// The names of the projects.
        /// </value>
        string[] Projects { get; }
    }
}
