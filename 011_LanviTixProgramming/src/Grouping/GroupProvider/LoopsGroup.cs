/*
 * Defines the Loops menu group, exported through MEF as an IStatementGroup, with a localized
 * header and its own icon constant.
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
    public class LoopsGroup : IStatementGroup
    {
        public string Identifier => "Loops";
        public string DisplayName => Resources.Loops;
        public string Description => null;
        public string IconName => IconNames.LoopsStatementIcon;
        public StatementGroupType GroupType => StatementGroupType.Group;

        /// <summary>
        /// Its parent is LogicMain with value 50, the smallest value among the groups shown here
        /// that name LogicMain.
        /// </summary>
        public GroupDescription[] GroupDescriptions { get; } =
        {
            new GroupDescription("LogicMain", 50)
        };
    }
}
