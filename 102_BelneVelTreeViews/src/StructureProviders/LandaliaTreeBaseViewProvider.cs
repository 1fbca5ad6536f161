using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.AccessRights;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.Logging;
using BelneVel.TransformationService;
using BelneVel.TreeViews.Nodes;
using BelneVel.TreeViews.Nodes.HardwareView;
using BelneVel.TreeViews.ToolMediator;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using IProject = Syritia.ObjectStore.Model.IProject;
using Syritia.ObjectStoreUI.StructureProvider;
using Syritia.UIFramework;
using Syncfusion.Windows.Forms.Tools;
using ProgressChangedEventArgs = System.ComponentModel.ProgressChangedEventArgs;

namespace BelneVel.TreeViews.StructureProviders
{
    /// <summary>
    /// Base class for providing a tree view of a catalog.
    /// </summary>
    public abstract class LandaliaTreeBaseViewProvider : NodeObjectStructureProvider, BelneVel.TreeViews.EditCommands.IAddFilter
    {
        private readonly IList<IStructureProvider> childStructureProviders =
            new List<IStructureProvider>(5);
        private IAccessRightsManager accessRightsManager;
        private IAtomsServices atomsServices;
        private ISyritiaComponentFramework cf;
        private ICommonResourceService2 commonResources;
        private ISyritiaContextMenuManager2 contextMenuManager;
        private Dictionary<Type, IList<PrioritizedCommandInfo>> defaultCommandMap;
        private Font defaultFontBold;
        private IContext doubleClickedObjectContext;
        private MessageLogger logger;
        private DateTime lastRenameTime = DateTime.MinValue;
        private IContext mergeStateChangedContext;
        private IContext optionPackageAddedContext;
        private IProgress progress;
        private IContext selectedSolutionContex;
        private IContext suspendTreeRefresh;
        private IUIFramework2 uiFramework;

