/*
 * Defines the subgroup with identifier AdditionalMotionCommands. It is exported through MEF as an
 * IStatementGroup and has an empty display name, no description and no icon.
 */
using System.ComponentModel.Composition;
using System.Diagnostics;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements.Grouping;

namespace LanviTix.Programming.Grouping.GroupProvider
{
    [Export(typeof(IStatementGroup))]
    [DebuggerDisplay("{Identifier}")]
    public class AdditionalMotionCommandGroup : IStatementGroup
    {
        public string Identifier => "AdditionalMotionCommands";
        public string DisplayName => string.Empty;
        public string Description => null;
        public string IconName => null;
        public StatementGroupType GroupType => StatementGroupType.Subgroup;

        /// <summary>
        /// StatementMenuProvider attaches this subgroup under the group whose Identifier is Expert,
        /// passing 300 along in the description. If no Expert group is registered, it falls back to
        /// Miscellaneous.
        /// </summary>
        public GroupDescription[] GroupDescriptions { get; } =
        {
            new GroupDescription("Expert", 300)
        };
    }
}
