/*
 * Exports through MEF the simple statement group "Simulation", which has an empty display name and
 * a null icon name.
 */
namespace LanviTix.Programming.Grouping.GroupProvider
{
   using System.ComponentModel.Composition;
   using System.Diagnostics;

   using LanviTix.ProgrammingCore;
   using LanviTix.ProgrammingCore.Statements.Grouping;

   [Export(typeof(IStatementGroup))]
   [DebuggerDisplay("{Identifier}")]
   public class SimulationGroup : IStatementGroup
   {
      public string Identifier => "Simulation";

      public string DisplayName => string.Empty;

      public string Description => null;

      public string IconName => null;

      public StatementGroupType GroupType => StatementGroupType.Simple;

      /// <summary>
      /// Points at "Miscellaneous" with 10. No group shown here has that identifier.
      /// </summary>
      public GroupDescription[] GroupDescriptions { get; } = { new GroupDescription("Miscellaneous", 10) };
   }
}
