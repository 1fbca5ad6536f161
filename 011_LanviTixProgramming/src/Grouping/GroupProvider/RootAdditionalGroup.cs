/*
 * Exports through MEF the simple statement group "RootAdditional", which has no display name and
 * no icon.
 */
namespace LanviTix.Programming.Grouping.GroupProvider
{
   using System.ComponentModel.Composition;
   using System.Diagnostics;

   using LanviTix.ProgrammingCore;
   using LanviTix.ProgrammingCore.Statements.Grouping;

   [Export(typeof(IStatementGroup))]
   [DebuggerDisplay("{Identifier}")]
   public class RootAdditionalGroup : IStatementGroup
   {
      public string Identifier => "RootAdditional";

      public string DisplayName => string.Empty;
      public string Description => null;

      public string IconName => string.Empty;

      public StatementGroupType GroupType => StatementGroupType.Simple;

      /// <summary>
      /// Points at "Root" with 100, the highest of the three values used with "Root" here (-100, 0
      /// and 100).
      /// </summary>
      public GroupDescription[] GroupDescriptions { get; } = { new GroupDescription("Root", 100) };
   }
}
