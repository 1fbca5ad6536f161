using System.Collections.Generic;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.Diff.MergeTools.DataContracts.Enums;

namespace BelneVel.WorkOnlineWorkVisual.Commands
{
    /// <summary>
    ///     Provides the external tool integration for online files.
    /// </summary>
    public interface IExternalToolOnlineService
    {
        /// <summary>
        ///     Configures default commands in the collection.
        /// </summary>
        IEnumerable<Command> InitializeCollectionCommands();

        /// <summary>
        ///     Configures default commands in the repository tree.
        /// </summary>
        IEnumerable<Command> InitializeQuickCommands();

        /// <summary>
        ///     Converts the known external tools into a list of commands.
        /// </summary>
        /// <param name="toolType">External tool type.</param>
        /// <param name="filePath">File path.</param>
        /// <typeparam name="T">Command type.</typeparam>
        /// <returns>Readonly list of commands.</returns>
        IList<CommandInfo> GetCommands<T>(ExternalToolType toolType, string filePath)
            where T : MergeToolCommand;
    }
}
