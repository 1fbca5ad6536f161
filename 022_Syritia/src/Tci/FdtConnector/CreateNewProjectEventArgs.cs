using System;

namespace Syritia.Tci.FdtConnector
{
    /// <summary>
    /// Asks the host to create a new FDT project for the TCI invocation.
    /// </summary>
    public class CreateNewProjectEventArgs : EventArgs
    {
        public CreateNewProjectEventArgs(string projectPath)
        {
            this.ProjectPath = projectPath;
        }

        /// <summary>
        /// The path the new project is saved to.
        /// </summary>
        public string ProjectPath { get; }
    }
}
