using System.Collections.Generic;
using Syritia.UIFramework;
using BelneVel.Diff.MergeTools.DataContracts.Enums;
using BelneVel.Diff.MergeTools.ViewModels.Commands;

namespace BelneVel.Diff.Contracts
{
    /// <summary>
    /// The interface for an external tool service.
    /// </summary>
    public interface IExternalToolService
    {
        /// <summary>
        /// Returns a list of commands based on a tooltype and a Filepath.
        /// </summary>
        /// <typeparam name="T">The type of the command.</typeparam>
        /// <param name="toolType">Type of the tool.</param>
        /// <param name="filePath">The file path.</param>
        /// <returns>
        /// A list of command of given type.
        /// </returns>
        IList<CommandInfo> GetCommands<T>(ExternalToolType toolType, string filePath) where T : ExternalToolCommand;

        /// <summary>
        /// Checks if an given external tool exists.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns>
        ///   <c>true</c> if the file exists; otherwise <c>false</c>.
        /// </returns>
        bool ToolExists(string filePath);
    }
}
