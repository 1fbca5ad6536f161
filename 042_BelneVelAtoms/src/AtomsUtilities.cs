/*
 * Builds the display name for one element of a resource list from its index. The display-name
 * pattern is used first, then the target-name pattern.
 */
using System;

using BelneVel.Atoms.Device;
using System.Globalization;

namespace BelneVel.Atoms
{
 public class AtomsUtilities
 {
  public static string GetResourceListElementDisplayName( IResourceListDescription resourceListDescription, int index )
  {
   // The index is formatted with the invariant culture, so it never picks up culture-specific
   // digits. Every "%n%" in the chosen pattern is replaced by it, e.g. "Axis %n%" with 3 gives
   // "Axis 3".
   string indexToString = index.ToString( CultureInfo.InvariantCulture );
   if( resourceListDescription == null )
   {
    return indexToString;
   }
   if( !string.IsNullOrEmpty( resourceListDescription.DisplayNamePattern ) )
   {
    return resourceListDescription.DisplayNamePattern.Replace( "%n%", indexToString );
   }
   if( !string.IsNullOrEmpty( resourceListDescription.TargetNamePattern ) )
   {
    return resourceListDescription.TargetNamePattern.Replace( "%n%", indexToString );
   }
   return indexToString;
  }
 }
}
