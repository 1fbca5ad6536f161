/*
 * Exports through MEF the simple statement group "Motion", which has a localized name and the
 * motion icon and which PathGroup names in its own description.
 */
namespace LanviTix.Programming.Grouping.GroupProvider
{
   using System.ComponentModel.Composition;
   using System.Diagnostics;

   using LanviTix.Programming.Icons;
   using LanviTix.ProgrammingCore;
   using LanviTix.Programming.Properties;
   using LanviTix.ProgrammingCore.Statements.Grouping;

   [Export(typeof(IStatementGroup))]
   [DebuggerDisplay("{Identifier}")]
   public class MotionGroup : IStatementGroup
   {
      public string Identifier => "Motion";

      public string DisplayName => Resources.Motion;

      public string Description => null;

      public string IconName => IconNames.MotionStatementIcon;

      public StatementGroupType GroupType => StatementGroupType.Simple;

      /// <summary>
      /// Points at "Root", RootGroup's identifier, with -100. RootCommandGroup and
      /// RootAdditionalGroup use 0 and 100 with the same target.
      /// </summary>
      public GroupDescription[] GroupDescriptions { get; } = { new GroupDescription("Root", -100) };
   }
}
