namespace BelneVel.AtomsServicesInterfaces.CollisionDetection
{
  /// <summary>
  /// Creates collision queries that are backed by domain objects.
  /// </summary>
  public interface ICollisionQueryFactory
  {
    /// <summary>
    /// Creates a collision query in DomainObject land.
    /// </summary>
    /// <returns>The domain object collision query as a <see cref="ICollisionQuery"/> object.</returns>
    ICollisionQuery CreateQuery();
  }
}
