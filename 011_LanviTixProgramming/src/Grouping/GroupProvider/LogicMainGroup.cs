/*
 * Defines the LogicMain subgroup, exported through MEF as an IStatementGroup. Loops, ControlFlow,
 * Interrupt, InputOutput and AdvanceRun all name it as their parent.
 */
using System.ComponentModel.Composition;
using System.Diagnostics;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements.Grouping;

namespace LanviTix.Programming.Grouping.GroupProvider
{
    [Export(typeof(IStatementGroup))]
    [DebuggerDisplay("{Identifier}")]
    public class LogicMainGroup : IStatementGroup
    {
        public string Identifier => "LogicMain";
        public string DisplayName => string.Empty;
        public string Description => null;
        public string IconName => null;
        public StatementGroupType GroupType => StatementGroupType.Subgroup;

        /// <summary>
        /// Its parent is Logic with value 100, so every group nested in LogicMain is reached
        /// through Logic.
        /// </summary>
        public GroupDescription[] GroupDescriptions { get; } =
        {
            new GroupDescription("Logic",100)
        };
    }
}
