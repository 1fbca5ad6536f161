/*
 * Value type holding a mass together with inertia and mass-center frames for a load case. Its type
 * converter makes it editable in an expandable property grid. Two static instances mark states:
 * Empty has mass -1 and Default has every field at its default. Equality checks all three fields.
 */
using System;
using System.Linq;
using BelneVel.Atoms.Kinematic;
using Syritia.Internal.ObjectStore.Model;
using System.ComponentModel;

namespace BelneVel.Atoms.PhysicalObject
{
 /// <summary>
 /// Describes all needed Parameters for the Load Case of System Variables.
 /// Implements the capabilities for an expandable GridView-Solution
 ///</summary>
 [TypeConverter( typeof( Kinematic.GenericExpandableTypeConverter ) )]
 [RefreshProperties( RefreshProperties.All )]
 [Serializable]
 public struct LoadData {

  /// <summary>
  /// Marks an empty load with mass -1 and both frames at Frame.Zero; compare with == to detect it.
  /// </summary>
  public static LoadData Empty = new LoadData( -1 );
  /// <summary>
  /// The parameterless constructor leaves every field at its type's default, so mass is 0, which
  /// differs from Empty.
  /// </summary>
  public static LoadData Default = new LoadData();
  public LoadData( double mass ) {
   inertia = Frame.Zero;
   massCenterPoint = Frame.Zero;
   this.mass = mass;
  }

  private Frame inertia;
  public Frame Inertia {
   get { return inertia; }
   set { inertia = value; }
  }

  private double mass;
  public double Mass {
   get { return mass; }
   set { mass = value; }
  }

  private Frame massCenterPoint;
  public Frame MassCenterPoint {
   get { return massCenterPoint; }
   set { massCenterPoint = value; }
  }

  public static bool operator ==( LoadData a, LoadData b ) {
   // All three fields must match, and mass is compared exactly as a double.
   return a.mass == b.mass && a.inertia == b.inertia && a.massCenterPoint == b.massCenterPoint;
  }

  public static bool operator !=( LoadData a, LoadData b ) {
   return a.mass != b.mass || a.inertia != b.inertia || a.massCenterPoint != b.massCenterPoint;
  }

  public override bool Equals( object obj ) {
   if( obj is LoadData ) {
    LoadData aOther = (LoadData)obj;
    return aOther.mass.Equals( this.mass ) && aOther.inertia.Equals( this.inertia ) && aOther.massCenterPoint.Equals( this.massCenterPoint );
   }
   return false;
  }

  [ReadOnly( true )] public override int GetHashCode() { return base.GetHashCode(); }

  // NOT for UI-Purpose!
  public override string ToString() {
   // Doubled braces emit literal braces, giving e.g. "Mass: 2 MassCenterPoint: {…} Inertia: {…}"
   // with each frame's own ToString inside.
   return string.Format( "Mass: {0} MassCenterPoint: {{{1}}} Inertia: {{{2}}}", mass, massCenterPoint, inertia );
  }

 }
}
