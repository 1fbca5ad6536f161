/*
 * Shows an object hierarchy from an IStructureProvider as a lazily filled WinForms tree, and adds
 * drag-and-drop with auto-scroll, auto-expand, target highlighting, an insert line and a floating
 * ghost form. ReloadTree and FillNode build nodes through AddNode, which asks the provider for
 * text, image, font, colour, tooltip and check state, then records the node's tag in treeNodeTable
 * and subscribes to the provider's change callbacks. The provider's notifications come back
 * through bindingObject_PropertyChanged and bindingList_ListChanged, which are marshalled to the
 * UI thread and find the affected nodes by tag. A drag runs from OnMouseDown and OnItemDrag
 * through OnDragOver, which sets currentInsertMode and the allowed effect, to OnDragDrop, which
 * asks the provider to perform the move, copy or link. Painting goes through an offscreen bitmap
 * in WndProc, and the insert line is drawn over the result.
 */
namespace Syritia.ObjectStoreUI.Views
{
	using System;
	using System.ComponentModel;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Threading;
	using System.Windows.Forms;
	using System.Reflection;
	using System.Runtime.InteropServices;

	using Syritia.ObjectStoreUI.StructureProvider;

	[Obfuscation(Exclude = true, ApplyToMembers = false)]
	internal class SyritiaTreeView : TreeView
    {
        [DllImport("user32.dll")]
        private static extern Int32 SendMessage(IntPtr hWnd, Int32 wMsg, IntPtr wParam, Int32 lParam);

        /// <summary>
        /// Re-declared with new, but it only forwards to base.Paint, so a handler added through
        /// either type ends up on the same event.
        /// </summary>
        public new event System.Windows.Forms.PaintEventHandler Paint
        {
            add { base.Paint += value; }
            remove { base.Paint -= value; }
        }

        /// <summary>
        /// These hold the current drop target's colours from before it was highlighted. Color.Empty
        /// in both means nothing is saved, and restoring then falls back to Window and WindowText.
        /// </summary>
        private Color originalBackColor = Color.Empty;
        private Color originalForeColor = Color.Empty;

        // Variables
        #region Variables
        private bool m_autoScrollEnabled;
        /// <summary>
        /// This is the height in pixels of the band along the top and bottom edges where a drag
        /// starts auto-scrolling.
        /// </summary>
        private int m_autoScrollBorder;
        private int m_autoScrollTimerInterval;

        /// <summary>
        /// OnDragOver writes this and AutoScrollDragDropTimerProcessor reads it on each tick.
        /// </summary>
        private AutoScrollDirection m_autoScrollDir;
        private System.Windows.Forms.Timer m_AutoScrollDragDropTimer;

        private bool m_autoExpandEnabled;
        private int m_autoExpandNodeTimerInterval;
        /// <summary>
        /// On each tick this timer expands m_currentDropTargetNode.
        /// </summary>
        private System.Windows.Forms.Timer m_ExpandDropTargetTimer;

        private bool m_HighlightDropTarget;
        /// <summary>
        /// This is the node under the cursor at the last DragOver. CleanupAfterDragDrop resets it
        /// to null.
        /// </summary>
        private System.Windows.Forms.TreeNode m_currentDropTargetNode;

        private bool m_drawDropLine;
        private Color m_dropLineColor;

        /// <summary>
        /// These are bit masks tested against DragEventArgs.KeyState: the Ctrl bit limits the
        /// effect to Copy and the Alt bit limits it to Link.
        /// </summary>
        protected const int ShiftKey = 4;
        protected const int CtrlKey = 8;
        protected const int AltKey = 32;

        /// <summary>
        /// A value of -1 in m_yInsertLine means no insert line is drawn. The two x values span the
        /// target node's bounds.
        /// </summary>
        protected int      m_yInsertLine = -1;
        protected int      m_xInsertLineL = -1;
        protected int      m_xInsertLineR = -1;

        /// <summary>
        /// This is the offscreen buffer. OnResize sizes it to the control, and WndProc paints into
        /// it before copying it to the window.
        /// </summary>
        private Bitmap     internalBitmap;
        private Graphics   internalGraphics;

        /// <summary>
        /// This is the node most recently pressed with the mouse in this view. The ghost form takes
        /// its text and image key from it.
        /// </summary>
        protected TreeNode lastNode;
        /// <summary>
        /// OnGiveFeedback compares the feedback effect with this value to decide whether the custom
        /// cursor handling applies.
        /// </summary>
        private DragDropEffects m_dragMode;

        private Color      m_dragOverNodeForeColor;
        private Color      m_dragOverNodeBackColor;
        private int        m_dragImageIndex;
        
        private Cursor	   m_dragCursor;
        private DragCursorType m_dragCursorType;
        
        /// <summary>
        /// This is the floating ghost window shown beside the cursor while dragging. Its Origin
        /// names the view whose lastNode and image list feed it.
        /// </summary>
        private FormDrag formDrag;
        #endregion

        /// <summary>
        /// The defaults are assigned first, then the timers read their intervals from those fields.
        /// Changing the interval properties later only updates the fields.
        /// </summary>
        public SyritiaTreeView()
        {
            this.InitializeComponent();

            // default values
            #region Default values
            this.m_autoScrollBorder			    = this.ItemHeight;
            this.m_autoExpandNodeTimerInterval	= 1000;
            this.m_autoScrollTimerInterval      = 250;

            this.m_autoScrollEnabled            = true;
            this.m_autoExpandEnabled            = true;
            this.m_HighlightDropTarget          = true;

            this.m_drawDropLine                 = true;
            this.m_dropLineColor                = Color.Black;
            this.m_dragMode                     = DragDropEffects.Move;

            this.m_dragOverNodeForeColor        = SystemColors.HighlightText;
            this.m_dragOverNodeBackColor        = SystemColors.Highlight;

            this.m_dragCursorType               = DragCursorType.DragIcon;
            #endregion

            // initialize timers
            #region Initialize Timers

            // expand drop target node timer
            this.m_ExpandDropTargetTimer          = new System.Windows.Forms.Timer();
            this.m_ExpandDropTargetTimer.Interval = this.m_autoExpandNodeTimerInterval;
            this.m_ExpandDropTargetTimer.Enabled  = false;
            this.m_ExpandDropTargetTimer.Tick    += new EventHandler(this.ExpandDropTargetTimerProcessor);

            // autoscroll timer
            this.m_AutoScrollDragDropTimer          = new System.Windows.Forms.Timer();
            this.m_AutoScrollDragDropTimer.Interval = this.m_autoScrollTimerInterval;
            this.m_AutoScrollDragDropTimer.Enabled  = false;
            this.m_AutoScrollDragDropTimer.Tick    += new EventHandler(this.AutoScrollDragDropTimerProcessor);
            #endregion

			// This goes through the re-declared Paint event, so DragDropTreeView_Paint runs inside
			// OnPaint, including the OnPaint call that WndProc makes on the offscreen bitmap.
			this.Paint += new PaintEventHandler(this.DragDropTreeView_Paint);

			formDrag = FormDrag.GetForm();
			this.SetStyle(ControlStyles.DoubleBuffer, true);

			// drag form settings
			formDrag.labelText.Font = this.Font;
			formDrag.BackColor      = this.BackColor;

			if (this.m_dragCursorType == DragCursorType.Custom && this.m_dragCursor != null)
				this.DragCursor = this.m_dragCursor;

			formDrag.Visible = false;
		}
		#region Properties
		// variables
		#region Variables
		private Dictionary<object, TreeNode> treeNodeTable = new Dictionary<object, TreeNode>();
		private IStructureProvider structureProvider = null;
		/// <summary>
		/// This holds the provider's node object, not the user object. RootObject converts between
		/// the two with GetNodeObject and GetObject.
		/// </summary>
		private object rootNodeObject = null;
		/// <summary>
		/// This is a nesting counter for the wait cursor. Every setWaitCursor must be matched by a
		/// resetWaitCursor.
		/// </summary>
		private int waitCursorReference = 0;
		private bool showRoot = true;
		/// <summary>
		/// This is set between the cancelled first label edit and the real edit started by
		/// SetEditableNodeText.
		/// </summary>
		private TreeNode editNode = null;
		/// <summary>
		/// This is the node being dragged out of this view. A drop onto this same node is refused.
		/// </summary>
		private TreeNode currentSourceNode = null;
		/// <summary>
		/// OnDragOver computes this and OnDragDrop reads it. When the cursor is over no node, it
		/// keeps its last value.
		/// </summary>
		private InsertMode currentInsertMode;
		/// <summary>
		/// This is a re-entrancy guard for OnAfterCheck, because setting node.Checked inside it
		/// raises AfterCheck again.
		/// </summary>
		private bool updateCheck = false;
		private bool showCheckBoxes = false;
		private System.ComponentModel.IContainer components;
		private ImageList imageList;
		private ImageList stateImageList;
		#endregion

