/*
 * Defines the AdvanceRun menu group, exported through MEF as an IStatementGroup. Its header comes
 * from the Resources table and its icon from IconNames.
 */
using System.ComponentModel.Composition;
using System.Diagnostics;
using LanviTix.Programming.Icons;
using LanviTix.Programming.Properties;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements.Grouping;

namespace LanviTix.Programming.Grouping.GroupProvider
{
    [Export(typeof(IStatementGroup))]
    [DebuggerDisplay("{Identifier}")]
    public class AdvanceRunGroup : IStatementGroup
    {
        public string Identifier => "AdvanceRun";
        public string DisplayName => Resources.AdvanceRun;
        public string Description => null;
        public string IconName => IconNames.AdvanceRunIcon;
        public StatementGroupType GroupType => StatementGroupType.Group;

        /// <summary>
        /// Nested under the LogicMain subgroup, which names Logic, which in turn names
        /// RootCommands, so this group sits three parent links below RootCommands.
        /// </summary>
        public GroupDescription[] GroupDescriptions { get; } =
        {
            new GroupDescription("LogicMain", 200)
        };
    }
}
