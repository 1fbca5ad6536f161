/*
 * Value type pairing an approximation type with a numeric value, exposed as read-write properties
 * for an expandable property grid. Equality compares both fields exactly, and ToString gives a
 * diagnostic text.
 */
using System;
using System.Linq;
using System.Text;
using Syritia.Internal.ObjectStore.Model;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStore.DomainObjects;
using System.ComponentModel;
using BelneVel.Atoms.Kinematic;

namespace BelneVel.Atoms.Path
{
   /// <summary>
   /// The type converter and RefreshProperties.All let a property grid expand the struct and
   /// re-query all of its rows when either field is edited.
   /// </summary>
   [TypeConverter( typeof( GenericExpandableTypeConverter ) )]
   [RefreshProperties( RefreshProperties.All )]
   [Serializable]
   public struct ApproximationDescription
   {
      // NOT for UI-Purpose!
      public override string ToString()
      {
         System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder( string.Format( "Type: {0}", type ) );
         // When the type is Off the value is omitted, giving "Type: Off", while other types give
         // "Type: <type>; Value: 2.5".
         if( type != ApproximationType.Off )
            stringBuilder.AppendFormat( "; Value: {0}", value );
         return stringBuilder.ToString();
      }

      public ApproximationDescription( ApproximationType type, double value )
      {
         this.type = type;
         this.value = value;
      }

      private ApproximationType type;
      private double value;

      public ApproximationType Type
      {
         get { return type; }
         set { type = value; }
      }

      public double Value
      {
         get { return this.value; }
         set { this.value = value; }
      }

      public static bool operator !=( ApproximationDescription a, ApproximationDescription b )
      {
         // Defined as the exact negation of ==, and doubles are compared with no tolerance, so 1.0
         // and 1.0000001 differ.
         return a.type != b.type || a.value != b.value;
      }

      public static bool operator ==( ApproximationDescription a, ApproximationDescription b )
      {
         return a.type == b.type && a.value == b.value;
      }

      [ReadOnly( true )]
      public override int GetHashCode()
      {
         return base.GetHashCode();
      }

      public override bool Equals( object obj )
      {
         if( obj is ApproximationDescription )
         {
            ApproximationDescription other = ( ApproximationDescription )obj;
            // Field Equals is used, so unlike ==, two NaN values count as equal here.
            return type.Equals( other.type ) && value.Equals( other.value );
         }
         return false;

      }
   }
}
