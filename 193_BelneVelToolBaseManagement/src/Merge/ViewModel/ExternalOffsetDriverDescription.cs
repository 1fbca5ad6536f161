/*
 * Immutable value describing an external offset driver: its kinematic, display name, sidestep
 * settings, point of interest, software end barrier, static flag and a debug value. Equality
 * compares all eight of these, and the hash mixes the same eight, so equal descriptions hash
 * alike. The settable Icon is left out of both so that it can change without affecting identity.
 */
using System;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.ToolBaseManagement.Merge.ViewModel {
  internal class ExternalOffsetDriverDescription : IEquatable<ExternalOffsetDriverDescription> {
    public ExternalOffsetDriverDescription(
      string kinematic, 
      string displayName,
      Sidestep sidestep, 
      double sidestepDistance,
      PointValues pointOfInterest, 
      double softwareEndBarrier, 
      bool isStatic, 
      int debug) {
      Debug = debug;
      DisplayName = displayName;
      IsStatic = isStatic;
      Kinematic = kinematic;
      PointOfInterest = pointOfInterest;
      Sidestep = sidestep;
      SidestepDistance = sidestepDistance;
      SoftwareEndBarrier = softwareEndBarrier;
    }

    public bool Equals(ExternalOffsetDriverDescription other) {
      if (other == null)
        return false;

      if (ReferenceEquals(this, other))
        return true;

      if (GetType() != other.GetType())
        return false;

      // The strings compare by ordinal value and allow nulls. The doubles use double.Equals, so
      // two NaN values count as equal here.
      return string.Equals(DisplayName, other.DisplayName)
        && string.Equals(Kinematic, other.Kinematic)
        && Sidestep == other.Sidestep
        && SidestepDistance.Equals(other.SidestepDistance)
        && PointOfInterest == other.PointOfInterest
        && SoftwareEndBarrier.Equals(other.SoftwareEndBarrier)
        && IsStatic.Equals(other.IsStatic)
        && Debug == other.Debug;
    }

    public int Debug { get; }
    public string DisplayName { get; }
    public bool IsStatic { get; }
    public string Kinematic { get; }
    public PointValues PointOfInterest { get; }
    public Sidestep Sidestep { get; }
    public double SidestepDistance { get; }
    public double SoftwareEndBarrier { get; }

    public object Icon { get; set; }

    public override bool Equals(object obj) {
      if (obj == null)
        return false;

      if (ReferenceEquals(this, obj))
        return true;

      if (obj.GetType() != GetType())
        return false;

      return Equals((ExternalOffsetDriverDescription) obj);
    }

    public override int GetHashCode() {
      // Multiplication is unchecked, so overflow wraps instead of throwing. For example, with
      // Debug 1 and a null DisplayName, the first step gives (1*397)^0 = 397, and each later field
      // is folded in the same way.
      unchecked {
        var hashCode = Debug;
        hashCode = (hashCode*397) ^ (DisplayName != null ? DisplayName.GetHashCode() : 0);
        hashCode = (hashCode*397) ^ IsStatic.GetHashCode();
        hashCode = (hashCode*397) ^ (Kinematic?.GetHashCode() ?? 0);
        // PointOfInterest and Sidestep are cast to int, so their underlying numbers feed the hash
        // directly.
        hashCode = (hashCode*397) ^ (int)PointOfInterest;
        hashCode = (hashCode*397) ^ (int)Sidestep;
        hashCode = (hashCode*397) ^ SidestepDistance.GetHashCode();
        hashCode = (hashCode*397) ^ SoftwareEndBarrier.GetHashCode();
        return hashCode;
      }
    }
  }
}
