/*
 * Resolves string ids to domain objects through the object store's domain object manager. It tries
 * a lookup scoped to the cell first and falls back to an id-only lookup when that throws.
 * DomainObjectExists and GetDomainObjectById share this two-step fallback and turn any remaining
 * exception into false or default. GetId goes the other way, returning the object's path relative
 * to the same cell.
 */
namespace BelneVel.MadaConfiguration.MeasurementDataAccessor
{
  using Syritia.ObjectStore;
  using BelneVel.Atoms;
  using BelneVel.MadaConfiguration.Interfaces;

  /// <summary>
  ///   Domain object provider for objects in the properties tree.
  /// </summary>
  public class DomainObjectProvider : IDomainObjectProvider
  {
    private readonly ICell cell;

    private readonly IObjectStore objectStore;

    public DomainObjectProvider(IObjectStore objectStore, ICell cell)
    {
      this.objectStore = objectStore;
      this.cell = cell;
    }

    public bool DomainObjectExists(string id)
    {
      object namedDomainObject;

      try
      {
        namedDomainObject = this.objectStore.DomainObjectManager
          .GetDomainObject(this.cell, id);
      }
      catch (System.Exception)
      {
        try
        {
          // Falls back to the id alone, without the cell, as GetDomainObjectById does.
          namedDomainObject = this.objectStore.DomainObjectManager
            .GetDomainObject(id);
        }
        catch (System.Exception)
        {
          return false;
        }
      }

      // A lookup that returns null without throwing also counts as absent.
      return namedDomainObject != null;
    }

    public T GetDomainObjectById<T>(string id)
      where T : INamedDomainObject
    {
      try
      {
        // The cast runs inside the try, so an object that is not a T throws here and triggers the
        // id-only retry.
        return (T)(object)this.objectStore.DomainObjectManager
          .GetDomainObject(this.cell, id);
      }
      catch (System.Exception)
      {
        try
        {
          return (T)(object)this.objectStore.DomainObjectManager.GetDomainObject(id);
        }
        catch (System.Exception)
        {
          // Reached when both lookups fail; for reference types this returns null.
          return default(T);
        }
      }
    }

    /// <summary>
    /// Unlike the lookups, this has no fallback and does not catch exceptions.
    /// </summary>
    public string GetId(INamedDomainObject domainObject)
      => this.objectStore.DomainObjectManager.GetPath(this.cell, domainObject);
  }
}
