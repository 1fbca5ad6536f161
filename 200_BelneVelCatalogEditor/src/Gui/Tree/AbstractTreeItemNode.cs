/*
 * Base for tree nodes that stand for one domain object and route drag-and-drop and deletion
 * through an injected helper and the object store. Subclasses fill the protected child list. From
 * tag assignment until unassignment, the node listens to the object's change event and reports
 * each change as a display-name change. Deletion removes the object inside a transaction and then
 * refreshes the children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;

namespace BelneVel.CatalogEditor.Gui.Tree
{
  /// <summary>
  ///   The abstract base class for nodes showing a IDomainObject
  /// </summary>
  abstract class AbstractTreeItemNode : NodeObject
  {
    #region private fields

    private readonly IDomainObject item;
    protected IDragNDropHelper dragNDropHelper;
    /// <summary>
    /// Returned as InnerList; subclasses add the objects that become child nodes, either once in
    /// their constructor or in an UpdateInnerList override.
    /// </summary>
    protected List<object> innerList;

    #endregion private fields

    #region .Ctor

    ///<summary>
    ///  abstract base class
    ///</summary>
    ///<param name="provider">The structure provider</param>
    ///<param name="dragNDropHelper">The drag 'n' drop helper</param>
    ///<param name="item">The domain object</param>
    protected AbstractTreeItemNode(IStructureProvider provider, IDragNDropHelper dragNDropHelper, IDomainObject item)
        : base(provider)
    {
      // The helper is required because CanAdd, Add and Move call it without a check; the item
      // itself is not checked.
      if(dragNDropHelper == null)
      {
        throw new ArgumentNullException("dragNDropHelper");
      }
      this.item = item;
      this.dragNDropHelper = dragNDropHelper;
      innerList = new List<object>();
    }

    #endregion .Ctor

    #region protected methods and properties

    public override object Parent
    {
      get
      {
        return item.Parent;
      }
    }

    protected override IList InnerList
    {
      get
      {
        return innerList;
      }
    }

    protected override void OnAssignedToTag()
    {
      // Must be paired with the unsubscription in OnUnassignedFromTag, or the domain object keeps
      // a reference to a node that has left the tree.
      item.ObjectChanged += OnItemPropertyChanged;
    }

    protected override void OnUnassignedFromTag()
    {
      item.ObjectChanged -= OnItemPropertyChanged;
    }

    protected virtual void OnItemPropertyChanged(object sender, ObjectChangedEventArgs e)
    {
      // Any change of the object, whatever it touches, is reported as a DisplayName change so the
      // tree refreshes the label.
      this.OnPropertyChanged(this, new PropertyChangedEventArgs("DisplayName"));
    }

    #endregion protected methods and properties

    #region NodeObject memebers

    public override bool CanAdd(IDataObject dataObject, int index)
    {
      // The domain object is the drop target; the index is ignored.
      return dragNDropHelper.CanDrop(dataObject, item);
    }

    public override bool CanMove(IDataObject dataObject, int index)
    {
      return false;
    }

    public override void Move(IDataObject dataObject, int index)
    {
      dragNDropHelper.Move(dataObject, item);
    }

    public override void Add(IDataObject dataObject, int index)
    {
      dragNDropHelper.CreateObject(dataObject, item);
    }

    public override bool CanDelete()
    {
      return true;
    }

    public override void Delete()
    {
      base.Delete();
      // The flag returned by StartTransactionIf is handed unchanged to CommitTransaction or
      // RollbackTransaction.
      var transaction = false;
      try
      {
        transaction = Provider.ObjectStore.CurrentTransactionDomain.StartTransactionIf("Delete");
        item.Remove();
        Provider.ObjectStore.CurrentTransactionDomain.CommitTransaction(transaction);
      }
      catch (System.Exception)
      {
        // An exception from Remove or the commit rolls back and is not rethrown; the children are
        // refreshed in either case.
        Provider.ObjectStore.CurrentTransactionDomain.RollbackTransaction(transaction);
      }
      UpdateInnerList();
    }

    #endregion NodeObject memebers
  }
}
