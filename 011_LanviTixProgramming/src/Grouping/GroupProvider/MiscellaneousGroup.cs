/*
 * Defines the Miscellaneous menu group, exported through MEF as an IStatementGroup.
 * StatementMenuProvider looks up this exact identifier as the fallback parent for unplaced groups
 * and commands.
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
    public class MiscellaneousGroup : IStatementGroup
    {
        public string Identifier => "Miscellaneous";
        public string DisplayName => Resources.Miscellaneous;
        public string Description => null;
        public string IconName => IconNames.MiscellaneousStatementIcon;
        public StatementGroupType GroupType => StatementGroupType.Group;

        /// <summary>
        /// Sits under RootCommands with value 150. Groups and commands whose descriptions match no
        /// registered parent are added here with int.MaxValue.
        /// </summary>
        public GroupDescription[] GroupDescriptions { get; } =
        {
            new GroupDescription("RootCommands", 150)
        };
    }
}
