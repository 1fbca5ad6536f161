/*
 * Shows an object hierarchy from an IStructureProvider as a tree. Each node's Tag holds a node
 * object that the provider maps to and from domain objects. Children load only when needed: a node
 * that has children first gets a placeholder child with a null Tag. Expanding a node replaces the
 * placeholder with real children, and collapsing drops them and puts the placeholder back. Every
 * real node is registered by its node object, and the provider attaches change handlers that
 * update, add, remove or rebuild nodes on the UI thread. Most members call the provider without a
 * null check, so StructureProvider must be set before the tree is filled or used.
 */
#region Namespaces

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Tools;

using Syritia.ObjectStoreUI.StructureProvider;

#endregion

namespace Syritia.ObjectStoreViews
{
  #region Workaround for Collection Indexer-Bug
  [Obfuscation(Exclude = true, ApplyToMembers = false)]
  sealed class SyritiaTreeViewAdv : TreeViewAdv
  {
    #region Workaround

    /// <summary>
    /// Bit values tested against DragEventArgs.KeyState: 8 is the Ctrl key and 32 is the Alt key.
    /// </summary>
    const int CtrlKey = 8;
    const int AltKey = 32;

    #endregion //Workaround

    #region properties

    /// <summary>
    /// The provider supplies every label, image, check state and child list. Setting it also takes
    /// its ImageList as the state image list.
    /// </summary>
    public IStructureProvider StructureProvider
    {
      get
      {
        return structureProvider;
      }
      set
      {
        // A null value is ignored and the previous provider stays in place. The current root node
        // object is kept and reloaded under the new provider.
        if (value != null)
        {
          // Hand hour-glass while uptating Tree View
          setWaitCursor();

          structureProvider = value;
          this.StateImageList = structureProvider.ImageList;
          // Reload tree
          this.ReloadTree();

          // Set normal cursor
          resetWaitCursor();
        }
      }
    }

    [Browsable(false)]
    public object RootObject
    {
      // Maps the stored node object back to a domain object. Returns null while either the
      // provider or the root is missing.
      get { return (structureProvider != null && rootNodeObject != null) ? structureProvider.GetObject(rootNodeObject) : null; }
      set
      {
        setWaitCursor();
        try
        {
          // ClearTree nulls rootNodeObject and detaches all handlers first. Assigning null
          // therefore leaves an empty tree with no root.
          ClearTree();

          if (value != null && structureProvider != null)
            rootNodeObject = structureProvider.GetNodeObject(value);

          setWaitCursor();
          
          if (structureProvider != null)
          {
            structureProvider.OnRootChanged();
            ReloadTree();
          }
          
          // On normal completion, this reset and the one in finally balance the two increments
          // made in this setter.
          resetWaitCursor();
        }
        finally
        {
          resetWaitCursor();
        }
      }
    }

    public object SelectedObject
    {
      get
      {
        TreeNodeAdv node = this.FocusedNode;
        // Reads through FocusedNode, so with a multi-selection the active node wins over
        // SelectedNode.
        return (node != null && node.Tag != null && structureProvider != null) ? structureProvider.GetObject(node.Tag) : null;
      }
      set
      {
        if (value != null)
        {
          object nodeObject;
          // NavigateTo only finds nodes that are already created and registered. An object under a
          // collapsed node has no node, so it is not selected and the selection stays unchanged.
          if(structureProvider != null && structureProvider.TryGetNodeObject(value, out nodeObject))
            NavigateTo(nodeObject);
        }
        else
          this.SelectedNode = null;
      }
    }

    public System.Collections.IEnumerable SelectedObjects
    {
      get
      {
        // Lazily yields one domain object per selected node, in SelectedNodes order.
        foreach (TreeNodeAdv node in this.SelectedNodes)
          yield return structureProvider.GetObject(node.Tag);
      }
    }

    public IEnumerable CheckedObjects
    {
      get
      {
        // Lazily yields the domain objects of the checked nodes that currently exist. Unloaded
        // descendants are not included.
        foreach (TreeNodeAdv n in this.CheckedNodes)
          yield return structureProvider.GetObject(n.Tag);
      }
    }

    public bool ShowRoot
    {
      get
      {
        return showRoot;
      }
      set
      {
        // Assigning the same value does nothing. A change rebuilds the whole tree, which also
        // collapses all expanded branches.
        if (value != showRoot)
        {
          showRoot = value;
          ReloadTree();
        }
      }
    }

    public TreeNodeAdv FocusedNode
    {
      get
      {
        // Example: with three nodes selected and the active node among them, the active node is
        // returned. With one selected node, SelectedNode is returned.
        if (this.SelectedNodes != null && this.SelectedNodes.Count > 1 && this.ActiveNode != null && this.SelectedNodes.Contains(this.ActiveNode))
          return this.ActiveNode;

        return this.SelectedNode;
      }
    }

    #endregion

    //register in order to check whether TreeNodeAdv belongs to any object
    Dictionary<object, TreeNodeAdv> treeNodeTable = new Dictionary<object, TreeNodeAdv>();

    /// <summary>
    /// Set only through StructureProvider, to a non-null value. It is cleared in Dispose.
    /// </summary>
    IStructureProvider structureProvider;

    /// <summary>
    /// Holds the provider's node object for the root, not the domain object. RootObject converts
    /// between the two.
    /// </summary>
    object rootNodeObject;
    bool showRoot = true;

