/*
 * Defines the Functions menu group, exported through MEF as an IStatementGroup, with a localized
 * header and the FunctionsIcon from IconNames.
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
    public class FunctionGroup : IStatementGroup
    {
        public string Identifier => "Functions";
        public string DisplayName => Resources.Functions;
        public string Description => null;
        public string IconName => IconNames.FunctionsIcon;
        public StatementGroupType GroupType => StatementGroupType.Group;

        /// <summary>
        /// Its parent is RootCommands with value 50. Logic (100) and Miscellaneous (150) name the
        /// same parent.
        /// </summary>
        public GroupDescription[] GroupDescriptions { get; } =
        {
            new GroupDescription("RootCommands", 50),
        };
    }
}
