/*
 * Builds the FDT context-menu entries for project, channel and DTM nodes of the structure tree and
 * carries out the commands those entries trigger. CreateContextMenu dispatches on the node type to
 * the Merge methods. Each Merge method creates FdtMenuItem objects, decides Enabled from the
 * mediator's deactivated-entry names, authorization rights and the node's own Can… checks, then
 * appends them to the caller's menu. For DTM nodes the fixed standard-function items are
 * registered in standardFunctionTable before the DTM's own function tree is merged, so that tree
 * updates those items instead of adding duplicates. Click handlers act either on the node stored
 * in the clicked item's Tag or on currentContext, the node the latest menu was built for. When
 * several channels qualify, the choice is passed to the single-subscriber
 * FdtChannelProxySelectionRequired event.
 */
namespace Syritia.Fdt.Services.Manager
{
    using System;
    using System.Collections.Generic;
    using System.Resources;
    using System.Text;
    using System.Windows.Forms;
    using Syritia.Components;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;
    using Syritia.Fdt.Mediator;
    using Syritia.Fdt.UI;
    using Syritia.Fdt.UI.Controls;
    using Syritia.Fdt.Services.FdtNodes;
    using Syritia.Fdt.ContainerUtil;
    using Syritia.UIFramework;
    using Syritia.ObjectStoreUI.Views;
    using System.Configuration;
    using System.Diagnostics;
    using System.Reflection;
    using Jigfdt.Fdt100;

    /// <summary>
    /// Class is taking care about the generation of the FDT-related context-menu items.
    /// </summary>
    internal class ContextMenuManager
    {
        /// <summary>
        /// Allows only one subscriber, because OnFdtChannelProxySelectionRequired returns the value
        /// of a single handler. A second add while a handler is attached throws
        /// EventCanOnlyBeAccessOnceException. Removing the only handler sets the field back to
        /// null, so a new handler can then be attached.
        /// </summary>
        public event FdtChannelProxySelectionRequiredEventHandler FdtChannelProxySelectionRequired
        {
            add
            {
                if (this.fdtChannelProxySelectionRequired != null)
                {
                    throw new EventCanOnlyBeAccessOnceException("FdtChannelProxySelectionRequired");
                }

                this.fdtChannelProxySelectionRequired += value;
            }

            remove
            {
                this.fdtChannelProxySelectionRequired -= value;
            }
        }

        /// <summary>
        /// Backing delegate for the event. While it is null, OnFdtChannelProxySelectionRequired
        /// falls back to the first usable channel instead of asking anyone.
        /// </summary>
        private FdtChannelProxySelectionRequiredEventHandler fdtChannelProxySelectionRequired;

        /// <summary>
        /// Structure provider whose Site supplies every service looked up here: mediator,
        /// configuration, DTM selection, FDT and UI framework. Its SuspendUpdateTree calls bracket
        /// each AddChild in OnAddClicked.
        /// </summary>
        private readonly FDTStructureProvider treeCtrl = null;

        /// <summary>
        /// Used only for the caption of the message box shown when a DTM document cannot be
        /// started.
        /// </summary>
        private readonly ICommonResourceService2 resourceService = null;

        /// <summary>
        /// Resources of the container implementation assembly, loaded by name in the constructor.
        /// Passed to TreeMethods.TraversingTree by the "all offline" and "compare all" commands.
        /// </summary>
        private readonly ResourceManager resourceManager;

        /// <summary>
        /// The ResourceManager using both, the new and the old FDT-UI ApplicationServices.
        /// </summary>
        /// <remarks>
        /// The original Syritia.Fdt.Services.Manager ResourceManager uses the <c>ContainerResource</c>,
        /// where some new messages did not find the location and an <b>MissingManifestResourceException</b> was thrown.
        /// </remarks>
        private readonly ResourceManager resourceManagerUI;

        /// <summary>
        /// Node the most recent CreateContextMenu call was made for; it is null when that call got
        /// null. Handlers that ignore the item's Tag (online/offline, upload/download, compare,
        /// reload, DTM function clicks) act on this node. If a handler fires after another menu was
        /// built, it therefore acts on the newer node.
        /// </summary>
        private IProjectNode currentContext;

        /// <summary>
        /// Set to true just before the top-level MergeDynamicFunctionsContextMenu call and cleared
        /// by the first entry. As a result, only the outermost function group gets the fixed
        /// "Functions" label, and nested groups use their own labels.
        /// </summary>
        private bool isFirstFunctionEntry;

        /// <summary>
        /// Standard-function states from the UI menu manager, keyed by UIMenuItemID.
        /// MergeFdtStdFunctionMenu reads Enabled from it to enable connect, disconnect, upload,
        /// download and scan items.
        /// </summary>
        private IDictionary<UIMenuItemID, IUIMenuItem> stdFunctionsTable;

        /// <summary>
        /// Taken from the selected DTM's container in CreateContextMenu. MergeFdtStdFunctionMenu
        /// uses it, so the DTM branch must assign it before that method runs.
        /// </summary>
        private IUiMenuManager menuManager;

        /// <summary>
        /// Maps an ApplicationID to the fixed menu item built for it in MergeFdtStdFunctionMenu.
        /// MergeDynamicFunctionsContextMenu looks up each DTM standard function here and updates
        /// the matching fixed item instead of adding a second one. It is cleared at the start of
        /// MergeFdtStdFunctionMenu, so each Add happens once per menu. Dictionary.Add would throw
        /// on a repeated key.
        /// </summary>
        private readonly IDictionary<ApplicationID, FdtMenuItem> standardFunctionTable = new Dictionary<ApplicationID, FdtMenuItem>();

        /// <summary>
        /// Gates the rename item for DTM nodes only (MergeBaseContextMenu); the project and channel
        /// rename items do not read it.
        /// </summary>
        private bool isDtmRenamingEnabled;

        /// <summary>
        /// Stores the ProgIDs of all FDT-TM having problems with the
        /// FdtChannelScan-interface.
        /// </summary>
        /// <remarks>
        /// The list was build up, when it was found out,
        /// that some DTMs throw exceptions, when their
        /// FdtChannelScan-interface's Scan()-methods were
        /// invoked from FDT-framework-side.
        /// Some DTMs not implementing the FdtChannelScan-interface
        /// returned a NotImplemented-Exception - some silently
        /// returned <c>null</c>.
        /// </remarks>
        private IList<string> negativeTopologyScanList = null;

        /// <summary>
        /// Fetched again from the site on every CreateContextMenu call. The Merge methods ask it
        /// for the deactivated entry names of a key ("Project.Root", a DTM ProgId or the channel
        /// parent's ProgId) and test names such as "Edit.Add" against the result.
        /// </summary>
        private IFdtMediatorDeactivatedMenuEntry mediatorDeactivedMenuEntryList = null;

        /// <summary>
        /// Initializes a new instance of the ContextMenuManager class.
        /// </summary>
        /// <param name="isDtmRenamingEnabled">Flag if DTM renaming is enabled.</param>
        /// <param name="resourceService">The common resource service.</param>
        /// <param name="structureProvider">The structure provider.</param>
        public ContextMenuManager(bool isDtmRenamingEnabled, ICommonResourceService2 resourceService, FDTStructureProvider structureProvider)
        {
            // Assembly.Load by name throws if either assembly cannot be found, so construction
            // then fails before any menu is built.
            this.treeCtrl = structureProvider;
            this.resourceService = resourceService;
            this.resourceManager = new ResourceManager("ContainerResource", Assembly.Load(@"Syritia.Fdt.ContainerImpl"));
            this.resourceManagerUI = new ResourceManager("Syritia.Fdt.UI.FdtUiResources", Assembly.Load(@"Syritia.Fdt.UIImpl"));

            this.isDtmRenamingEnabled = isDtmRenamingEnabled;
        }

        /// <summary>
        /// Adds FDT-related menu items to the given <see cref="Syritia.UIFramework.ISyritiaContextMenu2"/>.
        /// </summary>
        /// <param name="currentMenu">The context-menu to be extended.</param>
        /// <param name="projectNode">The <c>ProjectNode</c>.</param>
        /// <param name="authorizationService">The <see cref="IAuthorizationService"/> to ask for the
        /// enabling/disabling of the different context-menu entries.</param>
        /// <returns>The modified <see cref="Syritia.UIFramework.ISyritiaContextMenu2"/>.</returns>
        public ISyritiaContextMenu2 CreateContextMenu(
            ISyritiaContextMenu2 currentMenu,
            IProjectNode projectNode,
            IAuthorizationService authorizationService)
        {
            ////Add the Mediator feature to provide deactivating of menu entries
            ////For the Mediator members to be per seat or projectwide it is necessary to create them
            ////during initializing of the FDT-Services.
            ////They would loose their content everytime a different ProjectNode is selected while they
            ////are created in this method.
            ////DtmMenuManager
            this.mediatorDeactivedMenuEntryList = (IFdtMediatorDeactivatedMenuEntry)this.treeCtrl.Site.GetService(typeof(IFdtMediatorDeactivatedMenuEntry));

            // The list is built once, lazily, on the first menu request. Afterwards it is
            // non-null, so the configuration is not read again even when it held no entries.
            if (this.negativeTopologyScanList == null)
            {
                this.negativeTopologyScanList = new List<string>(0);

                // The configuration service result is cast directly to an array. A null result
                // passes the cast and leaves the list empty. Each entry adds only its ProgId,
                // which is later compared case-insensitively.
                FdtNegativeTopologyScanConfiguration[] configuration =
                    (FdtNegativeTopologyScanConfiguration[])((ISyritiaConfigurationService)this.treeCtrl.Site.GetService(typeof(ISyritiaConfigurationService)))
                        .ReadConfiguration("Syritia.Fdt.Mediator.NegativeTopologyScanList");

                if (configuration != null)
                {
                    foreach (var singleDtm in configuration)
                    {
                        this.negativeTopologyScanList.Add(singleDtm.ProgId);
                    }
                }
            }

            // Stored before the type switch, so a null node or an unhandled node type still
            // replaces the previous context.
            currentContext = projectNode;

            if (projectNode != null)
            {
                NodeType nodeType = projectNode.GetNodeType();
                // Only DTM, channel and project nodes get entries; any other type returns the menu
                // unchanged.
                switch (nodeType)
                {
                    case NodeType.Dtm:
                        IDtmProxy selectedDtmProxy = projectNode as IDtmProxy;

                        // Get the UI menu manager
                        this.menuManager = ((IProjectNode)selectedDtmProxy).SyritiaFdtContainer.MenuManager;

                        // Get the stand function menu (required to enable/disable menu items)
                        this.stdFunctionsTable = this.menuManager.GetFdtStdFunctionMenu(selectedDtmProxy, false);

                        // The DTM should already have been initialized in GetFdtStdFunctionMenu, but just to be safe initialize it if it isn't
                        if (selectedDtmProxy != null && selectedDtmProxy.Functions == null)
                        {
                            // Ensures Functions is populated before
                            // MergeDynamicFdtFunctionContextMenu reads it. That method repeats the
                            // same check.
                            selectedDtmProxy.InitializeFunction();
                        }

                        //// actually not quite correct at all - we also have to care about the version (1.0/2.0)
                        //// of the FDT-specification
                        this.MergeBaseContextMenu(currentMenu, projectNode, authorizationService);
                        // The order matters. The base items come first and end with a separator.
                        // MergeFdtStdFunctionMenu then fills standardFunctionTable, the dynamic
                        // merge that follows consumes that table, and MergeDtmFunctionContextMenu
                        // clears it last.
                        this.MergeFdtStdFunctionMenu(currentMenu, projectNode, authorizationService);

                        // Create Fdt Function menu
                        this.MergeDynamicFdtFunctionContextMenu(currentMenu, selectedDtmProxy);

                        // Empty dynamic Fdt Function menu for Observe Channels and Reload Dtm function
                        this.MergeDtmFunctionContextMenu(currentMenu, selectedDtmProxy);
                        // Ends the DTM case after all four merges have appended their items to
                        // currentMenu.
                        break;
                    // Channel nodes get add, paste, rename and scan-topology entries.
                    case NodeType.FdtChannel:
                        this.MergeChannelContextMenu(currentMenu, projectNode, authorizationService);
                        break;
                    // The project root gets add, paste, rename and, if configured, connect-all and
                    // disconnect-all entries.
                    case NodeType.Project:
                        this.MergeProjectContextMenu(currentMenu, projectNode, authorizationService);
                        break;
                }
            }

            // The same menu instance that was passed in, now extended in place.
            return currentMenu;
        }