    /// <summary>
    /// Counts nested setWaitCursor calls so the cursor changes only at the outermost set and reset.
    /// </summary>
    int waitCursorReference; // Reference counter
    TreeViewAdvDragHighlightTracker tracker;
    /// <summary>
    /// The nodes dragged out of this control. It is null for drags that start elsewhere. Dropping
    /// on any of these nodes is refused.
    /// </summary>
    private TreeNodeAdv[] currentSourceNodes;
    /// <summary>
    /// The effect last chosen in OnDragEnter or OnDragOver. The drop-position handler reads it to
    /// decide on the selection highlight.
    /// </summary>
    private DragDropEffects currentEffect;
    /// <summary>
    /// Set during check propagation so that CheckState assignments made inside OnAfterCheck do not
    /// start a new propagation.
    /// </summary>
    private bool updateCheck;
    /// <summary>
    /// The node whose label is being edited. Property change notifications skip it so the edit text
    /// is not overwritten.
    /// </summary>
    private TreeNodeAdv editingNode;

    /// <summary>
    /// DateTime tick stamps. OnBeforeEdit compares them with the current time to suppress label
    /// editing right after a double-click or focus change.
    /// </summary>
    long doubleClickTicks;
    long focusTicks;

    private IContainer components;
    
    public SyritiaTreeViewAdv()
    {
      InitializeComponent();
      // The tracker works out drop positions under the mouse. Its query event lets the control
      // limit the allowed positions for each node.
      this.tracker = new TreeViewAdvDragHighlightTracker(this);
      this.tracker.QueryAllowedPositionsForNode += new QueryAllowedPositionsEventHandler(tracker_QueryAllowedPositionsForNode);
      this.GotFocus += new EventHandler(SyritiaTreeViewAdv_GotFocus);
    }

    #region Methods

    /// <summary>
    /// Clears the tree.
    /// </summary>
    public void ClearTree()
    {
      // Unlike ReloadTree, this forgets the root, so a later reload stays empty until RootObject
      // is set again.
      rootNodeObject = null;     
      this.Nodes.Clear();
      this.ClearRegistration();
    }

    /// <summary>
    /// Returns the node of the specified object.
    /// </summary>
    /// <param name="tag">
    /// The tag object of the node. 
    /// </param>
    /// <returns>
    /// TreeNodeAdv of specified object.
    /// </returns>
    public TreeNodeAdv GetNode(object tag)
    {
      // The key is the node object stored in Tag, not the domain object. An unregistered key
      // yields null, and a null key makes the dictionary throw ArgumentNullException.
      TreeNodeAdv node;
      treeNodeTable.TryGetValue(tag, out node);
      return node;
    }

    /// <summary>
    /// Refreshes the tree.
    /// </summary>
    public void UpdateView()
    {
      if (this.InvokeRequired)
      {
        // Runs synchronously on the UI thread and returns once the refresh there has finished.
        this.Invoke(new Action(UpdateView));
        return;
      }

      this.BeginUpdate();

      // Iterates over a copy of the values, so changes to the registry during the updates cannot
      // break the enumeration.
      foreach (TreeNodeAdv node in new List<TreeNodeAdv>(this.treeNodeTable.Values))
        UpdateNode(node);

      this.EndUpdate();
    }

    #endregion

    #region Utilities

    /// <summary>
    /// Navigates to the tree node corresponding to the object. This method will expand tree nodes for this purpose.
    /// </summary>
    /// <param name="currentObject">
    /// The object which should be selected.
    /// </param>
    private void NavigateTo(object currentObject)
    {
      TreeNodeAdv selectedNode;
      
      if(currentObject != null && treeNodeTable.TryGetValue(currentObject, out selectedNode))
      {
        // EnsureVisible expands the ancestors and scrolls so the node can be seen before it is
        // selected.
        if (!selectedNode.IsVisible)
          this.EnsureVisible(selectedNode);

        this.SelectedNode = selectedNode;
      }
    }

    /// <summary>
    /// Reload tree
    /// </summary>
    private void ReloadTree()
    {
      setWaitCursor();

      this.Nodes.Clear();
      ClearRegistration();

      // With the root shown, it becomes the single top-level node and is expanded. Expanding goes
      // through OnBeforeExpand, which loads its children.
      if (showRoot)
      {
        if (rootNodeObject != null)
          this.AddNode(this.Nodes, rootNodeObject, 0);

        // Expand the top level nodes
        foreach (TreeNodeAdv node in this.Nodes)
          node.Expand();
      }
      else
      {
        // Without the root, its children become the top-level nodes in provider order, each left
        // collapsed with a placeholder if it has children.
        if (rootNodeObject != null && structureProvider != null)
        {
          int index = 0;
          foreach (object o in structureProvider.GetChildren(rootNodeObject))
            AddNode(this.Nodes, o, index++);
        }
      }

      resetWaitCursor();
    }

