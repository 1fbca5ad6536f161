/*
 * Exports through MEF the simple statement group "SplineBlock", which has an empty display name
 * and a null icon name.
 */
namespace LanviTix.Programming.Grouping.GroupProvider
{
   using System.ComponentModel.Composition;
   using System.Diagnostics;

   using LanviTix.ProgrammingCore;
   using LanviTix.ProgrammingCore.Statements.Grouping;

   [Export(typeof(IStatementGroup))]
   [DebuggerDisplay("{Identifier}")]
   public class SplineBlockGroup : IStatementGroup
   {
      public string Identifier => "SplineBlock";

      public string DisplayName => string.Empty;

      public string Description => null;

      public string IconName => null;

      public StatementGroupType GroupType => StatementGroupType.Simple;

      /// <summary>
      /// Points at "Path", PathGroup's identifier, with 100.
      /// </summary>
      public GroupDescription[] GroupDescriptions { get; } = { new GroupDescription("Path", 100) };
   }
}
