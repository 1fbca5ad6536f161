/*
 * Defines the Expert menu group, exported through MEF as an IStatementGroup. It is the parent
 * named by both the AdditionalMotions and AdditionalMotionCommands subgroups.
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
    public class ExpertGroup : IStatementGroup
    {
        public string Identifier => "Expert";
        public string DisplayName => Resources.Expert;
        public string Description => null;
        public string IconName => IconNames.ExpertStatementIcon;
        public StatementGroupType GroupType => StatementGroupType.Group;

        /// <summary>
        /// Names Motion as its parent. If no group with identifier Motion is registered,
        /// StatementMenuProvider attaches Expert to Miscellaneous with int.MaxValue instead.
        /// </summary>
        public GroupDescription[] GroupDescriptions { get; } =
        {
            new GroupDescription("Motion",3000)
        };
    }
}
