/*
 * Defines the InputOutput menu group, exported through MEF as an IStatementGroup, with a localized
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
    public class InputOutputGroup : IStatementGroup
    {
        public string Identifier => "InputOutput";
        public string DisplayName => Resources.InputOutput;
        public string Description => null;
        public string IconName => IconNames.InputOutputStatementIcon;
        public StatementGroupType GroupType => StatementGroupType.Group;

        /// <summary>
        /// Nested under LogicMain with value 150. A group that listed several descriptions would
        /// appear under each matching parent, but this one lists only one.
        /// </summary>
        public GroupDescription[] GroupDescriptions { get; } =
        {
            new GroupDescription("LogicMain", 150)
        };
    }
}
