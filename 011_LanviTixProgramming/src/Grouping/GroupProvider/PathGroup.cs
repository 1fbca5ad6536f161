/*
 * Exports through MEF the complex statement group "Path", which has a localized name and the path
 * group icon.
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
   public class PathGroup : IStatementGroup
   {
      public string Identifier => "Path";

      public string DisplayName => Resources.Path;

      public string Description => null;

      public string IconName => IconNames.PathGroupStatementIcon;

      public StatementGroupType GroupType => StatementGroupType.Complex;

      /// <summary>
      /// Points at "Motion", MotionGroup's identifier, with 300. SplineBlockGroup in turn points at
      /// "Path".
      /// </summary>
      public GroupDescription[] GroupDescriptions { get; } = { new GroupDescription("Motion", 300) };
   }
}