		// autoscroll
		#region Autoscroll
		public bool HighlightDropTarget
		{
			get { return this.m_HighlightDropTarget; }
			set { this.m_HighlightDropTarget = value; }
		}

		public bool EnableDragDropAutoScrolling
		{
			get { return this.m_autoScrollEnabled; }
			set { this.m_autoScrollEnabled = value; }
		}

        public bool EnableDragDropAutoExpanding
		{
			get { return this.m_autoExpandEnabled; }
			set { this.m_autoExpandEnabled = value; }
		}

		public int AutoScrollBorder
		{
			get { return this.m_autoScrollBorder; }
			set 
			{
				// Zero and negative values are ignored without any error, and the old value stays.
				if (value > 0)
					this.m_autoScrollBorder = value;
			}
		}

		public int AutoScrollTimerInterval
		{
			get { return this.m_autoScrollTimerInterval; }
			set
			{
				if (value > 0)
					this.m_autoScrollTimerInterval = value;
			}
		}

		public int AutoExpandTimerInterval
		{
			get { return this.m_autoExpandNodeTimerInterval; }
			set
			{
				if (value > 0)
					this.m_autoExpandNodeTimerInterval = value;
			}
		}
		#endregion

		// drag drop line and node
		#region Drag Drop
		public bool IsDrawingDragDropLine
		{
			get { return this.m_drawDropLine; }
			set { this.m_drawDropLine = value; }
		}

		public Color DragDropLineColor
		{
			get { return this.m_dropLineColor; }
            set { this.m_dropLineColor = value; }
        }
		#endregion

		#region Custom Drag Cursor
		/// <summary>
		/// Custom cursor displayed during dragging
		/// </summary>
		public Cursor DragCursor
		{
			get { return this.m_dragCursor; }
			set
			{
				// Check for if the value requested was already assigned...
				if (value != this.m_dragCursor)
				{
					this.m_dragCursor = value;
				}
			}
		}

		public DragCursorType DragCursorType
		{
			get { return this.m_dragCursorType; }
			set { this.m_dragCursorType = value; }
		}
		#endregion

		// drag image
		#region Drag Image
		public double DragNodeOpacity
		{
			// This reads and writes the ghost form's opacity directly.
			get { return this.formDrag.Opacity; }
			set { this.formDrag.Opacity = value; }
		}
		#endregion

		/// <summary>
		/// The tag is a provider node object. The result is null when no node for it is loaded,
		/// because a failed TryGetValue leaves the default value.
		/// </summary>
		public TreeNode GetNode(object tag)
		{
			TreeNode node;
			this.treeNodeTable.TryGetValue(tag, out node);
			return node;
		}

		/// <summary>
		/// Swaps the ghost form's image list. When the current drag image index is within the new
		/// list, it shows that image and sets the form's height to it.
		/// </summary>
		internal ImageList DragImageList
		{
			get { return this.formDrag.imageList; }
			set
			{
				this.formDrag.imageList = value;
				if (formDrag.imageList.Images.Count > m_dragImageIndex && formDrag.imageList.Images[m_dragImageIndex] != null)
				{
					formDrag.pictureBox.Image = formDrag.imageList.Images[m_dragImageIndex];
					formDrag.Height = formDrag.pictureBox.Image.Height;
				}

				if (this.IsHandleCreated)
				{
					SendMessage(new IntPtr(0x1109), 0x0, value == null ? IntPtr.Zero : value.Handle, 0);
				}
			}
		}

		/// <summary>
		/// This returns -1 when there is no list and otherwise clamps to the last image. For
		/// example, index 7 with 3 images gives 2, and any index with 0 images gives 0.
		/// </summary>
		internal int DragImageIndex
		{
			get
			{
				if (this.formDrag.imageList == null) return -1;
				if (m_dragImageIndex >= this.formDrag.imageList.Images.Count) return Math.Max(0, this.formDrag.imageList.Images.Count - 1);
				return m_dragImageIndex;
			}
			set
			{
				// The index is stored even when the list is empty. The picture and the sizes only
				// change when an image exists at that index.
				if (this.formDrag.imageList.Images.Count > 0 && this.formDrag.imageList.Images[value] != null)
				{
					this.formDrag.pictureBox.Image = this.formDrag.imageList.Images[value];
					this.formDrag.Size = new Size(this.formDrag.Width, this.formDrag.pictureBox.Image.Height);
					this.formDrag.labelText.Size = new Size(this.formDrag.labelText.Width, this.formDrag.pictureBox.Image.Height);
				}
				m_dragImageIndex = value;
			}
		}

		internal Font DragNodeFont
		{
			get { return this.formDrag.labelText.Font; }
			set
			{
				this.formDrag.labelText.Font = value;
				// The ghost form and its label are resized to the font's line height, truncated to
				// an int.
				this.formDrag.Size = new Size(this.formDrag.Width, (int)this.formDrag.labelText.Font.GetHeight());
				this.formDrag.labelText.Size = new Size(this.formDrag.labelText.Width, (int)this.formDrag.labelText.Font.GetHeight());
			}
		}
		
		internal Color DragOverNodeBackColor
		{
        	get { return this.m_dragOverNodeBackColor; }
        	set { this.m_dragOverNodeBackColor = value; }
		}

		internal Color DragOverNodeForeColor
		{
			get { return this.m_dragOverNodeForeColor; }
			set { this.m_dragOverNodeForeColor = value; }
		}

		internal DragDropEffects DragMode
		{
			get { return this.m_dragMode; }
			set { this.m_dragMode = value; }
		}

		// TreeView settings
		#region TreeView Settings
		/// <summary>
		/// Gets or sets the StructureProvider instance.
		/// </summary>
		public IStructureProvider StructureProvider
		{
			get { return this.structureProvider; }
			set
			{
				// A null value is ignored. Assigning a provider reloads the tree from whatever
				// rootNodeObject is already set.
				if (value != null)
				{
					this.setWaitCursor();
					this.structureProvider = value;
	                this.ReloadTree();
		            this.resetWaitCursor();
            	}
			}
		}

		/// <summary>
		/// Gets the tree view root node object.
		/// </summary>
		[Browsable(false)]
		public object RootObject
		{
			get
			{
				// This maps the stored node object back to the user object through the provider.
				if (this.structureProvider != null && this.rootNodeObject != null)
					return this.structureProvider.GetObject(this.rootNodeObject);
				else
					return null;
			}
			set
			{
				// ClearTree unregisters every node and nulls rootNodeObject, so a null value
				// leaves an empty tree. On the normal path, the two setWaitCursor calls are
				// matched by the reset inside try and the one in finally.
				this.setWaitCursor();
				try
				{
					this.ClearTree();
					if (value != null && this.structureProvider != null)
					{
						this.rootNodeObject = this.structureProvider.GetNodeObject(value);
					}
					this.setWaitCursor();
					if (this.structureProvider != null)
					{
						// The provider is told about the new root before ReloadTree asks it for
						// nodes and children.
						this.structureProvider.OnRootChanged();
						this.ReloadTree();
					}
					this.resetWaitCursor();
				}
				finally
				{
					this.resetWaitCursor();
				}
			}
		}

