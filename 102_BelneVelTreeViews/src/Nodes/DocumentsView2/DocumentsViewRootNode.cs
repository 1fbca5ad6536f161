/*
 * Top node of the documents view for the project's cell: its children are a global files node
 * followed by one node per device controller. Controllers that are out of date get an
 * OutOfDateControllerNode instead of a documents node. After AnnounceCell subscribes to the cell's
 * device controller list, additions and deletions are applied to InnerList by shifting the list
 * index past the predefined nodes, and a Reset rebuilds the whole node.
 */
namespace BelneVel.TreeViews.Nodes.DocumentsView2
{
  using System;
  using System.ComponentModel;
  using System.Globalization;
  using System.Windows.Forms;

  using Syritia.Archive;
  using Syritia.ObjectStore;
  using Syritia.ObjectStore.DomainObjects;
  using Syritia.ObjectStore.Model;
  using Syritia.ObjectStoreUI.StructureProvider;
  using BelneVel.Atoms;
  using BelneVel.Atoms.Device;
  using BelneVel.AtomsServices;
  using BelneVel.AtomsServices.ExtensionMethods;
  using BelneVel.TreeViews.Nodes.HardwareView;
  using BelneVel.TreeViews.StructureProviders;

  internal class DocumentsViewRootNode : LandaliaTreeBaseRootNode
  {
    /// <summary>
    /// Default place for dropped files; the colon is removed before the path is walked as folder
    /// names.
    /// </summary>
    internal const string DefaultArchiveSubPath = @"KRC:\R1\";

    private IDomainObjectList<IDeviceController> deviceControllers;
    private GlobalFilesNode globalFilesNode;
    /// <summary>
    /// Number of nodes ahead of the controller nodes, such as the global files node; it is used to
    /// turn a controller's list index into a tree index.
    /// </summary>
    private int nrOfPredefinedNodes;

    internal DocumentsViewRootNode(IStructureProvider provider, IProject project) :
        base(provider, project)
    {
    }

    public override string DisplayName
    {
      get
      {
        // Example: for a cell named "Cell1" the name is "Cell1: " followed by the view name;
        // without a cell, only the view name is shown.
        return this.Cell != null ? string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", DefaultNameAttribute.GetValue(this.Cell, CultureInfo.CurrentUICulture), Resources.DocumentsViewName) : Resources.DocumentsViewName;
      }

      set
      {
        base.DisplayName = value;

        if (this.Cell != null)
        {
          // Records that the user renamed the cell, but only when a cell is present.
          this.Cell.SetIsRenamedByUserFlag(true);
        }
      }
    }

    public override string ToolTipText
    {
      get
      {
        return Resources.DocumentsRootNodeToolTip;
      }
    }

    private IDomainObjectList<IDeviceController> DeviceControllers
    {
      get
      {
        // The cell's controller list is cached on first use and cleared by Clean; it stays null
        // while there is no cell.
        if (this.deviceControllers == null && this.Cell != null)
        {
          this.deviceControllers = this.Cell.DeviceControllers;
        }

        return this.deviceControllers;
      }
    }

    public override void Add(IDataObject dataObject, int index)
    {
      var docProvider = this.Provider as DocumentViewProvider;

      if (docProvider != null)
      {
        docProvider.AddExternalFiles(dataObject, this.Object, DefaultArchiveSubPath, this.GetExistingNames());
      }
    }

    public override bool CanAdd(IDataObject dataObject, int index)
    {
      // Every dropped object must match at least one filter type; missing drop data, a missing
      // filter list or an object that cannot be resolved rejects the whole drop.
      var objectDescriptors = this.Provider.ObjectStore.ClipboardManager.GetDropData(dataObject);

      if (objectDescriptors == null)
      {
        return false;
      }

      var filterList = this.Provider.GetFilterList(this.Object);

      if (filterList == null)
      {
        return false;
      }

      foreach (ObjectDescriptor descriptor in objectDescriptors)
      {
        var droppedObject = this.Provider.ObjectStore.ClipboardManager.GetObject(descriptor);

        if (droppedObject == null)
        {
          return false;
        }

        bool found = false;

        foreach (Type filter in filterList)
        {
          if (filter.IsAssignableFrom(droppedObject.GetType()))
          {
            found = true;
            break;
          }
        }

        if (!found)
        {
          return false;
        }
      }

      return true;
    }

    internal override void Clean()
    {
      this.deviceControllers = null;

      base.Clean();
    }

    protected override void AnnounceCell(ICell theCell)
    {
      base.AnnounceCell(theCell);
      // Subscribes through the DeviceControllers getter, which caches the list;
      // OnUnassignedFromTag unsubscribes only if that cached list exists.
      this.DeviceControllers.ListChanged += this.OnDeviceControllersListChanged;
    }

    protected override void OnUnassignedFromTag()
    {
      base.OnUnassignedFromTag();

      if (this.deviceControllers != null)
      {
        this.DeviceControllers.ListChanged -= this.OnDeviceControllersListChanged;
      }
    }

    protected override void UpdateInnerList()
    {
      this.InnerList.Clear();

      if (this.Cell == null)
      {
        return;
      }

      // The global files node is created once and reused, and it is added before any controller
      // nodes.
      this.EnsureGlobalFilesNode();

      // Set after the predefined nodes are added, so the controller indices used later are offset
      // by the right amount.
      this.nrOfPredefinedNodes = this.Count;

      foreach (IDeviceController deviceController in this.Cell.DeviceControllers)
      {
        if (deviceController.IsOutOfDate)
        {
          var node = new OutOfDateControllerNode(deviceController, this);
          InnerList.Insert(this.Count, node);
        }
        else
        {
          AddDeviceController(deviceController, this.Count);
        }
      }
    }

    private ArchiveObjectNode AddDeviceController(IDeviceController deviceController, int index)
    {
      var node = new DeviceControllerDocumentsNode(deviceController, this);
      this.InnerList.Insert(index, node);
      return node;
    }

    private void EnsureGlobalFilesNode()
    {
      if (this.globalFilesNode == null)
      {
        this.globalFilesNode = new GlobalFilesNode(this.Cell.ExternalFiles, this);
      }

      if (!this.InnerList.Contains(this.globalFilesNode))
      {
        this.InnerList.Add(this.globalFilesNode);
      }
    }

    private void OnDeviceControllersListChanged(object sender, ListChangedEventArgs e)
    {
      switch (e.ListChangedType)
      {
        case ListChangedType.ItemAdded:
          //Modify index from device index to tree node index!
          e = new ListChangedEventArgs(e.ListChangedType, e.NewIndex + this.nrOfPredefinedNodes, -1);
          ArchiveObjectNode addedNode = this.AddDeviceController(this.DeviceControllers[e.NewIndex - this.nrOfPredefinedNodes], e.NewIndex);
          // The new node's refresh is queued on the control's thread and runs after this event has
          // been handled.
          Provider.Control.BeginInvoke(new EventHandler((c, d) => addedNode.RefreshNode()));
          break;

        case ListChangedType.ItemDeleted:
          //Modify index from device index to tree node index!
          e = new ListChangedEventArgs(e.ListChangedType, e.NewIndex + this.nrOfPredefinedNodes, -1);
          InnerList.RemoveAt(e.NewIndex);
          break;

        case ListChangedType.Reset:
          // Reset rebuilds the node and returns, so no further list-change event is raised here.
          this.RefreshNode(true);
          return;
      }

      // Additions and deletions are passed on with the shifted index; any other change type is
      // passed on unchanged.
      this.OnListChanged(this, e);
    }
  }
}
