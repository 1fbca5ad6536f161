/*
 * Identifies domain objects by their object identifier rather than a store path, scanning the
 * cell's physical objects directly. Existence checks and lookups compare identifiers with Equals
 * and map any exception to false or default.
 */
namespace BelneVel.MadaConfiguration.MeasurementDataAccessor
{
  using System.Linq;
  using BelneVel.Atoms;
  using BelneVel.Atoms.KinematicMachine;
  using BelneVel.MadaConfiguration.Interfaces;

  /// <summary>
  ///   Domain object provider which uses a hashed path of the domain object.
  /// </summary>
  public class HashedPathProvider : IDomainObjectProvider
  {
    private readonly ICell cell;

    public HashedPathProvider(ICell cell)
    {
      this.cell = cell;
    }

    public bool DomainObjectExists(string id)
    {
      try
      {
        // Only kinematic machines count here, while GetDomainObjectById searches any T, so the two
        // can disagree for other types.
        return this.cell.PhysicalObjects.OfType<IKinematicMachine>().Any(m => m.GetObjectIdentifer().Equals(id));
      }
      catch (System.Exception)
      {
        return false;
      }
    }

    public T GetDomainObjectById<T>(string id) where T : INamedDomainObject
    {
      try
      {
        // With duplicate identifiers the first match wins; with none, default is returned.
        return this.cell.PhysicalObjects.OfType<T>().FirstOrDefault(m => m.GetObjectIdentifer().Equals(id));
      }
      catch (System.Exception)
      {
        return default(T);
      }
    }

    public string GetId(INamedDomainObject domainObject) => domainObject.GetObjectIdentifer();
  }
}
