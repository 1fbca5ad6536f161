using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.UIFramework;

namespace Syritia.ObjectStoreUI.Views
{
    /// <summary>
    /// Represents the tree view implementation of the <see cref = "IStructureViewControl"/> interface.
    /// </summary>
    public class StructureTreeView : UserControl, IStructureViewControl
    {
        private string contextMenuName = null;
        private ISyritiaCommandManager commandManager = null;
        private IUIFramework2 uiFramework = null;
        private IContainer components = null;
        private SyritiaTreeView innerTreeView;

        /// <summary>
        /// Resolved from the control's site on first use and then cached. A null result is not
        /// cached, so the lookup repeats on each access until the service is available.
        /// </summary>
        private IUIFramework2 UIFramework
        {
            get
            {
                if (uiFramework == null)
                {
                    uiFramework = (IUIFramework2)GetService(typeof(IUIFramework2));
                }
                return uiFramework;
            }
        }

        /// <summary>
        /// Gets the <see cref = "ISyritiaCommandManager"/>.
        /// </summary>
        private ISyritiaCommandManager CommandManager
        {
            // Same lazy lookup as UIFramework. The key handler calls into this result directly, so
            // the service must be reachable through the site before any shortcut key is handled.
            get
            {
                if (commandManager == null)
                {
                    commandManager = (ISyritiaCommandManager)GetService(typeof(ISyritiaCommandManager));
                }
                return commandManager;
            }
        }

        /// <summary>
        /// Lets Expand and ExpandAll call themselves again on the UI thread through Control.Invoke.
        /// </summary>
        private delegate void ExpandHandler(object obj);

        /// <summary>
        /// Occurs when the selected objects have been changed.
        /// </summary>
        public event EventHandler<StructureViewEventArgs> SelectedObjectChanged;

        /// <summary>
        /// Occurs when node in the structure view is double clicked.
        /// </summary>
        public event EventHandler<StructureViewEventArgs> DoubleClickObject;

        /// <summary>
        /// Occurs when one or more objects are checked.
        /// </summary>
        public event EventHandler<StructureViewEventArgs> ObjectChecked;

        /// <summary>
        /// Occurs when the drop target has been selected.
        /// </summary>
        public event EventHandler<StructureViewEventArgs> DropTargetSelected;

        #region IStructureViewControl Members

        /// <summary>
        /// These explicit members forward to the UserControl's own events and properties. Interface
        /// users therefore subscribe to this control, not to the inner tree view.
        /// </summary>
        event EventHandler IStructureViewControl.Load
        {
            add
            {
                this.Load += value;
            }
            remove
            {
                this.Load -= value;
            }
        }

        event EventHandler IStructureViewControl.VisibleChanged
        {
            add
            {
                this.VisibleChanged += value;
            }
            remove
            {
                this.VisibleChanged -= value;
            }
        }

        event EventHandler IStructureViewControl.Enter
        {
            add
            {
                this.Enter += value;
            }
            remove
            {
                this.Enter -= value;
            }
        }

        BorderStyle IStructureViewControl.BorderStyle
        {
            get
            {
                return this.BorderStyle;
            }
            set
            {
                this.BorderStyle = value;
            }
        }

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

