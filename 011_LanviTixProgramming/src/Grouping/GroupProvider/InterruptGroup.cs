/*
 * Defines the Interrupt menu group, exported through MEF as an IStatementGroup, with a localized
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
    public class InterruptGroup : IStatementGroup
    {
        public string Identifier => "Interrupt";
        public string DisplayName => Resources.Interrupt;
        public string Description => null;
        public string IconName => IconNames.InterruptStatementIcon;
        public StatementGroupType GroupType => StatementGroupType.Group;

        /// <summary>
        /// Its parent is LogicMain with value 125, which falls between ControlFlow (100) and
        /// InputOutput (150) among the siblings shown here.
        /// </summary>
        public GroupDescription[] GroupDescriptions { get; } =
        {
            new GroupDescription("LogicMain", 125)
        };
    }
}
