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

        /// <summary>
        /// True when a project was loaded without error.
        /// </summary>
        public bool Success { get; }
    }
}
