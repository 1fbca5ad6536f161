using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Syritia.SignalConnection;
using Syritia.Components;
using System.Diagnostics;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.IO;

namespace Syritia.SignalConnection.UI
{
  /// <summary>
  /// User control for display the signal tree.
  /// </summary>
  public partial class SignalTreeControl : UserControl
  {
    /// <summary>
    /// Icon for nodes without children.
    /// </summary>
    private const string EmptyIcon = "Empty";

    /// <summary>
    /// Icon for closed nodes with children.
    /// </summary>
    private const string ClosedFolderIcon = "ClosedFolder";

    /// <summary>
    /// Icon for opened nodes with children.
    /// </summary>
    private const string OpenFolderIcon = "OpenFolder";

    /// <summary>
    /// Signal provider which owns the tree.
    /// </summary>
    private ISignalProvider signalProvider;

    /// <summary>
    /// Orientation of the displayed adapter.
    /// </summary>
    private AdapterOrientation orientation;

    /// <summary>
    /// ICommonResourceService2 service instance.
    /// </summary>
    private Syritia.Components.ICommonResourceService2 commonResourceService2;

    /// <summary>
    /// Image list with icons.
    /// </summary>
    private ImageList imageList;

    /// <summary>
    /// Last inserted icon index.
    /// </summary>
    private int imageIndex;

    /// <summary>
    /// Currently selected treeItem.
    /// </summary>
    private ITreeItem selectedTreeItem;

    /// <summary>
    /// Flag are we the active signal tree or not.
    /// </summary>
    private bool isActiveSignalTree;

    /// <summary>
    /// Active signal type filter (filters the displayed tree items)
    /// </summary>
    private IOType signalTypeFilter;

    /// <summary>
    /// Indicates the first access to the FDT assembly.
    /// </summary>
    private bool firstFdtAccess = true;

    /// <summary>
    /// Filled once by GetFdtIcon through reflection; both stay null when the type cannot be loaded.
    /// </summary>
    private PropertyInfo fdtIconNameProperty;
    private PropertyInfo fdtIconProperty;

    #region Ctor
    /// <summary>
    /// Initializes a new instance of the SignalTreeControl class.
    /// </summary>
    /// <param name="browser">Signal provider which owns the tree.</param>
    /// <param name="orientation">Orientation of the displayed adapter.</param>
    public SignalTreeControl(ISignalProvider browser, AdapterOrientation orientation)
    {
      InitializeComponent();

      signalProvider = browser;
      this.orientation = orientation;

      // With both flags set, every item passes the filter until SignalTypeFilter is changed.
      signalTypeFilter = IOType.SignalIn | IOType.SignalOut;
    }
    #endregion

    #region Initialization

    /// <summary>
    /// Initialize the control after the service provider is setup.
    /// </summary>
    public void Init()
    {
      // GetService resolves through the Site, so Init must run after siting. ResetTree needs
      // imageList, so Init must also run before any other ResetTree call.
      this.commonResourceService2 = (ICommonResourceService2)this.GetService(typeof(ICommonResourceService2));
      imageList = new ImageList(this.components);
      imageList.ColorDepth = ColorDepth.Depth8Bit;
      imageList.ImageSize = new Size(16, 16);
      imageList.TransparentColor = Color.Transparent;
      this.treeAdapter.LineColor = System.Drawing.SystemColors.GrayText;
      // OwnerDrawAll with DrawDefault lets the system draw each node while treeAdapter_DrawNode
      // adds a stub line for icon-less nodes.
      this.treeAdapter.DrawMode = TreeViewDrawMode.OwnerDrawAll;
      this.treeAdapter.DrawNode += new DrawTreeNodeEventHandler(treeAdapter_DrawNode);

      ResetTree();
    }
    #endregion

