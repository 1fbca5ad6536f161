using System.Linq;
using BelneVel.OnlineServicesFacade;

namespace Landalia.WorkVisual.Scripting.KrcOnline.ScriptingObjects
{
    /// <summary>
    ///     Class ScriptingDeviceProjects.
    /// </summary>
    /// <seealso cref="IScriptingDeviceProjects" />
    internal class ScriptingDeviceProjects : IScriptingDeviceProjects
    {
        /// <summary>
        /// Every property reads the wrapped object on each access and exposes only project names;
        /// nothing is cached.
        /// </summary>
        private readonly DeviceProjects deviceProjects;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ScriptingDeviceProjects" /> class.
        /// </summary>
        /// <param name="deviceProjects">The device projects.</param>
        public ScriptingDeviceProjects(DeviceProjects deviceProjects)
        {
            this.deviceProjects = deviceProjects;
        }

        ///<inheritdoc />
        public string ActiveProject => deviceProjects.ActiveProject.Name;

        ///<inheritdoc />
        public string BaseProject => deviceProjects.BaseProject.Name;

        ///<inheritdoc />
        public string InitialProject => deviceProjects.InitialProject.Name;

        /// <inheritdoc />
        public string[] Projects => deviceProjects.Projects.Select(x => x.Name).ToArray();
    }
}