    /// <summary>
    /// Adds an intermediate node, a tag object node or a node list node to the tree, dependent on Modes
    /// </summary>
    /// <param name="nodes">The parent node to add a new node.</param>
    /// <param name="tagObject">Object of corresponding node type to be displayed as node.</param>
    /// <param name="index">Index</param>
    private void AddNode(TreeNodeAdvCollection nodes, object tagObject, int index)
    {
      if (nodes == null)
        throw new ArgumentNullException("nodes");

      if (tagObject == null)
        throw new ArgumentNullException("tagObject");

      setWaitCursor();

      // All three image states use the same provider index, so a node looks the same whether open,
      // closed or childless.
      TreeNodeAdv node = new TreeNodeAdv(structureProvider.GetDisplayName(tagObject));
      int imgIdx = structureProvider.GetImageIndex(tagObject);
      node.ClosedImgIndex = imgIdx;
      node.OpenImgIndex = imgIdx;
      node.NoChildrenImgIndex = imgIdx;
      node.Tag = tagObject;
      node.Font = structureProvider.GetFont(tagObject, this.Font);
      node.TextColor = structureProvider.GetTextColor(tagObject, this.ForeColor);
      node.Enabled = structureProvider.Enabled(tagObject);
      node.HelpText = structureProvider.GetToolTipText(tagObject);

      // The check state is read only when checkboxes are shown. UpdateNode follows the same rule.
      if (this.ShowCheckBoxes)
        node.CheckState = structureProvider.GetCheckState(tagObject);

      // The index must lie between 0 and the current child count. Callers pass running positions
      // or list indices from change notifications.
      nodes.Insert(index, node);

      // Registration happens only after insertion, so the change handlers can find this node once
      // attached.
      RegisterObject(tagObject, node);

      // The empty placeholder has a null Tag. It makes the node expandable without asking the
      // provider for children yet.
      if (structureProvider.HasChildren(tagObject))
        node.Nodes.Add(new TreeNodeAdv());

      resetWaitCursor();
    }

    /// <summary>
    /// Fills node with the childnodes.
    /// </summary>
    /// <param name="node">Parent node.</param>
    private void FillNode(TreeNodeAdv node)
    {
      setWaitCursor();

      // If dummy node -> remove and add child nodes
      if (!IsNodeInitialized(node))
        node.Nodes.Clear();

      object parentObject = node.Tag;
      IList childObjects = structureProvider.GetChildren(parentObject);

      // A null child list leaves the node without children.
      if (childObjects != null)
      {
        int index = 0;
        foreach (object childObject in childObjects)
        {
          AddNode(node.Nodes, childObject, index);
          index++;
        }
      }

      resetWaitCursor();
    }

    /// <summary>
    /// Clears the children nodes of a node.
    /// </summary>
    /// <param name="parentNode">The corresponding node to be de-constructed.</param>
    private void ClearNodeList(TreeNodeAdv parentNode)
    {
      // Clears depth-first, so every loaded descendant is unregistered before the collection is
      // dropped. Placeholders have a null Tag and are skipped. The parent itself stays registered.
      foreach (TreeNodeAdv currentNode in parentNode.Nodes)
      {
        if (currentNode.Nodes.Count > 0)
          ClearNodeList(currentNode);

        object currentObject = currentNode.Tag;
        if(currentObject != null)
          UnregisterObject(currentObject, currentNode);
      }

      parentNode.Nodes.Clear();
    }

    private static bool IsNodeInitialized(TreeNodeAdv node)
    {
      // False only when the single child is a placeholder. Example: 0 children gives true, 1 child
      // with a Tag gives true, 1 child with a null Tag gives false, 2 children gives true.
      return node.Nodes.Count != 1 || node.Nodes[0].Tag != null;
    }

    private void setWaitCursor()
    {
      // Example: ReloadTree raises the count to 1 and sets the wait cursor. Each AddNode raises it
      // to 2 and drops it back to 1. The final reset to 0 restores the default cursor.
      if (waitCursorReference == 0)
        Cursor.Current = Cursors.WaitCursor;

      waitCursorReference++;
    }

    private void resetWaitCursor()
    {
      waitCursorReference--;

      if (waitCursorReference == 0)
        Cursor.Current = Cursors.Default;
    }

    #region Register / Unregister nodes per object

    /// <summary>
    /// Registers the object and the corresponding node to the <see cref="treeNodeTable"/> and add event handlers to all change notifications.
    /// </summary>
    void RegisterObject(object obj, TreeNodeAdv node)
    {
      // The first registration asks the provider to attach handlers. Registering the same object
      // again only retargets it to the new node, so handlers are attached once per object. When an
      // object appears twice in the tree, only its last node is tracked.
      if (!treeNodeTable.ContainsKey(obj))
      {
        treeNodeTable.Add(obj, node);
        structureProvider.NodeAdded(obj, new PropertyChangedEventHandler(bindingObject_PropertyChanged), new ListChangedEventHandler(bindingList_ListChanged));
      }
      else
        treeNodeTable[obj] = node;
    }

    /// <summary>
    /// Unregisters the object and the corresponding node from the <see cref="treeNodeTable"/> and remove all events handlers.
    /// </summary>
    void UnregisterObject(object obj, TreeNodeAdv node)
    {
      TreeNodeAdv registeredNode;
      // Acts only if the registered node is this very node. Removing a stale node therefore keeps
      // the mapping and handlers of a live node that holds the same object.
      if (treeNodeTable.TryGetValue(obj, out registeredNode) && node == registeredNode)
      {
        // The handlers are new delegate instances, equal by target and method to those given in
        // RegisterObject, so the provider can match them when detaching.
        structureProvider.NodeRemoved(obj, new PropertyChangedEventHandler(bindingObject_PropertyChanged), new ListChangedEventHandler(bindingList_ListChanged));
        treeNodeTable.Remove(obj);
      }
    }

