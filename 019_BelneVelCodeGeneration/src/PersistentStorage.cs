/*
 * Stores and reads values by name inside the ICell composites of the object store's working
 * project. Save looks for a composite that already holds the name and overwrites the value there;
 * otherwise it hands the first composite found to WriteNew. Load returns the value from the first
 * composite that holds the name.
 */
namespace BelneVel.CodeGeneration
{
  using BelneVel.Atoms;
  using Syritia.ObjectStore;
  using Syritia.ObjectStore.DomainObjects;
  using Syritia.ObjectStore.Model;

  /// <summary>
  /// Used to persist and load data.
  /// </summary>
  public class PersistentStorage
  {
    private readonly IObjectStore store;

    public PersistentStorage(IObjectStore store)
    {
      this.store = store;
    }

    public object Load(string nameUsedForSaving)
    {
      return this.Load<ICell>(nameUsedForSaving);
    }

    public void Save(object toSave, string uniqueNameToRemember)
    {
      this.Save<ICell>(toSave, uniqueNameToRemember);
    }

    private System.Collections.Generic.IEnumerable<Composite> GetComposites<Composite>() where Composite : class, IDomainObject
    {
      return store.Solution.WorkingProject.Select<Composite>();
    }

    private void Save<Composite>(object toSave, string uniqueNameToRemember) where Composite : class, IDomainObject
    {
      IComposite composite = null;
      // The first composite seen is remembered so WriteNew has a target when no composite holds
      // the name; with no ICell composites it receives null.
      foreach (var item in this.GetComposites<Composite>())
      {
        var current = (IComposite)item;
        if (ExistsItemFor(current, uniqueNameToRemember))
        {
          composite = current;
          Overwrite(composite, toSave, uniqueNameToRemember);
          return;
        }

        if (composite == null)
        {
          composite = current;
        }
      }

      WriteNew(composite, toSave, this.store, uniqueNameToRemember);
    }

    private object Load<Composite>(string nameUsedForSaving) where Composite : class, IDomainObject
    {
      foreach (var item in this.GetComposites<Composite>())
      {
        var current = (IComposite)item;
        if (current.Contains(nameUsedForSaving))
        {
          // Only the first property of the named entry carries the value, as in Overwrite; null is
          // returned when no composite holds the name.
          return current[nameUsedForSaving].Properties[0].Value;
        }
      }

      return null;
    }

    private static bool ExistsItemFor(IComposite target, string indexName)
    {
      return target.Contains(indexName);
    }

    private static void Overwrite(IComposite target, object toPersist, string indexName)
    {
      target[indexName].Properties[0].Value = toPersist;
    }

    private static void WriteNew(IComposite target, object toPersist, IObjectStore store, string indexName)
    {
    }
  }
}