    #region SignalTypeFilter
    /// <summary>
    /// Gets or sets the active signal type filter (filters the displayed tree items).
    /// </summary>
    public IOType SignalTypeFilter
    {
      get
      {
        return signalTypeFilter;
      }
      set
      {
        // Only stored; the tree is rebuilt with the new filter on the next ResetTree.
        signalTypeFilter = value;
      }
    }
    #endregion

    #region ResetTree

    /// <summary>
    /// Resets the tree.
    /// </summary>
    public void ResetTree()
    {
      int oldNodeCount = treeAdapter.Nodes.Count;
      // State is captured before Clear because it is kept as full paths and the old nodes are
      // discarded.
      TreeState treeState = SaveTreeState();

      treeAdapter.BeginUpdate();

      treeAdapter.Nodes.Clear();
      // Image indexes restart with the tree, so icons do not pile up across resets.
      imageList.Images.Clear();
      imageIndex = 0;
      treeAdapter.ImageList = imageList;
      selectedTreeItem = null;

      if (signalProvider == null)
      {
        treeAdapter.EndUpdate();
        return;
      }

      imageList.Images.Add(EmptyIcon, stateImageList.Images[EmptyIcon]);
      imageList.Images.Add(ClosedFolderIcon, stateImageList.Images[ClosedFolderIcon]);
      imageList.Images.Add(OpenFolderIcon, stateImageList.Images[OpenFolderIcon]);
      // Slots 0 to 2 hold the fixed folder icons, so per-item icons start at index 3.
      imageIndex += 3;
      AddChilds(treeAdapter.Nodes, signalProvider.TreeItems);

      RestoreTreeState(treeState);

      //Only the first time expand all nodes
      if (oldNodeCount == 0 && treeAdapter.Nodes.Count != 0)
      {
        // Later resets keep the restored expansion instead.
        this.treeAdapter.ExpandAll();
      }

      treeAdapter.EndUpdate();
    }

    private TreeState SaveTreeState()
    {
      TreeState state = new TreeState();

      CollectExpandedNodes(treeAdapter.Nodes, state.ExpandedNodes);
      if (treeAdapter.TopNode != null)
      {
        state.TopNodeFullPath = treeAdapter.TopNode.FullPath;
      }

      if (treeAdapter.SelectedNode != null)
      {
        state.SelectedNodeFullPath = treeAdapter.SelectedNode.FullPath;
      }

      return state;
    }

    private void CollectExpandedNodes(TreeNodeCollection nodes, IList<string> expandedNodes)
    {
      foreach (TreeNode node in nodes)
      {
        // Only expanded nodes are descended, so an expanded child under a collapsed parent is not
        // remembered.
        if (node.IsExpanded)
        {
          expandedNodes.Add(node.FullPath);
          CollectExpandedNodes(node.Nodes, expandedNodes);
        }
      }
    }

    private void RestoreTreeState(TreeState treeState)
    {
      // Expansion is restored first so the top and selected nodes lie in expanded branches.
      // Selecting last raises AfterSelect for the restored node.
      RestoreExpandedNodes(treeState.ExpandedNodes);
      RestoreTopLevelNode(treeState.TopNodeFullPath);
      RestoreSelectedNode(treeState.SelectedNodeFullPath);
    }

    private void RestoreExpandedNodes(IList<string> expandedNodes)
    {
      foreach (string expandedNodePath in expandedNodes)
      {
        TreeNode expandedNode = FindNode(treeAdapter.Nodes, expandedNodePath);
        if (expandedNode != null)
        {
          expandedNode.Expand();
        }
      }
    }

    private void RestoreTopLevelNode(string topNodeFullPath)
    {
      if (!string.IsNullOrEmpty(topNodeFullPath))
      {
        TreeNode nodeTop = FindNode(treeAdapter.Nodes, topNodeFullPath);
        if (nodeTop != null)
        {
          treeAdapter.TopNode = nodeTop;
        }
      }
    }

