/*
 * Exports through MEF the simple statement group "ExpertSplineBlock", which has an empty display
 * name and a null icon name.
 */
namespace LanviTix.Programming.Grouping.GroupProvider
{
   using System.ComponentModel.Composition;
   using System.Diagnostics;

   using LanviTix.ProgrammingCore;
   using LanviTix.ProgrammingCore.Statements.Grouping;

   [Export(typeof(IStatementGroup))]
   [DebuggerDisplay("{Identifier}")]
   public class SplineBlockExpertGroup : IStatementGroup
   {
      public string Identifier => "ExpertSplineBlock";

      public string DisplayName => string.Empty;

      public string Description => null;

      public string IconName => null;

      public StatementGroupType GroupType => StatementGroupType.Simple;

      /// <summary>
      /// Points at "Expert" with 600, while SingleExpertGroup uses 550 there.
      /// </summary>
      public GroupDescription[] GroupDescriptions { get; } = { new GroupDescription("Expert", 600) };
   }
}
