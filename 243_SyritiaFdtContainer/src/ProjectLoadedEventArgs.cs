using System;

namespace Syritia.Fdt.Container
{
    public class ProjectLoadedEventArgs : EventArgs
    {
        public ProjectLoadedEventArgs()
        {
        }

        public ProjectLoadedEventArgs(bool success)
        {
            Success = success;
        }

        public ProjectLoadedEventArgs(bool success, IProject project)
            : this(success)
        {
            Project = project;
        }

        /// <summary>
        /// The project that was loaded; null when the sender did not name it.
        /// </summary>
        public IProject Project { get; }

        /// <summary>
        /// True when a project was loaded without error.
        /// </summary>
        public bool Success { get; }
    }
}
