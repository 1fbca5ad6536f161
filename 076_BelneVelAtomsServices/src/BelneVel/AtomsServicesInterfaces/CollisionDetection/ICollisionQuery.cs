using System.Collections.Generic;
using System.ComponentModel;

using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.AtomsServicesInterfaces.CollisionDetection
{
  /// <summary>
  /// Defines a collision query, containing sets of objects.
  /// </summary>
  public interface ICollisionQuery : INotifyPropertyChanged
  {
    /// <summary>
    /// Gets or sets the name of this query.
    /// </summary>
    string DisplayName { get; set; }

    /// <summary>
    /// Gets the objects of this collision query set A.
    /// </summary>
    BindingList<IPhysicalObject> SetA { get; }

    /// <summary>
    /// Gets the objects of this collision query set B.
    /// </summary>
    BindingList<IPhysicalObject> SetB { get; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is active.
    /// </summary>
    /// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
    bool Active { get; set; }

    /// <summary>
    /// Gets the distance of the sets to each other.
    /// </summary>
    /// <value>The distance.</value>
    double ClosestDistance { get; }

    /// <summary>
    /// Gets a value that indicates whether this instance has intersecting objects.
    /// </summary>
    /// <value><c>true</c> if collision detected; otherwise, <c>false</c>.</value>
    bool CollisionsFound { get; }

    /// <summary>
    /// Gets a collection of objects that intersect.
    /// </summary>
    /// <value>The collided objects.</value>
    List<ICollisionPair> CollidedObjects { get; }

    /// <summary>
    /// Runs a collision check and updates this instance.
    /// </summary>
    void Update();

    /// <summary>
    /// Adds a object to the given set of the query.
    /// </summary>
    /// <param name="physicalObject">The object to add.</param>
    /// <param name="set">The query set.</param>
    void AddItem(IPhysicalObject physicalObject, CollisionSets set);

    /// <summary>
    /// Removes a object from the given set of the query.
    /// </summary>
    /// <param name="physicalObject">The object to remove.</param>
    /// <param name="set">The query set.</param>
    void RemoveItem(IPhysicalObject physicalObject, CollisionSets set);
  }
}