    void ClearRegistration()
    {
      // Detaches handlers for every registered object before emptying the registry. It needs a
      // non-null provider whenever entries exist.
      foreach (object obj in this.treeNodeTable.Keys)
        structureProvider.NodeRemoved(obj, new PropertyChangedEventHandler(bindingObject_PropertyChanged), new ListChangedEventHandler(bindingList_ListChanged));

      treeNodeTable.Clear();
    }

    /// <summary>
    /// Remove the node from the tree view (deconstruct subtree down from there) and unregister node object.
    /// </summary>
    /// <param name="node">
    /// The root node of the branch to remove from the tree.
    /// </param>
    void RemoveNode(TreeNodeAdv node)
    {
      // Descendants are unregistered first, then the node is removed from its parent, then its own
      // entry is dropped.
      ClearNodeList(node);
      node.Remove();
      UnregisterObject(node.Tag, node);
    }

    #endregion //Register / Unregister

    #endregion //Utilities

    #region Event Handlers

    protected override void OnBeforeExpand(TreeViewAdvCancelableNodeEventArgs e)
    {
      if (e == null)
        throw new ArgumentNullException("e");

      base.OnBeforeExpand(e);

      // Only a node that still holds its placeholder is filled, so a node already showing real
      // children is not loaded twice.
      if (!IsNodeInitialized(e.Node))
        FillNode(e.Node);
    }

    protected override void OnAfterCollapse(TreeViewAdvNodeEventArgs e)
    {
      if (e == null)
        throw new ArgumentNullException("e");

      base.OnAfterCollapse(e);

      // Deconstructue child nodes and add dummy node
      ClearNodeList(e.Node);
      e.Node.Nodes.Add(new TreeNodeAdv());
    }

    // in order to synchronise the checkboxes, the checkboxes are propagated through the entire tree (below the currently selected node)
    protected override void OnAfterCheck(TreeNodeAdvEventArgs e)
    {
      if (e == null)
        throw new ArgumentNullException("e");

      if (!updateCheck)
      {
        updateCheck = true;
        try
        {
          // The base call runs first. The walk then re-reads check states from the provider, which
          // decides the state of each descendant.
          base.OnAfterCheck(e);

          Queue<TreeNodeAdv> queue = new Queue<TreeNodeAdv>();
          queue.Enqueue(e.Node);

          while (queue.Count > 0)
          {
            TreeNodeAdv node = queue.Dequeue();
            // Breadth-first from the changed node across every loaded descendant. A placeholder
            // has a null Tag, so the walk stops there.
            if (node.Tag != null)
            {
              node.CheckState = this.structureProvider.GetCheckState(node.Tag);
              foreach (TreeNodeAdv child in node.Nodes)
                queue.Enqueue(child);
            }
          }
        }
        finally
        {
          updateCheck = false;
        }
      }
    }

    protected override bool IsInputKey(Keys keyData)
    {
      // Delete, the Apps (context menu) key and F5 are delivered to the control's key events
      // instead of being handled as dialog keys. Only the bare keys match; with modifiers the base
      // decides.
      if (keyData == Keys.Delete)
        return true;
      if (keyData == Keys.Apps)
        return true;
      if (keyData == Keys.F5)
        return true;

      return base.IsInputKey(keyData);
    }

    #region Label editing

    protected override void OnMouseClick(MouseEventArgs e)
    {
      // A click anywhere commits a pending label edit before normal click handling.
      if (this.IsEditing)
        this.EndEdit();

      base.OnMouseClick(e);
    }

    protected override void OnDoubleClick(EventArgs e)
    {
      // Stored so that OnBeforeEdit can refuse an edit started by the same double-click.
      doubleClickTicks = DateTime.Now.Ticks;

      // The node under the current mouse position is passed to the provider. A click on empty
      // space or on a placeholder is ignored.
      TreeNodeAdv node = GetNodeAtPoint(PointToClient(Cursor.Position), true, true);
      if (node != null && node.Tag != null)
        structureProvider.OnDoubleClick(node.Tag);
    }

    void SyritiaTreeViewAdv_GotFocus(object sender, EventArgs e)
    {
      focusTicks = DateTime.Now.Ticks;
    }

    protected override void OnBeforeEdit(TreeNodeAdvBeforeEditEventArgs e)
    {
      // Ticks are 100-nanosecond units, so 5,000,000 ticks is 0.5 seconds after a double-click.
      if (DateTime.Now.Ticks - doubleClickTicks < 5000000L)
      {
        e.Cancel = true;
        return;
      }

      // Workaround: Renaming the node was every time the node is magically getting focus and starting editing ...
      if(DateTime.Now.Ticks - focusTicks < 1500 * 10000)
      {
        e.Cancel = true;
        return;
      }

      if (e == null)
        throw new ArgumentNullException("e");

      base.OnBeforeEdit(e);

      // The provider decides whether the node can be renamed. When it can, the node is recorded so
      // change notifications skip it during the edit.
      if (structureProvider.CanRename(e.Node.Tag))
      {
        editingNode = e.Node;
        e.TextBox.Tag = e.Node.Tag;
        // The Tag on the editor box carries the node object to TextBox_Enter, which swaps in the
        // editable name.
        e.TextBox.Enter += new EventHandler(TextBox_Enter);
      }
      else
        e.Cancel = true;
    }