        /// <summary>
        /// Tries to GetTreeView from UserControl27
        /// </summary>
        /// <param name="userControl"></param>
        /// <returns></returns>
        internal static TreeViewAdv GetTreeView(UserControl userControl)
        {
            // The tree is expected to be the first child control of the user control. Null is
            // returned if it is missing or has no Root.
            if (userControl == null || userControl.Controls.Count == 0)
                return null;

            var treeViewAdv = userControl.Controls[0] as TreeViewAdv;
            if (treeViewAdv == null || treeViewAdv.Root == null)
                return null;
            return treeViewAdv;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        protected LandaliaTreeBaseViewProvider()
        {
            this.OverlayImageList.Images.Add("ObjRefOverlayIcon", Resources.ObjRefOverlayIcon);
            providerTypeName = GetType().FullName;
        }

	/// <summary>
	/// Creates the LandaliaTreeBaseRootNode
	/// </summary>
	/// <param name="project"></param>
	/// <returns></returns>
	internal abstract LandaliaTreeBaseRootNode CreateRootNode(IProject project);

	/// <summary>
	/// implementation of BelneVel.TreeViews.EditCommands.IAddFilter GetFilterList
	/// </summary>
	public IList<Type> GetFilterList(object parentObject)
	{
		// Null means no filter, also when the node is unknown or does not filter.
		if (parentObject == null)
		{
			return null;
		}

		NodeObject node;
		if (!TryGetNodeObject(parentObject, out node))
		{
			return null;
		}

		var filterObject = node as BelneVel.TreeViews.EditCommands.IAddFilter;
		if (filterObject != null)
		{
			return filterObject.GetFilterList(parentObject);
		}

		return null;
	}

        /// <summary>
        /// Name of the device info descriptor registered as sibling in data binding.
        /// </summary>
        public const string DeviceInfoDescriptorName = "BelneVel.DeviceInfo";

        /// <summary>
        /// Name of the kinematic machine reference registered as sibling in data binding.
        /// </summary>
        public const string KinematicMachineReferenceDescriptiorName = "BelneVel.KinematicMachineReference";

        /// <summary>
        /// Name of the online device controller descriptor registered as sibling in data binding.
        /// </summary>
        public const string OnlineDeviceControllerDescriptiorName = "BelneVel.OnlineDeviceController";

        /// <summary>
        /// Defines the name of the binding descriptor for the template node objects.
        /// </summary>
        public const string TemplateDescriptorName = "BelneVel.Template";

        /// <summary>
        /// Defines the name of the context buffering the the double clicked object.
        /// </summary>
        private const string DoubleClickedObjectContextName = "BelneVel.DoubleClickedObject";

        /// <summary>
        /// Defines the name of the context informing subscribers that a merge event took place.
        /// </summary>
        private const string MergeStateChangedContextName = "BelneVel.MergeStateChanged";

        /// <summary>
        /// Defines the name of the context informing subscribers that a option package was added.
        /// </summary>
        private const string OptionPackageChangedContextName = "BelneVel.OptionPackageChanged";

        /// <summary>
        /// Defines the name of the context informing subscribers that the selected solution in solution explorer has changed.
        /// </summary>
        private const string SelectedSolutionContextName = "Syritia.ObjectStore.SelectedSolution";

        /// <summary>
        /// Name of the provider type.
        /// </summary>
        private readonly string providerTypeName;

        /// <summary>
        /// Gets the access rights manager.
        /// </summary>
        /// <value>The access rights manager.</value>
        public IAccessRightsManager AccessRightsManager
        {
            get
            {
                return accessRightsManager
                       ?? (accessRightsManager = this.GetService(typeof(IAccessRightsManager)) as IAccessRightsManager);
            }
        }

        /// <summary>
        /// Gets the services interface of the atoms.
        /// </summary>
        /// <value>The services interface of the atoms.</value>
        public IAtomsServices AtomsServices
        {
            get
            {
                return atomsServices
                 ?? (atomsServices = GetService(typeof(IAtomsServices)) as IAtomsServices);
            }
        }

        /// <summary>
        /// Gets the common resources.
        /// </summary>
        /// <value>The common resources.</value>
        public ICommonResourceService2 CommonResources
        {
            get
            {
                return commonResources
                 ?? (commonResources = GetService(typeof(ICommonResourceService2)) as ICommonResourceService2);
            }
        }

        /// <summary>
        /// The property set.
        /// </summary>
        public ISyritiaComponentFramework ComponentFramework
        {
            get
            {
                return cf
                       ?? (cf = GetService(typeof(ISyritiaComponentFramework)) as ISyritiaComponentFramework);
            }
        }

        /// <summary>
        /// Gets the context menu manager.
        /// </summary>
        /// <value>
        /// The context menu manager.
        /// </value>
        public ISyritiaContextMenuManager2 ContextMenuManager
        {
            get {
                return contextMenuManager ?? (contextMenuManager = GetService(typeof(ISyritiaContextMenuManager2)) as ISyritiaContextMenuManager2);
            }
        }

        /// <summary>
        /// Gets whether the tree view is used under development.
        /// </summary>
        /// <value> If <see langword="true"/> the tree view is used under development; otherwise, <see langword="false"/>. </value>
        public bool DevelopmentEnvironment 
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the double clicked object context.
        /// </summary>
        internal IContext DoubleClickedObjectContext
        {
            get
            {
                if (doubleClickedObjectContext == null && this.UIFramework != null)
                {
                    doubleClickedObjectContext = this.UIFramework.GetContext(DoubleClickedObjectContextName);
                }
                return doubleClickedObjectContext;
            }
        }

        /// <summary>
        /// Gets the Hardware Tab logger (proxy for the component specific logging utilities).
        /// </summary>
        public MessageLogger Logger 
        {
            get 
            {
                return logger 
                    ?? (logger = new MessageLogger("General", "BelneVel.TreeViews.Resources"));
            }
        }

        /// <summary>
        /// Gets the merge changed context.
        /// </summary>
        private IContext MergeStateChangedContext
        {
            get
            {
                if (mergeStateChangedContext == null && this.UIFramework != null)
                {
                    mergeStateChangedContext = this.UIFramework.GetContext(MergeStateChangedContextName);
                }
                return mergeStateChangedContext;
            }
        }

        /// <summary>
        /// Gets the option package changed context.
        /// </summary>
        internal IContext OptionPackageChangedContext
        {
            get
            {
                if (optionPackageAddedContext == null && this.UIFramework != null)
                {
                    optionPackageAddedContext = this.UIFramework.GetContext(OptionPackageChangedContextName);
                }
                return optionPackageAddedContext;
            }
        }

        /// <summary>
        /// Gets or sets the root node.
        /// </summary>
        /// <value>
        /// The root node.
        /// </value>
        internal LandaliaTreeBaseRootNode RootNode { get; set; }

        /// <summary>
        /// Gets the selected corpus context.
        /// </summary>
        private IContext SelectedSolutionContext
        {
            get
            {
                if (selectedSolutionContex == null && this.UIFramework != null)
                {
                    selectedSolutionContex = this.UIFramework.GetContext(SelectedSolutionContextName);
                }
                return selectedSolutionContex;
            }
        }

        /// <summary>
        /// Gets the Progress.
        /// </summary>
        public IProgress Progress
        {
            get
            {
                return progress 
                    ?? (progress = (IProgress)this.GetService(typeof(IProgress)));
            }
        }

        /// <summary>
        /// Gets true if providers refresh operations are suspended.
        /// </summary>
        internal static bool RefreshSuspended { get; set; }

        /// <summary>
        /// Gets the suspend tree refresh context.
        /// </summary>
        internal IContext SuspendTreeRefresh
        {
            get
            {
                if (suspendTreeRefresh == null && this.UIFramework != null)
                {
                    suspendTreeRefresh = this.UIFramework.GetContext("BelneVel.SuspendTreeRefresh");
                }
                return suspendTreeRefresh;
            }
        }

        /// <summary>
        /// Gets the SyritiaUIFramework2 interface.
        /// </summary>
        internal IUIFramework2 UIFramework
        {
            get
            {
                return uiFramework
                       ?? (uiFramework = GetService(typeof(IUIFramework2)) as IUIFramework2);
            }
        }

        /// <summary>
        /// Handles the double click on the specified node and executes its default command.
        /// </summary>
        /// <param name="nodeObj">The double clicked node.</param>
        public override void OnDoubleClick(NodeObject nodeObj)
        {
            // Nodes owned by another provider are handled wholly by that provider. The shared
            // double-click context and the default command are then skipped here.
            if (nodeObj != null && nodeObj.Provider != null && nodeObj.Provider != this)
            {
                nodeObj.Provider.OnDoubleClick(nodeObj);
                return;
            }

            base.OnDoubleClick(nodeObj);

            if (DoubleClickedObjectContext != null)
            {
                try
                {
                    // The context is reset to null first, so subscribers see a change even when
                    // the same object is double-clicked twice.
                    DoubleClickedObjectContext.Value = null;
                    if (nodeObj != null)
                    {
                        DoubleClickedObjectContext.Value = nodeObj.Object;
                    }
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                }
            }

            var landaliaNode = nodeObj as LandaliaTreeBaseNode;
            bool executeDefaultCommand = true;
            if (landaliaNode != null)
            {
                // A node that returns true from OnDoubleClicked has handled the click itself, and
                // the configured default command is not run.
                executeDefaultCommand = !landaliaNode.OnDoubleClicked();
            }

            if (executeDefaultCommand && nodeObj != null && nodeObj.Object != null)
            {
                // Only the highest-priority enabled command runs. Candidates are already sorted by
                // descending Priority.
                var defaultCommand = GetAvailableDefaultCommands(nodeObj.Object).FirstOrDefault();
                if (defaultCommand != null)
                {
                    try
                    {
                        defaultCommand.Command.Execute(null, new object[] { nodeObj.Object });
                    }
                    catch (Exception ex)
                    {
                        DebugLogger.WriteError(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the context menu for the selected object.
        /// </summary>
        /// <param name="selectedObject">The selected object.</param>
        /// <param name="contextMenu">The context menu.</param>
        /// <returns>The context menu to show.</returns>
        public override ISyritiaContextMenu2 OnShowContextMenu(ISelectedObject selectedObject, ISyritiaContextMenu2 contextMenu)
        {
            if (selectedObject == null)
            {
                return null;
            }

            object singleSelectedObject = selectedObject.GetSingleSelectedObject();
            // The framework selection is synced to the clicked item before the menu is built, so
            // selection-dependent commands evaluate against it.
            if (UIFramework.GetSingleSelectedObject() != singleSelectedObject)
            {
                UIFramework.SelectedObject = selectedObject;
            }

            if (singleSelectedObject == null)
            {
                return base.OnShowContextMenu(selectedObject, contextMenu);
            }

            NodeObject node;
            if (!TryGetNodeObject(singleSelectedObject, out node))
            {
                return base.OnShowContextMenu(selectedObject, contextMenu);
            }

            if (node == null)
            {
                return base.OnShowContextMenu(selectedObject, contextMenu);
            }

            try
            {
                // Default commands are inserted at the top even when the node belongs to another
                // provider. That provider then gets the already-filled menu.
                AddDefaultCommands(contextMenu, node);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }

            try
            {
                // MonitoredActivity wraps only the hand-off to a foreign provider. If that
                // provider throws, the error is logged and the local menu items are added instead.
                using (new MonitoredActivity("ShowContextMenu for " + node.DisplayName))
                {
                    if (node.Provider != null && node.Provider != this)
                    {
                        return node.Provider.OnShowContextMenu(selectedObject, contextMenu);
                    }
                }
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }

            // These two groups are appended only for nodes this provider owns.
            AddAdditionalMenuItems(contextMenu);
            AddDisableableCollectionMenu(contextMenu);
            return base.OnShowContextMenu(selectedObject, contextMenu);
        }

	/// <summary>
        /// Checks if the objects from a DataObject (in a tree view drag & drop operation) can be copied to the specified node.
        /// </summary>
        public override bool CanCopy(IDataObject dataObject, NodeObject target, InsertMode mode)
        {
            NodeObject parent;
            int index;

            if (GetManipulationParentAndIndex(dataObject, target, mode, out parent, out index))
            {
                return parent.CanAdd(dataObject, index);
            }

            return target != null && target.Provider != this && target.Provider != null
                       && target.Provider.CanCopy(dataObject, target, mode);
        }

        /// <summary>
        /// Determines if the specified node object can be deleted.
        /// </summary>
        /// <param name="nodeObj">The node obj.</param>
        /// <returns></returns>
        public override bool CanDelete(NodeObject nodeObj)
        {
            if (nodeObj != null && nodeObj.Provider != this && nodeObj.Provider != null)
            {
                return nodeObj.Provider.CanDelete(nodeObj);
            }
            return base.CanDelete(nodeObj);
        }

        /// <summary>
        /// Checks if the objects from a DataObject (in a tree view drag & drop operation) can linked to the specified node.
        /// </summary>
        public override bool CanLink(IDataObject dataObject, NodeObject target, InsertMode mode)
        {
            if (target != null && target.Provider != this && target.Provider != null)
            {
                return target.Provider.CanLink(dataObject, target, mode);
            }
            NodeObject parent = null;
            int index;

            if (GetManipulationParentAndIndex(dataObject, target, mode, out parent, out index))
            {
                return parent.CanLink(dataObject, index);
            }

            var customLink = target as ISupportCustomLinkDrop;
            return customLink != null && customLink.CanLink(dataObject, mode);
        }

        /// <summary>
        /// Checks if the objects from a DataObject (in a tree view drag & drop operation) can moved to the specified node.
        /// </summary>
        public override bool CanMove(IDataObject dataObject, NodeObject target, InsertMode mode)
        {
            NodeObject parent;
            int index;
            if (GetManipulationParentAndIndex(dataObject, target, mode, out parent, out index))
            {
                return parent.CanMove(dataObject, index);
            }

            return target != null && target.Provider != this && target.Provider != null
                       && target.Provider.CanMove(dataObject, target, mode);
        }

        /// <summary>
        /// Checks if the specified node can be renamed.
        /// </summary>
        public override bool CanRename(NodeObject nodeObj)
        {
            if (nodeObj == null)
            {
                return false;
            }

            if (nodeObj.Provider != this && nodeObj.Provider != null)
            {
                return nodeObj.Provider.CanRename(nodeObj);
            }

            return nodeObj.AllowRename;
        }

        /// <summary>
        /// Clean the current tree node and subsequently all its children.
        /// </summary>
        protected virtual void Clean() 
        {
            // The clipboard is cleared only if it holds object-store data, so clipboard content
            // from other programs is left alone.
            if (Clipboard.ContainsData(ObjectDescriptor.DataFormatName)) 
            {
                Clipboard.Clear();
            }
        }

        /// <summary>
        /// Copies the objects from a DataObject to the specified node.
        /// </summary>
        public override bool Copy(IDataObject dataObject, NodeObject target, InsertMode mode)
        {
            NodeObject parent;
            int index;
            if (GetManipulationParentAndIndex(dataObject, target, mode, out parent, out index))
            {
                // StartTransactionIf opens a transaction only when none is running. isOwner tells
                // Commit/Rollback whether this call owns it, so an outer transaction is left for
                // its owner to end.
                bool isOwner = ObjectStore.CurrentTransactionDomain.StartTransactionIf("Add objects");
                try
                {
                    parent.Add(dataObject, index);
                    ObjectStore.CurrentTransactionDomain.CommitTransaction(isOwner);
                    return true;
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                    ObjectStore.CurrentTransactionDomain.RollbackTransaction(isOwner);
                }
                return false;
            }
            return target != null && target.Provider != this && target.Provider != null
                       && target.Provider.Copy(dataObject, target, mode);
        }

        /// <summary>
        /// Creates the node object.
        /// </summary>
        protected override NodeObject CreateNodeObject(object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            var nodeObject = obj as NodeObject;
            if (nodeObject != null)
            {
                return nodeObject;
            }
            // obj is the CurrentCell or the Project
            if (obj is ICell)
            {
                return RootNode;
            }
            if (obj is IProject)
            {
                // Each project request builds a fresh root and replaces the previous one. The old
                // root is not cleaned here.
                RootNode = CreateRootNode((IProject) obj);

                // Announce cell of this project.
                RootNode.AnnounceCell();

                return RootNode;
            }
            return null;
        }

        /// <summary>
        /// Determines if the specified node is deletable.
        /// </summary>
        /// <param name="nodeObj">Node to test.</param>
        /// <returns> <see langword="true"/> if the node is deletable; otherwise, <see langword="false"/>. </returns>
        public override bool Delete(NodeObject nodeObj)
        {
            if (nodeObj == null)
            {
                return false;
            }

            if (!nodeObj.CanDelete())
            {
                return false;
            }
            
            nodeObj.Delete();
            
            return true;
        }

        /// <summary>
         /// Determines if the specified node is enabled.
         /// </summary>
         /// <param name="nodeObj">Node to test.</param>
         /// <returns> <see langword="true"/> if the node is enabled; otherwise, <see langword="false"/>. </returns>
        public override bool Enabled(NodeObject nodeObj)
        {
            if (nodeObj != null && nodeObj.Provider != null && nodeObj.Provider != this)
            {
                return nodeObj.Provider.Enabled(nodeObj);
            }
            return base.Enabled(nodeObj);
        }

        /// <summary>
        /// Gets the check state of the specified node.
        /// </summary>
        /// <param name="nodeObj">The requested node.</param>
        /// <returns> Check state of the node. </returns>
        public override CheckState GetCheckState(NodeObject nodeObj)
        {
            if (nodeObj != null && nodeObj.Provider != null && nodeObj.Provider != this)
            {
                return nodeObj.Provider.GetCheckState(nodeObj);
            }
            return base.GetCheckState(nodeObj);
        }

        /// <summary>
        /// Gets the children of the specified node. 
        /// </summary>
        public override IList<NodeObject> GetChildren(NodeObject nodeObj)
        {
            if (nodeObj != null && nodeObj.Provider != null && nodeObj.Provider != this)
            {
                return nodeObj.Provider.GetChildren(nodeObj) as IList<NodeObject>;
            }
            return base.GetChildren(nodeObj);
        }

        /// <summary>
        /// Gets data of type TData from clipboard.
        /// </summary>
        /// <typeparam name="TData">Type of data contained in the clipboard.</typeparam>
        /// <param name="dataObject">Clipboard data.</param>
        /// <returns> List of data from clipboard of type TData. </returns>
        public IEnumerable<TData> GetClipboardData<TData>(IDataObject dataObject) where TData : class
        {
            ObjectDescriptor[] dropData = ObjectStore.ClipboardManager.GetDropData(dataObject);
            if (dropData == null)
            {
                yield break;
            }

            foreach (ObjectDescriptor descriptor in dropData)
            {
                var domainObject = ObjectStore.ClipboardManager.GetObject(descriptor) as TData;

                if (domainObject != null) 
                {
                    yield return domainObject;
                }
            }
        }

        /// <summary>
        /// Gets the display name of the specified node.
        /// </summary>
        /// <param name="nodeObj">The requested node.</param>
        /// <returns> The displayed name of the node. </returns>
        public override string GetDisplayName(NodeObject nodeObj)
        {
            if (nodeObj != null && nodeObj.Provider != null && nodeObj.Provider != this)
            {
                return nodeObj.Provider.GetDisplayName(nodeObj);
            }
            return base.GetDisplayName(nodeObj);
        }

        /// <summary>
        /// Creates the data object from the dragged tree nodes.
        /// </summary>
        /// <param name="tags">Array with selected tree nodes.</param>
        /// <returns>The new data object or <see langword="null" /> if the child structure providers cannot create
        /// a data object for the given tags.</returns>
        public override IDataObject GetDragData(object[] tags)
        {
            if( tags == null )
            {
                return null;
            }

            try
            {
                var isSupported = true;
                // Any tag whose object the clipboard manager cannot handle sends the whole drag to
                // the fallbacks below. An ArgumentException from the check does the same.
                foreach( var tag in tags )
                {
                    if( !ObjectStore.ClipboardManager.IsSupported( GetObject( tag as NodeObject ) ) ) 
                    {
                        isSupported = false;
                        break;
                    }
                }

                if( isSupported ) 
                {
                    return base.GetDragData( tags );
                }
            }
            catch( ArgumentException ) 
            {
            }                        

            // A single custom-drag tag supplies its own data object.
            if( tags.Length == 1 )
            {
                var multidragList = tags[0] as ISupportCustomDrag;
                if (multidragList != null)
                {
                    return multidragList.GetDragData();
                }
            }

            foreach (var structureProvider in childStructureProviders)
            {
                try
                {
                    // The first child provider that does not throw an ArgumentException decides,
                    // even if it returns null. Any other exception propagates.
                    return structureProvider.GetDragData(tags);
                }
                catch (ArgumentException)
                {                    
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the editable display name of the specified node.
        /// </summary>
        /// <param name="nodeObj">The node to get the display name for.</param>
        /// <returns>The displayed node name.</returns>
        public override string GetEditableDisplayName(NodeObject nodeObj)
        {
            if (nodeObj != null && nodeObj.Provider != null && nodeObj.Provider != this)
            {
                return nodeObj.Provider.GetEditableDisplayName(nodeObj);
            }

            return base.GetEditableDisplayName(nodeObj);
        }

        /// <summary>
        /// Gets the font of the node.
        /// </summary>
        /// <param name="nodeObj">The node to get the font for.</param>
        /// <param name="defaultFont">The default font.</param>
        /// <returns>The font of the node.</returns>
        public override Font GetFont(NodeObject nodeObj, Font defaultFont)
        {
            if (nodeObj != null && nodeObj.Provider != this && nodeObj.Provider != null)
            {
                return nodeObj.Provider.GetFont(nodeObj, defaultFont);
            }

            // The root and the active device controller are drawn bold. The bold font is made once
            // from the first hint font and reused afterwards.
            if (ReferenceEquals(nodeObj, RootNode))
            {
                return this.GetDefaultFontBold(defaultFont);
            }

            if (nodeObj is DeviceControllerNode 
                && object.Equals(nodeObj.Object, ToolMediatorComponent.ActiveDeviceController))
            {
                return this.GetDefaultFontBold(defaultFont);
            }

            if (nodeObj is LandaliaTreeBaseNode)
            {
                return ((LandaliaTreeBaseNode)nodeObj).GetFont(defaultFont);
            }

            return base.GetFont(nodeObj, defaultFont);
        }

        /// <summary>
        /// Gets the node object (view) for the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>The node object.</returns>
        public override NodeObject GetNodeObject(object obj)
        {
            // Plain objects, which are neither IObject nor NodeObject, are offered to the child
            // providers first. The first non-null NodeObject wins, in registration order.
            if (!(obj is IObject) && !(obj is NodeObject) && childStructureProviders != null)
            {
                foreach (IStructureProvider structureProvider in childStructureProviders)
                {
                    var child = structureProvider.GetNodeObject(obj) as NodeObject;
                    if (child != null)
                    {
                        return child;
                    }
                }
            }

            var nodeObject = obj as NodeObject;
            // A NodeObject owned by another provider is returned as-is rather than remapped
            // through this provider.
            if (nodeObject != null && nodeObject.Provider != null && !nodeObject.Provider.Equals(this))
            {
                return nodeObject;
            }

            return base.GetNodeObject(obj);
        }

        /// <summary>
        /// Gets the model object associated with the specified node.
        /// </summary>
        public override object GetObject(NodeObject nodeObj)
        {
            if (nodeObj == null)
            {
                return null;
            }

            if (nodeObj.Provider != null && nodeObj.Provider != this)
            {
                return nodeObj.Provider.GetObject(nodeObj);
            }
            return base.GetObject(nodeObj);
        }

        /// <summary>
        /// Gets the overlay image index of the specified node.
        /// </summary>
        /// <param name="nodeObj">The requested node.</param>
        /// <returns> Overlay image index of the node. </returns>
        public override int GetOverlayImageIndex(NodeObject nodeObj)
        {
            if (nodeObj != null && nodeObj.Provider != null && nodeObj.Provider != this)
            {
                // DTM proxy objects never get an overlay, even when another provider owns them.
                if (nodeObj.Object is IDtmProxy)
                {
                    return -1;
                }
                return nodeObj.Provider.GetOverlayImageIndex(nodeObj);
            }

            if (nodeObj is DisplayNameOnlyDomainObjectNode)
            {
                // Object-reference nodes use the overlay image registered in the constructor under
                // this key.
                return OverlayImageList.Images.IndexOfKey("ObjRefOverlayIcon");
            }

            var cell27Node = nodeObj as LandaliaTreeBaseNode;
            if (cell27Node != null)
            {
                return cell27Node.GetOverlayImageIndex();
            }

            return base.GetOverlayImageIndex(nodeObj);
        }

        /// <summary>
        /// Gets a service object of the specified type.
        /// </summary>
        public T GetService<T>(bool throwIfUnknown = false) where T : class
        {
            var service = GetService(typeof(T)) as T;
            if(throwIfUnknown && service == null)
            {
                throw new ServiceNotFoundException(typeof(T).Name);
            }

            return service;

        }

        /// <summary>
        /// Gets the color of the text string of the specified node.
        /// </summary>
        /// <param name="nodeObj">The requested node.</param>
        /// <param name="defaultColor"></param>
        /// <returns> Color of the text. </returns>
        public override Color GetTextColor(NodeObject nodeObj, Color defaultColor)
        {
            if (nodeObj != null && nodeObj.Provider != null && nodeObj.Provider != this)
            {
                return nodeObj.Provider.GetTextColor(nodeObj, defaultColor);
            }

            if (nodeObj is LandaliaTreeBaseNode)
            {
                return ((LandaliaTreeBaseNode) nodeObj).GetTextColor(defaultColor);
            }

            return base.GetTextColor(nodeObj, defaultColor);
        }

        /// <summary>
        /// Gets the tooltip text of the specified node.
        /// </summary>
        /// <param name="nodeObj">The requested node.</param>
        /// <returns> Tooltip text of the node. </returns>
        public override string GetToolTipText(NodeObject nodeObj)
        {
            if (nodeObj == null)
            {
                return string.Empty;
            }
            // The root and our own node types answer tooltips themselves before any hand-off to a
            // foreign provider, unlike the other getters.
            if (ReferenceEquals(nodeObj, RootNode))
            {
                return RootNode.ToolTipText;
            }
            var cell27Node = nodeObj as LandaliaTreeBaseNode;
            if (cell27Node != null)
            {
                return cell27Node.ToolTipText;
            }

            if (nodeObj.Provider != this && nodeObj.Provider != null)
            {
                return nodeObj.Provider.GetToolTipText(nodeObj);
            }
            return base.GetToolTipText(nodeObj);
        }

        /// <summary>
        /// Checks if the specified node has child nodes.
        /// </summary>
        /// <param name="nodeObj">Node to test.</param>
        /// <returns> <see langword="true"/> if the node has child nodes; <see langword="false"/> if not. </returns>
        public override bool HasChildren(NodeObject nodeObj)
        {
            if (nodeObj != null && nodeObj.Provider != null && nodeObj.Provider != this)
            {
                return nodeObj.Provider.HasChildren(nodeObj);
            }
            return base.HasChildren(nodeObj);
        }

        /// <summary>
        /// Determines whether the specified node is a leaf node.
        /// </summary>
        public override bool IsLeaf(NodeObject nodeObj)
        {
            if (nodeObj != null && nodeObj.Provider != null && nodeObj.Provider != this)
            {
                return nodeObj.Provider.IsLeaf(nodeObj);
            }
            return base.IsLeaf(nodeObj);
        }

        /// <summary>
        /// Creates a link to the objects from a DataObject and its related objects to the specified node.
        /// </summary>
        public override bool Link(IDataObject dataObject, NodeObject target, InsertMode mode)
        {
            NodeObject parent;
            int index;

            bool linkDone = false;
            if (GetManipulationParentAndIndex(dataObject, target, mode, out parent, out index))
            {
                bool isOwner = ObjectStore.CurrentTransactionDomain.StartTransactionIf("Link objects");
                try
                {
                    parent.Link(dataObject, index);
                    ObjectStore.CurrentTransactionDomain.CommitTransaction(isOwner);
                    linkDone = true;
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                    ObjectStore.CurrentTransactionDomain.RollbackTransaction(isOwner);
                }
            }
            else if (target != null && target.Provider != this && target.Provider != null)
                linkDone = target.Provider.Link(dataObject, target, mode);
            else
            {
                var customLink = target as ISupportCustomLinkDrop;
                linkDone = customLink != null && customLink.Link(dataObject, mode);
            }

            if (linkDone)
            {
                // Link refreshes the whole tree from the root, whichever branch made the link.
                // This throws if RootNode was cleared by a solution close.
                RootNode.RefreshNode(true);
            }

            return linkDone;
        }

        /// <summary>
        /// Moves the objects from a DataObject to the specified tree node; updates this objects ancestors.
        /// </summary>
        public override bool Move(IDataObject dataObject, NodeObject target, InsertMode mode)
        {
            NodeObject parent;
            int index;
            if(GetManipulationParentAndIndex(dataObject, target, mode, out parent, out index))
            {
                bool isOwner = ObjectStore.CurrentTransactionDomain.StartTransactionIf("Move objects");
                try
                {
                    parent.Move(dataObject, index);
                    ObjectStore.CurrentTransactionDomain.CommitTransaction(isOwner);
                    // Post-processing runs only after a successful commit and only for our own
                    // node types. A failure in it still reaches the catch and the rollback call,
                    // after the commit.
                    var nodeObject = parent as LandaliaTreeBaseNode;
                    if(nodeObject != null) {
                        // Due to renaming feature the post processing of the tree nodes
                        // need an update to check for duplicate names.
                        nodeObject.DoPostProcessing();
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    DebugLogger.WriteError(ex);
                    ObjectStore.CurrentTransactionDomain.RollbackTransaction(isOwner);
                }
                return false;
            }
            return target != null && target.Provider != this && target.Provider != null
                       && target.Provider.Move(dataObject, target, mode);
        }

        /// <summary>
        /// Called when a node is added.
        /// </summary>
        public override void NodeAdded(NodeObject nodeObj, PropertyChangedEventHandler propertyChangedEventHandler, ListChangedEventHandler listChangedEventHandler)
        {
            if (nodeObj == null)
            {
                return;
            }

            if (nodeObj.Provider != null && nodeObj.Provider != this)
            {
                nodeObj.Provider.NodeAdded(nodeObj, propertyChangedEventHandler, listChangedEventHandler);
                return;
            }

            base.NodeAdded(nodeObj, propertyChangedEventHandler, listChangedEventHandler);

            if (nodeObj.Object == null)
            {
                return;
            }

            NodeObject node;
            // Only the first node per model object is recorded. A later node for the same object
            // does not replace the mapping.
            if (!Mapping.TryGetValue(nodeObj.Object, out node))
            {
                Mapping.Add(nodeObj.Object, nodeObj);
            }
        }

        /// <summary>
        /// Called when a node was removed.
        /// </summary>
        public override void NodeRemoved(NodeObject nodeObj, PropertyChangedEventHandler propertyChangedEventHandler, ListChangedEventHandler listChangedEventHandler)
        {
            if (nodeObj == null)
            {
                return;
            }

            if (nodeObj.Provider != this && nodeObj.Provider != null)
            {
                nodeObj.Provider.NodeRemoved(nodeObj, propertyChangedEventHandler, listChangedEventHandler);
                return;
            }
            
            NodeObject objNode;
            // The key removed is the node itself, not nodeObj.Object as added in NodeAdded.
            if (Mapping.TryGetValue(nodeObj, out objNode))
            {
                Mapping.Remove(nodeObj);
            }

            // Nodes without a model object skip the base cleanup.
            if (nodeObj.Object == null)
            {
                return;
            }

            base.NodeRemoved(nodeObj, propertyChangedEventHandler, listChangedEventHandler);
        }

        /// <summary>
        /// Refreshes the out of date device controllers in the tree view.
        /// </summary>
        public virtual void RefreshOutOfDateDeviceControllers()
        {
        }

        /// <summary>
        /// Sets the display name to the DomainObject associated to the provided node.
        /// For date type union the DomainObject cannot be renamed.
        /// </summary>
        /// <param name="nodeObj">The requested node .</param>
        /// <param name="value">New name.</param>
        /// <returns> <see langword="empty string"/> if the rename command is successful; Error text if not. </returns>
        public override string SetDisplayName(NodeObject nodeObj, string value)
        {
            // Stamped before delegating, so renames handled by another provider also hold off the
            // Return-key double-click in OnControlAssigned.
            lastRenameTime = DateTime.Now;

            if (nodeObj != null && nodeObj.Provider != null && nodeObj.Provider != this)
            {
                return nodeObj.Provider.SetDisplayName(nodeObj, value);
            }
            return base.SetDisplayName(nodeObj, value);
        }

        /// <summary>
        /// Gets the node object (view) linked to the specified DomainObject.
        /// </summary>
        /// <param name="obj">The DomainObject.</param>
        /// <param name="nodeObj">The node object if one is found (out).</param>
        /// <returns> <see langword="true" /> if the respective node object to the provided domain object is found; <see langword="false" /> otherwise. </returns>
        public override bool TryGetNodeObject(object obj, out NodeObject nodeObj)
        {
            if (!(obj is IObject) && !(obj is NodeObject) && childStructureProviders != null)
            {
                foreach (IStructureProvider structureProvider in childStructureProviders)
                {
                    object child;
                    if (structureProvider.TryGetNodeObject(obj, out child))
                    {
                        nodeObj = child as NodeObject;
                        if (nodeObj != null)
                        {
                            return true;
                        }
                    }
                }
            }

            // The base lookup runs after the child providers, and only for objects that are not
            // IObject or NodeObject. It is tried before the root fallback.
            if (base.TryGetNodeObject(obj, out nodeObj))
            {
                return true;
            }

            // Announce the new cell we are switching to.
            if (obj is ICell || obj is IProject)
            {
                // Any ICell or IProject not yet mapped resolves to the current RootNode.
                // Mapping.Add throws if the key already exists, but the base lookup above should
                // find existing keys first.
                Mapping.Add(obj, RootNode);
                nodeObj = RootNode;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds/Removes the child structure provider to/from the Collection of child structure providers.
        /// </summary>
        internal void RegisterChildStructureProvider(IStructureProvider childStructureProvider, bool register)
        {
            if (childStructureProvider == null)
            {
                return;
            }

            // Registration ignores duplicates and unregistering an unknown provider does nothing,
            // so each provider appears at most once.
            if (register && !childStructureProviders.Contains(childStructureProvider))
            {
                childStructureProviders.Add(childStructureProvider);
            }
            else if (!register && childStructureProviders.Contains(childStructureProvider))
            {
                childStructureProviders.Remove(childStructureProvider);
            }
        }

        /// <summary>
        /// Initialization of the tree view provider and its resources.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // Every context is subscribed at once. If the UI framework service is missing, the
            // lazy getters return null and this throws.
            RegisterEvents(true);
            // The development flag is taken once at initialisation from whether the runtime-tools
            // component is present.
            DevelopmentEnvironment = ComponentFramework.IsComponentAvailable("BelneVel.RuntimeTools.RuntimeToolsComponent");
        }

        /// <summary>
        /// Defines the action when the code generation progress changes.
        /// </summary>
        protected virtual void OnCodeGenerationProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Called when [control assigned].
        /// </summary>
        protected override void OnControlAssigned()
        {
            base.OnControlAssigned();
            var treeViewAdv = GetTreeView(base.Control as UserControl);
            if (treeViewAdv == null)
                return;

            treeViewAdv.KeyDown += (sender, args) =>
            {
                if (args.KeyCode != Keys.Return) { return; }
                if (treeViewAdv.SelectedNode == null) { return; }
                // Ignores Return within 500 ms of the last SetDisplayName call, so the Return key
                // that commits an in-place rename does not also run the default command.
                // lastRenameTime starts at DateTime.MinValue, so the first Return is never
                // suppressed.
                if (DateTime.Now.Subtract(lastRenameTime).TotalMilliseconds < 500) { return; }
                OnDoubleClick(treeViewAdv.SelectedNode.Tag as NodeObject);
            };
        }

        /// <summary>
        ///Defines the action when the option package gets added.
        /// </summary>
        protected virtual void OnOptionPackagedAdded(object sender, ContextValueChangedEventArgs e)
        {
        }

        /// <summary>
        /// Defines the action when the project gets merged.
        /// </summary>
        protected virtual void OnProjectMerged(object sender, ContextValueChangedEventArgs e)
        {
            try
            {
                string state = e.NewValue as string;

                if (state == "done")
                {
                    // The whole tree is refreshed only when the merge context reports the string
                    // "done". Other values are ignored.
                    RootNode.RefreshNode(true);
                }
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }
        }

        /// <summary>
        /// Defines the action when the tree refreshing of node gets suspended.
        /// </summary>
        protected virtual void OnSuspendTreeRefresh(object sender, ContextValueChangedEventArgs eventArgs)
        {
            // Non-bool values are ignored and leave RefreshSuspended as it was.
            if (!(eventArgs.NewValue is bool))
            {
                return;
            }
            try
            {
                // The flag is static, so suspending refresh in one provider suspends it in all
                // providers of this kind.
                RefreshSuspended = (bool)eventArgs.NewValue;

                if (RefreshSuspended)
                {
                    return;
                }

                // Refreshes the node.
                new RefreshNodeDelegate(this.RootNode.RefreshNode).Invoke(restoreExpanded: true);
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }
        }

        /// <summary>
        /// Cleans the click context.
        /// </summary>
        private void CleanClickContext()
        {
            // Only an already-fetched context is reset. It is fetched again lazily on the next
            // double-click.
            if (doubleClickedObjectContext != null)
            {
                doubleClickedObjectContext.Value = null;
                doubleClickedObjectContext = null;
            }
        }

        /// <summary>
        /// Determine the parent node/object and the index position for the dragged types.
        /// </summary>
        /// <param name="dataObject">The droped data.</param>
        /// <param name="target">The target.</param>
        /// <param name="mode">The drop mode.</param>
        /// <param name="parent">The NodeParent. (out)</param>
        /// <param name="index">The index.(out)</param>
        /// <returns></returns>
        private bool GetManipulationParentAndIndex(IDataObject dataObject, NodeObject target, InsertMode mode, out NodeObject parent, out int index)
        {
            parent = null;
            index = -1;
            var dropData = ObjectStore.ClipboardManager.GetDropData(dataObject);
            if (dropData != null && target != null && dropData.Length > 0)
            {
                // Only the first dropped descriptor is checked. An out-of-date device controller
                // anywhere after index 0 does not block the drop here.
                var deviceController = ObjectStore.ClipboardManager.GetObject(dropData[0])
                    as IDeviceController;
                // Disable all the drag and drop of the out of date device controllers.
                if (deviceController != null && deviceController.IsOutOfDate)
                {
                    return false;
                }
            }
            else if (!HardwareViewProvider.KnownDataFormatIsPresent(dataObject))
            {
                return false;
            }

            // InsertInto makes the target itself the parent and leaves index at -1. Otherwise the
            // target's parent is used and index is its position there. For example, a target at
            // position 2 gives 2 for InsertBefore and 3 for InsertAfter.
            if (mode == InsertMode.InsertInto)
            {
                parent = target;
            }
            else
            {
                var landaliaNode = target as LandaliaTreeBaseNode;
                if (landaliaNode != null)
                {
                    parent = landaliaNode.ParentNode;
                    if (parent != null)
                    {
                        // Our own nodes are looked up by node in their parent. Foreign nodes are
                        // looked up by their model object, because the base parent lists model
                        // objects.
                        index = parent.IndexOf(target);
                    }
                }
                else
                {
                    parent = base.GetParent(target);
                    if (parent != null)
                    {
                        index = parent.IndexOf(GetObject(target));
                    }
                }

                if (mode == InsertMode.InsertAfter)
                {
                    // If the target was not found, index is -1 and becomes 0 here, so the insert
                    // goes to the front.
                    ++index;
                }
            }

            return (parent != null);
        }
	/// <summary>
        /// Register or Unregister the events being used by the provider.
        /// </summary>
        /// <param name="register">If <see langword="true"/> the events are registered else they are being unregistered</param>
        protected void RegisterEvents(bool register)
        {
            if (register)
            {
                UIFramework.SelectedObjectChanged += OnSelectedObjectChanged;
                MergeStateChangedContext.ValueChanged += OnProjectMerged;
                SuspendTreeRefresh.ValueChanged += OnSuspendTreeRefresh;
                OptionPackageChangedContext.ValueChanged += OnOptionPackagedAdded;
                SelectedSolutionContext.ValueChanged += OnSelectedSolutionContextValueChanged;
                var transformationService = this.GetService(typeof(ITransformationService)) as ITransformationService;
                if (transformationService != null)
                {
                    transformationService.ProgressChanged += OnCodeGenerationProgressChanged;
                }
                ObjectStore.Solution.SolutionClosed += OnSolutionClosed;
                ObjectStore.Solution.CatalogRemoved += OnCatalogRemoved; 
            }
            else
            {
                UIFramework.SelectedObjectChanged -= OnSelectedObjectChanged;
                MergeStateChangedContext.ValueChanged -= OnProjectMerged;
                SuspendTreeRefresh.ValueChanged -= OnSuspendTreeRefresh;
                OptionPackageChangedContext.ValueChanged -= OnOptionPackagedAdded;
                SelectedSolutionContext.ValueChanged -= OnSelectedSolutionContextValueChanged;
                var transformationService = this.GetService(typeof(ITransformationService)) as ITransformationService;
                if (transformationService != null)
                {
                    transformationService.ProgressChanged -= OnCodeGenerationProgressChanged;
                }
                ObjectStore.Solution.SolutionClosed -= OnSolutionClosed;
                ObjectStore.Solution.CatalogRemoved -= OnCatalogRemoved; 
            }
        }

        /// <summary>
        /// Gets the bold default font.
        /// </summary>
        /// <param name="hintFont">The hint font.</param>
        /// <returns>The bold default font.</returns>
        private Font GetDefaultFontBold(Font hintFont)
        {
            return defaultFontBold
                   ?? (defaultFontBold = new Font(hintFont, FontStyle.Bold));
        }

        /// <summary>
        /// Adds the additional menu items.
        /// </summary>
        /// <param name="contextMenu">The context menu.</param>
        private void AddAdditionalMenuItems(ISyritiaContextMenu2 contextMenu)
        {
            var selectedMenuItems = ContextMenuManager.GetContextMenu("TreeViews.SelectionDependantContextMenu");
            if (selectedMenuItems != null)
            {
                var items = selectedMenuItems.Items.Where(x => x.Status.HasFlag(CommandStates.Enabled)).ToList();
                if (items.Any())
                {
                    var separator = contextMenu.CreateMenuItem("-");
                    contextMenu.Items.Add(separator);

                    foreach (var item in items)
                    {
                        contextMenu.Items.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the default command for the selected item, one such default item.
        /// </summary>
        /// <param name="contextMenu">The context menu.</param>
        /// <param name="node">The node.</param>
        private void AddDefaultCommands(ISyritiaContextMenu2 contextMenu, NodeObject node)
        {
            if (!(node is LandaliaTreeBaseNode))
            {
                return;
            }
            var availableCommands = GetAvailableDefaultCommands(node.Object);
            if (availableCommands.Any())
            {
                // Menu layout: item 0 is the top command. If there are several commands, "Open
                // with" with every command as a sub-item sits at 1, before the separator, which
                // moves to 2.
                var defaultCommandMenu = contextMenu.CreateMenuItem(availableCommands[0].Command.OriginalName);
                contextMenu.Items.Insert(0, defaultCommandMenu);

                var defaultSeparatorMenu = contextMenu.CreateMenuItem(null);
                defaultSeparatorMenu.DisplayName = "-";
                contextMenu.Items.Insert(1, defaultSeparatorMenu);

                // SubMenu
                if (availableCommands.Count > 1)
                {
                    var parentMenu = contextMenu.CreateMenuItem(null);
                    parentMenu.DisplayName = Resources.OpenWith;
                    // Inserting at 1 pushes the separator added just before it down to index 2.
                    contextMenu.Items.Insert(1, parentMenu);

                    for (int i = 0; i < availableCommands.Count; i++)
                    {
                        var subMenu = contextMenu.CreateMenuItem(availableCommands[i].Command.OriginalName);
                        parentMenu.SubItems.Add(subMenu);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the disableable collection menu.
        /// </summary>
        /// <param name="contextMenu">The context menu.</param>
        private void AddDisableableCollectionMenu(ISyritiaContextMenu2 contextMenu)
        {
            var disableableCollectionMenu = ContextMenuManager.GetContextMenu("TreeViews.DisableableCollectionMenu");
            if (disableableCollectionMenu != null)
            {
                var items = disableableCollectionMenu.Items.Where(x => x.Status.HasFlag(CommandStates.Enabled)).ToList();
                if (items.Any())
                {
                    var separator = contextMenu.CreateMenuItem("-");
                    contextMenu.Items.Add(separator);

                    foreach (var item in items)
                    {
                        SetEnabledStatus(item);
                        contextMenu.Items.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the available default commands.
        /// </summary>
        /// <param name="commandObject">The command object.</param>
        /// <returns>List of default commands.</returns>
        private IList<CommandInfo> GetAvailableDefaultCommands(object commandObject)
        {
            IDictionary<Type, IList<PrioritizedCommandInfo>> commandMap = GetTypeMap();
            Type commandObjectType = GetObjectType(commandObject);

            var overrideAbles = new List<CommandInfo>();

            foreach (KeyValuePair<Type, IList<PrioritizedCommandInfo>> pair in commandMap)
            {
                Type type = pair.Key;
                // Only an exact type match counts. Commands set up for a base type or interface do
                // not apply to derived types, except through IDomainObject.InterfaceType.
                if (commandObjectType != type)
                {
                    continue;
                }
                foreach (
                    var commandInfo in pair.Value.OrderByDescending(c => c.Priority).Select(c => c.CommandInfo))
                {
                    // Commands are enabled-checked with the object as their only parameter, the
                    // same shape OnDoubleClick passes to Execute.
                    var parameter = new[] { commandObject };
                    if (commandInfo.Command != null
                        && commandInfo.Command.GetCommandState(null, parameter).HasFlag(CommandStates.Enabled))
                    {
                        overrideAbles.Add(commandInfo);
                    }
                }
            }
            return overrideAbles;
        }

        /// <summary>
        /// Gets the type of the object.
        /// </summary>
        /// <param name="commandObject">The command object.</param>
        /// <returns>Type of the object.</returns>
        private Type GetObjectType(object commandObject)
        {
            var domainObject = commandObject as IDomainObject;
            if (domainObject != null)
            {
                return domainObject.InterfaceType;
            }
            // Throws NullReferenceException for a null object. OnDoubleClick guards against null,
            // and AddDefaultCommands passes node.Object unchecked.
            return commandObject.GetType();
        }

        /// <summary>
        /// Gets the type map.
        /// </summary>
        /// <returns>The type map.</returns>
        private IDictionary<Type, IList<PrioritizedCommandInfo>> GetTypeMap()
        {
            // The map is built once and cached for the provider's lifetime. Configuration changes
            // made later are not picked up.
            if (defaultCommandMap != null)
            {
                return defaultCommandMap;
            }

            defaultCommandMap = new Dictionary<Type, IList<PrioritizedCommandInfo>>();
            // GetService<T> is used without throwIfUnknown, so a missing configuration service
            // gives a NullReferenceException here.
            var info = GetService<ISyritiaConfigurationService>().ReadConfiguration("BelneVel.TreeViews.DefaultCommands") as DefaultCommandConfiguration[];

            if (info == null)
            {
                return defaultCommandMap;
            }
            var commandManager = GetService<ISyritiaCommandManager>();

            foreach (DefaultCommandConfiguration commandInfo in info)
            {
                // An entry without Provider applies to every provider. Otherwise it must name this
                // concrete type's full name, taken in the constructor with GetType().
                if (!string.IsNullOrEmpty(commandInfo.Provider) && !commandInfo.Provider.Equals(providerTypeName))
                {
                    continue;
                }

                Type type = Type.GetType(commandInfo.Type);
                // Entries whose type cannot be resolved, or whose command is not registered, are
                // silently dropped.
                if (type != null && commandManager.Contains(commandInfo.Command))
                {
                    CommandInfo command = commandManager.GetCommandInfo(commandInfo.Command);
                    if (!defaultCommandMap.ContainsKey(type))
                    {
                        defaultCommandMap[type] = new List<PrioritizedCommandInfo>();
                    }
                    defaultCommandMap[type].Add(new PrioritizedCommandInfo(command, commandInfo.Priority));
                }
            }
            return defaultCommandMap;
        }

        /// <summary>
        /// Handles the SelectedObjectChanged event of the fw control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="eventArgs">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnSelectedObjectChanged(object sender, EventArgs eventArgs)
        {
            var selectedObj = UIFramework.GetSingleSelectedObject();
            if (base.Control != null && base.Control.SelectedObject != selectedObj)
            {
                base.Control.SelectedObject = selectedObj;
            }
        }

        /// <summary>
        /// Handles the ValueChanged event of the SelectedSolutionContext control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="eventArgs">The <see cref="Syritia.UIFramework.ContextValueChangedEventArgs"/> instance containing the event data.</param>
        private void OnSelectedSolutionContextValueChanged(object sender, ContextValueChangedEventArgs eventArgs)
        {
            // Used for cut command disable/enable, so that cut command sets the selection with current selected object.
            UIFramework.SelectedObject = new SelectionObject(base.Control.SelectedObject
                                                             ?? base.Control.SelectedObjects);
        }

        /// <summary>
        /// Handle the catalog removed event to clean up the tree site when the shown catalog is removed.
        /// </summary>
        private void OnCatalogRemoved(object sender, CatalogEventArgs args)
        {
            // Cleanup runs only when the removed catalog is the one shown at the root.
            if (!object.Equals(RootNode?.Object, args.Catalog))
            {
                return;
            }
            // The tree is cleared before the root is cleaned and dropped, so no tree node still
            // points at a cleaned root. The mapping is then emptied and the clipboard cleared.
            CleanTreeView();
            CleanRootNode();
            CleanClickContext();
            Mapping?.Clear();
            Clean();
        }

        /// <summary>
        /// Handle the solution closed event to clean up the tree site.
        /// </summary>
        private void OnSolutionClosed(object sender, EventArgs eventArgs)
        {
            CleanTreeView();
            CleanRootNode();
            CleanClickContext();
            Mapping?.Clear();
            Clean();
        }

        /// <summary>
        /// Cleans the root node.
        /// </summary>
        private void CleanRootNode()
        {
            if (RootNode != null)
            {
                RootNode.Clean();
                RootNode = null;
            }
        }

        /// <summary>
        /// Cleans the tree view.
        /// </summary>
        private void CleanTreeView()
        {
            var treeViewAdv = GetTreeView(base.Control as UserControl);
            if (treeViewAdv != null)
            {
                treeViewAdv.SelectedNodes.Clear();
                treeViewAdv.Nodes.Clear();
                treeViewAdv.ActiveNode = null;
            }
        }
	/// <summary>
        /// Sets the enabled status of the given context menu item.
        /// </summary>
        /// <param name="contextMenuItem">The context menu item.</param>
        private void SetEnabledStatus(ISyritiaContextMenuItem contextMenuItem)
        {
            var enable = true;
            var commandManager = GetService<ISyritiaCommandManager>();
            foreach (var item in contextMenuItem.SubItems)
            {
                var info = commandManager.GetCommandInfo(item.CommandName);
                if (info != null && info.CommandType == CommandType.CollectionCommand)
                {
                    var collCmd = (info.Command as CollectionCommand);
                    if (collCmd != null && collCmd.SubCommandInfos.Count > 0)
                    {
                        enable = false;
                    }
                }
            }
            // The item is set Disabled only when no sub-item is a collection command with
            // sub-commands. It is never set back to enabled here.
            if (enable)
            {
                contextMenuItem.Status = CommandStates.Disabled;
            }
        }

        /// <summary>
        /// Provides the defining delegate for <see cref="LandaliaTreeBaseRootNode.RefreshNode(bool)"/> method.
        /// </summary>
        public delegate void RefreshNodeDelegate(bool restoreExpanded); 
    }
}
