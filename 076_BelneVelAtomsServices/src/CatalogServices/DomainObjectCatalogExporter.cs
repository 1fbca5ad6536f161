/*
 * Copies domain objects into a catalog file held in a separate object store, stamping each copy
 * with an "Exported" time and carrying its external files archive along. An existing file is
 * opened and refused if its solution is pinned; otherwise a new catalog is created inside the
 * update. With ReplaceExistingObjects set, a copy whose default name already exists in the file
 * takes the old object's place. The export store is created once and reused by all exporters
 * through a static id.
 */
using Syritia.ObjectStore;
using Syritia.Archive;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using BelneVel.Atoms;
using BelneVel.AtomsServices.Commands;
using System;
using System.Collections.Generic;
using System.IO;

namespace BelneVel.AtomsServices.CatalogServices
{
  public class DomainObjectCatalogExporter
  {
    /// <summary>
    /// Shared by all instances: while it is Guid.Empty, the next export creates a store; after
    /// that, every export fetches the same store by this id.
    /// </summary>
    private static Guid objectStoreGuid;
    private readonly string catalogFileName;
    private readonly IObjectStore objectStore;
    private readonly IObjectStoreManager objectStoreManager;

    public DomainObjectCatalogExporter(IObjectStore objectStore, IObjectStoreManager objectStoreManager,
      string catalogFileName, bool replaceExistingObjects)
    {
      this.objectStore = objectStore;
      this.objectStoreManager = objectStoreManager;
      this.catalogFileName = catalogFileName;
      this.ReplaceExistingObjects = replaceExistingObjects;
    }

    public string CatalogFileName
    {
      get { return this.catalogFileName; }
    }

    public bool ReplaceExistingObjects { get; set; }

    /// <summary>
    /// Exports the specified list into a separate catalog file.
    /// </summary>
    /// <param name="domainObjects">The domain objects.</param>
    /// <returns>The name of the catalog.</returns>
    public string ExportDomainObjects(IEnumerable<INamedDomainObject> domainObjects)
    {
      bool needCreateMainCatalog = true;
      Dictionary<string, INamedDomainObject> mainCatalogObjects = null;
      IObjectStore catalogObjectStore = GetObjectStore(this.objectStoreManager);
      catalogObjectStore.Configuration.UseProjectCatalog = false;
      // Existing objects are indexed by default name, ignoring case. Only the first object under a
      // name is kept, so later duplicates are never replaced.
      if (File.Exists(this.catalogFileName))
      {
        catalogObjectStore.Solution.Open(this.catalogFileName);

        if (CheckIfOriginalCatalog(catalogObjectStore.Solution))
        {
          throw new Exception(Resources.CannotExportToLandaLiaCatalog);
        }

        needCreateMainCatalog = false;
        mainCatalogObjects = new Dictionary<string, INamedDomainObject>(StringComparer.OrdinalIgnoreCase);
        foreach (INamedDomainObject namedChild in catalogObjectStore.Solution.WorkingCatalog.GetChildren<INamedDomainObject>())
        {
          string name = namedChild.DefaultName();
          if (!mainCatalogObjects.ContainsKey(name))
          {
            mainCatalogObjects.Add(name, namedChild);
          }
        }
      }

      using (OsTrans osTran = new OsTrans(catalogObjectStore, "CreateExportCatalog"))
      {
        if (needCreateMainCatalog)
        {
          catalogObjectStore.Solution.NewCatalog(this.catalogFileName);
        }

        foreach (var item in domainObjects)
        {
          var copiedObject = catalogObjectStore.DomainObjectManager.Copy(item);
          var namedCopy = copiedObject as INamedDomainObject;
          if (namedCopy != null)
          {
            var propertyNode = namedCopy.PropertiesRoot;
            if (propertyNode.ContainsProperty("Exported"))
            {
              // An existing stamp is overwritten with the local time, so exporting again refreshes
              // it.
              propertyNode.GetProperty("Exported").Value = DateTime.Now;
            }
            else
            {
              propertyNode.CreateProperty("Exported", DateTime.Now);
            }
          }

          INamedDomainObject existingObject;
          // The needCreateMainCatalog test comes first because mainCatalogObjects is null for a
          // new file. The lookup uses the source item's default name.
          if (!needCreateMainCatalog && this.ReplaceExistingObjects && mainCatalogObjects.TryGetValue(item.DefaultName(), out existingObject))
          {
            // Inserting at the old object's index before removing it keeps the position in the
            // catalog.
            catalogObjectStore.Solution.WorkingCatalog.Insert(catalogObjectStore.Solution.WorkingCatalog.IndexOf((IObject)existingObject), (IObject)copiedObject);
            existingObject.Remove();
            var sourceArchive = ExternalFilesUtilities.GetExternalFilesRepository(this.objectStore, item);
            var targetArchive = ExternalFilesUtilities.GetExternalFilesRepository(catalogObjectStore, copiedObject);
            targetArchive.Archive.BeginUpdate();
            // The source item's external files are copied onto the target with the overwrite flag
            // set, bracketed by BeginUpdate and EndUpdate on the target archive.
            sourceArchive.Copy(targetArchive, true);
            targetArchive.Archive.EndUpdate();
          }
          else
          {
            // The object returned by Add, not the copy itself, is used to find the target archive.
            var equalInCatalog = catalogObjectStore.Solution.WorkingCatalog.Add((IObject)copiedObject) as IDomainObject;
            var sourceArchive = ExternalFilesUtilities.GetExternalFilesRepository(this.objectStore, item);
            var targetArchive = ExternalFilesUtilities.GetExternalFilesRepository(catalogObjectStore, equalInCatalog);
            targetArchive.Archive.BeginUpdate();
            sourceArchive.Copy(targetArchive, true);
            targetArchive.Archive.EndUpdate();
          }
        }

        osTran.EndUpdate();
      }

      catalogObjectStore.Solution.Save();

      // Read before Close, which takes the catalog out of the store.
      var exportedCatalogName = catalogObjectStore.Solution.WorkingCatalog.Name;

      // Remove Export Catalog from Store and Release all used Resources
      catalogObjectStore.Solution.Close();

      return exportedCatalogName;
    }

    private static IObjectStore GetObjectStore(IObjectStoreManager objectStoreManager)
    {
      if (objectStoreGuid == Guid.Empty)
      {
        IObjectStore objectStore = objectStoreManager.Create();
        objectStoreGuid = objectStoreManager.GetId(objectStore);
        return objectStore;
      }

      return objectStoreManager.GetObjectStore(objectStoreGuid);
    }

    private static bool CheckIfOriginalCatalog(ISolution solution)
    {
      return SolutionMetadataManager.GetSolutionIsPinned(solution);
    }
  }
}