        /// <summary>
        /// Initializes a new instance of the <see cref = "StructureTreeView"/> class.
        /// </summary>
        public StructureTreeView()
        {
            // The inner tree view is created here, and every forwarding member depends on it.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the <see cref ="IStructureProvider"/> for the <see cref = "StructureTreeView"/>.
        /// </summary>
        public IStructureProvider StructureProvider
        {
            get
            {
                return innerTreeView.StructureProvider;
            }
            set
            {
                // The provider receives this wrapper as its Control, not the inner tree view.
                // Assigning null clears the inner tree's provider but leaves the old provider's
                // Control pointing here.
                innerTreeView.StructureProvider = value;
                if (value != null)
                {
                    value.Control = this;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether drag and drop is enabled.
        /// </summary>
        /// <value><c>true</c> if drag and drop is enabled; otherwise, <c>false</c>.</value>
        public override bool AllowDrop
        {
            get
            {
                return innerTreeView.AllowDrop;
            }
            set
            {
                innerTreeView.AllowDrop = value;
            }
        }

        /// <summary>
        /// Gets or sets the root object for the <see cref = "StructureTreeView"/>.
        /// </summary>
        /// <value>The root object.</value>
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
        /// Gets or sets a selected object in the <see cref = "StructureTreeView"/>.
        /// </summary>
        [Browsable(false)]
        public object SelectedObject
        {
            get
            {
                return innerTreeView.SelectedObject;
            }
            set
            {
                innerTreeView.SelectedObject = value;
            }
        }

        /// <summary>
        /// Gets an enumerator of <see cref = "SelectedObject"/>s in the <see cref = "StructureTreeView"/>.
        /// </summary>
        public IEnumerable SelectedObjects
        {
            // Selection mode is always Single, so this yields at most one object, and nothing when
            // no node is selected. As an iterator, it reads the selection again on each
            // enumeration.
            get
            {
                if (innerTreeView.SelectedObject != null)
                {
                    yield return innerTreeView.SelectedObject;
                }
            }
        }

        /// <summary>
        /// Gets an enumerator of checked objects in the <see cref = "StructureTreeView"/>.
        /// </summary>
        [Browsable(false)]
        public IEnumerable CheckedObjects
        {
            get
            {
                return innerTreeView.CheckedObjects;
            }
        }

        /// <summary>
        /// Gets or sets an indication of whether check boxes are displayed next to nodes in the <see cref = "StructureTreeView"/>.
        /// </summary>
        [Description("Indicates if check boxes will be shown for the nodes.")]
        public bool ShowCheckBoxes
        {
            get
            {
                return innerTreeView.ShowCheckBoxes;
            }
            set
            {
                innerTreeView.ShowCheckBoxes = value;
            }
        }

        /// <summary>
        /// Gets or sets an indication of whether the root node is displayed in the <see cref = "StructureTreeView"/>.
        /// </summary>
        [Description("Indicates whether the root object is shown.")]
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

        /// <summary>
        /// Gets an indication of whether altering the enabled state of the tree view control is supported.
        /// </summary>
        /// <value>The value is <c>false</c>.</value>
        public bool SupportEnabling
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets an indication of whether tri-state option is supported.
        /// </summary>
        /// <value>The value is <c>false</c>.</value>
        public bool SupportTriState
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Clears all objects from the tree view.
        /// </summary>
        public void ClearTree()
        {
            innerTreeView.ClearTree();
        }

        /// <summary>
        /// Ensures that the specified child object is visible, by expanding the specified parent.
        /// </summary>
        /// <param name="parent">The object to expand.</param>
        /// <param name="child">The child object to show.</param>
        /// <exception cref = "ArgumentNullException"><paramref name = "parent"/> is <c>null</c>.</exception>
        /// <exception cref = "ArgumentException"><paramref name = "parent"/> is not visible.</exception>
        public void EnsureVisible(object parent, object child)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            object nodeObject;
            // If the provider has no node object for parent, the call does nothing and throws
            // nothing. ArgumentException is thrown only when a node object exists but has no tree
            // node.
            if (this.StructureProvider.TryGetNodeObject(parent, out nodeObject))
            {
                TreeNode parentNode = this.innerTreeView.GetNode(nodeObject);
                if (parentNode == null)
                {
                    throw new ArgumentException("Parent is not visible.", "parent");
                }
                // The parent is expanded first, so the lookup for the child's node happens after
                // the expansion.
                if (!parentNode.IsExpanded)
                {
                    parentNode.Expand();
                }
                object childNodeObject;
                // A child that cannot be mapped, or that has no tree node, is skipped silently,
                // and only the parent ends up expanded.
                if (this.StructureProvider.TryGetNodeObject(child, out childNodeObject))
                {
                    TreeNode childNode = this.innerTreeView.GetNode(childNodeObject);
                    if (childNode != null)
                    {
                        childNode.EnsureVisible();
                    }
                }
            }
        }

        /// <summary>
        /// Indicates whether the specified object is visible.
        /// </summary>
        /// <param name = "obj">The <see cref = "Object"/> to check.</param>
        /// <returns><c>true</c> if the object is visible; otherwise <c>false</c>.</returns>
        public bool IsObjectVisible(object obj)
        {
            bool res = false;
            object nodeObject;
            // A null object, an object the provider cannot map, and an object without a tree node
            // all return false.
            if (obj != null && this.StructureProvider.TryGetNodeObject(obj, out nodeObject))
            {
                TreeNode objNode = this.innerTreeView.GetNode(nodeObject);
                if (objNode != null)
                {
                    // TreeNode.IsVisible tells whether the node lies in the visible client area. A
                    // node that is collapsed away or scrolled off returns false.
                    res = objNode.IsVisible;
                }
            }
            return res;
        }

        /// <summary>
        /// Tells the tree view to stop repainting. 
        /// The tree view will not repaint itself until the EndUpdate method is called.
        /// </summary>
        public void BeginUpdate()
        {
            this.innerTreeView.BeginUpdate();
        }

        /// <summary>
        /// Tells the tree view to repaint itself. 
        /// </summary>
        public void EndUpdate()
        {
            this.innerTreeView.EndUpdate();
        }

        /// <summary>
        /// Updates the nodes of the tree view.
        /// </summary>
        public void UpdateView()
        {
            innerTreeView.UpdateView();
        }

        /// <summary>
        /// Gets the object at the current mouse position.
        /// </summary>
        /// <returns>The object at the current mouse position.</returns>
        public object GetObjectAtMousePosition()
        {
            object res = null;
            // MousePosition is in screen coordinates. It is converted to client coordinates before
            // the hit test.
            Point mousePos = this.PointToClient(new Point(MousePosition.X, MousePosition.Y));
            TreeNode node = this.innerTreeView.GetNodeAt(mousePos);
            if (node != null)
            {
                // Node tags hold node objects. The provider maps them back to the stored object
                // that callers receive.
                res = this.innerTreeView.StructureProvider.GetObject(node.Tag);
            }
            return res;
        }

        /// <summary>
        /// Gets or sets the selection mode of the structure tree view.
        /// </summary>
        /// <value>The selection mode.</value>
        /// <exception cref = "ArgumentException">Value is not 'StructureViewSelectionMode.Single'.</exception>
        public StructureViewSelectionMode SelectionMode
        {
            get
            {
                return StructureViewSelectionMode.Single;
            }
            set
            {
                // Only Single is accepted, and setting Single changes nothing.
                if (value != StructureViewSelectionMode.Single)
                {
                    throw new ArgumentException("Supports only selection mode 'Single'.", "value");
                }
            }
        }

        /// <summary>
        /// Gets or sets the context menu name.
        /// </summary>
        /// <value>The context menu name.</value>
        public string ContextMenuName
        {
            get
            {
                return contextMenuName;
            }
            set
            {
                contextMenuName = value;
            }
        }

        /// <summary>
        /// Begins editing the label of the selected node.
        /// </summary>
        public void BeginLabelEdit()
        {
            if (innerTreeView.SelectedNode != null)
            {
                innerTreeView.SelectedNode.BeginEdit();
            }
        }

        /// <summary>
        /// Expands the specified node one level.
        /// </summary>
        /// <param name = "obj">The node's associated object.</param>
        public void Expand(object obj)
        {
            // Invoke runs the call synchronously on the thread that owns the tree view, entering
            // this method again there. A caller on another thread blocks until the expansion is
            // finished.
            if (innerTreeView.InvokeRequired)
            {
                innerTreeView.Invoke(new ExpandHandler(Expand), new object[] {obj});
            }
            else
            {
                if (obj != null)
                {
                    TreeNode objNode = this.innerTreeView.GetNode(obj);
                    if (objNode != null)
                    {
                        if (!objNode.IsExpanded)
                        {
                            objNode.Expand();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expands the specified node all the way down.
        /// </summary>
        /// <param name = "obj">The node's associated object.</param>
        public void ExpandAll(object obj)
        {
            if (innerTreeView.InvokeRequired)
            {
                innerTreeView.Invoke(new ExpandHandler(ExpandAll), new object[] {obj});
            }
            else
            {
                if (obj != null)
                {
                    TreeNode objNode = this.innerTreeView.GetNode(obj);
                    if (objNode != null)
                    {
                        objNode.ExpandAll();
                    }
                }
            }
        }

        private void innerTreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (this.ObjectChecked != null)
            {
                // The tag is mapped through the provider, so subscribers get the stored object
                // along with the node's current selection and check state.
                this.ObjectChecked(this, new StructureViewEventArgs(StructureProvider.GetObject(e.Node.Tag), e.Node.IsSelected, e.Node.Checked));
            }
        }

        private void innerTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The event carries the inner tree view's SelectedObject at the time of the event,
            // together with the state of the node just selected.
            OnSelectedObjectChanged(e.Node.IsSelected, e.Node.Checked);
        }

        private void innerTreeView_MouseClick(object sender, MouseEventArgs e)
        {
            // A right-click opens a menu only when a node is already selected. The menu is built
            // for SelectedObject, not for the node under the pointer.
            if (e.Button == MouseButtons.Right && innerTreeView.SelectedNode != null)
            {
                ISyritiaContextMenu2 contextMenu = null;
                // A named menu is fetched only when ContextMenuName is set. With a name set but no
                // context menu manager service, the click throws.
                if (!string.IsNullOrEmpty(contextMenuName))
                {
                    ISyritiaContextMenuManager2 contextMenuManager = GetService(typeof(ISyritiaContextMenuManager2)) as ISyritiaContextMenuManager2;
                    if (contextMenuManager == null)
                    {
                        throw new ServiceNotFoundException(typeof(ISyritiaContextMenuManager2).FullName);
                    }
                    contextMenu = contextMenuManager.GetContextMenu(contextMenuName);
                }
                // The provider always has the final say. It can replace the menu, supply one when
                // no name was set, or return null so that nothing is shown.
                contextMenu = StructureProvider.OnShowContextMenu(CreateSelectionObject(), contextMenu);
                if (contextMenu != null)
                {
                    contextMenu.Show(this, e.Location.X, e.Location.Y);
                }
            }
        }

        private void innerTreeView_DoubleClick(object sender, EventArgs e)
        {
            Point mousePos = this.PointToClient(new Point(MousePosition.X, MousePosition.Y));
            TreeNode node = this.innerTreeView.GetNodeAt(mousePos);
            if (node != null)
            {
                object obj = this.StructureProvider.GetObject(node.Tag);
                if (DoubleClickObject != null)
                {
                    DoubleClickObject(this, new StructureViewEventArgs(obj, node.IsSelected, node.Checked));
                }
            }
        }

        private void innerTreeView_DragDrop(object sender, DragEventArgs e)
        {
            // Without a subscriber, no hit test is made.
            if (DropTargetSelected != null)
            {
                // DragEventArgs reports screen coordinates, so they are converted before the hit
                // test. A drop on empty space raises no event.
                Point mousePos = this.PointToClient(new Point(e.X, e.Y));
                TreeNode node = this.innerTreeView.GetNodeAt(mousePos);
                if (node != null)
                {
                    object obj = this.StructureProvider.GetObject(node.Tag);
                    DropTargetSelected(this, new StructureViewEventArgs(obj, node.IsSelected, node.Checked));
                }
            }
        }

        private void innerTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            // Each shortcut needs its exact modifier set, so Ctrl+Shift+Z or Alt+Delete passes
            // through untouched. Delete counts only when no modifier is held.
            if ((e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.Z) ||
                (e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.Y) ||
                (e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.C) ||
                (e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.Insert) ||
                (e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.V) ||
                (!e.Control && e.Shift && !e.Alt && e.KeyCode == Keys.Insert) ||
                (e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.X) ||
                (e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.A) ||
                (!e.Control && !e.Shift && !e.Alt && e.KeyCode == Keys.Delete))
            {
                CommandInfo ci = null;
                switch (e.KeyCode)
                {
                    case Keys.Z:
                        // A command is fetched only if it is registered with the command manager.
                        // An unregistered command leaves ci null, and the tree view still receives
                        // the key.
                        if (this.CommandManager.Contains("Edit.Undo"))
                        {
                            ci = this.CommandManager.GetCommandInfo("Edit.Undo");
                        }
                        break;
                    case Keys.Y:
                        if (this.CommandManager.Contains("Edit.Redo"))
                        {
                            ci = this.CommandManager.GetCommandInfo("Edit.Redo");
                        }
                        break;
                    case Keys.C:
                        if (this.CommandManager.Contains("Edit.Copy"))
                        {
                            ci = this.CommandManager.GetCommandInfo("Edit.Copy");
                        }
                        break;
                    case Keys.V:
                        if (this.CommandManager.Contains("Edit.Paste"))
                        {
                            ci = this.CommandManager.GetCommandInfo("Edit.Paste");
                        }
                        break;
                    // The filter above lets Insert through only with Ctrl alone or Shift alone. At
                    // most one of these two branches assigns ci: Ctrl+Insert copies and
                    // Shift+Insert pastes.
                    case Keys.Insert:
                        if (e.Control && this.CommandManager.Contains("Edit.Copy"))
                        {
                            ci = this.CommandManager.GetCommandInfo("Edit.Copy");
                        }
                        if (e.Shift && this.CommandManager.Contains("Edit.Paste"))
                        {
                            ci = this.CommandManager.GetCommandInfo("Edit.Paste");
                        }
                        break;
                    case Keys.X:
                        if (this.CommandManager.Contains("Edit.Cut"))
                        {
                            ci = this.CommandManager.GetCommandInfo("Edit.Cut");
                        }
                        break;
                    case Keys.Delete:
                        if (this.CommandManager.Contains("Edit.Delete"))
                        {
                            ci = this.CommandManager.GetCommandInfo("Edit.Delete");
                        }
                        break;
                }
                if (ci != null)
                {
                    try
                    {
                        string windowContext = String.Empty;
                        Control focusedControl = null;
                        // Commands run against the focused framework window, not against this
                        // control. With no focused window they get an empty context string and a
                        // null control.
                        IContext focusedFrameworkWindow = UIFramework.GetContext("Syritia.UIFramework.FocusedFrameworkWindow");
                        if (focusedFrameworkWindow != null && focusedFrameworkWindow.Value != null)
                        {
                            // The context value must be an IFrameworkWindow2. Any other type makes
                            // this cast throw, and the catch below does not cover that exception.
                            IFrameworkWindow2 fWindow = (IFrameworkWindow2)focusedFrameworkWindow.Value;
                            windowContext = fWindow.WindowContext;
                            focusedControl = fWindow.Control as Control;
                        }
                        // e.Handled is set only when the command reports Enabled and then runs. A
                        // disabled command leaves the key to the tree view's own handling.
                        if (ci.GetCommandState(windowContext, focusedControl) == CommandStates.Enabled)
                        {
                            ci.Execute(windowContext, focusedControl);
                            e.Handled = true;
                        }
                    }
                    catch (SyritiaCommandNotInstalledException ex)
                    {
                        Trace.TraceError(ex.Message);
                    }
                }
            }
            // Only this key value opens the context menu from the keyboard, and only while a node
            // is selected. It is checked after the shortcut block, so it applies whether or not a
            // command has already handled the key.
            if (e.KeyValue == 93 && innerTreeView.SelectedNode != null)
            {
                ISyritiaContextMenu2 contextMenu = null;
                if (!string.IsNullOrEmpty(contextMenuName))
                {
                    ISyritiaContextMenuManager2 contextMenuManager = GetService(typeof(ISyritiaContextMenuManager2)) as ISyritiaContextMenuManager2;
                    if (contextMenuManager == null)
                    {
                        throw new ServiceNotFoundException(typeof(ISyritiaContextMenuManager2).FullName);
                    }
                    contextMenu = contextMenuManager.GetContextMenu(contextMenuName);
                }
                contextMenu = StructureProvider.OnShowContextMenu(CreateSelectionObject(), contextMenu);
                if (contextMenu != null)
                {
                    // A key press carries no pointer position, so the menu is placed from the
                    // control's bounds. At Location (10, 20) with size 200 x 300 it opens at (110,
                    // 120).
                    contextMenu.Show(this, this.Location.X + this.Width / 2, this.Location.Y + this.Height / 3);
                }
            }
        }

        private void OnSelectedObjectChanged(bool isSelected, bool isChecked)
        {
            if (SelectedObjectChanged != null)
            {
                SelectedObjectChanged(this, new StructureViewEventArgs(innerTreeView.SelectedObject, isSelected, isChecked));
            }
        }

        private ISelectedObject CreateSelectionObject()
        {
            return new SelectionObject(innerTreeView.SelectedObject);
        }

        /// <summary>
        /// Releases the resources used by the <see cref = "StructureTreeView"/>.
        /// </summary>
        /// <param name = "disposing"><c>true</c> to release managed resources as well.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the designer-created components. The inner tree view is a child
            // control and is disposed through base.Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(StructureTreeView));
            this.innerTreeView = new SyritiaTreeView();
            this.SuspendLayout();
            // 
            // innerTreeView
            // 
            this.innerTreeView.AllowDrop = true;
            this.innerTreeView.AutoExpandTimerInterval = 1000;
            this.innerTreeView.AutoScrollBorder = 16;
            this.innerTreeView.AutoScrollTimerInterval = 250;
            this.innerTreeView.BorderStyle = BorderStyle.None;
            resources.ApplyResources(this.innerTreeView, "innerTreeView");
            this.innerTreeView.DragCursor = null;
            this.innerTreeView.DragCursorType = DragCursorType.DragIcon;
            this.innerTreeView.DragDropLineColor = Color.Black;
            this.innerTreeView.DragNodeOpacity = 0.7;
            this.innerTreeView.EnableDragDropAutoExpanding = true;
            this.innerTreeView.EnableDragDropAutoScrolling = true;
            this.innerTreeView.HideSelection = false;
            this.innerTreeView.HighlightDropTarget = true;
            this.innerTreeView.IsDrawingDragDropLine = true;
            this.innerTreeView.LabelEdit = true;
            this.innerTreeView.Name = "innerTreeView";
            this.innerTreeView.RootObject = null;
            this.innerTreeView.SelectedObject = null;
            this.innerTreeView.ShowCheckBoxes = false;
            this.innerTreeView.StructureProvider = null;
            this.innerTreeView.AfterCheck += new TreeViewEventHandler(this.innerTreeView_AfterCheck);
            this.innerTreeView.DragDrop += new DragEventHandler(this.innerTreeView_DragDrop);
            this.innerTreeView.MouseClick += new MouseEventHandler(this.innerTreeView_MouseClick);
            this.innerTreeView.DoubleClick += new EventHandler(this.innerTreeView_DoubleClick);
            this.innerTreeView.AfterSelect += new TreeViewEventHandler(this.innerTreeView_AfterSelect);
            this.innerTreeView.KeyDown += new KeyEventHandler(this.innerTreeView_KeyDown);
            // 
            // StructureTreeView
            // 
            this.Controls.Add(this.innerTreeView);
            this.Name = "StructureTreeView";
            this.ResumeLayout(false);
        }
    }
}
