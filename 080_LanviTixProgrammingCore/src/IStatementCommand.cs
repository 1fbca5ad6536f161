using LanviTix.ProgrammingCore.Programs;
using System;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Represents a command that adds a statement.
    /// </summary>
    public interface IStatementCommand
    {
        /// <summary>
        /// Occures when the <see cref="CanExecute"/> observes a change of the command execution.
        /// </summary>
        event EventHandler CanExecuteChanged;

        /// <summary>
        /// Occurs after the command has been executed.
        /// </summary>
        event EventHandler OnExecuted;

        /// <summary>
        /// Gets the string representation of the unique identifier of the command.
        /// This command must be unique within the application.
        /// </summary>
        string Identifier { get; }

        /// <summary>
        /// Gets the display name, which is the text used in the user interface to visualize the command.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Gets a description of the command.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets the group descriptions of the command.
        /// </summary>
        GroupDescription[] GroupDescriptions { get; }

        /// <summary>
        /// Gets the icon of the command.
        /// </summary>
        string IconName { get; }

        /// <summary>
        /// Check whether the command can be executed.
        /// </summary>
        /// <returns>true, if the command can be executed; otherwise false.</returns>
        bool CanExecute();

        /// <summary>
        /// Executes the command.
        /// </summary>
        void Execute();
    }
}