		public object SelectedObject
		{
			get
			{
				if (this.SelectedNode != null && this.SelectedNode.Tag != null && this.structureProvider != null)
					return this.structureProvider.GetObject(this.SelectedNode.Tag);
				else
					return null;
			}
			set
			{
				// A null value clears the selection. A non-null value is only navigated to when a
				// provider is set.
				if (value != null)
				{
					if (this.structureProvider != null)
						this.NavigateTo(value);
				}
				else
				{
					this.SelectedNode = null;
				}
			}
		}

		/// <summary>
		/// Gets the checked objects.
		/// </summary>
		public IEnumerable CheckedObjects
		{
			get
			{
				// This iterates over a snapshot because the iterator is lazy and the table may
				// change between yields. Only loaded nodes are visited, so checked objects under
				// collapsed nodes are not returned.
				foreach (TreeNode node in new List<TreeNode>(this.treeNodeTable.Values))
				{
					if (node.Checked)
						yield return this.structureProvider.GetObject(node.Tag);
				}
			}
		}

		public bool ShowCheckBoxes
		{
			get { return showCheckBoxes; }
			set
			{
				// AddNode and UpdateNode read this flag to decide whether to query the provider's
				// check state.
				showCheckBoxes = value;
				this.CheckBoxes = value;
			}
		}

		public bool ShowRoot
		{
			get
			{
				return this.showRoot;
			}
			set
			{
				// The tree is reloaded only when the value actually changes.
				if (value != this.showRoot)
				{
					this.showRoot = value;
					this.ReloadTree();
				}
			}
		}
		#endregion
		#endregion

		#region Methods
		/// <summary>
		/// Clears the tree view.
		/// </summary>
		public void ClearTree()
		{
			this.rootNodeObject = null;
			// Nodes are cleared before ClearRegistration so that the provider is unsubscribed for
			// every node that was shown.
			this.Nodes.Clear();
			this.ClearRegistration();
		}

		/// <summary>
		/// Update the expanded nodes.
		/// </summary>
		public void UpdateView()
		{
			// Calls from other threads are marshalled with a blocking Invoke. On the UI thread,
			// every loaded node is refreshed inside BeginUpdate and EndUpdate, over a snapshot of
			// the table.
			if (this.InvokeRequired)
			{
				this.Invoke(new ThreadStart(this.UpdateView));
			}
			else
			{
				this.BeginUpdate();
                foreach (TreeNode node in new List<TreeNode>(this.treeNodeTable.Values))
				{
					this.UpdateNode(node);
				}
				this.EndUpdate();
			}
		}

		/// <summary>
		/// Navigates to an object.
		/// </summary>
		/// <param name="item"></param>
		private void NavigateTo(object item)
		{
			INavigableStructureProvider sp = this.structureProvider as INavigableStructureProvider;

			object nodeObject;
			if (sp != null && sp.TryGetNodeObject(item, out nodeObject))
			{
				TreeNode node;
				if (this.treeNodeTable.TryGetValue(nodeObject, out node))
				{
					this.EnsureTreeNodeExpanded(node.Parent);
					this.SelectedNode = node;
					node.EnsureVisible();
					return;
				}
			}
			else if (sp != null)
			{
				// Example: C's parent is B, B's parent is A, and only A is known. The stack ends
				// as B on top of C, and A's node object is returned. The loop then pops B, expands
				// A, maps B, pops C, expands B, maps C, and selects C.
				Stack<object> ancestors = new Stack<object>();
				object firstKnownAncestor = this.FindFirstKnownAncestorNode(item, ancestors);
				if (firstKnownAncestor != null)
				{
					nodeObject = firstKnownAncestor;
					while (ancestors.Count > 0)
					{
						object ancestorObject = ancestors.Pop();
						// Navigation stops without selecting anything if an ancestor is not a
						// child of the level above it.
						if (!sp.ContainsChild(nodeObject, ancestorObject))
							return;

						// Expansion has to come first: OnBeforeExpand fills the children, and only
						// then do their node objects enter treeNodeTable for the lookups that
						// follow. The indexer throws KeyNotFoundException if an entry is missing.
						this.EnsureTreeNodeExpanded(this.treeNodeTable[nodeObject]);
						nodeObject = sp.GetChildNode(ancestorObject);
					}

					TreeNode node = this.treeNodeTable[nodeObject];
					this.SelectedNode = node;
					node.EnsureVisible();
				}
			}
		}

		/// <summary>
		/// A null node is a top-level node's parent, so there is nothing to expand.
		/// </summary>
		private void EnsureTreeNodeExpanded(TreeNode treeNode)
		{
			if (treeNode != null && !treeNode.IsExpanded)
				treeNode.Expand();
		}

		/// <summary>
		/// Finds the first known ancestor.
		/// </summary>
		private object FindFirstKnownAncestorNode(object item, Stack<object> ancestors)
		{
			// walk up the ancestors until a known node object is found
			object ancestorK = item;
			object firstKnown = null;
			ancestors.Push(item);

			INavigableStructureProvider sp = this.structureProvider as INavigableStructureProvider;
			while (ancestorK != null)
			{
				// firstKnown holds whatever the last TryGetNodeObject call wrote. NavigateTo
				// treats null as meaning no ancestor is known.
				if (sp.TryGetNodeObject(ancestorK, out firstKnown))
				{
					ancestors.Pop(); // firstKnown known
					break;
				}
				else if (!sp.TryGetParent(ancestorK, out ancestorK))
				{
					break;
				}
				else
				{
					ancestors.Push(ancestorK);
				}
			}
			
			return firstKnown;
		}

		/// <summary>
		/// Reloads the whole tree.
		/// </summary>
		private void ReloadTree()
		{
			this.setWaitCursor();
			this.Nodes.Clear();
			this.ClearRegistration();
			// With ShowRoot set, the root is the only top-level node and is expanded at once,
			// which fills its children through OnBeforeExpand. Otherwise the root's children
			// become the top-level nodes.
			if (this.showRoot)
			{
				if (this.rootNodeObject != null)
					this.AddNode(this.Nodes, this.rootNodeObject, 0);

				foreach (TreeNode node in this.Nodes)
					node.Expand();
			}
			else if (this.rootNodeObject != null && this.structureProvider != null)
			{
				int index = 0;
				foreach (object o in this.structureProvider.GetChildren(this.rootNodeObject))
					this.AddNode(this.Nodes, o, index++);
			}
			this.resetWaitCursor();
		}

