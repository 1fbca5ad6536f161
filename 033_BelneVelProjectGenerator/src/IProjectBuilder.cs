using Syritia.ObjectStore;

using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.ProjectGenerator.Action;
using BelneVel.ProjectGenerator.Implementation;

namespace BelneVel.ProjectGenerator
{
    /// <summary>
    /// This class handles project generation
    /// </summary>
    public interface IProjectBuilder
    {
        /// <summary>
        /// Create the Project
        /// </summary>
        /// <returns>true if successfully created, otherwise false</returns>
        bool CreateProject();

        /// <summary>
        /// Deploy the project
        /// </summary>
        /// <returns>true if successfully, otherwise false</returns>
        bool DeployProject();

        /// <summary>
        /// Export project files
        /// </summary>
        /// <returns>true if successfully exported</returns>
        bool ExportProject();

        /// <summary>
        /// Write a line to the log
        /// </summary>
        /// <param name="message">message to log</param>
        void LogLine(string message);
    }
}
