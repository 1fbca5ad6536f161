/*
 * A UserControl hosts one SyritiaTreeViewAdv (innerTreeView) and exposes it through
 * IStructureViewControl. Most properties and operations forward to the inner tree, while the
 * IStructureProvider translates between model objects and tree node objects in both directions:
 * TryGetNodeObject going in, and GetObject on a node's Tag coming out. Setting StructureProvider
 * links the provider back to this control, and EnsureVisible, IsObjectVisible, CanDelete, Delete,
 * the event handlers and ShowContextMenu dereference StructureProvider without a null check, so it
 * has to be set before they run. Events from the inner tree are raised again as this control's own
 * events, carrying the provider's model object. Key shortcuts run framework commands, and right
 * click or the Apps key lets the provider supply the context menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Syncfusion.Windows.Forms.Tools;

using Syritia.Components;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.UIFramework;

namespace Syritia.ObjectStoreViews
{
    /// <summary>
    /// This component implements a <see cref="StructureTreeViewAdv"/>.
    /// It is used by <see cref="CatalogViewAdv"/> and <see cref="SolutionViewAdv"/> for 
    /// visualizing the tree structure.
    /// </summary>
    public class StructureTreeViewAdv : UserControl, IStructureViewControl
    {
        /// <summary>
        /// All events use this control as sender, not the inner tree. The object arguments come
        /// from the provider.
        /// </summary>
        public event EventHandler<StructureViewEventArgs> SelectedObjectChanged;
        /// <summary>
        /// Raised by the double-click handler for the node under the mouse; when no node is there,
        /// nothing is raised.
        /// </summary>
        public event EventHandler<StructureViewEventArgs> DoubleClickObject;
        /// <summary>
        /// Raised after a check change, except when the node's CheckState ends up Indeterminate.
        /// </summary>
        public event EventHandler<StructureViewEventArgs> ObjectChecked;
        /// <summary>
        /// Raised on a drop onto a node; the drag data is not passed, only the target node's object
        /// and its selected and checked state.
        /// </summary>
        public event EventHandler<StructureViewEventArgs> DropTargetSelected;

        #region Constructors
        /// <summary>
        /// AutoScrolling is set after InitializeComponent because innerTreeView is created there;
        /// setting it earlier would hit a null field.
        /// </summary>
        public StructureTreeViewAdv()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Make it work like the windows explorer and allow hidden 
            // scrolling while loading nodes.
            innerTreeView.AutoScrolling = ScrollBars.Both;
        }
 
        #endregion

        #region Properties
 
        /// <summary>
        /// Gets/sets the structure provider plugin dll.
        /// </summary>
        public IStructureProvider StructureProvider
        {
            get
            {
                // No local copy of the provider is kept; the inner tree is the only owner of the
                // reference.
                return innerTreeView.StructureProvider;
            }
            set
            {
                // Setting null clears only the inner tree's reference; the back-link is set for
                // non-null values only.
                innerTreeView.StructureProvider = value;

                // link the structure provider back to this control.
                // This is necessary for calling LoadChildren from the structure provider
                if (value != null)
                    value.Control = this;
            }
        }

        /// <summary>
        /// Gets/sets a value that indicates if multiple nodes can be selected instead of only one node.
        /// </summary>
        [Description("Indicates if multi selection is allowed.")]
        public bool AllowMultiSelection
        {
            get
            {
                // Every mode other than Single counts as multi selection, so MultiSelectSameLevel
                // also reads as true.
                return this.innerTreeView.SelectionMode != TreeSelectionMode.Single;
            }
            set
            {
                // True maps to MultiSelectAll, so setting true after SelectionMode was
                // MultiSelectSameLevel widens it to MultiSelectAll; false maps to Single.
                this.innerTreeView.SelectionMode = value ? TreeSelectionMode.MultiSelectAll : TreeSelectionMode.Single;
            }
        }

        /// <summary>
        /// Gets/sets a value that indicates if drag and drop is allowed. 
        /// </summary>
        public override bool AllowDrop
        {
            get
            {
                // The override forwards to the inner tree, so the this.AllowDrop = true in
                // InitializeComponent lands on innerTreeView, where the DragDrop handler is
                // attached.
                return this.innerTreeView.AllowDrop;
            }
            set
            {
                this.innerTreeView.AllowDrop = value;
            }
        }

        /// <summary>
        /// Gets the root node. 
        /// </summary>
        [Browsable(false)]
        public object RootObject
        {
            get
            {
                return innerTreeView.RootObject;
            }
            set
            {
                innerTreeView.RootObject = value;
            }
        }

        /// <summary>
        /// Gets the currently selected node (parent node for multi selection).
        /// For multiselection, it is the last selected node.
        ///
        /// The parent node of the selected node.
        /// </summary>
        [Browsable(false)]
        public object SelectedObject
        {
            get
            {
                // With multi selection this is whatever single object the inner tree reports; the
                // full set comes from SelectedObjects.
                return innerTreeView.SelectedObject;
            }
            set
            {
                innerTreeView.SelectedObject = value;
            }
        }

        /// <summary>
        /// Get a list of all selected nodes.
        /// </summary>
        [Browsable(false)]
        public System.Collections.IEnumerable SelectedObjects
        {
            get
            {
                return innerTreeView.SelectedObjects;
            }
        }

        /// <summary>
        /// Get a list of all selected nodes.
        /// </summary>
        [Browsable(false)]
        public System.Collections.IEnumerable CheckedObjects
        {
            get
            {
                return innerTreeView.CheckedObjects;
            }
        }

        /// <summary>
        /// Gets/sets a value that indicates if check boxes will be shown for the nodes.
        /// </summary>
        // Mainly for controlpoint selection
        [Description("Indicates if check boxes will be shown for the nodes.")]
        public bool ShowCheckBoxes
        {
            get
            {
                return this.innerTreeView.ShowCheckBoxes;
            }

            set
            {
                this.innerTreeView.ShowCheckBoxes = value;
            }
        }

        /// <summary>
        /// Get/set value indicating whether the root node should be shown. Per default RootObjects are shown.
        /// </summary>
        public bool ShowRoot
        {
            get
            {
                return innerTreeView.ShowRoot;
            }
            set
            {
                innerTreeView.ShowRoot = value;
            }
        }

        #endregion

        #region Operations
 
        /// <summary>
        /// Clears the tree.
        /// </summary>
        public void ClearTree()
        {
            // Only the inner tree is cleared; RootObject and the provider are not reset here.
            innerTreeView.ClearTree();
        }

        /// <summary>
        /// Scrolls the specified child node into view.
        /// Expands parent node, if necessary.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="child"></param>
        /// <exception cref="System.ArgumentNullException">Thrown when parent is null.</exception>
        /// <exception cref="System.ArgumentException">Thrown when parent node is not visible.</exception>
        public void EnsureVisible(object parent, object child)
        {
            // Only parent is checked for null; child goes to TryGetNodeObject unchecked.
            if (parent == null)
                throw new System.ArgumentNullException("parent");

            object parentNodeObject;

            // Convert model object to node
            if (StructureProvider.TryGetNodeObject(parent, out parentNodeObject))
            {
                // Reached only when the provider maps parent to a node object; otherwise the
                // method returns without error. A mapped parent that GetNode cannot find raises
                // ArgumentException.
                TreeNodeAdv parentNode = innerTreeView.GetNode(parentNodeObject);
                if (parentNode == null)
                    throw new System.ArgumentException("Parent is not visible.", "parent");

                // Expansion comes before the child lookup so that a child node which exists only
                // after the parent is expanded can be found by GetNode.
                if (parentNode.Expanded == false)
                    parentNode.Expand();

                object childNodeObject;

                // Convert model object to node
                if (StructureProvider.TryGetNodeObject(child, out childNodeObject))
                {
                    // An unmappable or missing child is silently ignored; the parent stays
                    // expanded.
                    TreeNodeAdv node = innerTreeView.GetNode(childNodeObject);
                    if (node != null)
                        node.BringIntoView();
                }
            }
        }

        /// <summary>
        /// Checks if the object node is visible.
        /// </summary>
        /// <param name="obj">Object to check</param>
        /// <returns>True if visible, false otherwise.</returns>
        public bool IsObjectVisible(object obj)
        {
            // Starts false, so a null object, an object the provider cannot map, or a node not
            // found all give false.
            var visible = false;

            object nodeObject;
            if (obj != null && StructureProvider.TryGetNodeObject(obj, out nodeObject))
            {
                // IsVisible comes from the tree node, so a node under a collapsed parent can exist
                // and still report false.
                var node = innerTreeView.GetNode(nodeObject);
                if (node != null)
                    visible = node.IsVisible;
            }

            return visible;
        }

        /// <summary>
        /// Suspends drawing of the TreeView until <see cref="EndUpdate"/> is called.
        /// Recommend to call this method before making multiple changes that affect this TreeView
        /// and <see cref="EndUpdate"/> afterwards in order to improve performance.
        /// </summary>
        public void BeginUpdate()
        {
            // Calls must be paired with EndUpdate.
            innerTreeView.BeginUpdate();
        }

        /// <summary>
        /// Ends suspended drawing. Starts new drawing.
        /// </summary>
        public void EndUpdate()
        {
            innerTreeView.EndUpdate();
        }

        /// <summary>
        /// Gets/sets the selection mode of the tree nodes. Passes through to 
        /// the TreeView.
        /// </summary>
        public StructureViewSelectionMode SelectionMode
        {
            get
            {
                // The default branch covers MultiSelectAll and any other TreeSelectionMode, all of
                // which are reported as MultiSelectAll.
                switch (innerTreeView.SelectionMode)
                {
                    case TreeSelectionMode.Single:
                        return StructureViewSelectionMode.Single;
                    case TreeSelectionMode.MultiSelectSameLevel:
                        return StructureViewSelectionMode.MultiSelectSameLevel;
                    default:
                        return StructureViewSelectionMode.MultiSelectAll;

                }
            }
            set
            {
                // The default branch turns MultiSelectAll and any unlisted enum value into
                // TreeSelectionMode.MultiSelectAll.
                switch (value)
                {
                    case StructureViewSelectionMode.Single:
                        innerTreeView.SelectionMode = TreeSelectionMode.Single;
                        break;
                    case StructureViewSelectionMode.MultiSelectSameLevel:
                        innerTreeView.SelectionMode = TreeSelectionMode.MultiSelectSameLevel;
                        break;
                    default:
                        innerTreeView.SelectionMode = TreeSelectionMode.MultiSelectAll;
                        break;
                }
            }
        }

        /// <summary>
        /// Gets/Sets the context menu name of the ContextMenu
        /// that is displayed on right click of this control.
        /// </summary>
        /// <remarks>
        /// Is used if the <see cref="StructureProvider"/> does 
        /// not return a context menu.
        /// </remarks>
        public string ContextMenuName
        {
            get
            {
                // Stored only here; ShowContextMenu reads it to decide whether a named menu is
                // fetched.
                return contextMenuName;
            }
            set
            {
                contextMenuName = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the control's context menu shall
        /// support disabled entries.
        /// </summary>
        public bool SupportEnabling
        {
            get
            {
                // Constant: this control declares disabled context menu entries as supported.
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the control's context menu
        /// shall support Tri-State checkboxes.
        /// </summary>
        public bool SupportTriState
        {
            get
            {
                // Constant: tri-state check boxes are declared as supported.
                return true;
            }
        }

        /// <summary>
        /// Update the view. For example, repaint.
        /// </summary>
        public void UpdateView()
        {
            this.innerTreeView.UpdateView();
        }

        /// <summary>
        /// Returns the Object under the current mouse position
        /// null if no object.
        /// </summary>
        /// <returns></returns>
        public object GetObjectAtMousePosition()
        {
            object obj = null;
            // The screen mouse position is converted to this control's client coordinates but
            // hit-tested on the inner tree, which matches only while the inner tree sits at this
            // control's origin.
            Point p = this.PointToClient(new Point(Control.MousePosition.X, Control.MousePosition.Y));
            TreeNodeAdv node = this.innerTreeView.GetNodeAtPoint(p);
            if (node != null)
            {
                // The node's Tag goes to the provider, which returns the model object; no node
                // gives null.
                obj = this.innerTreeView.StructureProvider.GetObject(node.Tag);
            }
            return obj;
        }

        /// <summary>
        /// Edits the label of the currently selected tree node.
        /// </summary>
        public void BeginLabelEdit()
        {
            // Without a selected node nothing happens; LabelEdit is enabled in
            // InitializeComponent.
            if (this.innerTreeView.SelectedNode != null)
            {
                this.innerTreeView.BeginEdit();
            }
        }

        public void Expand(object obj)
        {
            // From another thread the call is sent synchronously to the UI thread with Invoke; the
            // repeated call then finds InvokeRequired false and does the work.
            if (this.innerTreeView.InvokeRequired)
            {
                this.innerTreeView.Invoke(new Action<object>(Expand), obj);
                return;
            }

            if (obj != null)
            {
                // obj goes straight to GetNode without TryGetNodeObject, unlike EnsureVisible, so
                // callers must pass a node object and not a model object.
                var node = this.innerTreeView.GetNode(obj);
                if (node != null)
                {
                    if (node.Expanded == false)
                        node.Expand();
                }
            }
        }

        public void ExpandAll(object obj)
        {
            if (this.innerTreeView.InvokeRequired)
            {
                this.innerTreeView.Invoke(new Action<object>(ExpandAll), obj);
                return;
            }

            if (obj != null)
            {
                // Same lookup as Expand, but ExpandAll opens the whole subtree below the node.
                var node = this.innerTreeView.GetNode(obj);
                if (node != null)
                    node.ExpandAll();
            }
        }

        public bool CanDelete()
        {
            // In Single mode with no selected node the method falls through and returns true. In
            // multi mode an empty selection also returns true, and the first node the provider
            // refuses returns false at once. For example, with three nodes selected where the
            // second is refused, the third is never asked.
            if (this.innerTreeView.SelectionMode == TreeSelectionMode.Single)
            {
                if (this.innerTreeView.SelectedNode != null)
                    return StructureProvider.CanDelete(this.innerTreeView.SelectedNode.Tag);
            }
            else
            {
                foreach (TreeNodeAdv node in this.innerTreeView.SelectedNodes)
                {
                    if (!StructureProvider.CanDelete(node.Tag))
                        return false;
                }
            }

            return true;
        }

        public void Delete()
        {
            // Nothing here asks CanDelete first; each selected node's Tag is passed to the
            // provider's Delete in selection order.
            if (this.innerTreeView.SelectionMode == TreeSelectionMode.Single)
            {
                if (this.innerTreeView.SelectedNode != null)
                    StructureProvider.Delete(this.innerTreeView.SelectedNode.Tag);
            }
            else
            {
                foreach (TreeNodeAdv node in this.innerTreeView.SelectedNodes)
                {
                    StructureProvider.Delete(node.Tag);
                }
            }
        }
 
        #endregion
 
        #region Event Handler
        
        private void innerTreeViewAdv_AfterCheck(object sender, TreeNodeAdvEventArgs e)
        {
            // Indeterminate is skipped, so tri-state changes that end in a partial state are not
            // reported; the event carries the node's Checked value and selection.
            if (this.ObjectChecked != null && e.Node.CheckState != CheckState.Indeterminate)
            {
                this.ObjectChecked.Invoke(this, new StructureViewEventArgs(StructureProvider.GetObject(e.Node.Tag), e.Node.IsSelected, e.Node.Checked));
            }
        }

        private void innerTreeViewAdv_AfterSelect(object sender, EventArgs e)
        {
            // FocusedNode decides the selected and checked flags, while the object sent with the
            // event is read from SelectedObject later in OnSelectedObjectChanged.
            TreeNodeAdv node = innerTreeView.FocusedNode;

            bool isSelected = node != null;
            bool isChecked = (node != null && node.Checked);
            // BeginInvoke delays the event until the current message is done, so handlers run
            // after the tree has finished its selection change. BeginInvoke throws without a
            // window handle, hence the direct call in that case.
            if (this.IsHandleCreated)
                this.BeginInvoke(new Action<bool, bool>(OnSelectedObjectChanged), isSelected, isChecked);
            else
                this.OnSelectedObjectChanged(isSelected, isChecked);
        }

        private void innerTreeViewAdv_MouseClick(object sender, MouseEventArgs e)
        {
            // Only the right button with a non-empty selection opens the menu; e.Location is
            // relative to the inner tree and is passed on as is.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if (this.innerTreeView.SelectedNode != null || this.innerTreeView.SelectedNodes.Count > 0)
                {
                    if (this.IsHandleCreated)
                        this.BeginInvoke(new Action<int, int>(ShowContextMenu), e.Location.X, e.Location.Y);
                    else
                        ShowContextMenu(e.Location.X, e.Location.Y);
                }
            }
        }

        private void innerTreeViewAdv_DoubleClick(object sender, EventArgs e)
        {
            // Same hit test as GetObjectAtMousePosition; the provider lookup runs even when nobody
            // subscribes to DoubleClickObject.
            Point p = this.PointToClient(new Point(Control.MousePosition.X, Control.MousePosition.Y));
            TreeNodeAdv node = innerTreeView.GetNodeAtPoint(p);
            if (node != null)
            {
                object treeObject = StructureProvider.GetObject(node.Tag);
                if (this.DoubleClickObject != null)
                {
                    this.DoubleClickObject.Invoke(this, new StructureViewEventArgs(treeObject, node.IsSelected, node.Checked));
                }
            }
        }

        private void innerTreeViewAdv_DragDrop(object sender, DragEventArgs e)
        {
            if (this.DropTargetSelected != null)
            {
                // DragEventArgs gives screen coordinates, so they are converted before the hit
                // test; a drop beside any node raises nothing.
                Point p = this.PointToClient(new Point(e.X, e.Y));
                TreeNodeAdv node = innerTreeView.GetNodeAtPoint(p);
                if (node != null)
                {
                    var treeObject = StructureProvider.GetObject(node.Tag);
                    this.DropTargetSelected.Invoke(this, new StructureViewEventArgs(treeObject, node.IsSelected, node.Checked));
                }
            }
        }

        private void innerTreeView_KeyDown(object sender, KeyEventArgs e)
        {

            // Allowed: Ctrl with Z, Y, C, Insert, V, X or A, Shift+Insert, and plain Delete; any
            // other modifier mix is ignored. Ctrl+A passes this filter but has no case below, so
            // oCmd stays null and nothing runs.
            if ((e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.Z) ||
                (e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.Y) ||
                (e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.C) ||
                (e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.Insert) ||
                (e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.V) ||
                (!e.Control && e.Shift && !e.Alt && e.KeyCode == Keys.Insert) ||
                (e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.X) ||
                (e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.A) ||
                (!e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.Delete)
                )
            {
                CommandInfo oCmd = null;
                switch (e.KeyCode)
                {
                    case Keys.Z:
                        if (CommandManager.Contains("Edit.Undo"))
                        {
                            oCmd = CommandManager.GetCommandInfo("Edit.Undo");
                        }
                        break;
                    case Keys.Y:
                        if (CommandManager.Contains("Edit.Redo"))
                        {
                            oCmd = CommandManager.GetCommandInfo("Edit.Redo");
                        }
                        break;
                    case Keys.C:
                        if (CommandManager.Contains("Edit.Copy"))
                        {
                            oCmd = CommandManager.GetCommandInfo("Edit.Copy");
                        }
                        break;
                    case Keys.V:
                        if (CommandManager.Contains("Edit.Paste"))
                        {
                            oCmd = CommandManager.GetCommandInfo("Edit.Paste");
                        }
                        break;
                    case Keys.Insert:
                        // The filter never lets Ctrl and Shift through together, so Ctrl+Insert
                        // maps to Copy and Shift+Insert to Paste.
                        if (e.Control && CommandManager.Contains("Edit.Copy"))
                            oCmd = CommandManager.GetCommandInfo("Edit.Copy");
                        if (e.Shift && CommandManager.Contains("Edit.Paste"))
                            oCmd = CommandManager.GetCommandInfo("Edit.Paste");
                        break;
                    case Keys.X:
                        if (CommandManager.Contains("Edit.Cut"))
                        {
                            oCmd = CommandManager.GetCommandInfo("Edit.Cut");
                        }
                        break;
                    case Keys.Delete:
                        if (CommandManager.Contains("Edit.Delete"))
                        {
                            oCmd = CommandManager.GetCommandInfo("Edit.Delete");
                        }
                        break;
                }
                // A key whose command is not registered leaves oCmd null and the key goes on
                // unhandled.
                if (oCmd != null)
                {
                    try
                    {
                        string windowContext = string.Empty;
                        Control context = null;
                        // The focused framework window supplies the window context and its
                        // control; without it an empty context string and a null control go to the
                        // command.
                        IContext frameworkContext = UIFramework.GetContext("Syritia.UIFramework.FocusedFrameworkWindow");
                        if (frameworkContext != null && frameworkContext.Value != null)
                        {
                            // This is a direct cast, so a context value that is not an
                            // IFrameworkWindow2 throws InvalidCastException. Only
                            // SyritiaCommandNotInstalledException is caught below.
                            IFrameworkWindow2 oWin = (IFrameworkWindow2)frameworkContext.Value;

                            windowContext = oWin.WindowContext;
                            context = oWin.Control as Control;
                        }

                        // The command runs only when its state is Enabled, and only then is
                        // e.Handled set, so a disabled command leaves the key to the tree's
                        // default handling.
                        if (oCmd.GetCommandState(windowContext, context) == CommandStates.Enabled)
                        {
                            oCmd.Execute(windowContext, context);
                            e.Handled = true;
                        }
                    }
                    catch (SyritiaCommandNotInstalledException ex)
                    {
                        // Only a not-installed command is caught and traced; any other exception
                        // from the command propagates to the caller of the key event.
                        Trace.TraceError(ex.Message);
                    }
                }
            }

            // Checked apart from the shortcut block, so the Apps key works with any modifiers. The
            // position uses Location, for example Location (10,20) and size 200×300 give
            // (110,120).
            if (e.KeyValue == (int)Keys.Apps)
            {
                if (this.innerTreeView.SelectedNode != null || this.innerTreeView.SelectedNodes.Count > 0)
                {
                    this.ShowContextMenu(this.Location.X + (this.Width / 2), this.Location.Y + (this.Height / 3));
                }
            }
        }

        #endregion
 
        #region Members

        private string contextMenuName;

        /// <summary>
        /// Filled on first use by the CommandManager property.
        /// </summary>
        private ISyritiaCommandManager commandManager;

        /// <summary>
        /// Filled on first use by the UIFramework property.
        /// </summary>
        private IUIFramework2 uiFramework;

        #endregion

        #region Properties			
 
        /// <summary>
        /// Provides access to the UI framework service.
        /// </summary>
        private IUIFramework2 UIFramework
        {
            get
            {
                // Fetched lazily from GetService; if the service is missing the field stays null
                // and each access asks again.
                if (this.uiFramework == null)
                    this.uiFramework = (IUIFramework2)this.GetService(typeof(IUIFramework2));

                return this.uiFramework;
            }
        }

        /// <summary>
        /// Provides access to the command manager service.
        /// </summary>
        private ISyritiaCommandManager CommandManager
        {
            get
            {
                // Same lazy pattern; callers in the key handler use the result without a null
                // check.
                if (this.commandManager == null)
                    this.commandManager = (ISyritiaCommandManager)this.GetService(typeof(ISyritiaCommandManager));

                return this.commandManager;
            }
        }
             
        #endregion

        #region Operations
 
        /// <summary>
        /// Called when the context menu is shown.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void ShowContextMenu(int x, int y)
        {
            // A non-empty ContextMenuName fetches that menu from the context menu manager, and a
            // missing manager throws ServiceNotFoundException. Otherwise null is offered. The
            // provider then returns the menu to show, possibly the offered one, another one, or
            // null, in which case nothing is shown.
            ISyritiaContextMenu2 menu;
            
            // Evaluate whether to use context menu of tree view or that of
            // the plugin
            if (!string.IsNullOrEmpty(this.contextMenuName))
            {
                ISyritiaContextMenuManager2 manager = this.GetService(typeof(ISyritiaContextMenuManager2)) as ISyritiaContextMenuManager2;
                if (manager == null)
                    throw new ServiceNotFoundException(typeof(ISyritiaContextMenuManager2).FullName);

                menu = manager.GetContextMenu(contextMenuName);
            }
            else
                menu = null;

            var providedMenu = StructureProvider.OnShowContextMenu(this.CreateSelectionObject(), menu);
            if (providedMenu != null)
                providedMenu.Show(this, x, y);
        }

        /// <summary>
        /// Create selection object from current tree view selection.
        /// </summary>
        /// <returns></returns>
        private ISelectedObject CreateSelectionObject()
        {
            // SelectedObjects is copied into a list. More than one object yields a selection
            // holding the list plus SelectedObject as the main item; zero or one yields only
            // SelectedObject. For example, three selected nodes give a list of three.
            var selectedObjects = new List<object>();
            foreach (var item in this.SelectedObjects)
            {
                selectedObjects.Add(item);
            }

            if (selectedObjects.Count > 1)
                return new SelectionObject(selectedObjects, this.innerTreeView.SelectedObject);
            return new SelectionObject(this.innerTreeView.SelectedObject);
        }

        private void OnSelectedObjectChanged(bool isSelected, bool isChecked)
        {
            if (this.SelectedObjectChanged != null)
            {
                // SelectedObject is read when the deferred call runs, not when AfterSelect fired.
                this.SelectedObjectChanged.Invoke(this, new StructureViewEventArgs(this.innerTreeView.SelectedObject, isSelected, isChecked));
            }
        }
 
        #endregion

        #region Destructor

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds designer-created components; the inner tree is a child control and
            // is disposed by the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
    
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Syncfusion.Windows.Forms.Tools.TreeNodeAdvStyleInfo treeNodeAdvStyleInfo = new Syncfusion.Windows.Forms.Tools.TreeNodeAdvStyleInfo();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StructureTreeViewAdv));
            this.innerTreeView = new SyritiaTreeViewAdv();
            ((System.ComponentModel.ISupportInitialize)(this.innerTreeView)).BeginInit();
            this.SuspendLayout();
            // 
            // innerTreeView
            // 
            this.innerTreeView.AllowDrop = true;
            treeNodeAdvStyleInfo.EnsureDefaultOptionedChild = true;
            this.innerTreeView.BaseStylePairs.AddRange(((new Syncfusion.Windows.Forms.Tools.StyleNamePair[] {
            new Syncfusion.Windows.Forms.Tools.StyleNamePair("Standard", treeNodeAdvStyleInfo)})));
            this.innerTreeView.Border3DStyle = System.Windows.Forms.Border3DStyle.Flat;
            this.innerTreeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.innerTreeView, "innerTreeView");
            this.innerTreeView.DragOnText = false;
            this.innerTreeView.HelpTextControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.innerTreeView.HelpTextControl.Location = ((System.Drawing.Point)(resources.GetObject("innerTreeView.HelpTextControl.Location")));
            this.innerTreeView.HelpTextControl.Name = "helpText";
            this.innerTreeView.HelpTextControl.Size = ((System.Drawing.Size)(resources.GetObject("innerTreeView.HelpTextControl.Size")));
            this.innerTreeView.HelpTextControl.TabIndex = ((int)(resources.GetObject("innerTreeView.HelpTextControl.TabIndex")));
            this.innerTreeView.HelpTextControl.Text = resources.GetString("innerTreeView.HelpTextControl.Text");
            this.innerTreeView.HideSelection = false;
            this.innerTreeView.LabelEdit = true;
            this.innerTreeView.Name = "innerTreeView";
            this.innerTreeView.OwnerDrawNodes = true;
            this.innerTreeView.RootObject = null;
            this.innerTreeView.SelectedObject = null;
            this.innerTreeView.SelectionMode = Syncfusion.Windows.Forms.Tools.TreeSelectionMode.MultiSelectAll;
            this.innerTreeView.StructureProvider = null;
            this.innerTreeView.ToolTipControl.BackColor = System.Drawing.SystemColors.Info;
            this.innerTreeView.ToolTipControl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.innerTreeView.ToolTipControl.Location = ((System.Drawing.Point)(resources.GetObject("innerTreeView.ToolTipControl.Location")));
            this.innerTreeView.ToolTipControl.Name = "toolTip";
            this.innerTreeView.ToolTipControl.Size = ((System.Drawing.Size)(resources.GetObject("innerTreeView.ToolTipControl.Size")));
            this.innerTreeView.ToolTipControl.TabIndex = ((int)(resources.GetObject("innerTreeView.ToolTipControl.TabIndex")));
            this.innerTreeView.ToolTipControl.Text = resources.GetString("innerTreeView.ToolTipControl.Text");
            this.innerTreeView.AfterSelect += new System.EventHandler(this.innerTreeViewAdv_AfterSelect);
            this.innerTreeView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.innerTreeViewAdv_MouseClick);
            this.innerTreeView.AfterCheck += new Syncfusion.Windows.Forms.Tools.TreeNodeAdvEventHandler(this.innerTreeViewAdv_AfterCheck);
            this.innerTreeView.DoubleClick += new System.EventHandler(this.innerTreeViewAdv_DoubleClick);
            this.innerTreeView.DragDrop += new System.Windows.Forms.DragEventHandler(this.innerTreeViewAdv_DragDrop);
            this.innerTreeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.innerTreeView_KeyDown);
            // 
            // StructureTreeViewAdv
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.innerTreeView);
            this.Name = "StructureTreeViewAdv";
            ((System.ComponentModel.ISupportInitialize)(this.innerTreeView)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Created in InitializeComponent; every forwarding member and handler works on this one
        /// instance.
        /// </summary>
        private SyritiaTreeViewAdv innerTreeView;

        /// <summary>
        /// The interface events forward to the UserControl's own events, so subscribers are
        /// attached to this control and not to the inner tree.
        /// </summary>
        event EventHandler IStructureViewControl.Load
        {
            add { Load += value; }
            remove { Load -= value; }
        }

        event EventHandler IStructureViewControl.VisibleChanged
        {
            add { VisibleChanged += value; }
            remove { VisibleChanged -= value; }
        }

        event EventHandler IStructureViewControl.Enter
        {
            add { Enter += value; }
            remove { Enter -= value; }
        }

        /// <summary>
        /// Forwards to this control's BorderStyle; the inner tree keeps its own BorderStyle.None
        /// from InitializeComponent.
        /// </summary>
        BorderStyle IStructureViewControl.BorderStyle
        {
            get
            {
                return BorderStyle;
            }
            set
            {
                BorderStyle = value;
            }
        }

        /// <summary>
        /// Forwards to this control's Visible.
        /// </summary>
        bool IStructureViewControl.Visible
        {
            get
            {
                return Visible;
            }
            set
            {
                Visible = value;
            }
        }

        #endregion
    }
}
