using System;

namespace Syritia.Tci.FdtConnector
{
    /// <summary>
    /// Asks the host to open the FDT project of the TCI invocation.
    /// </summary>
    public class LoadProjectEventArgs : EventArgs
    {
        public LoadProjectEventArgs(string projectPath)
        {
            this.ProjectPath = projectPath;
        }

        /// <summary>
        /// The path of the project file to open.
        /// </summary>
        public string ProjectPath { get; }
    }
}