    void TextBox_Enter(object sender, EventArgs e)
    {
      TextBox textBox = (TextBox)sender;
      // Replaces the shown label with the provider's editable form of the name.
      textBox.Text = structureProvider.GetEditableDisplayName(textBox.Tag);
      // Unsubscribes itself, so only the first Enter of this editor box replaces its text.
      textBox.Enter -= TextBox_Enter;
    }

    protected override void OnNodeEditorValidating(TreeNodeAdvCancelableEditEventArgs e)
    {
      if (e == null)
        throw new ArgumentNullException("e");
      
      base.OnNodeEditorValidating(e);

      if (!e.Cancel)
      {
        // A label that is empty or only whitespace is refused and the editor stays open. Example:
        // "   " trims to "" and is cancelled.
        if (string.IsNullOrEmpty(e.Label) || string.IsNullOrEmpty(e.Label.Trim()))
        {
          e.Cancel = true;
          e.ContinueEditing = true;
        }
      }      
    }

    protected override void OnEditCancelled(TreeNodeAdvEditEventArgs e)
    {
      base.OnEditCancelled(e);

      // Clears the edit marker so property notifications update this node again.
      editingNode = null;
    }

    protected override void OnNodeEditorValidated(TreeNodeAdvEditEventArgs e)
    {
      if (e == null)
        throw new ArgumentNullException("e");

      // The provider gets the trimmed label and returns the text to show, which may differ from
      // what was typed. Example: " Report " is passed as "Report".
      string label = structureProvider.SetDisplayName(e.Node.Tag, e.Label.Trim());
      base.OnNodeEditorValidated(e);

      e.Node.Text = label.Trim();

      // Cleared only after the text is set. Notifications raised during SetDisplayName therefore
      // still skip this node.
      editingNode = null;
    }

    #endregion

    #region Drag & Drop

