/*
 * Exports through MEF the simple statement group "Root", which MotionGroup, RootCommandGroup and
 * RootAdditionalGroup name in their descriptions.
 */
namespace LanviTix.Programming.Grouping.GroupProvider
{
   using System.ComponentModel.Composition;
   using System.Diagnostics;
   using LanviTix.ProgrammingCore;
   using LanviTix.ProgrammingCore.Statements.Grouping;

   [Export(typeof(IStatementGroup))]
   [DebuggerDisplay("{Identifier}")]
   public class RootGroup : IStatementGroup
   {
      public string Identifier => "Root";
      public string DisplayName => string.Empty;
      public string Description => null;
      /// <summary>
      /// Unlike the other groups, it has no description entries and returns null instead of an
      /// empty array.
      /// </summary>
      public GroupDescription[] GroupDescriptions => null;

      public string IconName => string.Empty;

      public StatementGroupType GroupType => StatementGroupType.Simple;
   }
}
