/*
 * Defines the LogicInitialization subgroup, exported through MEF as an IStatementGroup, with no
 * display name, description or icon.
 */
using System.ComponentModel.Composition;
using System.Diagnostics;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements.Grouping;

namespace LanviTix.Programming.Grouping.GroupProvider
{
    [Export(typeof(IStatementGroup))]
    [DebuggerDisplay("{Identifier}")]
    public class LogicInitializationGroup : IStatementGroup
    {
        public string Identifier => "LogicInitialization";
        public string DisplayName => string.Empty;
        public string Description => null;
        public string IconName => null;
        public StatementGroupType GroupType => StatementGroupType.Subgroup;

        /// <summary>
        /// Its parent is Logic with value 0, the lowest among the Logic children shown here
        /// (LogicVariables 30, LogicMain 100).
        /// </summary>
        public GroupDescription[] GroupDescriptions { get; } =
        {
            new GroupDescription("Logic",0)
        };
    }
}