    protected override void OnItemDrag(ItemDragEventArgs e)
    {
      if (e == null)
        throw new ArgumentNullException("e");

      try
      {
        // A multi-node drag delivers an array. Otherwise the item may be a single node, which is
        // wrapped in a one-element array.
        this.currentSourceNodes = e.Item as TreeNodeAdv[];
        if (this.currentSourceNodes != null)
        {
          // A single dragged node becomes the selection, so the drag source and selection agree.
          if (this.currentSourceNodes.Length == 1 && this.SelectedNode != this.currentSourceNodes[0])
            this.SelectedNode = this.currentSourceNodes[0];

          List<object> objects = new List<object>(this.currentSourceNodes.Length);
          foreach (TreeNodeAdv node in this.currentSourceNodes)
            objects.Add(node.Tag);

          // The provider builds the drag data from the Tags. A null result means the item cannot
          // be dragged, and no drag starts.
          IDataObject result = structureProvider.GetDragData(objects.ToArray());
          if (result != null)
            this.DoDragDrop(result, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
        }
        else
        {
          TreeNodeAdv node = e.Item as TreeNodeAdv;
          if (node != null)
          {
            this.currentSourceNodes = new TreeNodeAdv[1] { node };
            if (this.SelectedNode != node)
              this.SelectedNode = node;

            IDataObject result = structureProvider.GetDragData(new object[] { node.Tag });
            if (result != null)
              this.DoDragDrop(result, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
          }
        }        
      }
      catch
      {
        // Any failure while starting the drag is swallowed, and the source list is dropped so
        // later drop checks do not refer to it.
        this.currentSourceNodes = null;
      }
            
      base.OnItemDrag(e);
    }

    protected override void OnDragEnter(DragEventArgs e)
    {
      if (e == null)
        throw new ArgumentNullException("e");
      
      base.OnDragEnter(e);

      // Ctrl asks for Copy and Alt for Link; either gives None if the source does not allow it.
      // Without keys the order is Move, Copy, Link. Example: allowed Copy|Link with no keys yields
      // Copy.
      if ((e.KeyState & CtrlKey) == CtrlKey)
        e.Effect = DragDropEffects.Copy & e.AllowedEffect;
      else if ((e.KeyState & AltKey) == AltKey)
        e.Effect = DragDropEffects.Link & e.AllowedEffect;
      else if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
        e.Effect = DragDropEffects.Move;
      else if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
        e.Effect = DragDropEffects.Copy;
      else if ((e.AllowedEffect & DragDropEffects.Link) == DragDropEffects.Link)
        e.Effect = DragDropEffects.Link;
      else
        e.Effect = DragDropEffects.None;

      this.currentEffect = e.Effect;
    }

    protected override void OnDragLeave(EventArgs e)
    {
      base.OnDragLeave(e);

      // Removes the drop marker once the mouse leaves the control.
      tracker.ClearHighlightNode();
    }

    protected override void OnDragOver(DragEventArgs e)
    {
      if (e == null)
        throw new ArgumentNullException("e");

      DragDropEffects effect;

      // Narrows the candidate effects by modifier key. Example: Ctrl held with Copy|Move allowed
      // leaves only Copy, so the Move test below is skipped.
      if ((e.KeyState & CtrlKey) == CtrlKey)
        effect = DragDropEffects.Copy & e.AllowedEffect;
      else if ((e.KeyState & AltKey) == AltKey)
        effect = DragDropEffects.Link & e.AllowedEffect;
      else
        effect = e.AllowedEffect;

      Point pt = PointToClient(new Point(e.X, e.Y));
      TreeNodeAdv oldHighLightNode = GetNodeAtPoint(pt);
      // The tracker turns the point into a drop position for the node, limited by
      // tracker_QueryAllowedPositionsForNode.
      tracker.SetHighlightNode(oldHighLightNode, pt);

      TreeViewDropPositions dropPosition = tracker.DropPosition;

      // There must be a node under the mouse, and it must not be one of the dragged nodes.
      if (oldHighLightNode != null && (this.currentSourceNodes == null || Array.IndexOf(this.currentSourceNodes, oldHighLightNode) < 0))
      {
        InsertMode insertMode;
        // Maps the drop position to the provider's insert mode. Dropping on the node, or any other
        // position, inserts as a child.
        switch (dropPosition)
        {
          case TreeViewDropPositions.DropBeforeNode:
            insertMode = InsertMode.AboveSibling;
            break;
          case TreeViewDropPositions.DropAfterNode:
            insertMode = InsertMode.BelowSibling;
            break;
          default:
            insertMode = InsertMode.Child;
            break;
        }

        // The provider is asked in the order Move, Copy, Link, and the first allowed effect it
        // accepts wins.
        if ((effect & DragDropEffects.Move) == DragDropEffects.Move && structureProvider.CanMove(e.Data, oldHighLightNode.Tag, insertMode))
        {
          e.Effect = DragDropEffects.Move;

          this.currentEffect = e.Effect;
          base.OnDragOver(e);
          return;
        }
        if ((effect & DragDropEffects.Copy) == DragDropEffects.Copy && structureProvider.CanCopy(e.Data, oldHighLightNode.Tag, insertMode))
        {
          e.Effect = DragDropEffects.Copy;

          this.currentEffect = e.Effect;
          base.OnDragOver(e);
          return;
        }
        if ((effect & DragDropEffects.Link) == DragDropEffects.Link && structureProvider.CanLink(e.Data, oldHighLightNode.Tag, insertMode))
        {
          e.Effect = DragDropEffects.Link;

          this.currentEffect = e.Effect;
          base.OnDragOver(e);
          return;
        }
      }

      // No target node, a dragged node, or a refusal from the provider all give None.
      e.Effect = DragDropEffects.None;

      this.currentEffect = e.Effect;
      base.OnDragOver(e);
    }


    protected override void OnDragDrop(DragEventArgs e)
    {
      if (e == null)
        throw new ArgumentNullException("e");

      base.OnDragDrop(e);

      // Hand hour-glass while updating the tree view
      setWaitCursor();

      // The highlight node and drop position are read before ClearHighlightNode resets them.
      TreeNodeAdv dragHighlightNode = tracker.HighlightNode;
      TreeViewDropPositions dragDropPosition = tracker.DropPosition;
      tracker.ClearHighlightNode();

      if (dragHighlightNode != null && (this.currentSourceNodes == null || Array.IndexOf(this.currentSourceNodes, dragHighlightNode) < 0))
      {
        InsertMode insertMode;
        switch (dragDropPosition)
        {
          case TreeViewDropPositions.DropBeforeNode:
            insertMode = InsertMode.AboveSibling;
            break;
          case TreeViewDropPositions.DropAfterNode:
            insertMode = InsertMode.BelowSibling;
            break;
          default:
            insertMode = InsertMode.Child;
            break;
        }

        // The provider is checked again and then runs the operation that matches the final effect.
        // This method changes no nodes itself.
        if (e.Effect == DragDropEffects.Move)
        {
          if (structureProvider.CanMove(e.Data, dragHighlightNode.Tag, insertMode))
            structureProvider.Move(e.Data, dragHighlightNode.Tag, insertMode);
        }
        else if (e.Effect == DragDropEffects.Copy)
        {
          if (structureProvider.CanCopy(e.Data, dragHighlightNode.Tag, insertMode))
            structureProvider.Copy(e.Data, dragHighlightNode.Tag, insertMode);
        }
        else if (e.Effect == DragDropEffects.Link)
        {
          if (structureProvider.CanLink(e.Data, dragHighlightNode.Tag, insertMode))
            structureProvider.Link(e.Data, dragHighlightNode.Tag, insertMode);
        }
      }
      // Reset for every drop, including drops coming from outside this control.
      this.currentSourceNodes = null;

      resetWaitCursor();
    }

    #endregion

    #region Overlay Icons

    protected override void OnAfterNodePaint(TreeNodeAdvPaintEventArgs e)
    {
      if (e == null)
        throw new ArgumentNullException("e");
      
      base.OnAfterNodePaint(e);

      // An overlay is drawn only when the provider has an overlay list and returns an index inside
      // it. A negative index means no overlay.
      if (structureProvider.OverlayImageList != null)
      {
        TreeNodeAdv node = e.Node;
        int overlayIconIndex = structureProvider.GetOverlayImageIndex(node.Tag);
        if (overlayIconIndex >= 0 && overlayIconIndex < structureProvider.OverlayImageList.Images.Count)
        {
          // The overlay is placed at the state image's x position and the top of the
          // text-and-image bounds, so it covers the node icon.
          Point iconLocation = new Point(node.StateImageX, node.TextAndImageBounds.Y);

          e.Graphics.DrawImage(structureProvider.OverlayImageList.Images[overlayIconIndex], iconLocation);
        }
      }
    }

    #endregion

    #region Events External Interface

    private void UpdateNode(TreeNodeAdv node)
    {
      // Each value is compared first, so unchanged properties are not reassigned.
      string t = structureProvider.GetDisplayName(node.Tag);
      if (node.Text != t)
        node.Text = t;

      int img = structureProvider.GetImageIndex(node.Tag);
      // All three image indices are always set together, so checking only the open index is
      // enough.
      if (node.OpenImgIndex != img)
      {
        node.OpenImgIndex = img;
        node.ClosedImgIndex = img;
        node.NoChildrenImgIndex = img;
      }

      string help = structureProvider.GetToolTipText(node.Tag);
      if (help != node.HelpText)
        node.HelpText = help;

      System.Drawing.Font font = structureProvider.GetFont(node.Tag, this.Font);
      if (font != node.Font)
        node.Font = font;

      System.Drawing.Color col = structureProvider.GetTextColor(node.Tag, this.ForeColor);
      if (node.TextColor != col)
        node.TextColor = col;

      if (this.ShowCheckBoxes)
      {
        System.Windows.Forms.CheckState state = structureProvider.GetCheckState(node.Tag);
        if (node.CheckState != state)
          node.CheckState = state;
      }

      bool enabled = structureProvider.Enabled(node.Tag);
      if (node.Enabled != enabled)
        node.Enabled = enabled;
    }

    /// <summary>
    /// Raised through the handlers given to the provider. The sender must be a registered node
    /// object.
    /// </summary>
    void bindingObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (this.InvokeRequired)
      {
        // Marshals to the UI thread synchronously with the same arguments and returns after the
        // update there.
        this.Invoke(new PropertyChangedEventHandler(bindingObject_PropertyChanged), new object[] { sender, e });
        return;
      }

      TreeNodeAdv node;
      // Unknown senders and the node being edited are ignored.
      if (treeNodeTable.TryGetValue(sender, out node)&& editingNode != node)
      {
        // only update the node's content but not event handlers or treeNodeTable.
        this.BeginUpdate();
        UpdateNode(node);
        this.EndUpdate();
      }
    }

    /// <summary>
    /// The sender is the node object whose child list changed. Child indices in the list match node
    /// indices under that node.
    /// </summary>
    void bindingList_ListChanged(object sender, ListChangedEventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new ListChangedEventHandler(bindingList_ListChanged), new object[] { sender, e });
        return;
      }

