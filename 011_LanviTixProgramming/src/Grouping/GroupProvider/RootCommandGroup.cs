/*
 * Exports through MEF the simple statement group "RootCommands", which has no display name and no
 * icon.
 */
namespace LanviTix.Programming.Grouping.GroupProvider
{
   using System.ComponentModel.Composition;
   using System.Diagnostics;

   using LanviTix.ProgrammingCore;
   using LanviTix.ProgrammingCore.Statements.Grouping;

   [Export(typeof(IStatementGroup))]
   [DebuggerDisplay("{Identifier}")]
   public class RootCommandGroup : IStatementGroup
   {
      public string Identifier => "RootCommands";

      public string DisplayName => string.Empty;
      public string Description => null;

      public string IconName => string.Empty;

      public StatementGroupType GroupType => StatementGroupType.Simple;

      /// <summary>
      /// Points at "Root" with 0, which lies between MotionGroup's -100 and RootAdditionalGroup's
      /// 100.
      /// </summary>
      public GroupDescription[] GroupDescriptions { get; } = { new GroupDescription("Root", 0) };
   }
}