    private void RestoreSelectedNode(string selectedNodeFullPath)
    {
      if (!string.IsNullOrEmpty(selectedNodeFullPath))
      {
        TreeNode selectedNode = FindNode(treeAdapter.Nodes, selectedNodeFullPath);
        if (selectedNode != null)
        {
          treeAdapter.SelectedNode = selectedNode;
        }
      }
    }

    /// <summary>
    /// Resolves a FullPath one level at a time by node Name, which AddChilds sets to the display
    /// text. Example: "A\B" with separator "\" finds "A" among nodes, then "B" among A's children.
    /// When names repeat on a level, only the first match is followed.
    /// </summary>
    private TreeNode FindNode(TreeNodeCollection nodes, string fullPath)
    {
      string nodeText;
      string restPath;

      int separatorIndex = fullPath.IndexOf(treeAdapter.PathSeparator, StringComparison.OrdinalIgnoreCase);
      if (separatorIndex >= 0)
      {
        nodeText = fullPath.Substring(0, separatorIndex);
        restPath = fullPath.Substring(separatorIndex + 1);
      }
      else
      {
        nodeText = fullPath;
        restPath = string.Empty;
      }

      TreeNode node = null;
      TreeNode[] foundNodes = nodes.Find(nodeText, false);
      if (foundNodes.Length > 0)
      {
        if (string.IsNullOrEmpty(restPath))
        {
          node = foundNodes[0];
        }
        else
        {
          node = FindNode(foundNodes[0].Nodes, restPath);
        }
      }

      return node;
    }

    private void treeAdapter_DrawNode(object sender, DrawTreeNodeEventArgs e)
    {
      e.DrawDefault = true;
      // Only nodes with ImageIndex -1 get a dotted stub line.
      if (treeAdapter.ShowLines && e.Node.ImageIndex == -1)
      {
        int rectSize = 16;
        // Example: rectSize 16 gives x = Left - 10, and the line runs from Left - 18 to Left - 2
        // at the node's vertical centre.
        int x = e.Node.Bounds.Left - 3 - rectSize / 2 + 1;
        int y = (e.Node.Bounds.Top + e.Node.Bounds.Bottom) / 2;
        using (Pen pen = new Pen(treeAdapter.LineColor, 1))
        {
          pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
          e.Graphics.DrawLine(pen, x - (rectSize / 2), y, x + (rectSize / 2), y);
        }
      }
    }