      TreeNodeAdv node;
      if(treeNodeTable.TryGetValue(sender, out node))
      {
        // Only an expanded node holds real children, so only it receives incremental changes.
        if(node.Expanded)
        {
          if (e.ListChangedType == ListChangedType.ItemAdded)
          {
            // The new child is read back from the provider at NewIndex and inserted at the same
            // position.
            object child = structureProvider.GetChildren(sender)[e.NewIndex];
            this.AddNode(node.Nodes, child, e.NewIndex);
          }
          else if (e.ListChangedType == ListChangedType.ItemDeleted)
            this.RemoveNode(node.Nodes[e.NewIndex]);
          else if (e.ListChangedType == ListChangedType.ItemChanged)
          {
            object newObject = structureProvider.GetChildren(sender)[e.NewIndex];
            object oldObject = node.Nodes[e.NewIndex].Tag;
            // A different instance at the index replaces the node. With the same instance, a named
            // property change is forwarded as a property change of sender.
            if (newObject != oldObject)
            {
              this.RemoveNode(node.Nodes[e.NewIndex]);
              this.AddNode(node.Nodes, newObject, e.NewIndex);
            }
            else if (e.PropertyDescriptor != null)
              bindingObject_PropertyChanged(sender, new PropertyChangedEventArgs(e.PropertyDescriptor.Name));
          }
          else if (e.ListChangedType == ListChangedType.ItemMoved)
            node.Nodes.Move(e.OldIndex, e.NewIndex, 1);
          else
          {
            //Workaround -> Refresh, clear selection, select previously selected object
            object selectedObject = this.SelectedObject;
            // Any other change type rebuilds all children from the provider. This can drop the
            // selection, so the object selected before is looked up again and reselected if its
            // node still exists.
            this.ClearNodeList(node);
            this.FillNode(node);
            object o;
            TreeNodeAdv n;
            if (selectedObject != null && selectedObject != this.SelectedObject && structureProvider.TryGetNodeObject(selectedObject, out o) && treeNodeTable.TryGetValue(o, out n) && this.SelectedNode != n)
              this.SelectedNode = n;
          }
        }
        else if (node.Nodes.Count == 0 && structureProvider.HasChildren(node.Tag))
          node.Nodes.Add(new TreeNodeAdv());
        else if(node.Nodes.Count > 0 && !structureProvider.HasChildren(node.Tag))
          node.Nodes.Clear();
      }
    }

    #endregion

    #endregion

    #region tracker_QueryAllowedPositionsForNode