		/// <summary>
		/// Add a node.
		/// </summary>
		/// <param name="nodes">Parent collection.</param>
		/// <param name="tagObject">Object to add to the tree.</param>
		/// <param name="index">Position into the collection.</param>
		private void AddNode(TreeNodeCollection nodes, object tagObject, int index)
		{
			if (nodes == null)
				throw new ArgumentNullException("nodes");
			if (tagObject == null)
				throw new ArgumentNullException("tagObject");

			this.setWaitCursor();

			// create new node
			TreeNode node = new TreeNode(this.structureProvider.GetDisplayName(tagObject));

			// image index
			int imageIndex = this.structureProvider.GetImageIndex(tagObject);

			// overlay image index
			int overlayImageIndex = this.structureProvider.GetOverlayImageIndex(tagObject);

			// set image to displayed
			// image overlays are named "imageIndex.overlayImageIndex"
			string imageKey;
			// A negative overlay index means no overlay. For example, base 3 with overlay 1 uses
			// the key "3.1", while base 3 alone uses "3".
			if (overlayImageIndex >= 0)
			{
				imageKey = imageIndex.ToString() + "." + overlayImageIndex.ToString();
				if (!this.imageList.Images.ContainsKey(imageKey))
				{
					// add overlaid image to the image list
					Image image = this.GetOverlaidImage(imageIndex, overlayImageIndex);
					this.imageList.Images.Add(imageKey, image);
				}
				node.ImageKey = imageKey;
			}
			else
			{
				imageKey = imageIndex.ToString();
				if (!this.imageList.Images.ContainsKey(imageKey))
				{
					// The provider's base image is copied into this control's list under its index
					// as the key.
					this.imageList.Images.Add(imageKey, this.structureProvider.ImageList.Images[imageIndex]);
				}
			}
			node.ImageKey = imageKey;

			node.SelectedImageKey = imageKey;

			// tag
			node.Tag = tagObject;

			// font
			node.NodeFont = this.structureProvider.GetFont(tagObject, this.Font);

			// text color
			node.ForeColor = this.structureProvider.GetTextColor(tagObject, this.ForeColor);

			// the tooltip text
			node.ToolTipText = this.structureProvider.GetToolTipText(tagObject);

			// check
			if (this.showCheckBoxes)
			{
				// The state image indices 0, 1 and 2 match the unchecked, checked and tristate
				// images in stateImageList. An indeterminate state still sets Checked to true.
				switch (this.structureProvider.GetCheckState(tagObject))
				{
					case CheckState.Unchecked:
						node.StateImageIndex = 0;
						node.Checked = false;
						break;
					case CheckState.Checked:
						node.StateImageIndex = 1;
						node.Checked = true;
						break;
					default:
						node.StateImageIndex = 2;
						node.Checked = true;
						break;
				}
			}

			// insert node at specified position
			nodes.Insert(index, node);

			// register object for binding
			this.RegisterObject(tagObject, node);

			// add empty node to indicate there will be nodes when expanded
			if (this.structureProvider.HasChildren(tagObject))
				node.Nodes.Add(new TreeNode());

			this.resetWaitCursor();
		}

		/// <param name="index">Base image index.</param>
		/// <param name="overlayIndex">Overlay image index.</param>
		private Image GetOverlaidImage(int index, int overlayIndex)
		{
			Image normalImage = null;
			try
			{
				normalImage = this.structureProvider.ImageList.Images[index];
				if (normalImage != null)
				{
					Image overlaidImage = new Bitmap(16, 16);
					using (Graphics graphics = Graphics.FromImage(overlaidImage))
					{
						graphics.DrawImage(normalImage, 0, 0);
						graphics.DrawImage(this.structureProvider.OverlayImageList.Images[overlayIndex], 0, 0);
						return overlaidImage;
					}
				}
			}
			catch
			{ }
			return normalImage;
		}
		#endregion


		/// <summary>
		/// Removes the placeholder if present, then adds the provider's children in list order. A
		/// null child list adds nothing.
		/// </summary>
		private void FillNode(TreeNode node)
		{
			this.setWaitCursor();
			if (!SyritiaTreeView.IsNodeInitialized(node))
				node.Nodes.Clear();
			object parentTag = node.Tag;
			IList childList = this.structureProvider.GetChildren(parentTag);
			if (childList != null)
			{
				int index = 0;
				foreach (object obj in childList)
				{
					this.AddNode(node.Nodes, obj, index);
					index++;
				}
			}
			this.resetWaitCursor();
		}

		/// <summary>
		/// Clear children.
		/// </summary>
		/// <param name="parentNode"></param>
		private void ClearNodeList(TreeNode parentNode)
		{
			foreach (TreeNode node in parentNode.Nodes)
			{
				// clear all children
				if (node.Nodes.Count > 0)
				{
					this.ClearNodeList(node);
				}

				// stop tracking object
				object tag = node.Tag;
				if (tag != null)
					this.UnregisterObject(tag, node);
			}
			parentNode.Nodes.Clear();
		}

		/// <summary>
		/// Detects if a node was previously initialized.
		/// </summary>
		/// <param name="node">Node to test.</param>
		/// <returns>Whether or not the node has previously been initialized.</returns>
		private static bool IsNodeInitialized(TreeNode node)
		{
			return !(node.Nodes.Count == 1 && node.Nodes[0].Tag == null);
		}

		/// <summary>
		/// Only the outermost call shows the wait cursor. For example, the RootObject setter,
		/// ReloadTree and AddNode nest the count to 3, and only the last reset back to 0 restores
		/// the default cursor.
		/// </summary>
		private void setWaitCursor()
		{
			if (this.waitCursorReference == 0)
				Cursor.Current = Cursors.WaitCursor;
			this.waitCursorReference++;
		}

		private void resetWaitCursor()
		{
			this.waitCursorReference--;
			if (this.waitCursorReference == 0)
				Cursor.Current = Cursors.Default;
		}

        /// <summary>
        /// The first registration subscribes through NodeAdded. Registering the same object again
        /// only points the entry at the new node, without a second subscription.
        /// </summary>
        private void RegisterObject(object obj, TreeNode node)
		{
			if (!this.treeNodeTable.ContainsKey(obj))
			{
				this.treeNodeTable.Add(obj, node);
				// track object property changes
				this.structureProvider.NodeAdded(obj, this.bindingObject_PropertyChanged, this.bindingList_ListChanged);
			}
			else
			{
				this.treeNodeTable[obj] = node;
			}
		}

		private void UnregisterObject(object obj, TreeNode node)
		{
			TreeNode oldNode;
			// The object is unregistered only if it still maps to this exact node, so an entry
			// already moved to another node is not dropped.
			if (this.treeNodeTable.TryGetValue(obj, out oldNode) && oldNode == node)
			{
				// Unregister from events
				this.structureProvider.NodeRemoved(obj, this.bindingObject_PropertyChanged, this.bindingList_ListChanged);
                this.treeNodeTable.Remove(obj);
			}
		}

		/// <summary>
		/// Every registered object gets NodeRemoved before the table is emptied.
		/// </summary>
		private void ClearRegistration()
		{
			foreach (object obj in this.treeNodeTable.Keys)
				this.structureProvider.NodeRemoved(obj, this.bindingObject_PropertyChanged, this.bindingList_ListChanged);
            this.treeNodeTable.Clear();
        }

		/// <summary>
		/// Descendants are unregistered before the node itself is removed. The tag is still read
		/// from the detached node afterwards.
		/// </summary>
		private void RemoveNode(TreeNode node)
		{
			this.ClearNodeList(node);
			node.Remove();
			this.UnregisterObject(node.Tag, node);
		}

		// event handling
		#region Event raising
		protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
		{
			// Children are loaded on first expansion by replacing the placeholder.
			base.OnBeforeExpand(e);
			if (!SyritiaTreeView.IsNodeInitialized(e.Node))
				this.FillNode(e.Node);
		}

		protected override void OnAfterCollapse(TreeViewEventArgs e)
		{
			base.OnAfterCollapse(e);
			// Collapsing throws away and unregisters all descendants, then adds a new placeholder.
			// The subtree is rebuilt on the next expand, and collapsed parts receive no property
			// notifications.
			this.ClearNodeList(e.Node);
			e.Node.Nodes.Add(new TreeNode());
		}

		protected override bool IsInputKey(Keys keyData)
		{
			// Delete, Apps and F5 are treated as input keys, so they reach the key events instead
			// of being handled as dialog keys.
			if (keyData == Keys.Delete)
				return true;
			if (keyData == Keys.Apps)
				return true;
			if (keyData == Keys.F5)
				return true;
			return base.IsInputKey(keyData);
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			// A right-click selects the node under the cursor before base raises MouseClick, so
			// handlers see it as selected.
			if (e.Button == MouseButtons.Right)
			{
				TreeNode node = this.GetNodeAt(e.Location);
				if (node != null && node != this.SelectedNode)
					this.SelectedNode = node;
			}
			base.OnMouseClick(e);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);

			// get mousecursor position
			Point clientPoint = this.PointToClient(Cursor.Position);
			// get node at the position of the mouse cursor
			TreeNode node = this.GetNodeAt(clientPoint);
			if (node != null && node.Tag != null)
			{
				// cursor positioned on node horizontally
				if (clientPoint.X >= node.Bounds.X && clientPoint.X <= node.Bounds.X + node.Bounds.Width)
				{
					this.structureProvider.OnDoubleClick(node.Tag);
				}
			}
		}

		protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
		{
			// Label editing takes two passes. The first request is always cancelled. For a node
			// the provider can rename, a thread calls back through Invoke to SetEditableNodeText,
			// which swaps in the editable name and calls BeginEdit again. That second request
			// finds editNode set and reaches base.
			if (this.editNode == null)
			{
				object obj = e.Node.Tag;
				if (obj != null && this.structureProvider.CanRename(obj))
				{
					this.editNode = e.Node;

					new Thread(new ThreadStart(this.SetEditableNodeText)) { Name = "BeforeLabelEdit" }.Start();
				}
				e.CancelEdit = true;
			}
			else
				base.OnBeforeLabelEdit(e);
		}

		protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
		{
			// check if there is any need to apply the edited label
			if (e.Label == null)
				return;
			base.OnAfterLabelEdit(e);
			if (e.CancelEdit)
				return;
			// A blank or whitespace-only label is rejected and the editor is reopened on the same
			// node.
			if (e.Label.Trim() == "")
			{
				e.CancelEdit = true;
				e.Node.BeginEdit();
			}
			else
			{
				e.Node.EndEdit(false);
				// The trimmed name goes to the provider, and the edit is then cancelled so the
				// typed label is not written into the node.
				this.structureProvider.SetDisplayName(e.Node.Tag, e.Label.Trim());
				e.CancelEdit = true;
			}
		}

		protected override void OnAfterCheck(TreeViewEventArgs e)
		{
			// Walks breadth-first from the toggled node through its loaded descendants, re-reading
			// each one's check state from the provider. The nested AfterCheck events raised by
			// setting Checked are swallowed by the guard, and placeholder nodes end the walk.
			if (!this.updateCheck)
			{
				this.updateCheck = true;
				try
				{
					base.OnAfterCheck(e);

					Queue<TreeNode> queue = new Queue<TreeNode>();
					queue.Enqueue(e.Node);
					while (queue.Count > 0)
					{
						TreeNode node = queue.Dequeue();
						if (node.Tag != null)
						{
							CheckState state = this.structureProvider.GetCheckState(node.Tag);
							switch (state)
							{
								case CheckState.Unchecked:
									node.StateImageIndex = 0;
									node.Checked = false;
									break;
								case CheckState.Checked:
									node.StateImageIndex = 1;
									node.Checked = true;
									break;
								default:
									node.StateImageIndex = 2;
									node.Checked = true;
									break;
							}
							foreach (TreeNode child in node.Nodes)
								queue.Enqueue(child);
						}
					}
				}
				finally
				{
					this.updateCheck = false;
				}
			}
		}
		#endregion

