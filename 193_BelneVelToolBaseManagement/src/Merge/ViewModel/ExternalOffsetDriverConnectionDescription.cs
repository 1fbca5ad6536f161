/*
 * Immutable pairing of an offset value with the external offset driver it belongs to. Equality and
 * hashing use only these two values, and the settable Icon is ignored by both.
 */
using System;

namespace BelneVel.ToolBaseManagement.Merge.ViewModel {
  internal class ExternalOffsetDriverConnectionDescription : IEquatable<ExternalOffsetDriverConnectionDescription> {
    public ExternalOffsetDriverConnectionDescription(double offset, ExternalOffsetDriverDescription externalOffsetDriverDescription) {
      Offset = offset;
      ExternalOffsetDriverDescription = externalOffsetDriverDescription;
    }

    public ExternalOffsetDriverDescription ExternalOffsetDriverDescription { get; }

    public double Offset { get; }

    public object Icon { get; set; }

    public bool Equals(ExternalOffsetDriverConnectionDescription other) {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      // The runtime types must match, so a derived instance is never equal to this type even with
      // the same values.
      if (GetType() != other.GetType()) 
        return false;
      
      return Offset.Equals(other.Offset) && Equals(ExternalOffsetDriverDescription, other.ExternalOffsetDriverDescription);
    }

    public override bool Equals(object obj) {
      if (obj == null)
        return false;

      if (ReferenceEquals(this, obj))
        return true;

      if (obj.GetType() != GetType()) 
        return false;
      
      return Equals((ExternalOffsetDriverConnectionDescription)obj);
    }

    public override int GetHashCode() {
      // A null description contributes 0. For example, a description hash of 2 and an offset hash
      // of 5 give (2*397)^5 = 794^5 = 799.
      return ((ExternalOffsetDriverDescription != null ? ExternalOffsetDriverDescription.GetHashCode() : 0) * 397) ^ Offset.GetHashCode();
    }
  }
}
