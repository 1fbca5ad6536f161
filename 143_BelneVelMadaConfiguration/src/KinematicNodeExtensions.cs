using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.MadaConfiguration
{
  static class KinematicNodeExtensions
  {
    /// <summary>
    /// Nodes without properties count as KRC interpolated; otherwise a missing Interpolator entry
    /// defaults to KRC, and the value is compared ignoring case.
    /// </summary>
    public static bool IsKrcInterpolatedAxis( this IKinematicNode node )
    {
      // If the group has no ProperitesRoot it is a default group and default groups are KRC groups.
      if( node.PropertiesRoot == null )
      {
        return true;
      }

      var interpolator = node.PropertiesRoot.GetValue<string>( "Mada/Interpolator", "KRC" );
      return "KRC".Equals( interpolator, System.StringComparison.InvariantCultureIgnoreCase );
    }
  }
}
