using System;

namespace Syritia.Components
{
    /// <summary>
    /// The named folders of the application (e.g. "UserProjects", "DeviceDescriptions").
    /// </summary>
    public interface ISyritiaApplicationPathService
    {
        event EventHandler<PathChangedEventArgs> PathChanged;

        bool ContainsPath(string identifier);

        string GetPath(string identifier);

        /// <summary>
        /// Gets the named folder, or <paramref name="defaultPath"/> if none is configured.
        /// </summary>
        string GetPath(string identifier, string defaultPath);

        void SetPath(string identifier, string path);
    }
}