        /// <summary>
        /// Returns the subscriber's chosen channel, which may be null to cancel. Without a
        /// subscriber it returns UsableFdtChannelProxies[0]. Callers raise it only with two or more
        /// channels, so index 0 exists there.
        /// </summary>
        protected virtual IFdtChannelProxy OnFdtChannelProxySelectionRequired(
            FdtChannelProxySelectionRequiredEventArgs arg)
        {
            if (null != this.fdtChannelProxySelectionRequired)
            {
                return this.fdtChannelProxySelectionRequired(this, arg);
            }
            else
            {
                return arg.UsableFdtChannelProxies[0];
            }
        }

        /// <summary>
        /// The item's Tag decides where a new DTM goes. For a project it goes directly under the
        /// project, and for a channel under that channel. For any other node, such as a DTM, it
        /// goes under one of its child channels. Every path stops quietly when the selection dialog
        /// returns null.
        /// </summary>
        private void OnAddClicked(object sender, EventArgs args)
        {
            ISyritiaContextMenuItem menuItem = sender as ISyritiaContextMenuItem;
            if (menuItem == null)
            {
                return;
            }

            IProjectNode pe = menuItem.Tag as IProjectNode;
            if (pe != null)
            {
                ISyritiaFdtContainer container = (pe ?? throw new ArgumentNullException("parent")).SyritiaFdtContainer ?? throw new ArgumentNullException("syritiaFdtContainer");

                // Falls back to OriginalDtmSelectionService when the site offers no
                // IDtmSelectionService.
                IDtmSelectionService selectionService = (this.treeCtrl.Site.GetService(typeof(IDtmSelectionService)) as IDtmSelectionService) ?? new OriginalDtmSelectionService();

                // The project case: the selection service is asked with the project itself as the
                // target.
                if ((pe as IProject) != null)
                {
                    IDtmProxy selectedNode = selectionService.SelectDtm(container, pe);

                    if (selectedNode == null)
                    {
                        return;
                    }

                    // Suspends tree updates for the duration of AddChild. The second call resumes
                    // them and passes the newly added DTM.
                    this.treeCtrl.SuspendUpdateTree(true, null);
                    container.AddChild(pe as IProject, selectedNode);
                    this.treeCtrl.SuspendUpdateTree(false, selectedNode);
                }
                else if (pe is IFdtChannelProxy)
                {
                    // The channel case: the new DTM is selected for this channel and added as its
                    // child, with the same suspend/resume bracket.
                    IDtmProxy selectedNode = selectionService.SelectDtm(container, pe);
                    if (selectedNode == null)
                    {
                        return;
                    }

                    this.treeCtrl.SuspendUpdateTree(true, null);
                    container.AddChild(pe as IFdtChannelProxy, selectedNode);
                    this.treeCtrl.SuspendUpdateTree(false, selectedNode);
                }
                else
                {
                    // The DTM case: the children are collected as channel proxies, which are the
                    // candidate parents for the new device.
                    IList<IFdtChannelProxy> fcpList = new List<IFdtChannelProxy>();
                    foreach (IProjectNode node in pe.Children)
                    {
                        IFdtChannelProxy fcp = node as IFdtChannelProxy;
                        if (node != null)
                        {
                            fcpList.Add(fcp);
                        }
                    }

                    if (fcpList.Count > 0)
                    {
                        IFdtChannelProxy fcpObj;
                        // With exactly one channel it is used without asking. With two or more,
                        // the event handler (or the first-channel fallback) picks one. With none,
                        // nothing happens.
                        if (fcpList.Count == 1)
                        {
                            fcpObj = fcpList[0];
                        }
                        else
                        {
                            fcpObj = this.OnFdtChannelProxySelectionRequired(
                                new FdtChannelProxySelectionRequiredEventArgs(fcpList));
                        }

                        // A null choice from the handler cancels the add.
                        if (fcpObj != null)
                        {
                            IDtmProxy selectedNode = selectionService.SelectDtm(container, fcpObj);
                            if (selectedNode == null)
                            {
                                return;
                            }

                            this.treeCtrl.SuspendUpdateTree(true, null);
                            container.AddChild(fcpObj, selectedNode);
                            // Unlike the other two cases, the resume call passes the channel
                            // rather than the new DTM.
                            this.treeCtrl.SuspendUpdateTree(false, fcpObj);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only DTM proxies can be removed. The container removes the node, and other node types
        /// are ignored.
        /// </summary>
        private void OnRemoveClicked(object sender, EventArgs args)
        {
            ISyritiaContextMenuItem menuItem = sender as ISyritiaContextMenuItem;
            if (menuItem == null)
            {
                return;
            }

            IProjectNode pe = menuItem.Tag as IProjectNode;
            if (pe != null)
            {
                IDtmProxy dtmProxy = pe as IDtmProxy;
                if (dtmProxy != null)
                {
                    dtmProxy.SyritiaFdtContainer.RemoveChild(dtmProxy);
                }
            }
        }

        /// <summary>
        /// Hands the tagged DTM to its container's Cut; non-DTM tags are ignored.
        /// </summary>
        private void OnCutClicked(object sender, EventArgs args)
        {
            ISyritiaContextMenuItem menuItem = sender as ISyritiaContextMenuItem;
            if (menuItem == null)
            {
                return;
            }

            IProjectNode pe = menuItem.Tag as IProjectNode;
            if (pe != null)
            {
                IDtmProxy dtmProxy = pe as IDtmProxy;
                if (dtmProxy != null)
                {
                    dtmProxy.SyritiaFdtContainer.Cut(dtmProxy);
                }
            }
        }

        /// <summary>
        /// Hands the tagged DTM to its container's Copy; non-DTM tags are ignored.
        /// </summary>
        private void OnCopyClicked(object sender, EventArgs args)
        {
            ISyritiaContextMenuItem menuItem = sender as ISyritiaContextMenuItem;
            if (menuItem == null)
            {
                return;
            }

            IProjectNode pe = menuItem.Tag as IProjectNode;
            if (pe != null)
            {
                IDtmProxy dtmProxy = pe as IDtmProxy;
                if (dtmProxy != null)
                {
                    dtmProxy.SyritiaFdtContainer.Copy(dtmProxy);
                }
            }
        }

        /// <summary>
        /// Pastes the clipboard node relative to the tagged node. A parentless node is treated as
        /// the project and pasted into it. A channel is pasted into directly. For a DTM, a target
        /// channel is chosen, and sometimes an insert position as well.
        /// </summary>
        private void OnPasteClicked(object sender, EventArgs args)
        {
            ISyritiaContextMenuItem menuItem = sender as ISyritiaContextMenuItem;
            if (menuItem == null)
            {
                return;
            }

            IProjectNode pe = menuItem.Tag as IProjectNode;
            if (pe != null)
            {
                ISyritiaFdtContainer container = (pe ?? throw new ArgumentNullException("parent")).SyritiaFdtContainer ?? throw new ArgumentNullException("syritiaFdtContainer");

                // Only the project has no parent here, so the cast to IProject is expected to hold
                // for such nodes.
                if (pe.Parent == null)
                {
                    container.Paste((IProject)pe);
                    return;
                }

                ////find out to which channel should be pasted to...
                IFdtChannelProxy selectedChannel = null;
                // -1 means no insert position is given to Paste, and no node is selected
                // afterwards.
                int index = -1;
                if (pe is IDtmProxy)
                {
                    // The DTM reports which of its channels accept the clipboard node. One channel
                    // is used directly, and several are offered through the selection event.
                    IList<IFdtChannelProxy> usableChannels =
                        ((IDtmProxy)pe).GetListOfFdtChannelProxyUsableForAddClipBoardNodeOperation();

                    // if there are more than one channel, let the user choose (and the user chooses
                    // the channel he wants to (copy/)paste to...
                    if (usableChannels != null && usableChannels.Count > 0)
                    {
                        if (usableChannels.Count == 1)
                        {
                            selectedChannel = usableChannels[0];
                        }
                        else
                        {
                            selectedChannel = this.OnFdtChannelProxySelectionRequired(
                                new FdtChannelProxySelectionRequiredEventArgs(usableChannels));
                        }
                    }
                    else if (pe.Parent != null)
                    {
                        // When the DTM offers no usable channel, the paste goes into the DTM's own
                        // parent channel next to it.
                        selectedChannel = pe.Parent as IFdtChannelProxy;
                        if (selectedChannel != null)
                        {
                            // The index ends one past the DTM's position. If the DTM is the first
                            // child, the loop increments to 1 and breaks, so the index is 1. If it
                            // is the third, the index is 3.
                            index = 0;
                            foreach (IProjectNode node in pe.Parent.Children)
                            {
                                index++;

                                if (node == pe)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A channel node is itself the paste target, and index stays -1.
                    selectedChannel = pe as IFdtChannelProxy;
                }

                if (selectedChannel != null)
                {
                    // Paste receives the index computed above, or -1.
                    container.Paste(selectedChannel, index);

                    IFdtService fdtService = container.Site.GetService(typeof(IFdtService)) as IFdtService;
                    // Selection happens only in the sibling case (index >= 0) and only if the
                    // container's site provides an IFdtService. The node at index in the DTM's
                    // parent's child list is selected.
                    if (index >= 0 && fdtService != null)
                    {
                        fdtService.SetSelectedObject(pe.Parent.Children[index]);
                    }
                }
            }
        }

        /// <summary>
        /// Starts in-place label editing in the structure view of the focused window. It does
        /// nothing when the UI framework is unavailable or the focused window is not a
        /// SolutionView. The item's Tag is not read.
        /// </summary>
        private void OnRenameClicked(object sender, EventArgs args)
        {
            var uiFramework = this.treeCtrl.Site.GetService(typeof(IUIFramework2)) as IUIFramework2;
            if (uiFramework != null)
            {
                var solutionView = uiFramework.FocusedFrameworkWindow.Control as SolutionView;
                if (solutionView != null)
                {
                    solutionView.StructureViewControl.BeginLabelEdit();
                }
            }
        }

        /// <summary>
        /// Determines if the given <see cref="Syritia.Fdt.Container.IDtmProxy">IDtmProxy</see> is
        /// one, supporting setting of hiding of used/unused channels.
        /// </summary>
        /// <param name="projectNode">The <c>IDtmProxy</c> which has to be checked for channel-hiding-capabilities.</param>
        /// <returns><c>true</c> if the <c>IDtmProxy</c> supports channel hiding, else <c>false</c>.</returns>
        protected bool CanShowHideChannels(IDtmProxy projectNode)
        {
            // STD communication does not support Hiding of unused/all/used communications channels
            if (projectNode.DtmType == DtmType.Hart || projectNode.DtmType == DtmType.Cip)
            {
                // Channel hiding is offered only for HART and CIP DTMs; every other DtmType
                // returns false.
                return true;
            }

            return false;
        }

        /// <summary>
        /// "All" counts as set only when both the unused and the used channels are hidden.
        /// </summary>
        protected bool IsSetHideAllChannels(IDtmProxy projectNode)
        {
            return projectNode.HideUnusedChannels && projectNode.HideUsedChannels;
        }

        protected bool IsSetHideUnusedChannels(IDtmProxy projectNode)
        {
            return projectNode.HideUnusedChannels;
        }

        protected bool IsSetHideUsedChannels(IDtmProxy projectNode)
        {
            return projectNode.HideUsedChannels;
        }

        /// <summary>
        /// Toggles both flags together. If both are hidden, both become false. Otherwise both
        /// become true: with only unused channels hidden, both flags end up true.
        /// ForceTopologyUpdate then redraws the DTM's channels.
        /// </summary>
        private void OnShowHideAllChannels(object sender, EventArgs args)
        {
            ISyritiaContextMenuItem menuItem = sender as ISyritiaContextMenuItem;
            if (menuItem == null)
            {
                return;
            }

            IProjectNode pe = menuItem.Tag as IProjectNode;
            if (pe != null)
            {
                IDtmProxy dtmProxy = pe as IDtmProxy;
                if (dtmProxy != null)
                {
                    // Negating IsSetHideAllChannels makes a partly hidden state move to fully
                    // hidden rather than fully shown.
                    bool ShowHide = !this.IsSetHideAllChannels(dtmProxy);

                    dtmProxy.HideUnusedChannels = ShowHide;
                    dtmProxy.HideUsedChannels = ShowHide;
                    dtmProxy.SyritiaFdtContainer.ForceTopologyUpdate(dtmProxy);
                }
            }
        }

        /// <summary>
        /// Toggles only HideUnusedChannels and leaves HideUsedChannels as it is, then forces a
        /// topology update.
        /// </summary>
        private void OnShowHideAllUnusedChannels(object sender, EventArgs args)
        {
            ISyritiaContextMenuItem menuItem = sender as ISyritiaContextMenuItem;
            if (menuItem == null)
            {
                return;
            }

            IProjectNode pe = menuItem.Tag as IProjectNode;
            if (pe != null)
            {
                IDtmProxy dtmProxy = pe as IDtmProxy;
                if (dtmProxy != null)
                {
                    bool ShowHide = !this.IsSetHideUnusedChannels(dtmProxy);

                    dtmProxy.HideUnusedChannels = ShowHide;
                    dtmProxy.SyritiaFdtContainer.ForceTopologyUpdate(dtmProxy);
                }
            }
        }

        /// <summary>
        /// Toggles only HideUsedChannels and leaves HideUnusedChannels as it is, then forces a
        /// topology update.
        /// </summary>
        private void OnShowHideAllUsedChannels(object sender, EventArgs args)
        {
            ISyritiaContextMenuItem menuItem = sender as ISyritiaContextMenuItem;
            if (menuItem == null)
            {
                return;
            }

            IProjectNode pe = menuItem.Tag as IProjectNode;
            if (pe != null)
            {
                IDtmProxy dtmProxy = pe as IDtmProxy;
                if (dtmProxy != null)
                {
                    bool ShowHide = !this.IsSetHideUsedChannels(dtmProxy);

                    dtmProxy.HideUsedChannels = ShowHide;
                    dtmProxy.SyritiaFdtContainer.ForceTopologyUpdate(dtmProxy);
                }
            }
        }

        /// <summary>
        /// Connects the DTM in currentContext, not the item's Tag. Non-DTM contexts are ignored.
        /// </summary>
        private void OnSetOnlineClicked(object sender, EventArgs args)
        {
            if (this.currentContext != null)
            {
                var dtmProxy = this.currentContext as IDtmProxy;
                if (dtmProxy != null)
                {
                    dtmProxy.Connect();
                }
            }
        }

        /// <summary>
        /// Disconnects the DTM in currentContext; non-DTM contexts are ignored.
        /// </summary>
        private void OnSetOfflineClicked(object sender, EventArgs args)
        {
            if (this.currentContext != null)
            {
                var dtmProxy = this.currentContext as IDtmProxy;
                if (dtmProxy != null)
                {
                    dtmProxy.Disconnect();
                }
            }
        }

        /// <summary>
        /// Connects every DTM below the current context. It is reached from both the project menu
        /// and the DTM menu.
        /// </summary>
        private void OnSetAllOnlineClicked(object sender, EventArgs args)
        {
            if (this.currentContext != null)
            {
                this.ConnectAll(this.currentContext);
            }
        }

        /// <summary>
        /// Depth-first, with children handled before their parent. A project node is never
        /// connected itself, and DTMs already in state OK are skipped.
        /// </summary>
        private void ConnectAll(IProjectNode parentNode)
        {
            IDtmProxy dtmProxy;

            foreach (IProjectNode childNode in parentNode.Children)
            {
                this.ConnectAll(childNode);
            }

            dtmProxy = parentNode as IDtmProxy;
            if (!(parentNode is IProject) && dtmProxy != null && dtmProxy.DtmState != DtmState.OK)
            {
                dtmProxy.Connect();
                // Each connect is followed by a 500 ms sleep on the calling thread. Ten DTMs that
                // are not OK add at least five seconds.
                System.Threading.Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Acts only when the context is a project, so from a DTM menu this command does nothing.
        /// </summary>
        private void OnSetAllOfflineClicked(object sender, EventArgs args)
        {
            if (this.currentContext != null)
            {
                IProject project = this.currentContext as IProject;
                if (project != null)
                {
                    // Visits the DTM nodes top-down with each node after its children, so devices
                    // below a DTM disconnect before the DTM does.
                    foreach (IProjectNode node in TreeMethods.TraversingTree(
                        project,
                        SearchType.TopDown,
                        NodeOrder.AfterChildren,
                        NodeType.Dtm,
                        this.resourceManager))
                    {
                        // Stops at the first DTM whose Disconnect returns false; DTMs later in the
                        // traversal stay connected.
                        if (!node.Disconnect())
                        {
                            break;
                        }
                    }
                }
            }
        }

        private static void OnImportExportClicked(object sender, EventArgs e)
        {
        }

        private static void OnOfflineCompareClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Compares only the current node. A result window opens when text was produced, which
        /// happens whenever the context is a DTM.
        /// </summary>
        private void OnOnlineCompareClicked(object sender, EventArgs e)
        {
            if (this.currentContext != null)
            {
                StringBuilder compareResult = new StringBuilder();

                // The builder is filled by OnlineCompare; the ref is not reassigned there.
                this.OnlineCompare(this.currentContext, ref compareResult);

                string result = compareResult.ToString();

                if (result.Length > 0)
                {
                    // The window is given the UI resource manager for its texts and is shown
                    // modally with the collected text.
                    OnlineCompareAllResult resultWindow = new OnlineCompareAllResult(this.resourceManagerUI);

                    resultWindow.Initialize(result);
                    resultWindow.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Appends one block for a DTM node. It holds the DTM name and then, after a newline and a
        /// tab, the compare result, a "no result" text for IDtm2 DTMs that return null, or a "not
        /// supported" text for DTMs without IDtm2.
        /// </summary>
        private void OnlineCompare(IProjectNode currentNode, ref StringBuilder compareResult)
        {
            IDtmProxy currentDtmProxy = currentNode as IDtmProxy;

            if (currentDtmProxy != null)
            {
                IDtmOnlineCompare result = currentDtmProxy.GetOnlineCompare();

                // GetOnlineCompare is called before this check, so it also runs for DTMs without
                // IDtm2 support.
                if (currentDtmProxy.SupportsIDtm2)
                {
                    if (result != null)
                    {
                        compareResult.Append(currentDtmProxy.Name.ToString() + "\n\t" + result.ToString());
                    }
                    else
                    {
                        compareResult.Append(currentDtmProxy.Name.ToString() + "\n\t" + this.resourceManagerUI.GetString("OnlineCompareAll.Result.NoResult") + "\n");
                    }
                }
                else
                {
                    compareResult.Append(currentDtmProxy.Name.ToString() + "\n\t" + this.resourceManagerUI.GetString("OnlineCompareAll.Result.NotSupported") + "\n");
                }
            }
        }

        /// <summary>
        /// Same flow as OnOnlineCompareClicked, but it collects results for every DTM in the
        /// context's subtree.
        /// </summary>
        private void OnOnlineAllCompareClicked(object sender, EventArgs e)
        {
            if (this.currentContext != null)
            {
                StringBuilder compareResult = new StringBuilder();

                this.OnlineCompareAll(this.currentContext, ref compareResult);

                string result = compareResult.ToString();

                if (result.Length > 0)
                {
                    OnlineCompareAllResult resultWindow = new OnlineCompareAllResult(this.resourceManagerUI);

                    resultWindow.Initialize(result);
                    resultWindow.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Walks the DTM nodes top-down, each node before its children, and appends one block per
        /// DTM to the shared builder.
        /// </summary>
        private void OnlineCompareAll(IProjectNode parentNode, ref StringBuilder compareResult)
        {
            foreach (IProjectNode node in TreeMethods.TraversingTree(
                parentNode,
                SearchType.TopDown,
                NodeOrder.BeforeChildren,
                NodeType.Dtm,
                this.resourceManager))
            {
                IDtmProxy dtmProxy = node as IDtmProxy;
                if (dtmProxy != null)
                {
                    // The compare result is requested before the online state is checked, so it is
                    // fetched even for offline DTMs.
                    IDtmOnlineCompare onlineResult = dtmProxy.GetOnlineCompare();

                    // Offline DTMs report a fixed English text instead of a result; the messages
                    // below are also literal strings rather than resources.
                    if (dtmProxy.DtmState != DtmState.OK)
                    {
                        compareResult.Append(dtmProxy.Name.ToString() + "\n\tDTM is not online.\n");
                    }
                    else
                    {
                        if (dtmProxy.SupportsIDtm2)
                        {
                            if (onlineResult != null)
                            {
                                // Here only the result text is appended, without the DTM name that
                                // the other branches prefix.
                                compareResult.Append(onlineResult.ToString());
                            }
                            else
                            {
                                compareResult.Append(dtmProxy.Name.ToString() + "\n\tNo result from the DTM.\n");
                            }
                        }
                        else
                        {
                            compareResult.Append(dtmProxy.Name.ToString() + "\n\tDTM does not support Online Compare.\n");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a parameter download on the DTM in currentContext.
        /// </summary>
        private void OnDownloadParameterClicked(object sender, EventArgs e)
        {
            if (this.currentContext != null)
            {
                var dtmProxy = this.currentContext as IDtmProxy;
                if (dtmProxy != null)
                {
                    dtmProxy.Download();
                }
            }
        }

        /// <summary>
        /// Starts a parameter upload on the DTM in currentContext.
        /// </summary>
        private void OnUploadParameterClicked(object sender, EventArgs e)
        {
            if (this.currentContext != null)
            {
                var dtmProxy = this.currentContext as IDtmProxy;
                if (dtmProxy != null)
                {
                    dtmProxy.Upload();
                }
            }
        }

        /// <summary>
        /// The Tag holds the DTM function, and the target DTM is currentContext. Both must be
        /// present, or nothing is invoked.
        /// </summary>
        private void OnItemFunctionClick(object sender, EventArgs args)
        {
            ISyritiaContextMenuItem menuItem = sender as ISyritiaContextMenuItem;
            if (menuItem != null)
            {
                IDtmFunction dtmFunction = menuItem.Tag as IDtmFunction;
                var dtmProxy = this.currentContext as IDtmProxy;
                if (dtmProxy != null && dtmFunction != null)
                {
                    dtmProxy.InvokeFunction(dtmFunction);
                }
            }
        }

        /// <summary>
        /// Used for the fixed standard-function items once their Tag has been replaced with the
        /// DTM's IDtmStandardFunction, and for unmatched standard functions. An item whose Tag is
        /// still the project node fails the cast and does nothing.
        /// </summary>
        private void OnItemStdFunctionClick(object sender, EventArgs args)
        {
            ISyritiaContextMenuItem menuItem = sender as ISyritiaContextMenuItem;
            if (menuItem != null)
            {
                IDtmStandardFunction stdFunction = menuItem.Tag as IDtmStandardFunction;
                var dtmProxy = this.currentContext as IDtmProxy;
                if (dtmProxy != null && stdFunction != null)
                {
                    dtmProxy.InvokeFunction(stdFunction);
                }
            }
        }

        /// <summary>
        /// Opens a DTM-provided document with an external process. A null Tag throws
        /// ArgumentNullException before anything else.
        /// </summary>
        private void OnItemDocumentClick(object sender, EventArgs args)
        {
            ISyritiaContextMenuItem menuItem = sender as ISyritiaContextMenuItem;
            if (menuItem != null)
            {
                // this is the SYRITIA part
                IDocument doc = (menuItem.Tag as IDocument) ?? throw new ArgumentNullException("document");

                // we don't use a IDocumentService in SYRITIA, we don't want to associate a
                // component with the document, we just want to open it as is
                string openWith = null;

                // Only the first OpenWith entry is used.
                if (doc.OpenWith != null)
                {
                    openWith = doc.OpenWith[0];
                }

                string fileName = doc.Path;

                // Nothing is started when the path is null or empty.
                if (fileName != null && fileName.Length > 0)
                {
                    // open the file
                    Process process = new Process();

                    if (openWith != null && openWith.Length > 0)
                    {
                        // With an OpenWith program, the document path is passed to that program as
                        // its argument string.
                        process.StartInfo = new ProcessStartInfo(openWith, fileName);
                    }
                    else
                    {
                        // Without one, the path itself is started.
                        process.StartInfo = new ProcessStartInfo(fileName);
                    }

                    try
                    {
                        bool processStarted = process.Start();

                        if (!processStarted && openWith != null && openWith.Length > 0 && !process.HasExited)
                        {
                            process.Kill();
                        }
                    }
                    catch (System.ComponentModel.Win32Exception winException)
                    {
                        // A Win32Exception from Start, for example when the file or program cannot
                        // be run, is shown as an informational message box instead of propagating.
                        System.Windows.Forms.MessageBox.Show(
                            winException.Message,
                            this.resourceService.GetString("StructureProvider.UI.INFO"),
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Information);
                    }
                }
            }
        }

        /// <summary>
        /// handling of sender-tags: IDtmProxy or IFdtChannelProxy
        /// </summary>
        private void OnScanTopologyClicked(object sender, EventArgs args)
        {
            // Handles items tagged with a DTM and items tagged with one of its channels.
            ISyritiaContextMenuItem menuItem = sender as ISyritiaContextMenuItem;
            if (menuItem != null)
            {
                IDtmProxy dtmProxy = menuItem.Tag as IDtmProxy;

                if (dtmProxy != null)
                {
                    // DTM tags start a container topology scan only when the DTM supports IDtm2;
                    // otherwise the click does nothing.
                    if (dtmProxy.SupportsIDtm2)
                    {
                        ((IProjectNode)dtmProxy).SyritiaFdtContainer.StartTopologyScan(dtmProxy);
                    }
                }
                else
                {
                    // For a channel tag, the scan runs through the parent DTM's container when the
                    // parent is a DTM and the channel implements IFdtChannelScan. Otherwise the
                    // channel's own ScanChannelTopology is called under a wait cursor.
                    IFdtChannelProxy channelProxy = menuItem.Tag as IFdtChannelProxy;
                    if (channelProxy != null)
                    {
                        IDtmProxy parentProxy = channelProxy.Parent as IDtmProxy;
                        IFdtChannelScan channelScan = channelProxy.EncapsulatedObject as IFdtChannelScan;

                        // Both conditions must hold; a channel whose parent is not a DTM falls
                        // through to the direct channel scan.
                        if (parentProxy != null && channelScan != null)
                        {
                            // This topology scan is not asynchronous!!!
                            ((IProjectNode)parentProxy).SyritiaFdtContainer.StartTopologyScan(parentProxy, channelProxy);
                        }
                        else
                        {
                            // Should not be reachable any more because menu item is now disabled if
                            // channel does not implement IFdtChannelScan
                            // show the waitcursor
                            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                            // Calls ResultChannelScanSucceeded or ResultChannelScanFailed as soon as the Diag-DTM responds...
                            channelProxy.ScanChannelTopology();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calls Connect on the DTM in currentContext; non-DTM contexts are ignored.
        /// </summary>
        private void OnReloadDtmInstanceClicked(object sender, EventArgs args)
        {
            if (this.currentContext != null)
            {
                var dtmProxy = this.currentContext as IDtmProxy;
                if (dtmProxy != null)
                {
                    dtmProxy.Connect();
                }
            }
        }

        /// <summary>
        /// Builds the project root menu: add, paste, separator, rename, separator, and optionally
        /// set-all-online and set-all-offline. Deactivation names are read under the key
        /// "Project.Root".
        /// </summary>
        private void MergeProjectContextMenu(ISyritiaContextMenu2 currentMenu, IProjectNode project, IAuthorizationService authorizationService)
        {
            List<FdtMenuItem> fdtMenuItems = new List<FdtMenuItem>(5);
            string reason = string.Empty;

            // The mediator was fetched at the start of CreateContextMenu; this method relies on
            // that having happened.
            var deactivatedMenuEntries = this.mediatorDeactivedMenuEntryList.GetDeactivatedMenuEntriesforDtm("Project.Root");

            FdtMenuItem add;
            FdtMenuItem paste;
            FdtMenuItem rename;

            // workaround.
            // in non-ENTERPRISE version hasRight() throws an exception in case
            // the rignts-file is missing...
            bool accessGranted = true;

            // The Project.Edit right gates only the add entry on this menu; paste and rename
            // depend on the node checks alone.
            accessGranted = authorizationService.HasRight("Project.Edit", null);

            //// standard "Add Device/Gateway..." function, handled by Syritia
            add = new FdtMenuItem(currentMenu, "StructureProvider.UI.ADD@FDTResources", this.OnAddClicked); // "&Add Device/Bride...";
            add.Tag = project;
            // Starts disabled and is enabled only if the entry is not deactivated, CanAddAny
            // succeeds and the right is granted.
            add.Enabled = false;
            if (deactivatedMenuEntries.Contains("Edit.Add"))
            {
                add.Enabled = false;
            }
            else
            {
                // The non-short-circuit & means CanAddAny always runs, even without the right.
                if (project.CanAddAny(ref reason) & accessGranted)
                {
                    add.Enabled = true;
                }
            }

            //// paste
            paste =
                new FdtMenuItem(
                    currentMenu,
                    "StructureProvider.UI.PASTE@FDTResources",
                    this.OnPasteClicked,
                    Shortcut.None); // "Pa&ste";
            paste.Tag = project;
            paste.Enabled = false;
            // A deactivated "Edit.Paste" wins over CanPaste; otherwise CanPaste alone decides.
            if (deactivatedMenuEntries.Contains("Edit.Paste"))
            {
                paste.Enabled = false;
            }
            else if (project.CanPaste(ref reason))
            {
                paste.Enabled = true;
            }

            //// rename "&Rename";
            rename = new FdtMenuItem(currentMenu, "StructureProvider.UI.RENAME@FDTResources", this.OnRenameClicked);
            rename.Tag = project;
            rename.Enabled = false;
            if (deactivatedMenuEntries.Contains("Edit.Rename"))
            {
                rename.Enabled = false;
            }
            else if (project.CanRename(ref reason))
            {
                rename.Enabled = true;
            }

            // Project context menu (on demand of DAP-I) Changed according to DAP-II change request

            //// standard "Set Online" function
            FdtMenuItem setAllOnline = null;
            FdtMenuItem setAllOffline = null;

            bool allowConnectAll;
            // A missing or unparsable FdtAllowConnectAll setting counts as false, so the
            // connect-all entries are left out entirely. bool.TryParse accepts "true" in any
            // letter case.
            if (!bool.TryParse(ConfigurationManager.AppSettings["FdtAllowConnectAll"], out allowConnectAll))
            {
                allowConnectAll = false;
            }

            if (allowConnectAll)
            {
                setAllOnline = new FdtMenuItem(
                    currentMenu,
                    "StructureProvider.UI.SET_ALL_ONLINE@FDTResources",
                    this.OnSetAllOnlineClicked);

                // Either right suffices: ConnectionTool.Connect or MinObserver. The | operator
                // asks for both.
                bool hasRight = authorizationService.HasRight("ConnectionTool.Connect", null) |
                                authorizationService.HasRight("MinObserver", null);

                setAllOnline.Tag = project;
                if (deactivatedMenuEntries.Contains("Device.ConnectAll"))
                {
                    setAllOnline.Enabled = false;
                }
                else
                {
                    setAllOnline.Enabled = hasRight;
                }

                ////standard "Set Offline" function
                setAllOffline = new FdtMenuItem(
                    currentMenu,
                    "StructureProvider.UI.SET_ALL_OFFLINE@FDTResources",
                    this.OnSetAllOfflineClicked);

                // Disconnect-all likewise needs ConnectionTool.Disconnect or MinObserver.
                hasRight = authorizationService.HasRight("ConnectionTool.Disconnect", null) |
                           authorizationService.HasRight("MinObserver", null);

                setAllOffline.Tag = project;
                if (deactivatedMenuEntries.Contains("Device.DisconnectAll"))
                {
                    setAllOffline.Enabled = false;
                }
                else
                {
                    setAllOffline.Enabled = hasRight;
                }
            }

            // The "-" items are separators. The two connect-all entries are added only when they
            // were created.
            fdtMenuItems.Add(add);
            fdtMenuItems.Add(paste);
            fdtMenuItems.Add(new FdtMenuItem(currentMenu, "-"));
            fdtMenuItems.Add(rename);
            fdtMenuItems.Add(new FdtMenuItem(currentMenu, "-"));
            if (setAllOnline != null)
            {
                fdtMenuItems.Add(setAllOnline);
            }

            if (setAllOffline != null)
            {
                fdtMenuItems.Add(setAllOffline);
            }

            this.AppendMenuItems(currentMenu, fdtMenuItems);
        }

        /// <summary>
        /// Adds each wrapped item's SyritiaContextMenuItem to the menu in list order, after any
        /// items already there.
        /// </summary>
        private void AppendMenuItems(ISyritiaContextMenu2 currentMenu, List<FdtMenuItem> fdtMenuItems)
        {
            foreach (FdtMenuItem fdtMenuItem in fdtMenuItems)
            {
                currentMenu.Items.Add(fdtMenuItem.SyritiaContextMenuItem);
            }
        }

        /// <summary>
        /// Builds the channel menu: add, paste, separator, rename, separator, scan topology.
        /// Deactivation names come from the key of the channel's parent ProgId.
        /// </summary>
        private void MergeChannelContextMenu(ISyritiaContextMenu2 currentMenu, IProjectNode currentProxy, IAuthorizationService authorizationService)
        {
            List<FdtMenuItem> fdtMenuItems = new List<FdtMenuItem>(5);
            FdtMenuItem add, paste, scanTopologyChannel, rename;
            string reason = string.Empty;

            // Reads currentProxy.Parent.ProgId, so the channel must have a parent.
            var deactivatedMenuEntries = this.mediatorDeactivedMenuEntryList.GetDeactivatedMenuEntriesforDtm(currentProxy.Parent.ProgId);

            // workaround.
            // in non-ENTERPRISE version hasRight() throws an exception in case
            // the rignts-file is missing...
            bool hasRight = true;
            // A null authorization service leaves the right granted for add, paste and rename. The
            // scan check below calls the service without this guard.
            if (authorizationService != null)
            {
                hasRight = authorizationService.HasRight("Project.Edit", null);
            }

            //// standard "Add Device/Bride&" function
            add = new FdtMenuItem(
                currentMenu,
                "StructureProvider.UI.ADD@FDTResources",
                this.OnAddClicked); // "&Add Device/Bride&";
            add.Tag = currentProxy;
            // Each entry follows the same pattern: deactivated means disabled; otherwise the node
            // check combined with & and the right decides.
            if (deactivatedMenuEntries.Contains("Edit.Add"))
            {
                add.Enabled = false;
            }
            else if (currentProxy.CanAddAny(ref reason) & hasRight)
            {
                add.Enabled = true;
            }
            else
            {
                add.Enabled = false;
            }

            //// standard "Paste" function
            paste =
                new FdtMenuItem(
                    currentMenu,
                    "StructureProvider.UI.PASTE@FDTResources",
                    this.OnPasteClicked,
                    Shortcut.None); // "Pa&ste";
            paste.Tag = currentProxy;
            if (deactivatedMenuEntries.Contains("Edit.Paste"))
            {
                paste.Enabled = false;
            }
            else if (currentProxy.CanPaste(ref reason) & hasRight)
            {
                paste.Enabled = true;
            }
            else
            {
                paste.Enabled = false;
            }

            //// standard "Rename" function
            rename = new FdtMenuItem(currentMenu, "StructureProvider.UI.RENAME@FDTResources", this.OnRenameClicked); // "&Rename";
            rename.Tag = currentProxy;
            if (deactivatedMenuEntries.Contains("Edit.Rename"))
            {
                rename.Enabled = false;
            }
            else if (currentProxy.CanRename(ref reason) & hasRight)
            {
                rename.Enabled = true;
            }
            else
            {
                rename.Enabled = false;
            }

            // Scanning requires ConnectionTool.Connect or MinEngineer, independent of
            // Project.Edit.
            bool scanTopologyHasRight = authorizationService.HasRight("ConnectionTool.Connect", null) | authorizationService.HasRight("MinEngineer", null);

            // standard "Scan Topology" function
            scanTopologyChannel = new FdtMenuItem(currentMenu, "StructureProvider.UI.ScanTopology@FDTResources", this.OnScanTopologyClicked); // "&Scan Topology";
            scanTopologyChannel.Tag = currentProxy;
            IDtmProxy parentDtm = currentProxy.Parent as IDtmProxy;

            bool isNegativeScanTopologyDtm = false;
            bool isDeactivated = false;

            ////Test if the Parent of ChannelProxy is problematic.
            foreach (string currentDtmId in this.negativeTopologyScanList)
            {
                // Matching ignores case. When the parent is not a DTM, any entry in the list marks
                // it as negative; with an empty list it stays false.
                if (parentDtm == null || string.Compare(currentDtmId, parentDtm.ProgId, true) == 0)
                {
                    isNegativeScanTopologyDtm = true;
                }
            }

            if (deactivatedMenuEntries.Contains("Device.TopologyScan"))
            {
                isDeactivated = true;
            }

            // A listed parent or a deactivated "Device.TopologyScan" disables the entry before any
            // capability check.
            if (isNegativeScanTopologyDtm | isDeactivated)
            {
                scanTopologyChannel.Enabled = false;
            }
            else
            {
                // IDtm2 parents are checked with CanScanTopology2, and others with
                // CanScanTopology; both need scanTopologyHasRight.
                if (parentDtm != null && parentDtm.SupportsIDtm2)
                {
                    //// new !SCAN TOPOLOGY! function
                    if (currentProxy.Parent.CanScanTopology2(ref reason) & scanTopologyHasRight)
                    {
                        scanTopologyChannel.Enabled = scanTopologyHasRight;
                    }
                    else
                    {
                        scanTopologyChannel.Enabled = false;
                    }
                }
                else
                {
                    //// old "Scan Topology" function
                    if (currentProxy.Parent.CanScanTopology(ref reason) & scanTopologyHasRight)
                    {
                        scanTopologyChannel.Enabled = true;
                    }
                    else
                    {
                        scanTopologyChannel.Enabled = false;
                    }
                }
            }

            // Items are appended in this order, with "-" separators between the groups.
            fdtMenuItems.Add(add);
            fdtMenuItems.Add(paste);
            fdtMenuItems.Add(new FdtMenuItem(currentMenu, "-"));
            fdtMenuItems.Add(rename);
            fdtMenuItems.Add(new FdtMenuItem(currentMenu, "-"));
            fdtMenuItems.Add(scanTopologyChannel);

            this.AppendMenuItems(currentMenu, fdtMenuItems);
        }

        /// <summary>
        /// Builds the DTM editing items: add, remove, separator, cut, copy, paste, separator,
        /// rename, show/hide channels, separator. Deactivation names are keyed by the DTM's own
        /// ProgId.
        /// </summary>
        private void MergeBaseContextMenu(
            ISyritiaContextMenu2 currentMenu,
            IProjectNode currentProxy,
            IAuthorizationService authorizationService)
        {
            List<FdtMenuItem> fdtMenuItems = new List<FdtMenuItem>(5);
            string reason = string.Empty;
            FdtMenuItem add, remove, cut, copy, paste;

            // workaround.
            // in non-ENTERPRISE version hasRight() throws an exception in case
            // the rignts-file is missing...
            bool accessGranted = true;
            if (authorizationService != null)
            {
                accessGranted = authorizationService.HasRight("Project.Edit", null);
            }

            // Keyed by currentProxy.ProgId; the channel menu uses the parent's ProgId instead.
            var deactivatedMenuEntries = this.mediatorDeactivedMenuEntryList.GetDeactivatedMenuEntriesforDtm(
                    currentProxy.ProgId);

            add = new FdtMenuItem(
                currentMenu,
                "StructureProvider.UI.ADD@FDTResources",
                this.OnAddClicked);
            add.Tag = currentProxy;
            if (deactivatedMenuEntries.Contains("Edit.Add"))
            {
                add.Enabled = false;
            }
            else if (currentProxy.CanAddAny(ref reason) & accessGranted)
            {
                add.Enabled = true;
            }
            else
            {
                add.Enabled = false;
            }

            remove = new FdtMenuItem(
                currentMenu,
                "StructureProvider.UI.REMOVE@FDTResources",
                this.OnRemoveClicked,
                Shortcut.None);
            remove.Tag = currentProxy;
            // Whether a DTM may be removed is asked of its parent, so currentProxy.Parent must not
            // be null here.
            if (deactivatedMenuEntries.Contains("Edit.Delete"))
            {
                remove.Enabled = false;
            }
            else if (currentProxy.Parent.CanRemove(currentProxy, ref reason) & accessGranted)
            {
                remove.Enabled = true;
            }
            else
            {
                remove.Enabled = false;
            }

            cut =
                new FdtMenuItem(
                    currentMenu,
                    "StructureProvider.UI.CUT@FDTResources",
                    this.OnCutClicked,
                    Shortcut.None);
            cut.Tag = currentProxy;
            if (deactivatedMenuEntries.Contains("Edit.Cut"))
            {
                cut.Enabled = false;
            }
            else if (currentProxy.CanCut(ref reason) & accessGranted)
            {
                cut.Enabled = true;
            }
            else
            {
                cut.Enabled = false;
            }

            copy =
                new FdtMenuItem(
                    currentMenu,
                    "StructureProvider.UI.COPY@FDTResources",
                    this.OnCopyClicked,
                    Shortcut.None);
            copy.Tag = currentProxy;
            if (deactivatedMenuEntries.Contains("Edit.Copy"))
            {
                copy.Enabled = false;
            }
            else if (currentProxy.CanCopy(ref reason) & accessGranted)
            {
                copy.Enabled = true;
            }
            else
            {
                copy.Enabled = false;
            }

            paste =
                new FdtMenuItem(
                    currentMenu,
                    "StructureProvider.UI.PASTE@FDTResources",
                    this.OnPasteClicked,
                    Shortcut.None); // "Pa&ste";
            paste.Tag = currentProxy;
            if (deactivatedMenuEntries.Contains("Edit.Paste"))
            {
                paste.Enabled = false;
            }
            else if (currentProxy.CanPaste(ref reason) & accessGranted)
            {
                paste.Enabled = true;
            }
            else
            {
                paste.Enabled = false;
            }

            // rename dtm
            FdtMenuItem renameDtm =
                new FdtMenuItem(
                    currentMenu,
                    "StructureProvider.UI.RENAME@FDTResources",
                    this.OnRenameClicked); // "&Rename";
            renameDtm.Tag = currentProxy;
            // & binds tighter than &&, so this reads isDtmRenamingEnabled && (CanRename &
            // accessGranted). When renaming is disabled, CanRename is not called at all.
            if (deactivatedMenuEntries.Contains("Edit.Rename"))
            {
                renameDtm.Enabled = false;
            }
            else if (this.isDtmRenamingEnabled && currentProxy.CanRename(ref reason) & accessGranted)
            {
                renameDtm.Enabled = true;
            }
            else
            {
                renameDtm.Enabled = false;
            }

            // Show/Hide Channel functions
            FdtMenuItem channelsShowHide =
            new FdtMenuItem(
                currentMenu,
                "StructureProvider.UI.CHSHOWHIDE@FDTResources", null);
            // The parent item has no click handler and serves only as a submenu holder.
            channelsShowHide.Tag = currentProxy;
            if (deactivatedMenuEntries.Contains("Edit.ShowHideChannels"))
            {
                channelsShowHide.Enabled = false;
            }
            else
            {
                IDtmProxy selectedDtmProxy = currentProxy as IDtmProxy;
                // Enabled only for HART or CIP DTMs with the Project.Edit right; only then are the
                // three toggles created.
                if (selectedDtmProxy != null && this.CanShowHideChannels(selectedDtmProxy) & accessGranted)
                {
                    channelsShowHide.Enabled = true;

                    // Each toggle's Checked mirrors the current flags. For example, with only
                    // unused channels hidden, "not used" is checked while "all" and "used" are
                    // not.
                    FdtMenuItem channelsShowHideAll =
                        new FdtMenuItem(
                            currentMenu,
                            "StructureProvider.UI.CHSHOWHIDEALL@FDTResources",
                            this.OnShowHideAllChannels);
                    channelsShowHideAll.Tag = currentProxy;
                    if (this.IsSetHideAllChannels(selectedDtmProxy))
                    {
                        channelsShowHideAll.Checked = true;
                    }

                    channelsShowHideAll.Enabled = true;

                    FdtMenuItem channelsShowHideNotUsed =
                        new FdtMenuItem(
                            currentMenu,
                            "StructureProvider.UI.CHSHOWHIDENOTUSED@FDTResources",
                            this.OnShowHideAllUnusedChannels);
                    channelsShowHideNotUsed.Tag = currentProxy;
                    if (this.IsSetHideUnusedChannels(selectedDtmProxy))
                    {
                        channelsShowHideNotUsed.Checked = true;
                    }

                    channelsShowHideNotUsed.Enabled = true;

                    FdtMenuItem channelsShowHideUsed =
                    new FdtMenuItem(
                    currentMenu,
                    "StructureProvider.UI.CHSHOWHIDEUSED@FDTResources",
                    this.OnShowHideAllUsedChannels);
                    channelsShowHideUsed.Tag = currentProxy;
                    if (this.IsSetHideUsedChannels(selectedDtmProxy))
                    {
                        channelsShowHideUsed.Checked = true;
                    }

                    channelsShowHideUsed.Enabled = true;

                    channelsShowHide.AddSubMenuItem(channelsShowHideAll);
                    channelsShowHide.AddSubMenuItem(channelsShowHideNotUsed);
                    channelsShowHide.AddSubMenuItem(channelsShowHideUsed);
                }
                else
                {
                    channelsShowHide.Enabled = false;
                }
            }

            fdtMenuItems.Add(add);
            fdtMenuItems.Add(remove);
            fdtMenuItems.Add(new FdtMenuItem(currentMenu, "-"));
            fdtMenuItems.Add(cut);
            fdtMenuItems.Add(copy);
            fdtMenuItems.Add(paste);
            fdtMenuItems.Add(new FdtMenuItem(currentMenu, "-"));
            fdtMenuItems.Add(renameDtm);
            // The trailing separator keeps the DTM-specific function menus, appended later, apart
            // from these items.
            fdtMenuItems.Add(channelsShowHide);

            // Separator after DTM context menu that that DTM specific menus are placed behind it
            fdtMenuItems.Add(new FdtMenuItem(currentMenu, "-"));

            this.AppendMenuItems(currentMenu, fdtMenuItems);
        }

        /// <summary>
        /// Builds the DTM command menu: connect, disconnect, parameter submenu, compares,
        /// configuration, scan topology, observe, diagnosis, import/export and info. It registers
        /// the items that carry an ApplicationID in standardFunctionTable. Enabled states come from
        /// the standard-function table of the menu manager, which was set in CreateContextMenu.
        /// </summary>
        private void MergeFdtStdFunctionMenu(
            ISyritiaContextMenu2 currentMenu,
            IProjectNode currentProxy,
            IAuthorizationService authorizationService)
        {
            List<FdtMenuItem> fdtMenuItems;

            var deactivatedMenuEntries = this.mediatorDeactivedMenuEntryList.GetDeactivatedMenuEntriesforDtm(
                    currentProxy.ProgId);

            // workaround.
            // in non-ENTERPRISE version hasRight() throws an exception in case
            // the rignts-file is missing...
            bool accessGranted = true;
            if (authorizationService != null)
            {
                accessGranted = authorizationService.HasRight("Project.Edit", null);
            }

            // Emptied first, so repeated menu builds do not collide on Dictionary.Add.
            this.standardFunctionTable.Clear();

            fdtMenuItems = new List<FdtMenuItem>(5);
            FdtMenuItem set_online, set_offline;
            FdtMenuItem set_all_online = null;
            FdtMenuItem parameter_submenu,
                        parameterOnline, parameterOffline, parameterUpload, parameterDownload,
                        offlineCompare, onlineCompare, onlineAllCompare,
                        configuration, scanTopology, observe, diagnosis, importExport, info;

            // The table is requested again here; a null or empty table ends the method before any
            // item is added.
            this.stdFunctionsTable = this.menuManager.GetFdtStdFunctionMenu(currentProxy, false);

            if (this.stdFunctionsTable == null || this.stdFunctionsTable.Count <= 0)
            {
                return;
            }

            IUIMenuItem onlineDisconnectAndOnlineConnect = this.stdFunctionsTable[UIMenuItemID.DisconnectAndOnlineConnect];

            set_online = new FdtMenuItem(
                currentMenu,
                "StructureProvider.UI.SET_ONLINE@FDTResources",
                this.OnSetOnlineClicked);
            //// standard "Set Online" function
            set_online.Tag = currentProxy;
            if (deactivatedMenuEntries.Contains("Device.Connect"))
            {
                set_online.Enabled = false;
            }
            else
            {
                // The indexer throws if the table lacks a key. This and the following lookups need
                // DisconnectAndOnlineConnect, Disconnect, UploadParameter and DownloadParameter to
                // be present.
                set_online.Enabled = this.stdFunctionsTable[UIMenuItemID.DisconnectAndOnlineConnect].Enabled;
            }

            set_offline = new FdtMenuItem(
                currentMenu,
                "StructureProvider.UI.SET_OFFLINE@FDTResources",
                this.OnSetOfflineClicked);
            //// standard "Set Offline" function
            set_offline.Tag = currentProxy;
            if (deactivatedMenuEntries.Contains("Device.Disconnect"))
            {
                set_offline.Enabled = false;
            }
            else
            {
                set_offline.Enabled = this.stdFunctionsTable[UIMenuItemID.Disconnect].Enabled;
            }

            bool allowConnectAll;
            if (!bool.TryParse(ConfigurationManager.AppSettings["FdtAllowConnectAll"], out allowConnectAll))
            {
                allowConnectAll = false;
            }

            if (allowConnectAll)
            {
                set_all_online = new FdtMenuItem(
                    currentMenu,
                    "StructureProvider.UI.SET_ALL_ONLINE@FDTResources",
                    this.OnSetAllOnlineClicked);
                set_all_online.Tag = currentProxy;
                // accessGranted is reused here and now holds the connect rights
                // (ConnectionTool.Connect or MinObserver) instead of Project.Edit.
                accessGranted = authorizationService.HasRight("ConnectionTool.Connect", null) |
                                authorizationService.HasRight("MinObserver", null);
                if (deactivatedMenuEntries.Contains("Device.ConnectAll"))
                {
                    set_all_online.Enabled = false;
                }
                else
                {
                    set_all_online.Enabled = accessGranted;
                }
            }

            // The parameter submenu has no handler; it holds upload, download, a separator and the
            // online/offline parameter items.
            parameter_submenu = new FdtMenuItem(
                currentMenu,
                "StructureProvider.UI.PARAMETERS_SUBMENU@FDTResources",
                null);
            parameter_submenu.Tag = currentProxy;
            if (deactivatedMenuEntries.Contains("Device.Parameter"))
            {
                parameter_submenu.Enabled = false;
            }
            else
            {
                parameter_submenu.Enabled = true;
            }

            parameterUpload = new FdtMenuItem(
                currentMenu,
                "StructureProvider.UI.UPLOAD_PARAMETER@FDTResources",
                this.OnUploadParameterClicked);
            parameterUpload.Tag = currentProxy;
            if (deactivatedMenuEntries.Contains("Device.Upload"))
            {
                parameterUpload.Enabled = false;
            }
            else
            {
                parameterUpload.Enabled = this.stdFunctionsTable[UIMenuItemID.UploadParameter].Enabled;
            }

            parameterDownload = new FdtMenuItem(
                currentMenu,
                "StructureProvider.UI.DOWNLOAD_PARAMETER@FDTResources",
                this.OnDownloadParameterClicked);
            parameterDownload.Tag = currentProxy;
            if (deactivatedMenuEntries.Contains("Device.Download"))
            {
                parameterDownload.Enabled = false;
            }
            else
            {
                parameterDownload.Enabled = this.stdFunctionsTable[UIMenuItemID.DownloadParameter].Enabled;
            }

            // Items with an ApplicationID and OnItemStdFunctionClick start with the project node
            // as Tag. MergeDynamicFunctionsContextMenu replaces that Tag when the DTM offers a
            // matching standard function.
            parameterOnline = new FdtMenuItem(
                currentMenu,
                "StructureProvider.UI.ONLINE_PARAMETER@FDTResources",
                this.OnItemStdFunctionClick,
                ApplicationID.OnlineParameter);
            if (deactivatedMenuEntries.Contains("Device.OnlineParameter"))
            {
                // ForceDeactivate does not disable the item by itself; it only forces Enabled to
                // false when a matching DTM standard function is merged later.
                parameterOnline.ForceDeactivate = true;
            }

            parameterOnline.Tag = currentProxy;
            // Registered under its ApplicationID so the dynamic merge can find and update it.
            this.standardFunctionTable.Add(parameterOnline.AppId, parameterOnline);

            parameterOffline = new FdtMenuItem(
                currentMenu,
                "StructureProvider.UI.OFFLINE_PARAMETER@FDTResources",
                this.OnItemStdFunctionClick,
                ApplicationID.OfflineParameter);
            if (deactivatedMenuEntries.Contains("Device.OfflineParameter"))
            {
                parameterOffline.ForceDeactivate = true;
            }

            parameterOffline.Tag = currentProxy;
            this.standardFunctionTable.Add(parameterOffline.AppId, parameterOffline);

            parameter_submenu.AddSubMenuItem(parameterUpload);
            parameter_submenu.AddSubMenuItem(parameterDownload);
            parameter_submenu.AddSubMenuItem(new FdtMenuItem(currentMenu, "-"));
            parameter_submenu.AddSubMenuItem(parameterOnline);
            parameter_submenu.AddSubMenuItem(parameterOffline);

            // Offline compare carries an ApplicationID but is not registered in
            // standardFunctionTable, so DTM function states never update it.
            offlineCompare = new FdtMenuItem(
                currentMenu,
                "StructureProvider.UI.OFFLINE_COMPARE@FDTResources",
                OnOfflineCompareClicked,
                ApplicationID.OfflineCompare);
            offlineCompare.Tag = currentProxy;
            if (deactivatedMenuEntries.Contains("Device.OfflineCompare"))
            {
                offlineCompare.Enabled = false;
            }

            onlineCompare = new FdtMenuItem(
                currentMenu,
                "StructureProvider.UI.ONLINE_COMPARE@FDTResources",
                this.OnOnlineCompareClicked,
                ApplicationID.OnlineCompare);
            onlineCompare.Tag = currentProxy;
            if (deactivatedMenuEntries.Contains("Device.OnlineCompare"))
            {
                onlineCompare.ForceDeactivate = true;
            }

            // Online compare is registered, so a matching DTM standard function takes over its
            // Tag, Enabled, Visible and Checked values.
            this.standardFunctionTable.Add(onlineCompare.AppId, onlineCompare);

            // Reuses ApplicationID.OnlineCompare but is not registered, which avoids a duplicate
            // key. Its Enabled depends only on the DTM being in state OK.
            onlineAllCompare = new FdtMenuItem(
                currentMenu,
                "StructureProvider.UI.ONLINE_ALL_COMPARE@FDTResources",
                this.OnOnlineAllCompareClicked,
                ApplicationID.OnlineCompare);
            onlineAllCompare.Tag = currentProxy;
            IDtmProxy dtmProxy = currentProxy as IDtmProxy;
            if (deactivatedMenuEntries.Contains("Device.OnlineCompareAll"))
            {
                onlineAllCompare.Enabled = false;
            }
            else
            {
                // dtmProxy is the as-cast of currentProxy; this line and the ProgId comparison
                // below require it to be a DTM.
                onlineAllCompare.Enabled = (dtmProxy.DtmState == DtmState.OK);
            }

            configuration = new FdtMenuItem(
                currentMenu,
                "StructureProvider.UI.CONFIGURATION@FDTResources",
                this.OnItemStdFunctionClick,
                ApplicationID.Configuration);
            configuration.Tag = currentProxy;
            if (deactivatedMenuEntries.Contains("Device.Configuration"))
            {
                configuration.ForceDeactivate = true;
            }

            this.standardFunctionTable.Add(configuration.AppId, configuration);

            // The scan item has no handler of its own. Its submenu entries carry
            // OnScanTopologyClicked with a channel as Tag.
            scanTopology = new FdtMenuItem(currentMenu, "StructureProvider.UI.ScanTopology@FDTResources");

            bool isNegativeScanTopologyDtm = false;
            bool isDeactivated = false;
            
            ////test if the hosting Dtm as a problem.
            foreach (string currentDtmId in this.negativeTopologyScanList)
            {
                // Case-insensitive match of the DTM's ProgId against the negative scan list from
                // the configuration.
                if (string.Compare(currentDtmId, (dtmProxy).ProgId, true) == 0)
                {
                    isNegativeScanTopologyDtm = true;
                }
            }
            
            if (deactivatedMenuEntries.Contains("Device.TopologyScan"))
            {
                isDeactivated = true;
            }

            //// if the DTM is negative or deactivated disable the topologyScan menu entry
            if (isNegativeScanTopologyDtm | isDeactivated)
            {
                scanTopology.Enabled = false;
            }
            else if (currentProxy.Children.Count > 0 && this.stdFunctionsTable[UIMenuItemID.ScanNodeTopology].Enabled)
            {
                // DtmNode has children
                // Station node has been selected - create sub menu for each DtmBase
                foreach (IFdtChannelProxy traverseNode in currentProxy.Children)
                {
                    // In the ScanNodeTopology case only channels implementing IFdtChannelScan get
                    // an entry. The foreach casts every child to IFdtChannelProxy and throws if
                    // one is not. The parent is enabled even if no child qualifies.
                    if (traverseNode.EncapsulatedObject is IFdtChannelScan)
                    {
                        FdtMenuItem scanTopologyDevice = new FdtMenuItem(currentMenu, "#" + traverseNode.Name);
                        scanTopologyDevice.Tag = traverseNode;
                        scanTopologyDevice.Visible = true;
                        scanTopologyDevice.Enabled = true;
                        scanTopologyDevice.Click += new EventHandler(this.OnScanTopologyClicked);

                        scanTopology.AddSubMenuItem(scanTopologyDevice);
                    }
                }

                scanTopology.Enabled = true;
            }
            else if (currentProxy.Children.Count > 0 && this.stdFunctionsTable[UIMenuItemID.ScanDeviceTopology].Enabled)
            {
                //// if the dtmProxy---doesnt---support IDtm2, create a sub menu for each childnode

                foreach (IFdtChannelProxy traverseNode in currentProxy.Children)
                {
                    {
                        // In the ScanDeviceTopology case every child channel gets an entry, named
                        // by the channel with a "#" prefix, like other labels taken from DTM data.
                        FdtMenuItem scanTopologyChannel = new FdtMenuItem(currentMenu, "#" + traverseNode.Name);
                        scanTopologyChannel.Tag = traverseNode;
                        scanTopologyChannel.Visible = true;
                        scanTopologyChannel.Enabled = true;
                        scanTopologyChannel.Click += new EventHandler(this.OnScanTopologyClicked);

                        scanTopology.AddSubMenuItem(scanTopologyChannel);
                    }
                }

                scanTopology.Enabled = true;
            }
            else
            {
                // Disabled when the DTM has no children or neither scan function is enabled in the
                // table.
                scanTopology.Enabled = false;
            }

            observe = new FdtMenuItem(
                currentMenu,
                "StructureProvider.UI.OBSERVE@FDTResources",
                this.OnItemStdFunctionClick,
                ApplicationID.Observe);
            observe.Tag = currentProxy;
            if (deactivatedMenuEntries.Contains("Device.Observe"))
            {
                observe.ForceDeactivate = true;
            }

            this.standardFunctionTable.Add(observe.AppId, observe);

            diagnosis = new FdtMenuItem(
                currentMenu,
                "StructureProvider.UI.DIAGNOSIS@FDTResources",
                this.OnItemStdFunctionClick,
                ApplicationID.Diagnosis);
            diagnosis.Tag = currentProxy;
            if (deactivatedMenuEntries.Contains("Device.Diagnosis"))
            {
                diagnosis.ForceDeactivate = true;
            }

            this.standardFunctionTable.Add(diagnosis.AppId, diagnosis);

            // No ApplicationID and no deactivation check for this entry, so it is neither
            // registered nor matched later.
            importExport = new FdtMenuItem(
                currentMenu,
                "StructureProvider.UI.IMPORT_EXPORT@FDTResources",
                OnImportExportClicked);
            importExport.Tag = currentProxy;

            info = new FdtMenuItem(
                currentMenu,
                "StructureProvider.UI.INFO@FDTResources",
                this.OnItemStdFunctionClick,
                ApplicationID.Info);
            info.Tag = currentProxy;
            if (deactivatedMenuEntries.Contains("Device.Info"))
            {
                info.Enabled = false;
            }

            // Info is registered last; info.Enabled is set only when "Device.Info" is deactivated,
            // and is otherwise left to the dynamic merge.
            this.standardFunctionTable.Add(info.AppId, info);

            // The connect-all item, when created, sits between set online and set offline;
            // separators group the rest.
            fdtMenuItems.Add(set_online);

            if (set_all_online != null)
            {
                fdtMenuItems.Add(set_all_online);
            }

            fdtMenuItems.Add(set_offline);
            fdtMenuItems.Add(new FdtMenuItem(currentMenu, "-"));
            fdtMenuItems.Add(parameter_submenu);
            fdtMenuItems.Add(new FdtMenuItem(currentMenu, "-"));
            fdtMenuItems.Add(offlineCompare);
            fdtMenuItems.Add(onlineCompare);
            fdtMenuItems.Add(onlineAllCompare);
            fdtMenuItems.Add(configuration);
            fdtMenuItems.Add(new FdtMenuItem(currentMenu, "-"));
            fdtMenuItems.Add(scanTopology);
            fdtMenuItems.Add(new FdtMenuItem(currentMenu, "-"));
            fdtMenuItems.Add(observe);
            fdtMenuItems.Add(diagnosis);
            fdtMenuItems.Add(new FdtMenuItem(currentMenu, "-"));
            fdtMenuItems.Add(importExport);
            fdtMenuItems.Add(info);
            fdtMenuItems.Add(new FdtMenuItem(currentMenu, "-"));
            this.AppendMenuItems(currentMenu, fdtMenuItems);
        }

        /// <summary>
        /// Creates the reload-DTM item with Enabled from CanReloadDtm, and clears
        /// standardFunctionTable.
        /// </summary>
        private void MergeDtmFunctionContextMenu(
            ISyritiaContextMenu2 currentMenu,
            IDtmProxy currentProxy)
        {
            List<FdtMenuItem> fdtMenuItems = new List<FdtMenuItem>();
            string reason = string.Empty;
            // Runs after the dynamic merge has already consumed the table, so clearing here leaves
            // it empty once CreateContextMenu returns.
            this.standardFunctionTable.Clear();

            FdtMenuItem reloadDtmInstance;

            reloadDtmInstance = new FdtMenuItem(
                currentMenu,
                "StructureProvider.UI.ReloadDtmInstance@FDTResources",
                this.OnReloadDtmInstanceClicked);
            reloadDtmInstance.Tag = currentProxy;
            // CanReloadDtm also fills reason, which is not used further.
            if (currentProxy.CanReloadDtm(ref reason))
            {
                reloadDtmInstance.Enabled = true;
            }
            else
            {
                reloadDtmInstance.Enabled = false;
            }

            this.AppendMenuItems(currentMenu, fdtMenuItems);
        }

        /// <summary>
        /// Appends the DTM's own function tree, but only for usable DTMs that have a parent, and
        /// initializes Functions on demand.
        /// </summary>
        private void MergeDynamicFdtFunctionContextMenu(
            ISyritiaContextMenu2 currentMenu,
            IDtmProxy currentProxy)
        {
            if (currentProxy.IsUsable && currentProxy.Parent != null)
            {
                {
                    if (currentProxy.Functions == null)
                    {
                        currentProxy.InitializeFunction();
                    }

                    if (currentProxy.Functions != null)
                    {
                        // Makes the outermost function group use the fixed "Functions" label.
                        this.isFirstFunctionEntry = true;

                        this.MergeDynamicFunctionsContextMenu(
                            currentMenu,
                            currentProxy.ProgId,
                            currentProxy.Functions,
                            null);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one submenu for an IDtmFunctions group and fills it recursively. Nested groups
        /// become submenus of currentMenuItem, and standard-function groups are handed to
        /// MergeDynamicStandardFunctionsContextMenu. Functions and documents become leaf items.
        /// Standard functions that match a registered fixed item update that item instead of being
        /// added.
        /// </summary>
        private void MergeDynamicFunctionsContextMenu(
            ISyritiaContextMenu2 currentMenu,
            string progId,
            IDtmFunctions dtmFunctions,
            FdtMenuItem parentMenuItem)
        {
            FdtMenuItem currentMenuItem;
            string menuEntry;

            // The same progId is passed down the whole recursion, so deactivation is judged by the
            // DTM, not by group.
            var deactivatedMenuEntries = this.mediatorDeactivedMenuEntryList.GetDeactivatedMenuEntriesforDtm(progId);

            // We use the first one to handle the following:
            // The first DtmFunctions passed by the Dtm is used as "Functions" by the Host, so
            // the Dtm specific menu will not be listed inside this menu but on the same level

            //// this one could be part of the first IDtmFunctions
            if (this.isFirstFunctionEntry)
            {
                // menu entry must always be "Functions"
                menuEntry = "StructureProvider.UI.Functions@FDTResources";
                // Cleared at once, so every later group in the same tree uses its own label.
                this.isFirstFunctionEntry = false;
            }
            else
            {
                // Nested groups use their Label with a "#" prefix, or the "Functions" resource key
                // when the label is null or empty.
                menuEntry = dtmFunctions.Label;
                if (string.IsNullOrEmpty(menuEntry))
                {
                    menuEntry = "StructureProvider.UI.Functions@FDTResources";
                }
                else
                {
                    menuEntry = "#" + menuEntry;
                }
            }

            currentMenuItem = new FdtMenuItem(currentMenu, menuEntry);

            if (deactivatedMenuEntries.Contains("Device.Functions"))
            {
                currentMenuItem.Enabled = false;
            }
            else
            {
                currentMenuItem.Enabled = true;
            }

            // Only the outermost group is added to the menu itself; nested ones go under their
            // parent item.
            if (parentMenuItem == null)
            {
                currentMenu.Items.Add(currentMenuItem.SyritiaContextMenuItem);
            }
            else
            {
                parentMenuItem.AddSubMenuItem(currentMenuItem);
            }

            // Element types other than those tested below create an item that is never added.
            foreach (IAbstractBaseElement current in dtmFunctions.FunctionEntries)
            {
                if (current is IDtmFunctions)
                {
                    IDtmFunctions currentFunctions = current as IDtmFunctions;

                    this.MergeDynamicFunctionsContextMenu(
                        currentMenu,
                        progId,
                        currentFunctions,
                        currentMenuItem);
                }
                else if (current is IDtmStandardFunctions)
                {
                    IDtmStandardFunctions currentStandardProgs = current as IDtmStandardFunctions;
                    this.MergeDynamicStandardFunctionsContextMenu(
                        currentMenu,
                        progId,
                        currentStandardProgs,
                        currentMenuItem);
                }
                else
                {
                    // bAdd stays false unless the element becomes a new leaf; updated fixed items
                    // and unknown types are not added here.
                    bool bAdd = false;

                    // in any case we need a menu
                    FdtMenuItem currentFunctionMenuItem = new FdtMenuItem(currentMenu);

                    if (current is IDtmFunction)
                    {
                        IDtmFunction currentDtmFunction = current as IDtmFunction;
                        currentFunctionMenuItem.Text = "#" + currentDtmFunction.Label;
                        currentFunctionMenuItem.Tag = currentDtmFunction;
                        if (currentDtmFunction.DtmFunctionStatus != null)
                        {
                            currentFunctionMenuItem.Visible = !currentDtmFunction.DtmFunctionStatus.Hidden;
                            currentFunctionMenuItem.Enabled = currentDtmFunction.DtmFunctionStatus.Enabled;
                            currentFunctionMenuItem.Checked = currentDtmFunction.DtmFunctionStatus.Checked;
                            // A status with Separator set turns the item's text into "-",
                            // replacing the label.
                            if (currentDtmFunction.DtmFunctionStatus.Separator == true)
                            {
                                currentFunctionMenuItem.Text = "-";
                            }
                        }

                        currentFunctionMenuItem.Click += new EventHandler(this.OnItemFunctionClick);
                        bAdd = true;
                    }
                    else if (current is IDtmStandardFunction)
                    {
                        IDtmStandardFunction currentDtmStandardFunction = current as IDtmStandardFunction;
                        if (currentDtmStandardFunction == null)
                        {
                            throw new ArgumentNullException("standardFunction");
                        }

                        // The lookup key is the function's ApplicationIdValue. A hit means a fixed
                        // item built in MergeFdtStdFunctionMenu already represents this function.
                        if (this.standardFunctionTable.TryGetValue(
                            currentDtmStandardFunction.ApplicationId.ApplicationIdValue,
                            out FdtMenuItem knownStandardFunction))
                        {
                            // we've found a responding familiar standard function!
                            knownStandardFunction.Tag = currentDtmStandardFunction;
                            if (currentDtmStandardFunction.DtmFunctionStatus != null)
                            {
                                // ForceDeactivate overrides the DTM's Enabled state. Visible and
                                // Checked still come from the DTM status.
                                if (knownStandardFunction.ForceDeactivate)
                                {
                                    knownStandardFunction.Enabled = false;
                                }
                                else
                                {
                                    knownStandardFunction.Enabled = currentDtmStandardFunction.DtmFunctionStatus.Enabled;
                                }

                                knownStandardFunction.Visible = !currentDtmStandardFunction.DtmFunctionStatus.Hidden;
                                knownStandardFunction.Checked = currentDtmStandardFunction.DtmFunctionStatus.Checked;

                                if (currentDtmStandardFunction.DtmFunctionStatus.Separator == true)
                                {
                                    knownStandardFunction.Text = "-";
                                }
                            }

                            // The fixed item stays where it is in the standard menu and is not
                            // duplicated inside this group.
                            bAdd = false;
                        }
                        else
                        {
                            // we didn't find a responding familiar standard function...
                            currentFunctionMenuItem.Text = "#" + currentDtmStandardFunction.Name;
                            currentFunctionMenuItem.Tag = currentDtmStandardFunction;
                            if (currentDtmStandardFunction.DtmFunctionStatus != null)
                            {
                                currentFunctionMenuItem.Visible = !currentDtmStandardFunction.DtmFunctionStatus.Hidden;
                                currentFunctionMenuItem.Enabled = currentDtmStandardFunction.DtmFunctionStatus.Enabled;
                                currentFunctionMenuItem.Checked = currentDtmStandardFunction.DtmFunctionStatus.Checked;
                                if (currentDtmStandardFunction.DtmFunctionStatus.Separator == true)
                                {
                                    currentFunctionMenuItem.Text = "-";
                                }
                            }

                            currentFunctionMenuItem.Click += new EventHandler(this.OnItemStdFunctionClick);
                            bAdd = true;
                        }
                    }
                    else if (current is IDocument)
                    {
                        IDocument currentFunctionDocument = current as IDocument;
                        if (currentFunctionDocument == null)
                        {
                            throw new ArgumentNullException("document");
                        }

                        currentFunctionMenuItem.Text = "#" + currentFunctionDocument.Label;
                        currentFunctionMenuItem.Tag = currentFunctionDocument;
                        currentFunctionMenuItem.Click += new EventHandler(this.OnItemDocumentClick);
                        bAdd = true;
                    }

                    // Only new leaf items are attached. A group whose elements all matched fixed
                    // items ends up with no sub-items.
                    if (bAdd)
                    {
                        currentMenuItem.AddSubMenuItem(currentFunctionMenuItem);
                    }
                }
            }

            // if we have no sub items - disable it!
            if (!currentMenuItem.HasSubItems)
            {
                // An empty group, such as one whose functions all went to fixed items, stays
                // visible but disabled.
                currentMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Adds a "#"-prefixed submenu for a standard-function group under parentMenuItem. Only its
        /// IDtmFunction entries are placed inside; other element types in the group are skipped.
        /// </summary>
        private void MergeDynamicStandardFunctionsContextMenu(
            ISyritiaContextMenu2 currentMenu,
            string progId,
            IDtmStandardFunctions stdFuncs,
            FdtMenuItem parentMenuItem)
        {
            // The isFirstFunctionEntry flag has no effect here; the group's Name is always used.
            FdtMenuItem currentMenuItem = new FdtMenuItem(currentMenu, "#" + stdFuncs.Name);

            currentMenuItem.Tag = null;
            currentMenuItem.Enabled = true;

            parentMenuItem.AddSubMenuItem(currentMenuItem);

            foreach (IAbstractBaseElement current in stdFuncs.FunctionEntries)
            {
                if (current is IDtmFunctions)
                {
                    IDtmFunctions currentFunctions = current as IDtmFunctions;

                    // A nested IDtmFunctions group is merged under parentMenuItem, next to this
                    // submenu rather than inside it.
                    this.MergeDynamicFunctionsContextMenu(currentMenu, progId, currentFunctions, parentMenuItem);
                }
                else if (current is IDtmFunction)
                {
                    IDtmFunction currentDtmFunction = current as IDtmFunction;
                    if (currentDtmFunction == null)
                    {
                        throw new ArgumentNullException("dtmFunction");
                    }

                    // Each function becomes a leaf with the same status handling and click handler
                    // as in MergeDynamicFunctionsContextMenu.
                    FdtMenuItem currentFunctionMenuItem = new FdtMenuItem(currentMenu, "#" + currentDtmFunction.Label);
                    currentFunctionMenuItem.Tag = currentDtmFunction;

                    if (currentDtmFunction.DtmFunctionStatus != null)
                    {
                        currentFunctionMenuItem.Visible = !currentDtmFunction.DtmFunctionStatus.Hidden;
                        currentFunctionMenuItem.Enabled = currentDtmFunction.DtmFunctionStatus.Enabled;
                        currentFunctionMenuItem.Checked = currentDtmFunction.DtmFunctionStatus.Checked;
                        if (currentDtmFunction.DtmFunctionStatus.Separator == true)
                        {
                            currentFunctionMenuItem.Text = "-";
                        }
                    }

                    currentFunctionMenuItem.Click += new EventHandler(this.OnItemFunctionClick);

                    currentMenuItem.AddSubMenuItem(currentFunctionMenuItem);
                }
            }
        }
    }
}
