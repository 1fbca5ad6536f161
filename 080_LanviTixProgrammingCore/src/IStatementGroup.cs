using LanviTix.ProgrammingCore.Statements.Grouping;

namespace LanviTix.ProgrammingCore
{
    /// <summary>
    /// Represents a statement group for KSS versions lower than KSS 8.
    /// </summary>
    public interface IStatementGroup
    {
        /// <summary>
        /// Gets the string representation of the unique identifier of the group.
        /// This group must be unique within the application.
        /// </summary>
        string Identifier { get; }

        /// <summary>
        /// Gets the display name, which is the text used in the user interface to visualize the group.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Gets a description of the group.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets the group descriptions of the group.
        /// </summary>
        GroupDescription[] GroupDescriptions { get; }

        /// <summary>
        /// Gets the icon of the group.
        /// </summary>
        string IconName { get; }

        /// <summary>
        /// Gets the <see cref="StatementGroupType"/>.
        /// </summary>
        StatementGroupType GroupType { get; }
    }
}
