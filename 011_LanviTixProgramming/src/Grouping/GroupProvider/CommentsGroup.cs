/*
 * Defines the Comments subgroup, exported through MEF as an IStatementGroup, with no display name,
 * description or icon.
 */
using System.ComponentModel.Composition;
using System.Diagnostics;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements.Grouping;

namespace LanviTix.Programming.Grouping.GroupProvider
{
    [Export(typeof(IStatementGroup))]
    [DebuggerDisplay("{Identifier}")]
    public class CommentsGroup : IStatementGroup
    {
        public string Identifier => "Comments";
        public string DisplayName => string.Empty;
        public string Description => null;
        public string IconName => null;
        public StatementGroupType GroupType => StatementGroupType.Subgroup;

        /// <summary>
        /// Attached under Miscellaneous with the value 0, unlike int.MaxValue, which
        /// StatementMenuProvider uses only for items it places there as a fallback.
        /// </summary>
        public GroupDescription[] GroupDescriptions { get; } =
        {
            new GroupDescription("Miscellaneous",0)
        };
    }
}