    private Icon GetFdtIcon(ITreeItem item)
    {
      // The type lookup runs once per control. Later calls reuse the cached result, including a
      // failed lookup.
      if(firstFdtAccess)
      {
        // This is no good design, but we need this information anywhere in the service
        firstFdtAccess = false;
        // throwOnError is false, so a missing assembly yields null instead of an exception, and
        // FDT icons are then never found.
        Type dtmProxyType = Type.GetType("Syritia.Fdt.Container.IProjectNode, Syritia.Fdt.Container", false);
        if(dtmProxyType != null)
        {
          fdtIconNameProperty = dtmProxyType.GetProperty("IconName");
          fdtIconProperty = dtmProxyType.GetProperty("Icon");
        }
      }

      if (item.Tag != null)
      {
        if (fdtIconNameProperty != null)
        {
          string iconName = fdtIconNameProperty.GetValue(item.Tag, null) as string;
          // A non-empty IconName decides alone: if the file is missing, the method returns null
          // without trying the Icon property.
          if (!string.IsNullOrEmpty(iconName))
          {
            string fileName = iconName;
            Icon ret = null;
            try
            {
              if (File.Exists(fileName))
              {
                ret = new Icon(fileName, new Size(16,16));
              }
            }
            catch (FileNotFoundException)
            {
              ret = null;
            }

            return ret;
          }
        }
        if (fdtIconProperty != null)
        {
          Icon icon = fdtIconProperty.GetValue(item.Tag, null) as Icon;
          if (icon != null)
          {
            // Scaled to the 16x16 size used by imageList.
            return new Icon(icon, new Size(16,16));
          }
        }
      }
      return null;
    }
    /// <summary>
    /// Adds child items to the tree and optionally their children
    /// </summary>
    private void AddChilds(TreeNodeCollection nodes, IEnumerable<ITreeItem> subItems)
    {
      foreach (ITreeItem item in subItems)
      {
        IOType caps = item.SignalTypes;

        // Items typed both in and out, or None, are always shown; others only when all their type
        // bits lie in the filter. Example: filter SignalIn skips a SignalOut item together with
        // its whole subtree.
        if (caps != (IOType.SignalIn | IOType.SignalOut) &&
            caps != IOType.None &&
            (caps & signalTypeFilter) != caps)
        {
          //ignore this signal, since it is filtered
          continue;
        }

        TreeNode node = new TreeNode(item.DisplayName);
        // Name equals Text so Nodes.Find in FindNode can look nodes up by FullPath segments.
        node.Name = node.Text;

        // add icon
        if (!string.IsNullOrEmpty(item.IconName))
        {
          Icon icon = null;
          // DtmProxy items try the FDT icon first; a null result falls back to the common resource
          // service.
          if(item.IconName.StartsWith("DtmProxy", StringComparison.CurrentCultureIgnoreCase))
          {
            icon = GetFdtIcon(item);
          }
          if(icon == null)
          {
            icon = commonResourceService2.GetIcon(item.IconName);
          }

          if (icon != null)
          {
            imageList.Images.Add(icon);
            node.ImageIndex = imageIndex;
            node.SelectedImageIndex = imageIndex;
            ++imageIndex;
          }
          else
          {
            Tracing.SyritiaSignalConnectionUIImpl.TraceEvent(TraceEventType.Warning, 0, "The icon '{0}' can not be found in the resources!", item.IconName);
          }
        }
        // ImageIndex stays -1 when no icon was added, and per-item icons always start at 3, so
        // this test catches exactly the icon-less nodes.
        if (node.ImageIndex <= 0)
        {
          //empty icon. Adapter should always have an icon or empty icon -> node !!
          node.ImageKey = ClosedFolderIcon;
          node.SelectedImageKey = ClosedFolderIcon;
        }

        node.Tag = item;
        nodes.Add(node);
        AddChilds(node.Nodes, item.SubItems);
      }
    }
    #endregion

    #region SelectedTreeItem property

    /// <summary>
    /// Gets or Sets the selected item of the tree. 
    /// </summary>
    /// <exception cref="SignalConnectionException">If tree is empty</exception>
    /// <exception cref="ArgumentException">If treeItem is not in tree</exception>
    public ITreeItem SelectedTreeItem
    {
      get
      {
        return this.selectedTreeItem;
      }
      set
      {
        if (treeAdapter.Nodes.Count == 0)
        {
          throw new SignalConnectionException("Tree has no nodes!");
        }
        // Items are matched by DisplayName, not by reference, so the first node in depth-first
        // order with that name is chosen.
        TreeNode root = FindTreeNode(treeAdapter.Nodes, value);
        if (root == null)
        {
          throw new ArgumentException("TreeItem not found in tree!", "SelectedTreeItem");
        }
        // Selecting raises AfterSelect, which updates selectedTreeItem only on the active tree; on
        // an inactive tree the getter keeps its old value.
        treeAdapter.SelectedNode = root;
      }
    }

    /// <summary>
    /// Walk trough tree items until item is found.
    /// </summary>
    /// <param name="nodesParent">Nodes to search</param>
    /// <param name="item">TreeItem object</param>
    /// <returns>The node of the item, or null if it is not in the tree</returns>
    private TreeNode FindTreeNode(TreeNodeCollection nodesParent, ITreeItem item)
    {
      TreeNode node = null;
      foreach (TreeNode n in nodesParent)
      {
        if (((ITreeItem)n.Tag).DisplayName == item.DisplayName)
        {
          node = n;
          break;
        }
        if (n.Nodes.Count != 0)
        {
          node = FindTreeNode(n.Nodes, item);
          if (node != null)
          {
            break;
          }
        }
      }
      return node;
    }
    #endregion

