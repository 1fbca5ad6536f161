/*
 * Builds the right-click menu for the cell configuration diagram. On each Show it fetches the menu
 * registered as "HardwareViewMenu" and reads the selected domain object from the diagram. It then
 * inserts its own items in front of the menu's existing items. The click handlers either change
 * view or view model state (fit to screen, layout, group and semaphore visibility, the team's
 * shared pendant flag) or run commands looked up by name in the command manager, passing the
 * device controllers selected at click time. Enabled and checked states are worked out once, while
 * the menu is built. Each handler attached through CreateMenuItem is recorded, so the next Show or
 * Dispose can detach it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.ObjectStore.DomainObjects;
using Syritia.UIFramework;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms.Device;
using BelneVel.CellConfiguration.ViewModel;
using Northwoods.GoXam;
using IDeviceController = BelneVel.Atoms.Device.IDeviceController;
using BelneVel.Atoms.KinematicMachine;

namespace BelneVel.CellConfiguration.View
{
    /// <summary>
    /// Holds the view, diagram, view model and both managers passed to the constructor;
    /// Dispose(bool) sets all of them to null.
    /// </summary>
    internal class CellConfigurationContextMenu : IDisposable
    {
        /// <summary>
        /// Maps each item built by CreateMenuItem to the handler attached to its Click event.
        /// UnRegisterClickEventHandler walks this map to detach the handlers and then empties it.
        /// If the same item is stored again, only the last handler is kept.
        /// </summary>
        private readonly Dictionary<ISyritiaContextMenuItem, EventHandler> menuItemClickEventHandlers =
            new Dictionary<ISyritiaContextMenuItem, EventHandler>(20);
        private ISyritiaCommandManager commandManager;
        private ISyritiaContextMenuManager2 contextMenuManager;
        private Diagram diagram;
        /// <summary>
        /// Set by Dispose(bool); the public Dispose checks it so a second call skips the cleanup.
        /// </summary>
        private bool disposed;
        private CellConfigurationView view;
        private CellConfigurationViewModel viewModel;

        public CellConfigurationContextMenu(CellConfigurationView view, Diagram diagram, CellConfigurationViewModel viewModel, ISyritiaCommandManager commandManager, ISyritiaContextMenuManager2 contextMenuManager)
        {
            this.view = view;
            this.diagram = diagram;
            this.viewModel = viewModel;
            this.commandManager = commandManager;
            this.contextMenuManager = contextMenuManager;
        }

        /// <summary>
        /// Runs only if GC.SuppressFinalize was not called for this object, that is, only when the
        /// public Dispose was never called.
        /// </summary>
        ~CellConfigurationContextMenu()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            if (!disposed)
            {
                Dispose(true);
            }
            // Called on every Dispose call, including repeated ones, so the finalizer never runs
            // after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        public void Show(Form owner, int x, int y)
        {
            // Detaches the handlers from the previous showing before new items are built, so the
            // map afterwards holds only this showing's items.
            UnRegisterClickEventHandler();
            // If no menu is registered under this name, nothing is built or shown. The handlers
            // detached just above stay detached.
            ISyritiaContextMenu2 contextMenu = contextMenuManager.GetContextMenu("HardwareViewMenu");
            if (contextMenu == null)
            {
                return;
            }
            // The selection is read once here to build the items; most click handlers read the
            // diagram selection again when they run.
            IDomainObject selectedObject = GetSelectedDomainObject();
            CreateCellEditorContextMenuItems(contextMenu, selectedObject);
            contextMenu.Show(owner, x, y);
        }

        protected virtual void Dispose(bool dispose)
        {
            UnRegisterClickEventHandler();
            view = null;
            diagram = null;
            viewModel = null;
            commandManager = null;
            contextMenuManager = null;
            disposed = true;
        }

        /// <summary>
        /// A selected node takes precedence over a selected group. Returns null if there is no
        /// diagram, nothing is selected, or the selected part's Data is not a NodeViewModel.
        /// </summary>
        private IDomainObject GetSelectedDomainObject()
        {
            if (diagram?.SelectedNode != null)
            {
                return (diagram.SelectedNode.Data as NodeViewModel)?.DomainObject;
            }
            else
            {
                return (diagram?.SelectedGroup?.Data as NodeViewModel)?.DomainObject;
            }
        }

        /// <summary>
        /// Every Insert helper inserts at index 0, so each later call lands above the earlier ones.
        /// Traced top-down, the menu ends as RoboTeamMenu, separator, Layout, AutoZoom, separator,
        /// then the menu's own items. The machine data update item, if any, is appended at the
        /// bottom.
        /// </summary>
        private void CreateCellEditorContextMenuItems(ISyritiaContextMenu2 contextMenu, IDomainObject selectedObject)
        {
            InsertSeperator(contextMenu);
            InsertFitToScreenMenuItem(contextMenu);
            InsertLayoutContextMenuItems(contextMenu);
            InsertSeperator(contextMenu);
            InsertRoboTeamContextMenuItems(contextMenu, selectedObject);
            InsertMadaUpdate(contextMenu, selectedObject as IKinematicMachine);
        }

        /// <summary>
        /// Adds nothing unless the selection is a kinematic machine and the
        /// "TreeViews.SelectionDependantContextMenu" menu exists.
        /// </summary>
        private void InsertMadaUpdate(ISyritiaContextMenu2 contextMenu, IKinematicMachine kinematicMachine)
        {
            if (kinematicMachine == null)
            {
                return;
            }

            var selectionDependantContextMenu = contextMenuManager.GetContextMenu("TreeViews.SelectionDependantContextMenu");
            if (selectionDependantContextMenu == null)
            {
                return;
            }

            // The item found in the other menu is added as it is. It does not go through
            // CreateMenuItem, so nothing is recorded for it in menuItemClickEventHandlers.
            var machineDataUpdateMenuItem = selectionDependantContextMenu.Items.FirstOrDefault(x => x.CommandName == "DiffComponent.MachineDataUpdate");

            contextMenu.Items.Add(machineDataUpdateMenuItem);
        }

        /// <summary>
        ///     Creates a menu item.
        /// </summary>
        /// <param name="contextMenu"> The context menu the item is going to be added to. </param>
        /// <param name="displayName"> The display name of the menu item. </param>
        /// <param name="clickEvent"> The event handler used by the menu item. Can be <code>null</code>. </param>
        private ISyritiaContextMenuItem CreateMenuItem(ISyritiaContextMenu2 contextMenu, string displayName, EventHandler clickEvent)
        {
            // The new item is not added to any collection here; the caller decides whether it goes
            // into the top level or into another item's SubItems.
            ISyritiaContextMenuItem item = contextMenu.CreateMenuItem();
            item.DisplayName = displayName;

            if (clickEvent != null)
            {
                // A null handler leaves the item without a click action and out of the handler
                // map, as the "Layout" and "RoboTeamMenu" parents and the "-" separators do.
                item.Click += clickEvent;

                // Stores the click event handler so it can be unregistered easily upon needed.
                menuItemClickEventHandlers[item] = clickEvent;
            }

            return item;
        }

        /// <summary>
        /// Returns None when nothing is selected, or as soon as a selected node is not a device
        /// controller or its controller already has a team. Selected parts that are not nodes are
        /// skipped. Example: two controllers without a team lead to asking the command for its
        /// state with both of them.
        /// </summary>
        private CommandStates GetCreateRoboTeamFromControllersCommandState()
        {
            if (diagram.SelectedParts.Count == 0)
            {
                return CommandStates.None;
            }

            foreach (var selectedNode in diagram.SelectedParts.OfType<Node>())
            {
                var deviceControllerVm = selectedNode.Data as DeviceControllerNodeViewModel;
                if (deviceControllerVm != null)
                {
                    if (deviceControllerVm.DeviceController.Team == null)
                    {
                        continue;
                    }
                    return CommandStates.None;
                }
                else
                {
                    return CommandStates.None;
                }
            }
            // When the command is not registered, the menu item is simply enabled.
            CommandInfo commandInfo = commandManager.GetCommandInfo("CellConfiguration.CreateRoboTeamFromControllers");
            if (commandInfo?.Command != null)
            {
                // The command gives the final state, seeing the same list of controllers it would
                // be executed with.
                return commandInfo.Command.GetCommandState(context: null, parameters: GetSelectedDeviceControllers());                
            }
            return CommandStates.Enabled;
        }

        /// <summary>
        /// Keeps the order of the diagram's selection and skips nodes whose data is not a device
        /// controller node. Returns an empty list when none match.
        /// </summary>
        private IList<IDeviceController> GetSelectedDeviceControllers()
        {
            List<IDeviceController> deviceControllers = new List<IDeviceController>();
            foreach (var selectedNode in diagram.SelectedParts.OfType<Node>())
            {
                var deviceControllerVm = selectedNode.Data as DeviceControllerNodeViewModel;
                if (deviceControllerVm != null)
                    deviceControllers.Add(deviceControllerVm.DeviceController);
            }
            return deviceControllers;
        }

        /// <summary>
        /// Same rule as the team lookup in InsertRoboTeamContextMenuItems: a controller's team, or
        /// the selected team itself, otherwise null. It reads the selection at click time.
        /// </summary>
        private IRoboTeam GetSelectedTeam()
        {
            IDomainObject selectedDomainObject = GetSelectedDomainObject();
            var deviceController = selectedDomainObject as IDeviceController;
            if (deviceController != null)
            {
                return deviceController.Team;
            }
            return selectedDomainObject as IRoboTeam;
        }

        /// <summary>
        /// None when the current cell has no robot networks. Otherwise Enabled, plus Checked while
        /// groups are visible. OnShowHideGroupClicked uses the Checked flag to decide which way to
        /// toggle.
        /// </summary>
        private CommandStates GetShowHideGroupCommandState()
        {
            if (viewModel.CurrentCell.RobotNetworks.Any())
            {
                if (!viewModel.GroupsVisible)
                {
                    return CommandStates.Enabled;
                }
                return CommandStates.Enabled | CommandStates.Checked;
            }

            return CommandStates.None;
        }

        /// <summary>
        /// Same pattern as GetShowHideGroupCommandState, but driven by SemaphoresVisible. It is
        /// used both for the item's status and by OnShowHideSemaphoresClicked.
        /// </summary>
        private CommandStates GetShowHideSemaphoresCommandState()
        {
            if (viewModel.CurrentCell.RobotNetworks.Any())
            {
                if (!viewModel.SemaphoresVisible)
                {
                    return CommandStates.Enabled;
                }

                return CommandStates.Enabled | CommandStates.Checked;
            }
            return CommandStates.None;
        }

        /// <summary>
        ///     Inserts the fit-to-screen menu item.
        /// </summary>
        /// <param name="contextMenu"> The context menu the item is going to be added to. </param>
        private void InsertFitToScreenMenuItem(ISyritiaContextMenu2 contextMenu)
        {
            ISyritiaContextMenuItem autoZoomItem = CreateMenuItem(contextMenu, "AutoZoom", OnFitToScreenClicked);
            // The Checked flag mirrors the view's FitToScreen setting when the menu is built.
            autoZoomItem.Status = view.FitToScreen ? CommandStates.Checked | CommandStates.Enabled : CommandStates.Enabled;
            contextMenu.Items.Insert(0, autoZoomItem);
        }

        /// <summary>
        ///     Inserts the layout context menu items.
        /// </summary>
        /// <param name="contextMenu"> The context menu the item is going to be added to. </param>
        private void InsertLayoutContextMenuItems(ISyritiaContextMenu2 contextMenu)
        {
            // The parent item carries no handler; only its sub-items react to clicks.
            ISyritiaContextMenuItem layoutMenuItem = CreateMenuItem(contextMenu, "Layout", null);

            ISyritiaContextMenuItem fixedMenuItem = CreateMenuItem(contextMenu, "Fixed", OnLayoutClicked);
            // The Tag is the value OnLayoutClicked writes into viewModel.Layout. It has to match
            // the switch cases below for the checkmark to show on the next showing.
            fixedMenuItem.Tag = "Fixed";
            fixedMenuItem.Status = CommandStates.Enabled;
            layoutMenuItem.SubItems.Add(fixedMenuItem);

            ISyritiaContextMenuItem layeredMenuItem = CreateMenuItem(contextMenu, "Layered", OnLayoutClicked);
            layeredMenuItem.Tag = "Layered";
            layeredMenuItem.Status = CommandStates.Enabled;
            layoutMenuItem.SubItems.Add(layeredMenuItem);

            ISyritiaContextMenuItem circularMenuItem = CreateMenuItem(contextMenu, "Circular", OnLayoutClicked);
            circularMenuItem.Tag = "Circular";
            circularMenuItem.Status = CommandStates.Enabled;
            layoutMenuItem.SubItems.Add(circularMenuItem);

            ISyritiaContextMenuItem distributedMenuItem = CreateMenuItem(contextMenu, "Distributed", OnLayoutClicked);
            distributedMenuItem.Tag = "Distributed";
            distributedMenuItem.Status = CommandStates.Enabled;
            layoutMenuItem.SubItems.Add(distributedMenuItem);

            ISyritiaContextMenuItem userLayoutMenuItem = CreateMenuItem(contextMenu, "UserLayout", OnLayoutClicked);
            userLayoutMenuItem.Tag = "UserLayout";
            userLayoutMenuItem.Status = CommandStates.Enabled;
            layoutMenuItem.SubItems.Add(userLayoutMenuItem);

            // A layout name that matches no case leaves all five sub-items unchecked.
            switch (viewModel.Layout)
            {
                case "Fixed":
                    fixedMenuItem.Status |= CommandStates.Checked;
                    break;
                case "Layered":
                    layeredMenuItem.Status |= CommandStates.Checked;
                    break;
                case "Circular":
                    circularMenuItem.Status |= CommandStates.Checked;
                    break;
                case "Distributed":
                    distributedMenuItem.Status |= CommandStates.Checked;
                    break;
                case "UserLayout":
                    userLayoutMenuItem.Status |= CommandStates.Checked;
                    break;
            }
            
            contextMenu.Items.Insert(0, layoutMenuItem);
        }

        /// <summary>
        ///     Inserts the robo-team context menu items.
        /// </summary>
        /// <param name="contextMenu"> The context menu the item is going to be added to. </param>
        /// <param name="selectedObject"> The selected domain object. </param>
        private void InsertRoboTeamContextMenuItems(ISyritiaContextMenu2 contextMenu, IDomainObject selectedObject)
        {
            var deviceController = selectedObject as IDeviceController;
            // The team is the selected controller's team (which may be null) or the selected team
            // itself. It is null for any other selection.
            IRoboTeam team = deviceController != null ? deviceController.Team : selectedObject as IRoboTeam;

            ISyritiaContextMenuItem roboTeamMenu = CreateMenuItem(contextMenu, "RoboTeamMenu", null);
            // The parent is placed in the menu first, so the existing "Edit.AddRoboTeam" item can
            // be moved under it next.
            contextMenu.Items.Insert(0, roboTeamMenu);

            // Adds the "Create New RoboTeam" as a sub-item of "RoboTeamMenu".
            ISyritiaContextMenuItem createRoboTeamItem = contextMenu.Items.FirstOrDefault(i => i.CommandName == "Edit.AddRoboTeam");
            // The item is moved rather than copied. If the menu has no such item, the submenu
            // simply lacks it.
            if (createRoboTeamItem != null)
            {
                contextMenu.Items.Remove(createRoboTeamItem);
                roboTeamMenu.SubItems.Add(createRoboTeamItem);
            }

            ISyritiaContextMenuItem createRoboTeamFromControllersItem = CreateMenuItem(contextMenu, "CreateRoboTeam", OnCreateRoboTeamFromControllersClicked);
            createRoboTeamFromControllersItem.Status = GetCreateRoboTeamFromControllersCommandState();
            roboTeamMenu.SubItems.Add(createRoboTeamFromControllersItem);

            // An item named "-" is used as a separator, as in InsertSeperator.
            roboTeamMenu.SubItems.Add(CreateMenuItem(contextMenu, "-", null));

            ISyritiaContextMenuItem sharedPendantItem = CreateMenuItem(contextMenu, "SharedPendant", OnSharedPendantMenuItemClicked);
            sharedPendantItem.Status = GetSharedPendantStatus(team);
            roboTeamMenu.SubItems.Add(sharedPendantItem);

            roboTeamMenu.SubItems.Add(CreateMenuItem(contextMenu, "-", null));

            ISyritiaContextMenuItem createSemaphoreItem = CreateMenuItem(contextMenu, "CreateWorkspace", OnCreateSemaphoreMenuItemClicked);
            // Enabled only for a selected controller that is up to date and whose team has a
            // network; for any other selection the item is disabled.
            createSemaphoreItem.Status = deviceController != null
                                            && deviceController.Team != null
                                            && deviceController.Team.Network != null 
                                            && !deviceController.IsOutOfDate
                ? CommandStates.Enabled : CommandStates.None;
            roboTeamMenu.SubItems.Add(createSemaphoreItem);

            ISyritiaContextMenuItem setClockMasterItem = CreateMenuItem(contextMenu, "SetTimeMaster", OnTimeMasterMenuItemClicked);
            setClockMasterItem.IconName = "BelneVel.SetClockMasterCommand.Icon";
            setClockMasterItem.Click += OnTimeMasterMenuItemClicked;
            // Starts disabled. It is enabled for an up-to-date controller if either its team's
            // network or its own network has a different time master. Example: a controller that
            // is master of its team's network but not of its own network still enables the item
            // through the second check.
            setClockMasterItem.Status = CommandStates.None;
            if( deviceController != null && 
                deviceController.IsOutOfDate == false )
            {
                if (deviceController.Team != null
                    && deviceController.Team.Network != null
                    && !object.Equals(deviceController.Team.Network.TimeMaster,
                        deviceController))
                {
                    setClockMasterItem.Status = CommandStates.Enabled;
                }

                if (deviceController.Network != null
                    && !object.Equals(deviceController.Network.TimeMaster,
                        deviceController))
                {
                    setClockMasterItem.Status = CommandStates.Enabled;
                }
            }
            
            roboTeamMenu.SubItems.Add(setClockMasterItem);

            roboTeamMenu.SubItems.Add(CreateMenuItem(contextMenu, "-", null));

            ISyritiaContextMenuItem showHideGroupItem = CreateMenuItem(contextMenu, "ShowHideGroup", OnShowHideGroupClicked);
            showHideGroupItem.Status = GetShowHideGroupCommandState();
            roboTeamMenu.SubItems.Add(showHideGroupItem);

            ISyritiaContextMenuItem showHideWorkspacesItem = CreateMenuItem(contextMenu, "ShowHideWorkspaces", OnShowHideSemaphoresClicked);
            showHideWorkspacesItem.Status = GetShowHideSemaphoresCommandState();
            roboTeamMenu.SubItems.Add(showHideWorkspacesItem);
        }

        /// <summary>
        /// Enabled when the team has no controller cross-motion relations, and Checked when a
        /// shared pendant is used. The two flags are independent, so a checked but disabled item is
        /// possible. A null team gives None.
        /// </summary>
        private static CommandStates GetSharedPendantStatus(IRoboTeam team)
        {
            CommandStates status = CommandStates.None;
            if (team != null)
            {
                if (!team.HasControllerCrossMotionRelations())
                {
                    status |= CommandStates.Enabled;
                }

                if (team.IsSharedPendantUsed())
                {
                    status |= CommandStates.Checked;
                }
            }
            return status;
        }

        /// <summary>
        ///     Inserts a seperator menu item into the given context menu.
        /// </summary>
        /// <param name="contextMenu"> The context menu the item is going to be added to. </param>
        private void InsertSeperator(ISyritiaContextMenu2 contextMenu)
        {
            // The separator goes to the top of the menu at the time of the call; later inserts
            // push it down.
            contextMenu.Items.Insert(0, CreateMenuItem(contextMenu, "-", null));
        }

        private void OnCreateRoboTeamFromControllersClicked(object sender, EventArgs e)
        {
            // The lookup happens at click time, and the controllers passed are the ones selected
            // when the item is clicked.
            CommandInfo commandInfo = commandManager.GetCommandInfo("CellConfiguration.CreateRoboTeamFromControllers");
            if (commandInfo?.Command != null)
            {
                commandInfo.Command.Execute(context: null, parameters: GetSelectedDeviceControllers());
            }
        }

        private void OnCreateSemaphoreMenuItemClicked(object sender, EventArgs eventArgs)
        {
            var selectedDeviceControllers = GetSelectedDeviceControllers();
            // Acts only when exactly one device controller is selected.
            if (selectedDeviceControllers.Count != 1 )
            {
                return;
            }
            var selectedDeviceController = selectedDeviceControllers[0];
            CommandInfo commandInfo = commandManager.GetCommandInfo("CellConfiguration.CreateSemaphoreCommand");
            if (commandInfo?.Command != null)
            {
                commandInfo.Command.Execute(context: null, parameters: selectedDeviceController);
            }
            // Semaphores are made visible whenever one controller is selected, whether or not the
            // command was found.
            viewModel.SemaphoresVisible = true;
        }

        private void OnSharedPendantMenuItemClicked(object sender, EventArgs e)
        {
            IRoboTeam team = GetSelectedTeam();
            if (team != null)
            {
                // Flips the team's disabled flag; the item's Checked state is taken from
                // IsSharedPendantUsed on the next showing.
                team.IsSharedPendantDisabled = !team.IsSharedPendantDisabled;
            }
        }

        /// <summary>
        ///     Fit-to-screen menu item clicked event handler.
        /// </summary>
        /// <param name="sender"> The sender object. </param>
        /// <param name="e"> The event argument. </param>
        private void OnFitToScreenClicked(object sender, EventArgs e)
        {
            var menuItem = sender as ISyritiaContextMenuItem;
            if (menuItem == null)
            {
                return;
            }
            // The new value is the opposite of the item's current Checked flag. Example: Status
            // Enabled|Checked sets FitToScreen to false, and the status becomes just Enabled.
            view.FitToScreen = !((menuItem.Status & CommandStates.Checked) == CommandStates.Checked);
            menuItem.Status = view.FitToScreen ? CommandStates.Checked | CommandStates.Enabled : CommandStates.Enabled;
        }

        /// <summary>
        ///     Layout clicked event handler.
        /// </summary>
        /// <param name="sender"> The sender object. </param>
        /// <param name="e"> The event argument. </param>
        private void OnLayoutClicked(object sender, EventArgs e)
        {
            var menuItem = sender as ISyritiaContextMenuItem;
            if (menuItem == null)
            {
                return;
            }

            // A sender without a string Tag sets Layout to null. The diagram is laid out again
            // either way.
            viewModel.Layout = menuItem.Tag as string;
            diagram.LayoutDiagram();
        }

        private void OnShowHideGroupClicked(object sender, EventArgs e)
        {
            ISyritiaContextMenuItem menuItem = sender as ISyritiaContextMenuItem;
            if (menuItem == null)
            {
                return;
            }

            // The state is recomputed from the view model instead of read from the item. With no
            // robot networks it is None, so this branch shows the groups.
            var showHideGroupCommandState = GetShowHideGroupCommandState();
            if ((showHideGroupCommandState & CommandStates.Checked) == CommandStates.Checked)
            {
                viewModel.GroupsVisible = false;
            }
            else
            {
                viewModel.GroupsVisible = true;
            }
        }

        private void OnShowHideSemaphoresClicked(object sender, EventArgs e)
        {
            ISyritiaContextMenuItem menuItem = sender as ISyritiaContextMenuItem;
            if (menuItem == null)
            {
                return;
            }
            
            // Same rule as OnShowHideGroupClicked: Checked hides the semaphores, any other state
            // shows them.
            var showHideSemaphoresCommandState = GetShowHideSemaphoresCommandState();
            if ((showHideSemaphoresCommandState & CommandStates.Checked) == CommandStates.Checked)
            {
                viewModel.SemaphoresVisible = false;
            }
            else
            {
                viewModel.SemaphoresVisible = true;
            }
        }

        private void OnTimeMasterMenuItemClicked(object sender, EventArgs e)
        {
            var selectedDeviceControllers = GetSelectedDeviceControllers();
            // Acts only for exactly one selected device controller.
            if (selectedDeviceControllers.Count != 1)
            {
                return;
            }
            var selectedDeviceController = selectedDeviceControllers[0];

            // A null or out-of-date controller stops here, matching the build-time check that
            // leaves the item disabled.
            if (selectedDeviceController?.IsOutOfDate ?? true)
                return;

            // The controller's own network is preferred; the team's network is used only when the
            // controller has none.
            IRobotsNetwork network = selectedDeviceController.Network ?? selectedDeviceController.Team?.Network;
            // Nothing runs if the controller is already the network's time master. The command
            // receives the controller and the network, in that order.
            if (network != null && !object.Equals(network.TimeMaster, selectedDeviceController))
            {
                CommandInfo commandInfo = commandManager.GetCommandInfo("BelneVel.SetClockMasterCommand");
                if (commandInfo?.Command != null)
                {
                    commandInfo.Command.Execute(context: null, parameters: new object[] { selectedDeviceController, network });
                }
            }
        }

        /// <summary>
        ///     Unregisters the click event handler.
        /// </summary>
        private void UnRegisterClickEventHandler()
        {
            // Detaches each recorded handler from its item, then empties the map so the same
            // handlers are not detached twice.
            foreach (KeyValuePair<ISyritiaContextMenuItem, EventHandler> menuItemClickEventHandler in menuItemClickEventHandlers)
            {
                if (menuItemClickEventHandler.Value != null)
                {
                    menuItemClickEventHandler.Key.Click -= menuItemClickEventHandler.Value;
                }
            }
            menuItemClickEventHandlers.Clear();
        }
    }
}
