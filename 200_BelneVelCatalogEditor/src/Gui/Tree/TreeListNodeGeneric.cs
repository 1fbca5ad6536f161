/*
 * Abstract tree node whose children mirror a domain-object list one to one. The node cannot be
 * renamed or deleted, reports the list as its object and the list's relation as its parent, and
 * rebuilds its children from the list on every change while assigned to a tag.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.AtomsServices;

namespace BelneVel.CatalogEditor.Gui.Tree
{
  internal abstract class TreeListNodeGeneric<T> : TreeNodeBase where T : class, IDomainObject
  {
    /// <summary>
    /// Holds the displayed children and is fully rebuilt from List by UpdateInnerList.
    /// </summary>
    protected List<object> innerList;
    private readonly IDomainObjectList<T> list;

    protected TreeListNodeGeneric(IStructureProvider provider, ISite site, IDomainObjectList<T> list) :
      base(provider, site)
    {
      this.list = list;
      this.innerList = new List<object>();
    }

    public override bool AllowRename
    {
      get { return false; }
    }

    public override string DisplayName
    {
      get { return List.Name; }
      // Setting the name is silently ignored.
      set { }
    }

    public IDomainObjectList<T> List
    {
      get { return this.list; }
    }

    public override object Object
    {
      get { return List; }
    }

    public override object Parent
    {
      get { return List.Relation; }
    }

    protected override IList InnerList
    {
      get { return this.innerList; }
    }

    public override bool CanDelete()
    {
      return false;
    }

    /// <summary>
    /// The handler is subscribed and the children filled at once; OnUnassignedFromTag removes the
    /// same handler.
    /// </summary>
    protected override void OnAssignedToTag()
    {
      List.ListChanged += OnSourceListChanged;
      UpdateInnerList();
    }

    /// <summary>
    /// Any change rebuilds all children and is passed on as a single Reset.
    /// </summary>
    protected virtual void OnSourceListChanged(object sender, ListChangedEventArgs e)
    {
      UpdateInnerList();
      OnListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
    }

    protected override void OnUnassignedFromTag()
    {
      List.ListChanged -= OnSourceListChanged;
    }

    protected override void UpdateInnerList()
    {
      innerList.Clear();

      foreach (var item in List)
      {
        innerList.Add(item);
      }
    }
  }
}
