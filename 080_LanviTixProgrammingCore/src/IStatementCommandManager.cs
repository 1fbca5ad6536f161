using System.Collections.Generic;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// The <see cref="IStatementCommandManager"/> is responsible for the management of statement commands and groups.
    /// </summary>
    public interface IStatementCommandManager
    {
        /// <summary>
        /// Gets all registered <see cref="IStatementCommandProvider"/>.
        /// </summary>
        /// <returns>The <see cref="IStatementCommandProvider"/> registered at this manager.</returns>
        ICollection<IStatementCommandProvider> GetStatementCommandProviders();

        /// <summary>
        /// Gets all registered <see cref="IStatementCommand"/>.
        /// </summary>
        /// <returns>The <see cref="IStatementCommand"/> registered at this manager.</returns>
        ICollection<IStatementCommand> GetStatementCommands();

        /// <summary>
        /// Gets the command identified by the given <paramref name="commandId"/>.
        /// </summary>
        /// <param name="commandId">Identifier of the command.</param>
        /// <returns>The command if existing under the command identifier; otherwise <c>null</c>.</returns>
        IStatementCommand GetCommand(string commandId);

        /// <summary>
        /// Gets all registered <see cref="IStatementGroupProvider"/>.
        /// </summary>
        /// <returns>The <see cref="IStatementGroupProvider"/> registered at this manager.</returns>
        ICollection<IStatementGroupProvider> GetStatementGroupProviders();

        /// <summary>
        /// Gets all registered <see cref="IStatementGroup"/>.
        /// </summary>
        /// <returns>The <see cref="IStatementGroup"/> registered at this manager.</returns>
        ICollection<IStatementGroup> GetStatementGroups();

        /// <summary>
        /// Gets the group identified by the given <paramref name="groupId"/>.
        /// </summary>
        /// <param name="groupId">Identifier of the group.</param>
        /// <returns>The group if existing under the group identifier; otherwise <c>null</c>.</returns>
        IStatementGroup GetGroup(string groupId);

        /// <summary>
        /// Determines whether the group identified by the given <paramref name="groupId"/> is the root group (e.g. contains all other groups).
        /// </summary>
        /// <param name="groupId">Identifier of the root group.</param>
        /// <returns><c>true</c> if the given <paramref name="groupId"/> is the root group; otherwise <c>false</c>.</returns>
        bool IsRootGroup(string groupId);
    }
}
