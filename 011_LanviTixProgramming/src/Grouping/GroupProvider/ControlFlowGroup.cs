/*
 * Defines the ControlFlow menu group, exported through MEF as an IStatementGroup, with the
 * localized InstructionFlow text as its header.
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
    public class ControlFlowGroup : IStatementGroup
    {
        public string Identifier => "ControlFlow";
        public string DisplayName => Resources.InstructionFlow;
        public string Description => null;

        /// <summary>
        /// A literal icon path rather than a constant from IconNames. It still goes through
        /// IconsHelper.GetAdjustedIconPath when a StatementMenuGroupViewModel wraps this group.
        /// </summary>
        public string IconName => "Statement/If";
        public StatementGroupType GroupType => StatementGroupType.Group;

        /// <summary>
        /// Its parent is LogicMain with value 100. Loops (50), Interrupt (125), InputOutput (150)
        /// and AdvanceRun (200) name the same parent.
        /// </summary>
        public GroupDescription[] GroupDescriptions { get; } =
        {
            new GroupDescription("LogicMain", 100)
        };
    }
}
