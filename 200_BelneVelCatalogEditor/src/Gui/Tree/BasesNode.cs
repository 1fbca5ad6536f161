/*
 * Folder node for a list of geometric frames, showing only the frames not hidden from the user. It
 * has no domain object of its own, so Parent and the drop target come from the list's Context.
 * While assigned to a tag, it follows the list's ListChanged event, rebuilding its children and
 * announcing a full reset.
 */
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.UIFramework;
using BelneVel.Atoms.Kinematic;
using BelneVel.CatalogEditor.Properties;
using BelneVel.CoreUtil.Logging;

namespace BelneVel.CatalogEditor.Gui.Tree
{
  class BasesNode : AbstractTreeItemNode
  {
    #region private fields
    private IDomainObjectList<IGeometricFrame> bases;
    #endregion private fields

    #region .Ctor

    /// <summary>
    /// Null goes to the base as the item; this class supplies Parent, drop handling and tag
    /// handling from the list instead.
    /// </summary>
    public BasesNode(IStructureProvider provider, IDragNDropHelper dragNDropHelper, IDomainObjectList<IGeometricFrame> item) : base(provider, dragNDropHelper, null)
    {
      bases = item;
      UpdateInnerList();
    }

    #endregion .Ctor

    #region overrides
    
    public override object Object
    {
      get { return bases; }
    }

    public override object Parent
    {
      get
      {
        return bases.Context;
      }
    }

    public override string DisplayName
    {
      get
      {
        return Resources.TxtFolderBases;
      }
    }

    public override object Image
    {
      get { return Resources.TreeFolderBases; }
    }

    public override string ImageName
    {
      get
      {
        return "Bases";
      }
    }

    public override bool AllowRename
    {
      get { return false; }
    }


    protected override void UpdateInnerList()
    {
      innerList.Clear();
      foreach (var frame in bases)
      {
        // Frames marked InvisibleToUser are skipped, so three frames with one hidden give two
        // children.
        if(frame.InvisibleToUser) continue;
        innerList.Add(frame);
      }
    }

    public override bool CanAdd(System.Windows.Forms.IDataObject dataObject, int index)
    {
      // The explicit cast throws if the list's Context is not a domain object.
      return dragNDropHelper.CanDrop(dataObject, (IDomainObject)Parent);
    }

    public override void Add(System.Windows.Forms.IDataObject dataObject, int index)
    {
      dragNDropHelper.CreateObject(dataObject, (IDomainObject)Parent);
    }

    protected override void OnAssignedToTag()
    {
      // Without a physical-object context, the error is logged and the change handler is not
      // attached, so later changes to the list are not shown.
      if ((bases.Context as Atoms.PhysicalObject.IPhysicalObject) == null)
      {
        DebugLogger.WriteError("General", "Casting the context of IDomainObjectList<IGeometricFrame> to IphysicalObject failed.", 0);
        return;
      }

      ((System.ComponentModel.IBindingList)bases).ListChanged += OnBasesListChanged;

      UpdateInnerList();
    }

    protected override void OnUnassignedFromTag()
    {
      ((System.ComponentModel.IBindingList)bases).ListChanged -= OnBasesListChanged;
    }

    #endregion overrides

    private void OnBasesListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
    {
      UpdateInnerList();
      // A Reset with index 0 tells the view to reread all children rather than one changed row.
      this.OnListChanged(this, new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.Reset, 0));
    }
  }
}
