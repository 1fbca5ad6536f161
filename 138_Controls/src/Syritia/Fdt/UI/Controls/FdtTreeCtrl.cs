using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Syritia.Fdt.Container;

namespace Syritia.Fdt.UI.Controls
{
  /// <summary>
  /// The DTM tree of the FDT project: the project's nodes (DTMs and their channels) as a tree, the selected node,
  /// and adding a DTM of the catalog as child or as sibling of a node.
  /// </summary>
  public class FdtTreeCtrl : UserControl
  {
    private readonly TreeView treeView;
    private ISyritiaFdtContainer container;
    private bool updateSuspended;

    /// <summary>
    /// Initializes the control with an empty tree.
    /// </summary>
    public FdtTreeCtrl()
    {
      treeView = new TreeView();
      treeView.Dock = DockStyle.Fill;
      treeView.HideSelection = false;
      treeView.AfterSelect += TreeViewAfterSelect;
      Controls.Add(treeView);
    }

    /// <summary>Raised when another node is selected.</summary>
    public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

    /// <summary>Raised when a DTM is added to a device of several channels: the handler gives the channel.</summary>
    public event FdtChannelProxySelectionRequiredEventHandler FdtChannelProxySelectionRequired;

    /// <summary>
    /// Gets or sets the selected node; null when nothing (or a node not in the tree) is selected.
    /// </summary>
    public IProjectNode SelectedNode
    {
      get { return treeView.SelectedNode == null ? null : treeView.SelectedNode.Tag as IProjectNode; }
      set { treeView.SelectedNode = value == null ? null : Find(treeView.Nodes, value); }
    }

    /// <summary>
    /// Shows the project of the container, and follows its projects being created, loaded, changed and closed.
    /// </summary>
    public void Initialize(ISyritiaFdtContainer syritiaFdtContainer)
    {
      if (syritiaFdtContainer == null)
      {
        throw new ArgumentNullException("syritiaFdtContainer");
      }
      if (container != null)
      {
        container.ProjectCreated -= ContainerProjectChanged;
        container.ProjectLoaded -= ContainerProjectChanged;
        container.TopologyChanged -= ContainerProjectChanged;
        container.ProjectNodeNameChanged -= ContainerProjectChanged;
        container.ProjectClosed -= ContainerProjectChanged;
      }
      container = syritiaFdtContainer;
      container.ProjectCreated += ContainerProjectChanged;
      container.ProjectLoaded += ContainerProjectChanged;
      container.TopologyChanged += ContainerProjectChanged;
      container.ProjectNodeNameChanged += ContainerProjectChanged;
      container.ProjectClosed += ContainerProjectChanged;
      UpdateTree(null);
    }

    /// <summary>
    /// Stops (true) or restarts (false) redrawing the tree while nodes are added; restarting redraws it.
    /// </summary>
    public void SuspendUpdateTree(bool suspend)
    {
      SuspendUpdateTree(suspend, null);
    }

    /// <summary>
    /// Stops (true) or restarts (false) redrawing the tree; restarting redraws it and selects the node given.
    /// </summary>
    public void SuspendUpdateTree(bool suspend, IProjectNode nodeToSelect)
    {
      updateSuspended = suspend;
      if (!suspend)
      {
        UpdateTree(nodeToSelect);
      }
    }

    /// <summary>
    /// Adds a new DTM of the catalog entry's type below the target node.
    /// </summary>
    /// <returns>The DTM added, or null when the container refused it.</returns>
    public IDtmProxy AddChild(IDtmProxy catalogDtm, IProjectNode target)
    {
      if (catalogDtm == null || target == null || container == null)
      {
        return null;
      }

      IProjectNode parent = target;
      List<IFdtChannelProxy> channels = target.Children.OfType<IFdtChannelProxy>().ToList();
      if (!(target is IFdtChannelProxy) && channels.Count > 1)
      {
        // Several channels: the user chooses the one the device is connected to.
        IFdtChannelProxy channel = FdtChannelProxySelectionRequired == null
          ? null
          : FdtChannelProxySelectionRequired(this, new FdtChannelProxySelectionRequiredEventArgs(channels));
        if (channel == null)
        {
          return null;
        }
        parent = channel;
      }

      return Add(catalogDtm, parent, -1);
    }

    /// <summary>
    /// Adds a new DTM of the catalog entry's type to the parent of the target node, right after the target.
    /// </summary>
    /// <returns>The DTM added, or null when the container refused it.</returns>
    public IDtmProxy AddSiblingAfter(IDtmProxy catalogDtm, IProjectNode target)
    {
      if (catalogDtm == null || target == null || target.Parent == null || container == null)
      {
        return null;
      }
      IProjectNode parent = target.Parent;
      int index = parent.Children.IndexOf(target);
      return Add(catalogDtm, parent, index < 0 ? -1 : index + 1);
    }

    private IDtmProxy Add(IDtmProxy catalogDtm, IProjectNode parent, int index)
    {
      // The catalog entry stays in the catalog: the project gets a new DTM of its type.
      IDtmProxy dtm = catalogDtm.Clone(null, null, false) as IDtmProxy;
      if (dtm == null || !container.AddChild(parent, dtm, index))
      {
        return null;
      }
      if (!updateSuspended)
      {
        UpdateTree(dtm);
      }
      return dtm;
    }

    private void ContainerProjectChanged(object sender, EventArgs e)
    {
      if (!updateSuspended)
      {
        UpdateTree(SelectedNode);
      }
    }

    private void UpdateTree(IProjectNode nodeToSelect)
    {
      treeView.BeginUpdate();
      try
      {
        treeView.Nodes.Clear();
        IProject project = container == null ? null : container.Project;
        if (project != null)
        {
          treeView.Nodes.Add(CreateNode(project));
          treeView.ExpandAll();
        }
      }
      finally
      {
        treeView.EndUpdate();
      }
      if (nodeToSelect != null)
      {
        SelectedNode = nodeToSelect;
      }
    }

    private static TreeNode CreateNode(IProjectNode projectNode)
    {
      TreeNode node = new TreeNode(projectNode.Name);
      node.Tag = projectNode;
      if (projectNode.Children != null)
      {
        foreach (IProjectNode child in projectNode.Children)
        {
          if (child.IsVisible)
          {
            node.Nodes.Add(CreateNode(child));
          }
        }
      }
      return node;
    }

    private static TreeNode Find(TreeNodeCollection nodes, IProjectNode projectNode)
    {
      foreach (TreeNode node in nodes)
      {
        if (node.Tag == projectNode)
        {
          return node;
        }
        TreeNode found = Find(node.Nodes, projectNode);
        if (found != null)
        {
          return found;
        }
      }
      return null;
    }

    private void TreeViewAfterSelect(object sender, TreeViewEventArgs e)
    {
      EventHandler<SelectionChangedEventArgs> handler = SelectionChanged;
      if (handler != null)
      {
        handler(this, new SelectionChangedEventArgs(e.Node == null ? null : e.Node.Tag as IProjectNode));
      }
    }
  }
}
