/*
 * Generic site-based node for one domain object of type T, exposing it as Object and its Parent as
 * Parent. Its child list is rebuilt when the node is assigned to a tag, and on every change event
 * of the item until it is unassigned. Deletion removes the item inside a transaction, as
 * AbstractTreeItemNode does.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.UIFramework;
using BelneVel.Atoms;

namespace BelneVel.CatalogEditor.Gui.Tree
{
  internal abstract class TreeNodeGeneric<T> : TreeNodeBase
    where T : class, IDomainObject
  {
    /// <summary>
    /// Filled by subclasses in their UpdateInnerList and returned as InnerList.
    /// </summary>
    protected List<object> innerList;

    private readonly T item;

    protected TreeNodeGeneric(IStructureProvider provider, ISite site, T item)
      : base(provider, site)
    {
      this.item = item;
      innerList = new List<object>();
    }

    public override string DisplayName
    {
      get
      {
        // Names come through INamedDomainObject; for other objects the getter gives null and the
        // setter does nothing.
        var namedObject = this.Item as INamedDomainObject;
        if (namedObject != null)
        {
          return namedObject.DefaultName();
        }
        return null;
      }
      set
      {
        var namedObject = this.Item as INamedDomainObject;
        if (namedObject != null)
        {
          namedObject.SetDefaultName(value);
        }
      }
    }

    public T Item
    {
      get
      {
        return item;
      }
    }

    public override object Object
    {
      get
      {
        return Item;
      }
    }

    public override object Parent
    {
      get
      {
        return Item.Parent;
      }
    }

    protected override IList InnerList
    {
      get
      {
        return innerList;
      }
    }

    public override bool CanDelete()
    {
      return true;
    }

    public override void Delete()
    {
      base.Delete();
      var transaction = false;
      try
      {
        transaction = Provider.ObjectStore.CurrentTransactionDomain.StartTransactionIf("Delete");
        Item.Remove();
        Provider.ObjectStore.CurrentTransactionDomain.CommitTransaction(transaction);
      }
      catch (System.Exception)
      {
        // Any exception from Remove or the commit rolls back and is not rethrown; the children are
        // refreshed afterwards in both cases.
        Provider.ObjectStore.CurrentTransactionDomain.RollbackTransaction(transaction);
      }

      UpdateInnerList();
    }

    protected override void OnAssignedToTag()
    {
      Item.ObjectChanged += OnItemPropertyChanged;
      // Rebuilding right after subscribing fills the children for the first display.
      UpdateInnerList();
    }

    protected virtual void OnItemPropertyChanged(object sender, ObjectChangedEventArgs e)
    {
      // Unlike AbstractTreeItemNode, a change here rebuilds the children rather than announcing a
      // new display name.
      UpdateInnerList();
    }

    protected override void OnUnassignedFromTag()
    {
      Item.ObjectChanged -= this.OnItemPropertyChanged;
    }
  }
}
