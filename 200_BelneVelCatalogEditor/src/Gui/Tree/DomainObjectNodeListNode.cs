/*
 * Base tree node that shows one domain object but lists the items of an attached domain-object
 * list as its children. It subscribes to the list while assigned to a tag and rebuilds its
 * children on every change. Subclasses can add extra children before and after the list items
 * through two hooks.
 */
using System;
using System.ComponentModel;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Atoms;
using BelneVel.CatalogEditor.Properties;

namespace BelneVel.CatalogEditor.Gui.Tree
{
  internal class DomainObjectNodeListNode<TNode, TList> : TreeNodeGeneric<TNode>
      where TNode : class, IDomainObject
      where TList : class, IDomainObject
  {
    /// <summary>
    /// A null list is rejected at construction, so List is never null afterwards.
    /// </summary>
    protected DomainObjectNodeListNode(IStructureProvider provider, ISite site, TNode node, IDomainObjectList<TList> list) :
        base(provider, site, node)
    {
      if (list == null)
      {
        throw new ArgumentNullException("list");
      }

      List = list;
    }

    public override bool AllowRename
    {
      get { return false; }
    }

    public override string DisplayName
    {
      get { return List.Name; }
      // Renaming is disallowed, and any attempt to set the name throws.
      set { throw new InvalidOperationException(); }
    }

    public override object Image
    {
      get { return Resources.TreeFolderBases; }
    }

    public override string ImageName
    {
      get { return "Bases"; }
    }

    protected IDomainObjectList<TList> List { get; private set; }

    protected virtual void AddPostNodes()
    {
    }

    protected virtual void AddPreNodes()
    {
    }

    protected override void OnAssignedToTag()
    {
      // The handler added here is removed in OnUnassignedFromTag; both must stay paired, or the
      // node keeps receiving list events.
      List.ListChanged += OnItemsChanged;
      base.OnAssignedToTag();
    }

    protected override void OnUnassignedFromTag()
    {
      List.ListChanged -= OnItemsChanged;
      base.OnUnassignedFromTag();
    }

    /// <summary>
    /// Children are cleared and rebuilt in this order: pre-nodes, list items, post-nodes.
    /// </summary>
    protected override void UpdateInnerList()
    {
      InnerList.Clear();

      AddPreNodes();

      foreach (var item in List)
      {
        InnerList.Add(item);
      }

      AddPostNodes();
    }

    /// <summary>
    /// Any list change rebuilds all children and then reports a Reset rather than the single
    /// change.
    /// </summary>
    protected virtual void OnItemsChanged(object sender, ListChangedEventArgs e)
    {
      UpdateInnerList();
      OnListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
    }
  }
}