		private void SetEditableNodeText()
		{
			// Runs on the helper thread started in OnBeforeLabelEdit and marshals itself to the UI
			// thread. editNode is cleared only after BeginEdit returns, so the nested
			// OnBeforeLabelEdit still sees it set.
			if (this.InvokeRequired)
			{
				this.Invoke(new SetNodeTextDelegate(SetEditableNodeText));
			}
			else
			{
				if (this.editNode != null)
				{
					this.editNode.Text = this.structureProvider.GetEditableDisplayName(this.editNode.Tag);
					this.editNode.BeginEdit();
					this.editNode = null;
				}
			}
		}

		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			try
			{
				// The dragged node is selected and the provider supplies the drag data. Null data
				// means no drag starts. DoDragDrop blocks until the drop ends, and any exception
				// clears currentSourceNode.
				this.currentSourceNode = e.Item as TreeNode;
				if (this.currentSourceNode != null)
				{
					if (this.SelectedNode != this.currentSourceNode)
						this.SelectedNode = this.currentSourceNode;

					IDataObject data = structureProvider.GetDragData(currentSourceNode.Tag);
					if (data != null)
						this.DoDragDrop(data, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
				}
				else
				{
					TreeNode node = e.Item as TreeNode;
					if (node != null)
					{
						this.currentSourceNode = node;
						if (this.SelectedNode != node)
							this.SelectedNode = node;

						IDataObject data = structureProvider.GetDragData(node.Tag);
						if (data != null)
							this.DoDragDrop(data, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
					}
				}
			}
			catch
			{
				this.currentSourceNode = null;
			}

			//-----------------------------------------------------------
			// Sets the ghost/drag icon.
			//-----------------------------------------------------------
			if (e.Item is TreeNode)
			{
				// The cast assumes the dragged node belongs to a SyritiaTreeView. The ghost code
				// in DragOver reads the origin view's image list and pressed node.
				formDrag.Origin = (SyritiaTreeView)((TreeNode)e.Item).TreeView;

				if (((TreeNode)e.Item).TreeView != null)
				{
					this.DragImageList = imageList;
					// The drag image is looked up by the dragged node's image key in this
					// control's own image list.
					this.DragImageIndex = imageList.Images.IndexOfKey(((TreeNode)e.Item).ImageKey);
				}
			}

			base.OnItemDrag(e);
		}

		protected override void OnDragEnter(DragEventArgs e)
		{
			// Ctrl and Alt limit the effect to Copy or Link, which can yield None when that effect
			// is not allowed. With no modifier, the preference order is Move, then Copy, then
			// Link.
			if ((e.KeyState & CtrlKey) == CtrlKey)
			{
				e.Effect = DragDropEffects.Copy & e.AllowedEffect;
			}
			else if ((e.KeyState & SyritiaTreeView.AltKey) == SyritiaTreeView.AltKey)
			{
				e.Effect = DragDropEffects.Link & e.AllowedEffect;
			}
			else if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
			{
				e.Effect = DragDropEffects.Move;
			}
			else if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
			{
				e.Effect = DragDropEffects.Copy;
			}
			else if ((e.AllowedEffect & DragDropEffects.Link) == DragDropEffects.Link)
			{
				e.Effect = DragDropEffects.Link;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
			base.OnDragEnter(e);
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			Point clientCoordinates = this.PointToClient(new Point(e.X, e.Y));
			TreeNode node = this.GetNodeAt(clientCoordinates);
			bool changedTargetNode = false;

			DragDropEffects effect;
			// This is a mask, not the final effect. The first effect that is both in the mask and
			// accepted by the provider is chosen further down.
			if ((e.KeyState & CtrlKey) == CtrlKey)
			{
				effect = DragDropEffects.Copy & e.AllowedEffect;
			}
			else if ((e.KeyState & SyritiaTreeView.AltKey) == SyritiaTreeView.AltKey)
			{
				effect = DragDropEffects.Link & e.AllowedEffect;
			}
			else
			{
				effect = e.AllowedEffect;
			}

			if (node != null)
			{
				// Staying on the same node starts the expand timer, so the node expands after a
				// full interval without the cursor moving to another node. The insert line is then
				// recomputed whenever drop lines are on.
				if (node == this.m_currentDropTargetNode)
				{
					// expand the target node after a delay if auto expanding is enabled
					if (this.m_autoExpandEnabled && !this.m_ExpandDropTargetTimer.Enabled)
						m_ExpandDropTargetTimer.Start();

					changedTargetNode = this.m_drawDropLine;
				}
				else
				{
					// set found node as target node
					if (m_HighlightDropTarget && this.m_currentDropTargetNode != null)
					{
						// return color of formerly highlighted drop target node to normal state
						if (this.originalBackColor == Color.Empty && this.originalForeColor == Color.Empty)
						{
							this.m_currentDropTargetNode.BackColor = SystemColors.Window;
							this.m_currentDropTargetNode.ForeColor = SystemColors.WindowText;
						}
						else
						{
							this.m_currentDropTargetNode.BackColor = originalBackColor;
							this.m_currentDropTargetNode.ForeColor = originalForeColor;
							this.originalBackColor = Color.Empty;
							this.originalForeColor = Color.Empty;
						}
					}

					this.m_ExpandDropTargetTimer.Stop();
					this.m_currentDropTargetNode = node;

					if (m_HighlightDropTarget)
					{
						changedTargetNode = this.m_drawDropLine;
						this.originalBackColor = this.m_currentDropTargetNode.BackColor;
						this.originalForeColor = this.m_currentDropTargetNode.ForeColor;
						this.m_currentDropTargetNode.BackColor = SystemColors.Highlight;
						this.m_currentDropTargetNode.ForeColor = SystemColors.HighlightText;
					}
				}
			}

			if (this.m_autoScrollEnabled)
			{
				// Inside the top or bottom band, the scroll direction is set and the scroll timer
				// is started. Anywhere else it is stopped.
				if (clientCoordinates.Y < this.ClientRectangle.Top + this.m_autoScrollBorder)
				{
					this.m_autoScrollDir = AutoScrollDirection.Up;
					if (!this.m_AutoScrollDragDropTimer.Enabled)
					{
						this.m_AutoScrollDragDropTimer.Start();
					}
				}
				else if (clientCoordinates.Y > this.ClientRectangle.Bottom - this.m_autoScrollBorder)
				{
					this.m_autoScrollDir = AutoScrollDirection.Down;
					if (!this.m_AutoScrollDragDropTimer.Enabled)
					{
						this.m_AutoScrollDragDropTimer.Start();
					}
				}
				else
				{
					this.m_autoScrollDir = AutoScrollDirection.None;
					this.m_AutoScrollDragDropTimer.Stop();
				}
			}

			// calculating a possible insertline
			if (changedTargetNode)
			{
				if (this.structureProvider.IsLeaf(node.Tag))
				{
					// For a leaf, the upper half of the node inserts above it and the lower half
					// below it. Example: Bounds.Y 40 and Height 16 give a midpoint of 48, so y 47
					// inserts above with the line at 40, and y 50 inserts below with the line at
					// 56.
					if (node.Bounds.Y + (node.Bounds.Height / 2) < clientCoordinates.Y)
					{
						m_yInsertLine = node.Bounds.Y + node.Bounds.Height;
						this.currentInsertMode = InsertMode.BelowSibling;
					}
					else
					{
						this.m_yInsertLine = node.Bounds.Y;
						this.currentInsertMode = InsertMode.AboveSibling;
					}
				}
				else
				{
					// A non-leaf has 5-pixel edge bands. With Y 40 and Height 16, a y above 45 and
					// up to 51 means Child with no line, a y up to 45 means AboveSibling, and
					// anything else means BelowSibling.
					if (node.Bounds.Y + 5 < clientCoordinates.Y && node.Bounds.Y + node.Bounds.Height - 5 >= clientCoordinates.Y)
					{
						this.m_yInsertLine = -1;
						this.currentInsertMode = InsertMode.Child;
					}
					else if (node.Bounds.Y + 5 >= clientCoordinates.Y)
					{
						this.m_yInsertLine = node.Bounds.Y;
						this.currentInsertMode = InsertMode.AboveSibling;
					}
					else
					{
						this.m_yInsertLine = node.Bounds.Y + node.Bounds.Height;
						this.currentInsertMode = InsertMode.BelowSibling;
					}
				}
				this.m_xInsertLineL = node.Bounds.X;
				this.m_xInsertLineR = node.Bounds.X + node.Bounds.Width;
				this.Invalidate();
			}
			else
			{
				// Without a new target calculation, including when the cursor is over no node, the
				// line is hidden while currentInsertMode keeps its previous value.
				this.m_yInsertLine = -1;
				this.Invalidate();
			}

			//-----------------------------------------------------------
			// Drag Drop Icon
			//-----------------------------------------------------------
			if (this.m_dragCursorType == DragCursorType.DragIcon)
			{
				if (this.formDrag.Origin == null)
				{
					this.formDrag.Origin = this;
				}

				// The ghost uses the image list and last pressed node of the view where the drag
				// began.
				this.DragImageList  = this.formDrag.Origin.ImageList;

				if (this.formDrag.Origin.lastNode != null)
				{
					this.DragImageIndex = this.formDrag.Origin.ImageList.Images.IndexOfKey(this.formDrag.Origin.lastNode.ImageKey);
				}
				else
				{
					// With no pressed node, this returns early and skips the effect checks and
					// base.OnDragOver, so e.Effect is not changed by this call.
					return;
				}

				// setting ghost text
				this.UpdateGhostIcon();

				// setting ghost image position
				this.formDrag.Location = new Point(e.X + 5, e.Y - 5);

				// show ghost
				this.formDrag.Visible = true;
			}

			//-----------------------------------------------------------
			// Target information
			//-----------------------------------------------------------
			if (node != null && (this.currentSourceNode == null || this.currentSourceNode != node))
			{
				if ((effect & DragDropEffects.Move) == DragDropEffects.Move && this.structureProvider.CanMove(e.Data, node.Tag, this.currentInsertMode))
				{
					e.Effect = DragDropEffects.Move;
					base.OnDragOver(e);
					return;
				}
				else if ((effect & DragDropEffects.Copy) == DragDropEffects.Copy && this.structureProvider.CanCopy(e.Data, node.Tag, this.currentInsertMode))
				{
					e.Effect = DragDropEffects.Copy;
					base.OnDragOver(e);
					return;
				}
				else if ((effect & DragDropEffects.Link) == DragDropEffects.Link && this.structureProvider.CanLink(e.Data, node.Tag, this.currentInsertMode))
				{
					e.Effect = DragDropEffects.Link;
					base.OnDragOver(e);
					return;
				}
			}

			e.Effect = DragDropEffects.None;
			base.OnDragOver(e);
		}

		/// <summary>
		/// Handle drop event for a drag drop.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnDragDrop(DragEventArgs e)
		{
			base.OnDragDrop(e);

			// Cleanup runs first, removing the highlight, the timers, the ghost and the line,
			// before the drop itself is processed.
			this.CleanupAfterDragDrop();
			this.formDrag.Origin = null;

			this.setWaitCursor();

			// find target node
			Point pt = this.PointToClient(new Point(e.X, e.Y));
			TreeNode node = this.GetNodeAt(pt);

			// The target is found again from the drop point, and the provider is re-checked with
			// the insert mode from the last DragOver before it acts.
			if (node != null && (this.currentSourceNode == null || this.currentSourceNode != node))
			{
				if (e.Effect == DragDropEffects.Move)
				{
					if (this.structureProvider.CanMove(e.Data, node.Tag, this.currentInsertMode))
						this.structureProvider.Move(e.Data, node.Tag, this.currentInsertMode);
				}
				else if (e.Effect == DragDropEffects.Copy)
				{
					if (this.structureProvider.CanCopy(e.Data, node.Tag, this.currentInsertMode))
						this.structureProvider.Copy(e.Data, node.Tag, this.currentInsertMode);
				}
				else if (e.Effect == DragDropEffects.Link && this.structureProvider.CanLink(e.Data, node.Tag, this.currentInsertMode))
				{
					this.structureProvider.Link(e.Data, node.Tag, this.currentInsertMode);
				}
			}
			this.currentSourceNode = null;
			this.resetWaitCursor();
		}

		/// <summary>
		/// Updates the view properties of a node.
		/// </summary>
		/// <param name="node"></param>
		private void UpdateNode(TreeNode node)
		{
			#region tree node name
			// check value
			string value = this.structureProvider.GetDisplayName(node.Tag);
			if (node.Text != value)
			{
				node.Text = value;
			}
			#endregion

			#region image index
			// set image
			int imageIndex = this.structureProvider.GetImageIndex(node.Tag);
			int overlayImageIndex = this.structureProvider.GetOverlayImageIndex(node.Tag);
			string imageKey;
			if (overlayImageIndex >= 0)
			{
				imageKey = imageIndex.ToString() + "." + overlayImageIndex.ToString();
				if (!this.imageList.Images.ContainsKey(imageKey))
				{
					Image image = this.GetOverlaidImage(imageIndex, overlayImageIndex);
					this.imageList.Images.Add(imageKey, image);
				}
				node.ImageKey = imageKey;
			}
			else
			{
				imageKey = imageIndex.ToString();
				if (!this.imageList.Images.ContainsKey(imageKey))
				{
					this.imageList.Images.Add(imageKey, this.structureProvider.ImageList.Images[imageIndex]);
				}
			}

			if (node.ImageKey != imageKey)
			{
				node.ImageKey = imageKey;
				node.SelectedImageKey = imageKey;
			}
			#endregion

			#region tooltip
			// set the tooltip text
			string tooltip_value = this.structureProvider.GetToolTipText(node.Tag);
			if (tooltip_value != node.ToolTipText)
			{
				node.ToolTipText = tooltip_value;
			}
			#endregion

			#region font
			// set font
			Font nodeFont = this.structureProvider.GetFont(node.Tag, this.Font);
			if (nodeFont != node.NodeFont)
			{
				node.NodeFont = nodeFont;
			}
			#endregion
			#region text color
			// set text color
			Color nodeForeColor = this.structureProvider.GetTextColor(node.Tag, this.ForeColor);
			if (node.ForeColor != nodeForeColor)
			{
				node.ForeColor = nodeForeColor;
			}
			#endregion

			#region check
			// set check state
			if (this.showCheckBoxes)
			{
				switch (this.structureProvider.GetCheckState(node.Tag))
				{
					case CheckState.Unchecked:
						node.StateImageIndex = 0;
						node.Checked = false;
						break;
					case CheckState.Checked:
						node.StateImageIndex = 1;
						node.Checked = true;
						break;
					default:
						node.StateImageIndex = 2;
						node.Checked = true;
						break;
				}
			}
			#endregion
		}

		/// <summary>
		/// Raises a property changed event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void bindingObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The sender must be a registered node object. Invoke blocks the raising thread until
			// the UI thread has refreshed the node, and senders that are not loaded are ignored.
			if (this.InvokeRequired)
			{
				this.Invoke(new PropertyChangedEventHandler(this.bindingObject_PropertyChanged), sender, e);
			}
			else
			{
				TreeNode node;
				if (this.treeNodeTable.TryGetValue(sender, out node))
				{
					this.BeginUpdate();
					this.UpdateNode(node);
					this.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Presents notifications about changes to a bound list.
		/// </summary>
		/// <param name="sender">Bound list.</param>
		/// <param name="e">Change details.</param>
		private void bindingList_ListChanged(object sender, ListChangedEventArgs e)
		{
			// The sender is the parent node object, and the event's indexes are used directly as
			// positions among the parent's child nodes. A loaded parent that is expanded gets
			// incremental changes. A collapsed one only has its placeholder kept in step with
			// HasChildren.
			if (this.InvokeRequired)
			{
				this.Invoke(new ListChangedEventHandler(this.bindingList_ListChanged), sender, e);
			}
			else
			{
				TreeNode parentNode;
				if (treeNodeTable.TryGetValue(sender, out parentNode))
				{
					if (parentNode.IsExpanded)
					{
						if (e.ListChangedType == ListChangedType.ItemAdded)
						{
							object obj = structureProvider.GetChildren(sender)[e.NewIndex];
							AddNode(parentNode.Nodes, obj, e.NewIndex);
						}
						else if (e.ListChangedType == ListChangedType.ItemDeleted)
						{
							// For a deletion, ListChangedEventArgs puts the removed position in
							// NewIndex.
							RemoveNode(parentNode.Nodes[e.NewIndex]);
						}
						else if (e.ListChangedType == ListChangedType.ItemChanged)
						{
							object newObj = structureProvider.GetChildren(sender)[e.NewIndex];
							// A different object at the same position replaces the node. The same
							// object forwards to the property handler with the same sender.
							if (newObj != parentNode.Nodes[e.NewIndex].Tag)
							{
								this.RemoveNode(parentNode.Nodes[e.NewIndex]);
								this.AddNode(parentNode.Nodes, newObj, e.NewIndex);
							}
							else if (e.PropertyDescriptor != null)
							{
								// simulate property change
								bindingObject_PropertyChanged(sender, new PropertyChangedEventArgs(e.PropertyDescriptor.Name));
							}
						}
						else if (e.ListChangedType == ListChangedType.ItemMoved)
						{
							// The existing node is moved without being unregistered, so its
							// subtree and subscriptions stay as they are.
							TreeNode node = parentNode.Nodes[e.OldIndex];
							parentNode.Nodes.RemoveAt(e.OldIndex);
							parentNode.Nodes.Insert(e.NewIndex, node);
						}
						else
						{
							// reload the children
							object currentSelectedObject = this.SelectedObject;
							this.ClearNodeList(parentNode);
							this.FillNode(parentNode);
							// attempt to restore the selection
							object selObj;
							TreeNode selNode;
							if (currentSelectedObject != null
								&& currentSelectedObject != this.SelectedObject
								&& this.structureProvider.TryGetNodeObject(currentSelectedObject, out selObj)
								&& treeNodeTable.TryGetValue(selObj, out selNode))
							{
								if (this.SelectedNode != selNode)
								{
									this.SelectedNode = selNode;
								}
							}
						}
					}
					else
					{
						// Example: a collapsed parent whose last child was removed loses its
						// placeholder, so the expand glyph disappears. Gaining a child adds the
						// placeholder back.
						if (parentNode.Nodes.Count == 0 && structureProvider.HasChildren(parentNode.Tag))
						{
							parentNode.Nodes.Add(new TreeNode());
						}
						else if (parentNode.Nodes.Count > 0 && !structureProvider.HasChildren(parentNode.Tag))
						{
							parentNode.Nodes.Clear();
						}
					}
				}
			}
		}
		#region Member subs

        private void DisposeInternal()
        {
            if (this.internalGraphics != null)
            {
                this.internalGraphics.Dispose();
            }

            if (this.internalBitmap != null)
            {
                this.internalBitmap.Dispose();
            }
        }

        protected override void OnResize(EventArgs e)
        {
            // The buffer is rebuilt only when the size changes and both dimensions are positive. A
            // zero size keeps the old buffer.
            if (this.internalBitmap == null || this.internalBitmap.Width != this.Width || this.internalBitmap.Height != this.Height)
            {
                if (this.Width > 0 && this.Height > 0)
                {
                    this.DisposeInternal();
                    this.internalBitmap = new Bitmap(this.Width, this.Height);
                    this.internalGraphics = Graphics.FromImage(this.internalBitmap);
                }
            }
        }

        protected override void OnGiveFeedback(GiveFeedbackEventArgs e)
        {
            // When the feedback effect equals DragMode, the custom cursor is used, or the plain
            // arrow in DragIcon mode because the ghost form carries the visual. Any other effect
            // uses the system drag cursors.
            if (e.Effect == this.m_dragMode)
            {
                e.UseDefaultCursors = false;
                if (m_dragCursorType == DragCursorType.Custom && m_dragCursor != null)
                    this.Cursor = this.m_dragCursor;
                else if (m_dragCursorType == DragCursorType.DragIcon)
                    this.Cursor = Cursors.Default;
                else
                    e.UseDefaultCursors = true;
            }
            else
            {
                e.UseDefaultCursors = true;
                this.Cursor = Cursors.Default;
            }
        }

        internal void UpdateGhostIcon()
        {
            if (this.formDrag.Origin.lastNode == null)
            {
                this.formDrag.Visible = false;
                return;
            }

            // The width is the label width plus 16 pixels, plus 5 percent. For example, 100
            // becomes 116 * 1.05 = 121.8, which truncates to 121.
            int Width = (int)((this.formDrag.Origin.lastNode.Bounds.Width + 16) * 1.05);
            this.formDrag.Size = new Size(Width, this.formDrag.Origin.ItemHeight);
            this.formDrag.labelText.Size = new Size(Width, this.formDrag.labelText.Size.Height);
            this.formDrag.labelText.Text = this.formDrag.Origin.lastNode.Text;
        }

        protected override void WndProc(ref Message message)
        {
            switch (message.Msg)
            {
                // This message is dropped without calling base.WndProc.
                case 0x0014:
                    return;
                // If GetUpdateRect finds nothing to update, the message goes to base. Otherwise
                // DefWndProc receives message 792 with the offscreen HDC, and OnPaint then draws
                // the insert line onto the bitmap before the whole bitmap is copied to the window.
                case 0x000F:
                    if (this.internalGraphics == null)
                    {
                        this.OnResize(EventArgs.Empty);
                    }

                    Win32.RECT updateRect = new Win32.RECT();

                    if (Win32.GetUpdateRect(message.HWnd, ref updateRect, false) == 0) break;

                    Win32.PAINTSTRUCT paintstruct = new Win32.PAINTSTRUCT();
                    IntPtr hdc = Win32.BeginPaint(message.HWnd, ref paintstruct);
                    try
                    {
                        using (Graphics graphics = Graphics.FromHdc(hdc))
                        {
                            IntPtr internalHdc = this.internalGraphics.GetHdc();

                            Message message2 = Message.Create(this.Handle, 792, internalHdc, (IntPtr)0);
                            this.DefWndProc(ref message2);
                            // The HDC must be released before internalGraphics is used again,
                            // because GDI+ cannot draw through a Graphics whose HDC is still held.
                            this.internalGraphics.ReleaseHdc(internalHdc);

                            this.OnPaint(new PaintEventArgs(this.internalGraphics, Rectangle.FromLTRB(updateRect.left, updateRect.top, updateRect.right, updateRect.bottom)));
                            graphics.DrawImage(this.internalBitmap, 0, 0);
                        }
                    }
                    catch 
                    { }
                    finally { Win32.EndPaint(message.HWnd, ref paintstruct); }
                    return;

                case 0x0200: //WM_MOUSEMOVE
                    // A mouse move with the low WParam bit clear clears the ghost origin and the
                    // insert line.
                    if ((message.WParam.ToInt32() & 0x0001) == 0)//dragging has already ended.
                    {
                        this.formDrag.Origin = null;
                        this.m_yInsertLine = -1;
                        this.Invalidate();
                    }

                    break;
            }


            base.WndProc(ref message);
        }

        protected override void OnDragLeave(EventArgs e)
        {
            this.CleanupAfterDragDrop();
            base.OnDragLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Point pt = new Point(e.X, e.Y);
            TreeNode node = GetNodeAt(pt);
            // The pressed node is recorded for the ghost, and this view becomes the ghost's
            // origin.
            if (node != null) this.lastNode = node;

            this.formDrag.Origin = this;

            base.OnMouseDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Escape hides the ghost and resets the cursor. base.OnKeyUp is not called for Escape.
            if (e.KeyCode == Keys.Escape)
            {
                this.Cursor = Cursors.Default;
                this.formDrag.Visible = false;
            }
            else
                base.OnKeyUp(e);
        }

        /// <summary>
        /// Expand target node of drag drop operation after specified expand time out
        /// </summary>
        /// <param name="o">timer object</param>
        /// <param name="e">not used</param>
        private void ExpandDropTargetTimerProcessor(object o, EventArgs e)
        {
            // The timer is not stopped here, so it keeps firing until a new target or the cleanup
            // stops it.
            if (this.m_currentDropTargetNode != null)
                this.m_currentDropTargetNode.Expand();
        }
 
        /// <summary>
        /// scroll the TreeView when auto scroll is enabled and user drags node near the upper/lower end of the TreeView
        /// </summary>
        /// <param name="o">timer object</param>
        /// <param name="e">not used</param>
        private void AutoScrollDragDropTimerProcessor(object o, EventArgs e)
        {
            // Scrolls one row per tick, which at the default 250 ms is four rows a second. Up
            // reveals the node just above TopNode.
            if (this.m_autoScrollDir == AutoScrollDirection.Up)
            { 
                if (this.TopNode != null)
                { 
                    TreeNode upper = this.TopNode.PrevVisibleNode;
                    if (upper != null)
                        upper.EnsureVisible();
                }
            }
            else if (this.m_autoScrollDir == AutoScrollDirection.Down)
            {
                // This gives the bottom pixel of the last full row. For example, height 250 with
                // ItemHeight 16 gives 15 * 16 - 1 = 239. The node after that row is then brought
                // into view.
                TreeNode lastVis = this.GetNodeAt(0, this.ClientSize.Height / this.ItemHeight * this.ItemHeight - 1);
                if (lastVis != null)
                {
                    TreeNode lower = lastVis.NextVisibleNode;
                    if (lower != null)
                        lower.EnsureVisible();
                }
            }
        }

        /// <summary>
        /// cleanup after drag and drop
        /// - Stop scroll timer
        /// - Reset drop target color
        /// - Hide drag image
        /// </summary>
        private void CleanupAfterDragDrop()
        { 
            // Hides the line, the ghost and the custom cursor, stops both timers, and restores the
            // target's colours the same way OnDragOver does.
            this.m_yInsertLine = -1;
            this.formDrag.Visible = false;
            this.Cursor = Cursors.Default;
            this.m_AutoScrollDragDropTimer.Stop();
            this.m_ExpandDropTargetTimer.Stop();

            // Reset the highlighted node to its original color if there is any
            if (this.m_currentDropTargetNode != null)
            {
                // return color of formerly highlighted drop target node to normal state
                if (this.originalBackColor == Color.Empty && this.originalForeColor == Color.Empty)
                {
                    this.m_currentDropTargetNode.BackColor = SystemColors.Window;
                    this.m_currentDropTargetNode.ForeColor = SystemColors.WindowText;
                }
                else
                {
                    this.m_currentDropTargetNode.BackColor = originalBackColor;
                    this.m_currentDropTargetNode.ForeColor = originalForeColor;
                    this.originalBackColor = Color.Empty;
                    this.originalForeColor = Color.Empty;
                }
                this.m_currentDropTargetNode = null;
            }
        }

        /// <summary>
        /// draw the dragdrop insert line in the paint method
        /// </summary>
        /// <param name="sender">not used</param>
        /// <param name="e">object from which the Graphics object for the treeview can be accessed</param>
        private void DragDropTreeView_Paint(object sender, PaintEventArgs e)
        {
            // The line is drawn 3 pixels wide with square anchors, only while m_yInsertLine is not
            // -1.
            using (Pen penLine = new Pen(this.m_dropLineColor, 3))
            {
                penLine.StartCap = LineCap.SquareAnchor;
                penLine.EndCap = LineCap.SquareAnchor;
                if (this.m_yInsertLine != -1)
                    e.Graphics.DrawLine(penLine, this.m_xInsertLineL, this.m_yInsertLine, this.m_xInsertLineR, this.m_yInsertLine);
            }
        }


		#endregion
		#region Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
				// The offscreen bitmap and its Graphics are released along with the designer
				// components.
				this.DisposeInternal();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// stateImageList indices 0, 1 and 2 are the unchecked, checked and tristate images used by
		/// the check logic. imageList starts empty of provider images, which AddNode and UpdateNode
		/// copy in by key.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyritiaTreeView));
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.stateImageList = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			resources.ApplyResources(this.imageList, "imageList");
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// stateImageList
			// 
			this.stateImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("stateImageList.ImageStream")));
			this.stateImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.stateImageList.Images.SetKeyName(0, "UncheckedState.bmp");
			this.stateImageList.Images.SetKeyName(1, "CheckedState.bmp");
			this.stateImageList.Images.SetKeyName(2, "Tristate.bmp");
			// 
			// SyritiaTreeView
			// 
			this.AllowDrop = true;
			this.HideSelection = false;
			resources.ApplyResources(this, "$this");
			this.ImageList = this.imageList;
			this.LabelEdit = true;
			this.LineColor = System.Drawing.Color.Black;
			this.StateImageList = this.stateImageList;
			this.ResumeLayout(false);
		}



		#endregion

		/// <summary>
		/// Lets SetEditableNodeText marshal itself through Invoke.
		/// </summary>
		private delegate void SetNodeTextDelegate();
	}
}
