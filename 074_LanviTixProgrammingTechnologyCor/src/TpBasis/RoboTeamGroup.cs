using System.ComponentModel.Composition;
using System.Diagnostics;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements.Grouping;
using LanviTix.Programming.Statements.Icons;
namespace LanviTix.Programming.TechnologyCore.TpBasis
{
    /// <summary>
    /// A statement group containing the motion statements of the controller program editor.
    /// </summary>
    [Export(typeof(IStatementGroup))]
    [DebuggerDisplay("{Identifier}")]
    public class RoboTeamGroup : IStatementGroup
    {
        /// <summary>
        /// The identifier of the group.
        /// </summary>
        /// <exclude />
        public const string GroupId = "RoboTeam";

        /// <summary>
        /// Gets the identifier of the statement group.
        /// </summary>
        public string Identifier => GroupId;

        /// <summary>
        /// Gets the display name of the group.
        /// </summary>
        public string DisplayName => GroupId;

        /// <summary>
        /// Gets the description of the group displayed as tooltip.
        /// </summary>
        public string? Description => null;

        /// <summary>
        /// Gets the name of the icon displayed next to the group display name.
        /// </summary>
        public string IconName => IconNames.RoboTeamIcon;

        /// <summary>
        /// Gets the type of the statements.
        /// </summary>
        public StatementGroupType GroupType => StatementGroupType.MotionStatements;

        /// <summary>
        /// Gets an array of <see cref="GroupDescription"/> describing all group boxes of this <see cref="IStatementGroup"/>.
        /// </summary>
        /// <value>
        /// An array of <see cref="GroupDescription"/> describing the group boxes of this <see cref="IStatementGroup"/>.
        /// </value>
        public GroupDescription[] GroupDescriptions { get; } = new[]
        {
            new GroupDescription("LogicMain", 400),
        };
    }
}
