/*
 * Defines the subgroup AdditionalMotions, exported through MEF as an IStatementGroup. It has no
 * display name, description or icon of its own.
 */
using System.ComponentModel.Composition;
using System.Diagnostics;
using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements.Grouping;

namespace LanviTix.Programming.Grouping.GroupProvider
{
    [Export(typeof(IStatementGroup))]
    [DebuggerDisplay("{Identifier}")]
    public class AdditionalMotionGroup : IStatementGroup
    {
        public string Identifier => "AdditionalMotions";
        public string DisplayName => string.Empty;
        public string Description => null;
        public string IconName => null;
        public StatementGroupType GroupType => StatementGroupType.Subgroup;

        /// <summary>
        /// Its parent is the Expert group, the same parent that AdditionalMotionCommands names, but
        /// its description carries 100 instead of 300.
        /// </summary>
        public GroupDescription[] GroupDescriptions { get; } =
        {
            new GroupDescription("Expert",100)
        };
    }
}
