/*
 * Static helpers that decide whether and how dragged or pasted data can be added to a catalog or
 * catalog folder in the tree, and that perform the add. The public Add overloads pass the target's
 * own Contents list to a private Add. That method either creates a new object from a VMTemplate
 * through ObjectCreator, or appends kinematic machines taken from clipboard data inside one
 * object-store transaction. CanAdd and CanMove inspect the same data object beforehand without
 * changing anything. UpdateInnerList keeps a node's displayed list in step with folders followed
 * by contents, raising a ListChanged event for each removal and insertion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Atoms;
using BelneVel.AtomsServices.ExtensionMethods.DotNet;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.CatalogEditor.ObjectStoreLogic;
using BelneVel.CatalogEditor.Properties;
using BelneVel.CatalogEditor.ViewModel;
using BelneVel.CoreUtil.ExtensionMethods;

namespace BelneVel.CatalogEditor.Gui.Tree
{
  internal class CatalogOrFolder
  {
    /// <summary>
    /// Picks the creation call by template type. Folder and machine names are first made unique
    /// among the parent's existing children. Types that match no case create nothing.
    /// </summary>
    public static void AddTemplate(ObjectCreator objectCreator, IDomainObject root, VMTemplate templateData)
    {
      var image = templateData.DisplayImage;
      switch (templateData.Type)
      {
        case VMTemplateTypes.Folder:
          var folderNames = GetFolderNames(root);
          var folderName = folderNames.GetUniqueName(Resources.TxtNewFolder);
          objectCreator.CreateFolder(root, folderName);
          break;

        case VMTemplateTypes.KinematicMachine:
          // The name pool holds every IKinematicMachine in the parent, so plain kinematic machines
          // and KMC machines avoid each other's names.
          var machineNames = GetMachineNames(root);
          var machineName = machineNames.GetUniqueName(Resources.TxtKinematicMachine);
          objectCreator.CreateExternalKinematic(root, templateData.TemplatePath, machineName, image);
          break;

        case VMTemplateTypes.Option:
          objectCreator.CreateOption(root);
          break;

        case VMTemplateTypes.KMC:
          var kmcMachineNames = GetMachineNames(root);
          var kmcMachineName = kmcMachineNames.GetUniqueName("KMC");
          objectCreator.CreateKMCMachine(root, templateData.TemplatePath, kmcMachineName, image);
          break;
      }
    }

    /// <summary>
    /// Collects the display names of the parent's subfolders, whether the parent is a folder or the
    /// root catalog. Any other parent gives an empty list, so no name is avoided. The Select is
    /// lazy and is only read when GetUniqueName enumerates it.
    /// </summary>
    private static IEnumerable<string> GetFolderNames(IDomainObject catalogFolder)
    {
      var folder = catalogFolder as IDomainCatalogFolder;
      if (folder != null)
      {
        return folder.SubFolders.Select(c => c.DisplayName);
      }

      var rootCatalog = catalogFolder as IDomainCatalog;
      if (rootCatalog != null)
      {
        return rootCatalog.SubFolders.Select(c => c.DisplayName);
      }

      return new List<string>();
    }

    /// <summary>
    /// Only contents that are IKinematicMachine are counted, so other content types never affect
    /// machine naming.
    /// </summary>
    private static IEnumerable<string> GetMachineNames(IDomainObject catalogFolder)
    {
      var folder = catalogFolder as IDomainCatalogFolder;
      if (folder != null)
      {
        return folder.Contents.OfType<IKinematicMachine>().Select(c => c.DisplayName);
      }

      var rootCatalog = catalogFolder as IDomainCatalog;
      if (rootCatalog != null)
      {
        return rootCatalog.Contents.OfType<IKinematicMachine>().Select(c => c.DisplayName);
      }

      return new List<string>();
    }

    public static void Add(IDomainCatalog catalog, IDataObject dataObject, ObjectCreator objectCreator, IObjectStore objectStore)
    {
      Add(catalog, catalog.Contents, dataObject, objectCreator, objectStore);
    }

    public static void Add(IDomainCatalogFolder folder, IDataObject dataObject, ObjectCreator objectCreator, IObjectStore objectStore)
    {
      Add(folder, folder.Contents, dataObject, objectCreator, objectStore);
    }

    /// <summary>
    /// Syncs innerList in three passes: drop stale items, insert missing folders, then insert
    /// missing contents after all folders. Example: folders [F1,F2], contents [A,B], innerList
    /// [F1,A]. F2 is inserted at index 1, giving [F1,F2,A]. B is inserted at 2+1=3, giving
    /// [F1,F2,A,B], and each insertion raises ItemAdded with its index.
    /// </summary>
    public static void UpdateInnerList(NodeObject sender, IList<object> innerList, IList<IDomainCatalogFolder> folders, IList<IDomainObject> contents, ListChangedEventHandler OnListChanged)
    {
      // Removals are gathered first, because removing from innerList while a foreach runs over it
      // would throw.
      List<object> list = new List<object>();
      foreach (var item in innerList)
      {
        if (item is IDomainCatalogFolder)
        {
          if (!folders.Contains(item as IDomainCatalogFolder)) list.Add(item);
          continue;
        }

        // Items that are neither a folder nor an IDomainObject are never removed.
        if (item is IDomainObject && !contents.Contains(item as IDomainObject))
        {
          list.Add(item);
        }
      }

      foreach (var rem in list)
      {
        var index = innerList.IndexOf(rem);
        // The event is raised before Remove so that the index still points at the item.
        OnListChanged.Invoke(sender, new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        innerList.Remove(rem);
      }

      foreach (var folder in folders)
      {
        if (!innerList.Contains(folder))
        {
          innerList.Insert(folders.IndexOf(folder), folder);
          var index = innerList.IndexOf(folder);
          OnListChanged.Invoke(sender, new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }
      }

      foreach (var domainObject in contents)
      {
        if (!innerList.Contains(domainObject))
        {
          // Contents are placed after the folder block, offset by their own position in contents.
          innerList.Insert(folders.Count + contents.IndexOf(domainObject), domainObject);
          var index = innerList.IndexOf(domainObject);
          OnListChanged.Invoke(sender, new ListChangedEventArgs(ListChangedType.ItemAdded, index));
        }
      }
    }

    /// <summary>
    /// A template in the data wins and is handled by AddTemplate. Otherwise each kinematic machine
    /// in the clipboard data is appended to list in one transaction. When there is no drop data,
    /// the transaction changes nothing.
    /// </summary>
    private static void Add(IDomainObject rootElement, IList<IDomainObject> list, IDataObject dataObject, ObjectCreator objectCreator, IObjectStore objectStore)
    {
      var template = dataObject.GetTemplate();
      if (template != null)
      {
        AddTemplate(objectCreator, rootElement, template);
        return;
      }

      var machines = dataObject.GetClipboardData<IKinematicMachine>(objectStore);
      using (var transaction = new OsTrans(objectStore, "Adding item"))
      {
        foreach (var machine in machines)
        {
          // The image is read from the source machine before the add, so it can be reapplied to
          // the stored element.
          var image = DefaultImageAttribute.GetValue(machine);
          list.Add(machine);
          // The last list element is read back instead of reusing machine, so the image is set on
          // whatever the list actually stored.
          var copiedElement = list.Last();
          DefaultImageAttribute.SetValue(copiedElement, image);
          ((IKinematicMachine)copiedElement).Image = new ImageItem(image as System.Drawing.Icon, DefaultImageAttribute.GetName(machine));
        }

        // If the loop throws, EndUpdate is skipped and the transaction is only disposed by the
        // using block.
        transaction.EndUpdate();
      }
    }

    /// <summary>
    /// Exactly five template types are accepted; any other type gives false.
    /// </summary>
    public static bool CanAddTemplate(VMTemplate template)
    {
      if (template.Type == VMTemplateTypes.KinematicMachine) return true;
      if (template.Type == VMTemplateTypes.KMC) return true;
      if (template.Type == VMTemplateTypes.Folder) return true;
      if (template.Type == VMTemplateTypes.Option) return true;
      if (template.Type == VMTemplateTypes.BlobFile) return true;
      return false;
    }

    /// <summary>
    /// Templates are judged by type alone. For clipboard machines, when none has the working
    /// catalog as its root, the result is simply whether any exist. Otherwise only the first
    /// machine is checked, and adding is allowed if the parent folder or catalog does not already
    /// contain it. A parent that is neither a folder nor a catalog gives false.
    /// </summary>
    public static bool CanAdd(IDomainObject parent, IDataObject dataObject, IObjectStore objectStore)
    {
      if (dataObject.ContainsTemplate())
      {
        return CanAddTemplate(dataObject.GetTemplate());
      }

      // ToList enumerates the lazy clipboard sequence once, so the later checks reuse the same
      // objects.
      var machines = dataObject.GetClipboardData<IKinematicMachine>(objectStore).ToList();
      if (machines.AreCatalogObjects(objectStore))
      {
        return machines.Any();
      }

      var machine = machines.FirstOrDefault();
      if (machine == null)
      {
        return false;
      }

      var folder = parent as IDomainCatalogFolder;
      if (folder != null && !folder.Contents.Contains(machine))
      {
        return true;
      }

      var catalog = parent as IDomainCatalog;
      if (catalog != null && !catalog.Contents.Contains(machine))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Templates can never be moved. Only the first clipboard machine is checked, and moving is
    /// allowed when the parent folder or catalog does not already contain it. Unlike CanAdd, where
    /// the machine comes from is not checked.
    /// </summary>
    public static bool CanMove(IDomainObject parent, IDataObject dataObject, IObjectStore objectStore)
    {
      if (dataObject.ContainsTemplate())
      {
        return false;
      }

      var machine =
        dataObject.GetClipboardData<IKinematicMachine>(objectStore).ToList().FirstOrDefault();
      if (machine == null)
      {
        return false;
      }

      var folder = parent as IDomainCatalogFolder;
      if (folder != null && !folder.Contents.Contains(machine))
      {
        return true;
      }

      var catalog = parent as IDomainCatalog;
      if (catalog != null && !catalog.Contents.Contains(machine))
      {
        return true;
      }

      return false;
    }
  }
}
