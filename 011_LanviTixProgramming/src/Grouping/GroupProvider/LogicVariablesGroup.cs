/*
 * Defines the LogicVariables subgroup, exported through MEF as an IStatementGroup, with no display
 * name, description or icon.
 */
using System.ComponentModel.Composition;
using System.Diagnostics;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements.Grouping;

namespace LanviTix.Programming.Grouping.GroupProvider
{
    [Export(typeof(IStatementGroup))]
    [DebuggerDisplay("{Identifier}")]
    public class LogicVariablesGroup : IStatementGroup
    {
        public string Identifier => "LogicVariables";
        public string DisplayName => string.Empty;
        public string Description => null;
        public string IconName => null;
        public StatementGroupType GroupType => StatementGroupType.Subgroup;

        /// <summary>
        /// Its parent is Logic with value 30, between LogicInitialization (0) and LogicMain (100).
        /// </summary>
        public GroupDescription[] GroupDescriptions { get; } =
        {
            new GroupDescription("Logic",30)
        };
    }
}
