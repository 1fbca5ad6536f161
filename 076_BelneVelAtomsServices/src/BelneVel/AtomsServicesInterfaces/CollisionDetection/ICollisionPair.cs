using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.AtomsServicesInterfaces.CollisionDetection
{
  /// <summary>
  /// Represents a pair of intersecting PhysicalObjects, 
  /// </summary>
  public interface ICollisionPair
  {
    /// <summary>
    /// Gets a reference to the first <see cref="IPhysicalObject"/>.
    /// </summary>
    IPhysicalObject First { get; }

    /// <summary>
    /// Gets a reference to the second <see cref="IPhysicalObject"/>.
    /// </summary>
    IPhysicalObject Second { get; }
  }
}
