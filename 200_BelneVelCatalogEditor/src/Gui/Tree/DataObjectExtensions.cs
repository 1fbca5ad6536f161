/*
 * Extension methods that read drag-and-drop or clipboard data, either a VMTemplate stored under
 * its own type or domain objects resolved through the object store's clipboard manager.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CatalogEditor.ViewModel;
using System.Windows.Forms;

namespace BelneVel.CatalogEditor.Gui.Tree
{
  public static class DataObjectExtensions
  {
    public static bool ContainsTemplate(this IDataObject dataObject)
    {
      return dataObject.GetData(typeof(VMTemplate)) != null;
    }

    public static VMTemplate GetTemplate(this IDataObject data)
    {
      return data.GetData(typeof(VMTemplate)) as VMTemplate;
    }

    /// <summary>
    /// Lazy: each descriptor is resolved only as the caller enumerates. Objects that are not TData
    /// are skipped without error, and null drop data gives an empty sequence.
    /// </summary>
    public static IEnumerable<TData> GetClipboardData<TData>(this IDataObject dataObject, IObjectStore objectStore) where TData : class
    {
      var descriptors = objectStore.ClipboardManager.GetDropData(dataObject);
      if (descriptors == null)
      {
        yield break; // make this an empty enumerable
      }

      foreach (var descriptor in descriptors)
      {
        var obj = objectStore.ClipboardManager.GetObject(descriptor);
        var data = obj as TData;
        if (data != null)
        {
          yield return data;
        }
      }
    }

    public static bool AreCatalogObjects<TObject>(this IEnumerable<TObject> objects, IObjectStore objectStore) where TObject : class, IDomainObject
    {
      var selectedSolution = objectStore.Solution;

      var catalog = selectedSolution.WorkingCatalog;
      // True only when no object has the solution's working catalog as its root; an empty sequence
      // also gives true.
      return objects.All(item => item.Root() != catalog);
    }
  }
}