    #region AfterSelect Handler
    private void treeAdapter_AfterSelect(object sender, TreeViewEventArgs e)
    {
      // Only the active tree reports selections; inactive trees leave selectedTreeItem unchanged.
      if (isActiveSignalTree)
      {
        selectedTreeItem = null;
        if (treeAdapter.SelectedNode != null)
        {
          selectedTreeItem = (ITreeItem)treeAdapter.SelectedNode.Tag;
        }
        OnSelectionChanged(new SelectionChangedEventArgs(signalProvider, orientation, selectedTreeItem));
      }
    }
    #endregion

    #region ActiveSignalTree
    /// <summary>
    /// Gets or Sets the flag if this is the active signal tree or not.
    /// </summary>
    public bool ActiveSignalTree
    {
      get
      {
        return isActiveSignalTree;
      }
      set
      {
        isActiveSignalTree = value;
      }
    }
    #endregion

    #region Browser Property
    /// <summary>
    /// Gets the browser service.
    /// </summary>
    public ISignalProvider Browser
    {
      get
      {
        return signalProvider;
      }
    }
    #endregion

    #region SelectionChanged Event
    /// <summary>
    /// Event is raised when selection changed in the adapter tree.
    /// </summary>
    public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

    /// <summary>
    /// Event is raised when selection changed in the adapter tree.
    /// </summary>
    /// <param name="e">Parameter providing data for this event.</param>
    protected virtual void OnSelectionChanged(SelectionChangedEventArgs e)
    {
      // Copied to a local so a handler removed between the check and the call cannot cause a null
      // call.
      EventHandler<SelectionChangedEventArgs> evt = SelectionChanged;
      if (evt != null)
      {
        evt(this, e);
      }
    }
    #endregion

    #region AfterCollapse, AfterExpand eventhandling

    private void treeAdapter_AfterCollapse(object sender, TreeViewEventArgs e)
    {
      // Only nodes using the folder keys switch icon; nodes with their own icon keep it.
      if (e.Node.Nodes.Count > 0 && e.Node.ImageKey == OpenFolderIcon)
      {
        e.Node.ImageKey = ClosedFolderIcon;
        e.Node.SelectedImageKey = ClosedFolderIcon;
      }
    }

    private void treeAdapter_AfterExpand(object sender, TreeViewEventArgs e)
    {
      if (e.Node.Nodes.Count > 0 && e.Node.ImageKey == ClosedFolderIcon)
      {
        e.Node.ImageKey = OpenFolderIcon;
        e.Node.SelectedImageKey = OpenFolderIcon;
      }
    }

    private void treeAdapter_MouseClick(object sender, MouseEventArgs e)
    {
      // TreeView does not select on right-click by itself. Selecting here makes the clicked node
      // the target of selection-based actions and raises AfterSelect.
      if (e.Button == MouseButtons.Right)
      {
        TreeNode node = treeAdapter.GetNodeAt(e.X, e.Y);
        if (node != null)
        {
          treeAdapter.SelectedNode = node;
        }
      }
    }
    #endregion

    /// <summary>
    /// Keeps paths instead of nodes because ResetTree rebuilds every node.
    /// </summary>
    private class TreeState
    {
      public string SelectedNodeFullPath
      {
        get
        {
          return selectedNodeFullPath;
        }
        set
        {
          selectedNodeFullPath = value;
        }
      }

      public string TopNodeFullPath
      {
        get
        {
          return topNodeFullPath;
        }
        set
        {
          topNodeFullPath = value;
        }
      }

      public IList<string> ExpandedNodes
      {
        get
        {
          return expandedNodes;
        }
      }

      private List<string> expandedNodes = new List<string>();
      private string selectedNodeFullPath;
      private string topNodeFullPath;
    }
  }
}
