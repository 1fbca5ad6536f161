using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStoreUI.StructureProvider;
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.PhysicalObject;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelneVel.CatalogEditor.Gui.Tree
{
  /// <summary>
  /// Folder node listing the tool points of a physical object; it has no model object of its own.
  /// </summary>
  internal class TcpsNode : AbstractTreeItemNode
  {
    #region Fields

    private IDomainObjectList<IGeometricTcp> tcps;

    #endregion

    #region Construction/Destruction

    /// <summary>
    /// Initializes a new instance of the <see cref="TcpsNode"/> class.
    /// </summary>
    /// <param name="provider">
    /// The structure provider of the node.
    /// </param>
    /// <param name="dragNDropHelper">
    /// The drag and drop handling
    /// </param>
    /// <param name="item">
    /// The model
    /// </param>
    public TcpsNode(IStructureProvider provider, IDragNDropHelper dragNDropHelper, IDomainObjectList<IGeometricTcp> item)
      : base(provider, dragNDropHelper, null)
    {
      tcps = item;
      UpdateInnerList();
    }

    #endregion

    #region properties

    public override object Object => tcps;

    /// <summary>
    /// The parent is the list's owning context, which drag and drop use as the target object.
    /// </summary>
    public override object Parent => tcps.Context;

    /// <summary>
    /// Gets the displayname of the node to identify in the tree.
    /// </summary>
    public override string DisplayName => Properties.Resources.TxtFolderTcps;

    /// <summary>
    /// Gets the image of the node.
    /// </summary>
    public override object Image
    {
      get
      {
        return Properties.Resources.TreeFolderTcps;
      }
    }

    /// <summary>
    /// Gets the image name of the node to display in the tree.
    /// </summary>
    public override string ImageName
    {
      get
      {
        return "Tcps";
      }
    }

    /// <summary>
    /// Gets a value indicating whether this element can be renamed in tree
    /// </summary>
    public override bool AllowRename
    {
      get
      {
        return false;
      }
    }

    #endregion

    /// <summary>
    /// Called when the node was assigned to a tag.
    /// </summary>
    protected override void OnAssignedToTag()
    {
      // On assignment the list is fetched again from the owning physical object, so it must then
      // be an IPhysicalObject.
      tcps = (tcps.Context as IPhysicalObject).ToolsTcp;
      // Unsubscribed in OnUnassignedFromTag; each assignment must be matched by an unassignment to
      // avoid double updates.
      tcps.ListChanged += OnTcpsListChanged;
      UpdateInnerList();
    }

    /// <summary>
    /// Called when the node was removed from its tag.
    /// </summary>
    protected override void OnUnassignedFromTag()
    {
      tcps.ListChanged -= OnTcpsListChanged;
    }


    #region Overrides

    /// <summary>
    /// Checks whether a dragged item can be added to this node.
    /// </summary>
    /// <param name="dataObject">
    /// The data object holding the i) module(s) to add ii) new index position
    /// </param>
    /// <param name="index">
    /// new index position.
    /// </param>
    /// <returns>
    /// True when the item(s) can be added to this node in the particular situation.
    /// </returns>
    public override bool CanAdd(IDataObject dataObject, int index)
    {
      // Drops are checked and created against the owning object, not this list; the index is
      // ignored.
      return dragNDropHelper.CanDrop(dataObject, Parent as IDomainObject);
    }

    /// <summary>
    /// creates an item from the template information contained in <paramref name="dataObject"/>,
    /// and inserts the template at given tree position <paramref name="index"/>.
    /// </summary>
    /// <param name="dataObject">
    /// data object that contains the template information.
    /// </param>
    /// <param name="index">
    /// position of the template.
    /// </param>
    public override void Add(IDataObject dataObject, int index)
    {
      dragNDropHelper.CreateObject(dataObject, Parent as IDomainObject);
    }

    #endregion

    #region private Method

    /// <summary>
    ///   Called when tcps changed.
    /// </summary>
    private void OnTcpsListChanged(object sender, ListChangedEventArgs e)
    {
      UpdateInnerList();
      // A Reset is raised after every list change, whatever kind of change it was.
      OnListChanged(this, new ListChangedEventArgs(ListChangedType.Reset, 0));
    }

    protected override void UpdateInnerList()
    {
      innerList.Clear();

      foreach (var tcp in tcps)
      {
        innerList.Add(tcp);
      }
    }

    #endregion
  }
}
