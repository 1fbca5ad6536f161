using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BelneVel.CatalogEditor.Gui.Tree
{
  /// <summary>
  /// static class with static methods
  /// </summary>
  internal static class TreeStatics
  {
    #region Interface

    /// <summary>
    /// Syncs innerList with folders followed by contents, raising delete and add events so bound
    /// views follow each step.
    /// </summary>
    public static void UpdateInnerListOfDrives(
      NodeObject sender,
      IList<object> innerList,
      IList<IDrive> folders,
      IDomainObjectList<IDrive> contents,
      ListChangedEventHandler OnListChanged)
    {
      var removeItem = new List<object>();

      foreach (var item in innerList)
      {
        if (item is IDomainCatalogFolder && (!folders.Contains(item as IDrive)))
          removeItem.Add(item);
        else if (item is IDomainObject && (!((IList)contents).Contains(item as IDomainObject)))
          removeItem.Add(item);
      }

      foreach (var item in removeItem)
      {
        var index = innerList.IndexOf(item);
        // The delete event fires before removal, so the index still points at the item being
        // removed.
        OnListChanged(
          sender,
          new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        innerList.Remove(item);
      }

      // update new folders
      foreach (var folder in folders)
      {
        if (innerList.Contains(folder) == false)
        {
          // Folders keep their own positions at the front of the list, e.g. folder 2 goes to index
          // 2.
          innerList.Insert(folders.IndexOf(folder), folder);
          var index = innerList.IndexOf(folder);
          OnListChanged(
            sender,
            new ListChangedEventArgs(
              ListChangedType.ItemAdded, index));
        }
      }

      foreach (var content in contents)
      {
        if (innerList.Contains(content) == false)
        {
          // Contents come after all folders: with 3 folders, content 1 lands at index 4.
          innerList.Insert(
              folders.Count + contents.IndexOf(content),
              content);
          var index = innerList.IndexOf(content);
          OnListChanged(
            sender,
            new ListChangedEventArgs(
              ListChangedType.ItemAdded, index));
        }
      }
    }

    /// <summary>
    /// Updates the list containing the "inner" objects which have to represented by physical nodes.
    /// </summary>
    /// <param name="sender">
    /// The caller of this operation.
    /// </param>
    /// <param name="innerList">
    /// The list to update.
    /// </param>
    /// <param name="folders">
    /// List of folders.
    /// </param>
    /// <param name="contents">
    /// List of contents.
    /// </param>
    /// <param name="OnListChanged">
    /// Delegate of the caller in case, the list changes.
    /// </param>
    public static void UpdateInnerListOfFolder(
      NodeObject sender,
      IList<object> innerList,
      IList<IDomainCatalogFolder> folders,
      IList<IDomainObject> contents,
      ListChangedEventHandler OnListChanged)
    {
      // Items to delete are collected first, because innerList must not change while it is being
      // enumerated.
      var removeItem = new List<object>();

      foreach (var item in innerList)
      {
        if (item is IDomainCatalogFolder && (!folders.Contains(item as IDomainCatalogFolder)))
          removeItem.Add(item);
        else if (item is IDomainObject && (!contents.Contains(item as IDomainObject)))
          removeItem.Add(item);
      }

      foreach (var item in removeItem)
      {
        var index = innerList.IndexOf(item);
        OnListChanged(
          sender,
          new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        innerList.Remove(item);
      }

      // update new folders
      foreach (var folder in folders)
      {
        if (innerList.Contains(folder) == false)
        {
          innerList.Insert(folders.IndexOf(folder), folder);
          var index = innerList.IndexOf(folder);
          OnListChanged(
            sender,
            new ListChangedEventArgs(
              ListChangedType.ItemAdded, index));
        }
      }

      foreach (var content in contents)
      {
        // Only missing items are inserted; items already present keep their position even if their
        // order in contents changed.
        if (innerList.Contains(content) == false)
        {
          innerList.Insert(
            folders.Count + contents.IndexOf(content),
            content);
          var index = innerList.IndexOf(content);
          OnListChanged(
            sender,
            new ListChangedEventArgs(
              ListChangedType.ItemAdded, index));
        }
      }
    }

    /// <summary>
    /// Updates the list containing the "inner" objects which have to represented by physical nodes, e.g. the physical objects in a project.
    /// </summary>
    /// <param name="sender">
    /// The caller of this operation.
    /// </param>
    /// <param name="innerList">
    /// The list to update.
    /// </param>
    /// <param name="deviceInterfaces">
    /// List of device interfaces.
    /// </param>
    /// <param name="OnListChanged">
    /// Delegate of the caller in case, the list changes.
    /// </param>
    public static void UpdateInnerListOfDeviceInterfaces(
      NodeObject sender,
      IList<object> innerList,
      IDomainObjectList<IDeviceInterface> deviceInterfaces,
      ListChangedEventHandler OnListChanged)
    {
      // Same sync as for folders, with device interfaces alone, so their index in the source list
      // is their index here.
      var removeItem = new List<object>();

      foreach (var item in innerList)
      {
        if (item is IDeviceInterface && (!deviceInterfaces.Contains(item as IDeviceInterface)))
          removeItem.Add(item);
      }

      foreach (var item in removeItem)
      {
        var index = innerList.IndexOf(item);
        OnListChanged(
          sender,
          new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
        innerList.Remove(item);
      }

      // update new device interfaces
      foreach (var deviceInterface in deviceInterfaces)
      {
        if (innerList.Contains(deviceInterface) == false)
        {
          innerList.Insert(deviceInterfaces.IndexOf(deviceInterface), deviceInterface);
          var index = innerList.IndexOf(deviceInterface);
          OnListChanged(
            sender,
            new ListChangedEventArgs(
              ListChangedType.ItemAdded, index));
        }
      }
    }
    #endregion
  }
}