    /// <summary>
    /// Tells the tracker where a drop is allowed on the node under the mouse and how tall the edge
    /// zones are that mean before or after.
    /// </summary>
    void tracker_QueryAllowedPositionsForNode(object sender, QueryAllowedPositionsEventArgs e)
    {
      //root folder
      if (object.Equals(this.rootNodeObject, e.HighlightNode.Tag))
      {
        //can drop here, but drop "Drop on Node" mode
        e.AllowedPositions = TreeViewDropPositions.DropOnNode;
        // On the root only a drop onto the node is allowed, so there are no edge zones.
        this.tracker.EdgeSensitivityOnTop = 0;
        this.tracker.EdgeSensitivityAtBottom = 0;
        e.ShowSelectionHighlight = false;
      }
      else if (this.structureProvider.IsLeaf(e.HighlightNode.Tag))
      {
        // A leaf accepts drops before or after it, unless it is one of the dragged nodes, which
        // accepts none.
        if (this.currentSourceNodes == null || Array.IndexOf(this.currentSourceNodes, e.HighlightNode) < 0)
        {
          //leaf item, can drop before or after:
          e.AllowedPositions = TreeViewDropPositions.DropBeforeNode | TreeViewDropPositions.DropAfterNode;
        }
        else
        {
          e.AllowedPositions = TreeViewDropPositions.None;
        }
        // Half the height each way splits the leaf into upper and lower halves. Example: a
        // 20-pixel node gets 10 pixels for before and 10 for after.
        this.tracker.EdgeSensitivityOnTop = e.HighlightNode.Bounds.Height / 2;
        this.tracker.EdgeSensitivityAtBottom = e.HighlightNode.Bounds.Height / 2;
        e.ShowSelectionHighlight = false;
      }
      else
      {
        //allow to drop inside this node:
        e.AllowedPositions = TreeViewDropPositions.DropAfterNode | TreeViewDropPositions.DropBeforeNode | TreeViewDropPositions.DropOnNode;
        // A quarter each way leaves the middle half for dropping into the node. Example: 20 pixels
        // gives 5 before, 10 on the node and 5 after.
        this.tracker.EdgeSensitivityOnTop = e.HighlightNode.Bounds.Height / 4;
        this.tracker.EdgeSensitivityAtBottom = e.HighlightNode.Bounds.Height / 4;
        // The selection highlight shows only for a Copy or Link drop onto the node itself.
        e.ShowSelectionHighlight = (currentEffect == DragDropEffects.Copy || currentEffect == DragDropEffects.Link)
                        && e.NewDropPosition == TreeViewDropPositions.DropOnNode;
      }
    }

    #endregion

    #region Dispose

    protected override void Dispose(bool disposing)
    {
      // Teardown happens whenever disposing is true; components is disposed only when it exists.
      if (disposing)
      {
        // Handlers are detached while the provider is still set, because ClearRegistration calls
        // it. Nulling the table makes a second Dispose skip this step.
        if (this.treeNodeTable != null)
        {
          ClearRegistration();
          this.treeNodeTable = null;
        }

        this.structureProvider = null;
        rootNodeObject = null;

        if (tracker != null)
        {
          // Unsubscribes before disposing, so the tracker holds no reference back to this control.
          // It is disposed only if it implements IDisposable.
          tracker.QueryAllowedPositionsForNode -= new QueryAllowedPositionsEventHandler(tracker_QueryAllowedPositionsForNode);
          (tracker as IDisposable)?.Dispose();
          tracker = null;
        }

        if (components != null)
          components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    #region Windows-Forms-Designer Stuff

    /// <summary>
    /// Loads the layout of the help-text and tooltip controls from resources and turns on owner
    /// drawing of nodes.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyritiaTreeViewAdv));
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      // 
      // helpText
      // 
      this.HelpTextControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.HelpTextControl.Location = ((System.Drawing.Point)(resources.GetObject("SyritiaTreeViewAdv.HelpTextControl.Location")));
      this.HelpTextControl.Name = "helpText";
      this.HelpTextControl.Size = ((System.Drawing.Size)(resources.GetObject("SyritiaTreeViewAdv.HelpTextControl.Size")));
      this.HelpTextControl.TabIndex = ((int)(resources.GetObject("SyritiaTreeViewAdv.HelpTextControl.TabIndex")));
      this.HelpTextControl.Text = resources.GetString("SyritiaTreeViewAdv.HelpTextControl.Text");
      // 
      // SyritiaTreeViewAdv
      // 
      this.OwnerDrawNodes = true;
      // 
      // toolTip
      // 
      this.ToolTipControl.BackColor = System.Drawing.SystemColors.Info;
      this.ToolTipControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.ToolTipControl.Location = ((System.Drawing.Point)(resources.GetObject("SyritiaTreeViewAdv.ToolTipControl.Location")));
      this.ToolTipControl.Name = "toolTip";
      this.ToolTipControl.Size = ((System.Drawing.Size)(resources.GetObject("SyritiaTreeViewAdv.ToolTipControl.Size")));
      this.ToolTipControl.TabIndex = ((int)(resources.GetObject("SyritiaTreeViewAdv.ToolTipControl.TabIndex")));
      this.ToolTipControl.Text = resources.GetString("SyritiaTreeViewAdv.ToolTipControl.Text");
      ((System.ComponentModel.ISupportInitialize)this).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

  }
  #endregion
}
