/*
 * Exports through MEF the simple statement group "ExpertSingle", which has a null icon name.
 */
namespace LanviTix.Programming.Grouping.GroupProvider
{
   using System.ComponentModel.Composition;
   using System.Diagnostics;

   using LanviTix.ProgrammingCore;
   using LanviTix.ProgrammingCore.Statements.Grouping;
   using LanviTix.Programming.Properties;

   [Export(typeof(IStatementGroup))]
   [DebuggerDisplay("{Identifier}")]
   public class SingleExpertGroup : IStatementGroup
   {
      public string Identifier => "ExpertSingle";

      /// <summary>
      /// Reuses the Motion resource, so it shows the same localized name as MotionGroup.
      /// </summary>
      public string DisplayName => Resources.Motion;

      public string Description => null;

      public string IconName => null;

      public StatementGroupType GroupType => StatementGroupType.Simple;

      /// <summary>
      /// Points at "Expert" with 550, while SplineBlockExpertGroup uses 600 there.
      /// </summary>
      public GroupDescription[] GroupDescriptions { get; } = { new GroupDescription("Expert", 550) };
   }
}
