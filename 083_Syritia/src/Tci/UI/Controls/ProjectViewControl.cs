using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using Syritia.Fdt.Container;
using Syritia.Tci.FdtConnector;
using Syritia.Tci.FdtConnector.XmlWrapper;

namespace Syritia.Tci.UI.Controls
{
  using System.Diagnostics.CodeAnalysis;

  public partial class ProjectViewControl : UserControl
  {
    // trace source for trace logging
    private static readonly TraceSource traceSource = new TraceSource("Syritia.Tci.UI", SourceLevels.Error);
    // Eventhandler for the selected DTM proxy changed event
    private EventHandler<SelectionInformationChangedEventArgs> selectedDtmProxyChanged;
    // Table which stores the mapping of projectItems to tree node items
    private Dictionary<IAbstractItem, TreeNode> projectItemToTreeNodeTable;
    // Icon Provider
    private ResourceManager resourceManager;
    // images of the tree nodes
    private readonly ImageList imageList;
    // reference to invocation interface
    private IInvocationInterface invocationInterface;

    public event EventHandler<SelectionInformationChangedEventArgs> SelectedDtmProxyChanged
    {
      add
      {
        this.selectedDtmProxyChanged += value;
      }
      remove
      {
        this.selectedDtmProxyChanged -= value;
      }
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="ProjectViewControl"/> class.
    /// </summary>
    public ProjectViewControl()
    {
      // Create an image list to store the images that are
      // used with the TreeView control.
      this.imageList = new ImageList();

      // Set the color depth of the images to 32 bits.
      this.imageList.ColorDepth = ColorDepth.Depth32Bit;

      // The image list is filled and attached to the tree only in Initialize, so nodes have no
      // icons before that.
      this.InitializeComponent();
    }

    /// <summary>
    /// Initializes the control
    /// </summary>
    public void Initialize(ResourceManager resourceManager, IInvocationInterface invocationInterface)
    {
      // Created first because InitializeTree fills it; 20 is only the starting capacity.
      this.projectItemToTreeNodeTable = new Dictionary<IAbstractItem, TreeNode>(20);
      this.resourceManager = resourceManager;
      if (this.resourceManager == null)
      {
        TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.ResourceManager", TraceEventType.Error);
        throw new ArgumentNullException("resourceManager");
      }

      this.invocationInterface = invocationInterface;
      if (this.invocationInterface == null)
      {
        TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.InvocationInterface", TraceEventType.Error);
        throw new ArgumentNullException("invocationInterface");
      }

      // The add order fixes the indices used by the nodes: 0 SetupRequired, 1 SetupNotPossible, 2
      // Checked, 3 SetupRequiredCurrent, 4 Project, 5 SetupFinished. Reordering these lines
      // changes every node's icon. Each resource must be an Icon or the cast throws.
      this.imageList.Images.Add((System.Drawing.Icon) this.resourceManager.GetObject("SetupRequired"));
      this.imageList.Images.Add((System.Drawing.Icon) this.resourceManager.GetObject("SetupNotPossible"));
      this.imageList.Images.Add((System.Drawing.Icon) this.resourceManager.GetObject("Checked"));
      this.imageList.Images.Add((System.Drawing.Icon) this.resourceManager.GetObject("SetupRequiredCurrent"));
      this.imageList.Images.Add((System.Drawing.Icon) this.resourceManager.GetObject("Project"));
      this.imageList.Images.Add((System.Drawing.Icon) this.resourceManager.GetObject("SetupFinished"));

      // Assign the ImageList objects to the TreeView.
      this.projectTreeView.ImageList = this.imageList;
      // Nodes without their own image index fall back to image 0.
      this.projectTreeView.ImageIndex = 0;
      // The native selection highlight disappears when the tree loses focus; editing state is
      // shown by the node colours instead.
      this.projectTreeView.HideSelection = true;

      this.Dock = DockStyle.Fill;
      // Hidden until the host shows it.
      this.Visible = false;

      // Needs invocationInterface and the item table assigned above.
      this.InitializeTree();
    }
    
    /// <summary>
    /// Updates the tree view according to the information specified in editing item and flags
    /// </summary>
    /// <param name="currentNode">the item down's in project hierarchy being edited currently </param>
    /// <param name="includedItems">all included nodes in hierarchy</param>
    /// <param name="projectRootSelected">Indicates if the project root item is selected or not</param>
    public void UpdateTree(IAbstractItem currentNode, IList<IAbstractItem> includedItems, bool projectRootSelected)
    {
      // Initialize must have run, so the root node and the item table exist. Only the node whose
      // item is currentNode gets selected and scrolled into view; with no match the tree's
      // selection is left as it was.
      TreeNode currentTreeNode = null;
      this.projectTreeView.BeginUpdate();
      this.projectTreeView.SuspendLayout();

      // UpdateTreeNode project Node
      this.UpdateNode(currentNode, null, this.projectTreeView.Nodes[0], null);

      // The root was refreshed just above with a null item: it is highlighted only when
      // currentNode is null, and its result is never used for selection. Every mapped node is then
      // recoloured; item identity is compared by reference, inclusion by Contains.
      foreach (KeyValuePair<IAbstractItem, TreeNode> projectItemTreeNodeTuple in this.projectItemToTreeNodeTable)
      {
        TreeNode editedNode = this.UpdateNode(currentNode, includedItems, projectItemTreeNodeTuple.Value,
                                      projectItemTreeNodeTuple.Key);
        if (editedNode != null)
          currentTreeNode = editedNode;
      }

      // Expand Nodes down to editedNode
      if (currentTreeNode != null)
      {
        this.projectTreeView.SelectedNode = currentTreeNode;
        // Expands the ancestors and scrolls so the edited node is shown.
        currentTreeNode.EnsureVisible();
      }

      this.projectTreeView.ResumeLayout(true);
      this.projectTreeView.Invalidate(true);
      this.projectTreeView.Update();
      this.projectTreeView.EndUpdate();
    }

    /// <summary>
    /// Updates the tree view according to the information specified in editing item and flags
    /// </summary>
    /// <param name="currentItem">the item down's in project hierarchy being edited currently </param>
    /// <param name="includedItems">all included nodes in hierarchy</param>
    public void UpdateTree(IAbstractItem currentItem, IList<IAbstractItem> includedItems)
    {
      // Same as passing false for projectRootSelected.
      this.UpdateTree(currentItem, includedItems, false);
    }

    /// <summary>
    /// Updates the tree view according to the information specified in editing item and flags
    /// </summary>
    /// <param name="selectedItem">the item down in project hierarchy being edited currently</param>
    /// <param name="includedItems">all included nodes in hierarchy</param>
    /// <param name="currentTreeNode">the tree node being updated</param>
    /// <param name="currentItem">the project item of the tree node</param>
    /// <param name="projectRootSelected">Indicates if the project root item is selected or not</param>
    /// <returns>The expanded Node</returns>
    private TreeNode UpdateNode(IAbstractItem selectedItem, IList<IAbstractItem> includedItems,
                                TreeNode currentTreeNode, IAbstractItem currentItem, bool projectRootSelected)
    {
      TreeNode editedNode = null;
      ElementEditingStatus elementEditingStatus;
      // Order sets precedence: being the edited item wins over being included, and being included
      // wins over projectRootSelected.
      if (currentItem == selectedItem)
      {
        elementEditingStatus = ElementEditingStatus.CurrentProcessedElement;
        editedNode = currentTreeNode;
      }
      else if (includedItems != null && includedItems.Contains(currentItem))
      {
        elementEditingStatus = ElementEditingStatus.IncludedElement;
      }
      else if (projectRootSelected)
      {
        elementEditingStatus = ElementEditingStatus.CurrentProcessedElement;
        editedNode = currentTreeNode;
      }
      else
      {
        elementEditingStatus = ElementEditingStatus.UnchangedElement;
      }

      // Colours follow the item's configuration status; the editing status is applied last and can
      // override the foreground.
      SetNodeProperties(currentTreeNode, currentItem, elementEditingStatus, this.invocationInterface.InitializeRequiredPathOnly);
      return editedNode;
    }

    private TreeNode UpdateNode(IAbstractItem selectedItem, IList<IAbstractItem> includedItems, TreeNode currentTreeNode, IAbstractItem currentItem)
    {
      return UpdateNode(selectedItem, includedItems, currentTreeNode, currentItem, false);
    }

    /// <summary>
    /// Raises the SelectedDtmProxyChanged event of this instance.
    /// </summary>
    /// <param name="selectedDtmProxy">The selected DTM Proxy.</param>
    protected void OnSelectedDtmProxyChanged(IDtmProxy selectedDtmProxy)
    {
      if (this.selectedDtmProxyChanged != null)
      {
        // The tree never applies a DTM to all instances.
        this.selectedDtmProxyChanged(this, new SelectionInformationChangedEventArgs(selectedDtmProxy, false));
      }
    }

    private void InitializeTree()
    {
      this.projectTreeView.BeginUpdate();
      this.projectTreeView.SuspendLayout();
      this.projectTreeView.Nodes.Clear();

      // add Root Node
      TreeNode projectNode = new TreeNode("Project");
      // Index 4 is the Project icon, by the add order in Initialize.
      projectNode.ImageIndex = 4; //Project;
      projectNode.SelectedImageIndex = 4; //Project;
      // The root carries the invocation interface instead of a project item and is never put in
      // the item table.
      projectNode.Tag = this.invocationInterface;
      this.projectTreeView.Nodes.Add(projectNode);
      this.projectTreeView.SelectedNode = projectNode;

      // Nodes for associated gateway and subnetwork devices 
      ISubSystemList subSystemList = this.invocationInterface.SubSystemList;

      // add SubSystems
      this.AddSubSystemItems(projectNode, subSystemList);

      // The root starts highlighted as the element being processed; subsystem nodes start
      // unchanged.
      SetElementProperties(projectNode, ElementEditingStatus.CurrentProcessedElement);

      this.projectTreeView.ResumeLayout(true);
      this.projectTreeView.Invalidate(true);
      this.projectTreeView.EndUpdate();
    }

    /// <summary>
    /// add subsystems item nodes to the tree view
    /// </summary>
    /// <param name="projectNode">project tree view node</param>
    /// <param name="subSystemsList">subsystem list</param>
    private void AddSubSystemItems(TreeNode projectNode, ISubSystemList subSystemsList)
    {
      // A null or empty list adds nothing.
      if (subSystemsList != null && subSystemsList.SubSystemItems.Count > 0)
      {
        foreach (ISubSystemItem item in subSystemsList.SubSystemItems)
        {
          TreeNode subSystemItemNode = new TreeNode(item.Name);
          subSystemItemNode.Tag = item;

          projectNode.Nodes.Add(subSystemItemNode);
          // An item reached twice gets a second tree node, but only its first node is mapped, so
          // UpdateTree recolours only that one.
          if (!this.projectItemToTreeNodeTable.ContainsKey(item))
          {
            this.projectItemToTreeNodeTable.Add(item, subSystemItemNode);
          }
          SetNodeProperties(subSystemItemNode, item, ElementEditingStatus.UnchangedElement, this.invocationInterface.InitializeRequiredPathOnly);

          // InitializeRequiredPathOnly is read once per subsystem and passed down to every level
          // below it.
          this.AddSubSystemDevices(subSystemItemNode, item.DeviceList, this.invocationInterface.InitializeRequiredPathOnly);
        }
      }
    }

    /// <summary>
    /// Add subSystemItem Node to the parentNode
    /// </summary>
    /// <param name="subSystemItemNode">parent Node</param>
    /// <param name="deviceList">deviceList</param>
    /// <param name="initializeRequiredPathOnly">Indicates that only required devices should be initialized</param>
    private void AddSubSystemDevices(TreeNode subSystemItemNode, IDeviceList deviceList, bool initializeRequiredPathOnly)
    {
      if (deviceList != null && deviceList.DeviceItems.Count > 0)
      {
        foreach (IDeviceItem item in deviceList.DeviceItems)
        {
          // Devices, modules and submodules must also implement IAbstractDeviceItem or the cast
          // throws.
          TreeNode deviceItemNode = new TreeNode(item.Name);
          deviceItemNode.Tag = item;

          subSystemItemNode.Nodes.Add(deviceItemNode);
          if (!this.projectItemToTreeNodeTable.ContainsKey(item))
          {
            this.projectItemToTreeNodeTable.Add(item, deviceItemNode);
          }
          SetNodeProperties(deviceItemNode, item, ElementEditingStatus.UnchangedElement, initializeRequiredPathOnly);

          this.AddDeviceModules(deviceItemNode, item.ModuleList, initializeRequiredPathOnly);
        }
      }
    }

    /// <summary>
    /// Add deviceItemList Node to the parentNode
    /// </summary>
    /// <param name="deviceItemNode">parent Node</param>
    /// <param name="moduleList">moduleItemList</param>
    /// <param name="initializeRequiredPathOnly">Indicates that only required devices should be initialized</param>
    private void AddDeviceModules(TreeNode deviceItemNode, IModuleList moduleList, bool initializeRequiredPathOnly)
    {
      if (moduleList != null && moduleList.ModulItems.Count > 0)
      {
        foreach (IModuleItem item in moduleList.ModulItems)
        {
          TreeNode moduleItemNode = new TreeNode(item.Name);
          moduleItemNode.Tag = item;

          deviceItemNode.Nodes.Add(moduleItemNode);
          if (!this.projectItemToTreeNodeTable.ContainsKey(item))
          {
            this.projectItemToTreeNodeTable.Add(item, moduleItemNode);
          }
          SetNodeProperties(moduleItemNode, item, ElementEditingStatus.UnchangedElement, initializeRequiredPathOnly);

          this.AddSubModuleList(moduleItemNode, item.SubModuleList, initializeRequiredPathOnly);
        }
      }
    }

    /// <summary>
    /// Add subModuleList Node to the parentNode
    /// </summary>
    /// <param name="moduleItemNode">parent Node</param>
    /// <param name="subModuleList">subModule item List</param>
    /// <param name="initializeRequiredPathOnly">Indicates that only required devices should be initialized</param>
    private void AddSubModuleList(TreeNode moduleItemNode, ISubModuleList subModuleList, bool initializeRequiredPathOnly)
    {
      if (subModuleList != null && subModuleList.SubModulItems.Count > 0)
      {
        foreach (ISubModuleItem item in subModuleList.SubModulItems)
        {
          TreeNode subModuleItemNode = new TreeNode(item.Name);
          subModuleItemNode.Tag = item;

          moduleItemNode.Nodes.Add(subModuleItemNode);
          if (!this.projectItemToTreeNodeTable.ContainsKey(item))
          {
            this.projectItemToTreeNodeTable.Add(item, subModuleItemNode);
          }
          SetNodeProperties(subModuleItemNode, item, ElementEditingStatus.UnchangedElement, initializeRequiredPathOnly);
        }
      }
    }

    /// <summary>
    /// Sets the Properties of the TreeNode
    /// </summary>
    /// <param name="treeNode">the TreeNode whose properties are to be set</param>
    /// <param name="item">the handle to the project item</param>
    /// <param name="elementEditingStatus">indicates if the element is being processed or included</param>
    /// <param name="initializeRequiredPathOnly">Indicates if only the nodes on the critical path should be initialized</param>
    private static void SetNodeProperties(TreeNode treeNode, IAbstractItem item, ElementEditingStatus elementEditingStatus, bool initializeRequiredPathOnly)
    {
      // Icon by status: Undefined shows image 2, Configured image 0, Unconfigured image 1. A
      // required item is Blue when selected, DarkBlue otherwise. Any other status value leaves the
      // node untouched, background included.
      if (item != null)
      {
        switch (item.ConfigurationStatus)
        {
          case ConfigurationStatus.Undefined:
            treeNode.ImageIndex = 2; //EditingAvailable;
            treeNode.SelectedImageIndex = 2; //EditingAvailable;
            if (item.IsRequired)
            {
              if (item.IsSelected)
                treeNode.ForeColor = Color.Blue;
              else
                treeNode.ForeColor = Color.DarkBlue;
            }
            else
            {
              // A non-required Undefined item is always black.
              treeNode.ForeColor = Color.Black;
            }
            SetElementProperties(treeNode, elementEditingStatus);
            break;
          case ConfigurationStatus.Configured:
            treeNode.ImageIndex = 0; //EditingRequired;
            treeNode.SelectedImageIndex = 0; //EditingRequired;
            // Only here does initializeRequiredPathOnly matter: a non-required configured item is
            // gray when only the required path is initialized, black otherwise.
            if (item.IsRequired)
            {
              if (item.IsSelected)
                treeNode.ForeColor = Color.Blue;
              else
                treeNode.ForeColor = Color.DarkBlue;
            }
            else if (!initializeRequiredPathOnly)
              treeNode.ForeColor = Color.Black;
            else
              treeNode.ForeColor = Color.Gray;
            SetElementProperties(treeNode, elementEditingStatus);
            break;
          case ConfigurationStatus.Unconfigured:
            treeNode.ImageIndex = 1; //EditingNotAvailable;
            treeNode.SelectedImageIndex = 1; //EditingNotAvailable;
            // A non-required unconfigured item is always gray.
            if (item.IsRequired)
            {
              if (item.IsSelected)
                treeNode.ForeColor = Color.Blue;
              else
                treeNode.ForeColor = Color.DarkBlue;
            }
            else
              treeNode.ForeColor = Color.Gray;
            SetElementProperties(treeNode, elementEditingStatus);
            break;
        }
      }
      else
      {
        // The root passes a null item; it keeps its own icon and only gets black text before the
        // editing status is applied.
        treeNode.ForeColor = Color.Black;
        SetElementProperties(treeNode, elementEditingStatus);
      }
    }

    /// <summary>
    /// Sets the design properties of the node
    /// </summary>
    /// <param name="treeNode">the tree node being processed</param>
    /// <param name="editingStatus">the editingStatus of the element</param>
    private static void SetElementProperties(TreeNode treeNode, ElementEditingStatus editingStatus)
    {
      // Must run after the foreground is chosen: the processed element overrides it with
      // HighlightText. Included and unchanged elements keep the status colour and change only the
      // background.
      switch (editingStatus)
      {
        case ElementEditingStatus.CurrentProcessedElement:
          treeNode.BackColor = SystemColors.Highlight;
          treeNode.ForeColor = SystemColors.HighlightText;
          break;
        case ElementEditingStatus.IncludedElement:
          treeNode.BackColor = SystemColors.ControlDark;
          break;
        case ElementEditingStatus.UnchangedElement:
          // Color.Empty restores the tree's default background.
          treeNode.BackColor = Color.Empty;
          break;
      }
    }

    /// <summary>
    /// back out via a cancel request of the ui
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">event arguments</param>
    private void projectTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
    {
      // Cancels every selection change routed through this event, so clicks cannot move the
      // selection; what looks selected comes from the node colours.
      e.Cancel = true;
    }

    /// <summary>
    /// Tree node event, selection by the user is disabled
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Event arguments</param>
    private void projectTreeView_AfterSelect(object sender, TreeViewEventArgs e)
    {
    }

    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId="components",
      Justification="Is disposed via _disposableItems"
      )]
    protected override void Dispose(bool disposing)
    {
      // components is disposed only on an explicit Dispose; when disposing is false only the base
      // class runs.
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
