/*
 * Defines the Logic menu group, exported through MEF as an IStatementGroup. It is the parent named
 * by the LogicInitialization, LogicVariables and LogicMain subgroups.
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
    public class LogicGroup : IStatementGroup
    {
        public string Identifier => "Logic";
        public string DisplayName => Resources.Logic;
        public string Description => null;
        public string IconName => IconNames.LogicStatementIcon;
        public StatementGroupType GroupType => StatementGroupType.Group;

        /// <summary>
        /// Placed under RootCommands with value 100. If RootCommands is not registered,
        /// StatementMenuProvider moves Logic, with all of its nested subgroups, under
        /// Miscellaneous.
        /// </summary>
        public GroupDescription[] GroupDescriptions { get; } =
        {
            new GroupDescription("RootCommands", 100)
        };
    }
}
