/*
 * Lets the user pair each device controller of the current project with a device found in the
 * currently selected cell, using three list views. The card subscribes to the workflow's device
 * watcher when it is displayed and drops that subscription when it is hidden. FillLists rebuilds
 * all three lists from the watcher and the workflow's stored pairings, and each watcher change
 * event triggers a rebuild. The connect and disconnect buttons change a pairing through
 * SetKnownTargetInfo and then rebuild. The connected list is kept index-aligned with the top of
 * the controller list, and the selection handlers and button logic depend on that alignment.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Contracts.Discovery;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.KrcOnline.UI.Properties;
using BelneVel.Online;



#endregion Using Directives

namespace BelneVel.KrcOnline.UI.Cards
{
    /// <summary>
    /// Wizard card whose Next button stays disabled until every project controller has a valid
    /// target and no cell device is left unassigned.
    /// </summary>
    public class ConnectControllerCard : CardBase
    {
        /// <summary>
        /// The connected or disconnected list that last received focus with items, so a rebuild can
        /// put the selection back in the same list.
        /// </summary>
        private ListView                      lastEnteredListView;
        /// <summary>
        /// Set only while the card is displayed with a cell chosen; null otherwise, which makes
        /// late watcher events be ignored.
        /// </summary>
        private IDeviceWatcher                watcher;

        public ConnectControllerCard(DeploymentWorkFlow state)
            : base(state)
        {
            InitializeComponent();
            // All three lists share the base card's small image list, so the image keys set on
            // items resolve against the same images.
            listViewDeviceController.SmallImageList = this.ImageListSmall;
            listViewDisconnected.SmallImageList = this.ImageListSmall;
            listViewConnected.SmallImageList = this.ImageListSmall;
        }

        protected internal override void OnUnDisplaying()
        {
            // Nothing to release when the card was displayed without a cell, because OnDisplaying
            // returned before subscribing.
            if (watcher == null)
            {
                return;
            }

            watcher.DevicesChangedEvent -= OnWatcherRepositoryChangedEvent;
            // Clearing the field lets OnWatcherRepositoryChangedEvent discard calls already queued
            // through BeginInvoke.
            watcher = null;
        }

        protected override void OnDisplaying()
        {
            // Next starts disabled and is only re-enabled by FillLists once every controller is
            // paired.
            base.buttonAdvNext.Enabled = false;
            AddTextToProjectTitleLabel();
            AddTextToTargetTitleLabel();

            // Without a cell there is nothing to discover, so the lists stay empty and the watcher
            // is not touched.
            if (Workflow.OnlineDevices.CurrentProject.Cell == null)
            {
                return;
            }

            watcher = Workflow.OnlineDevices.AllDeviceWatcher;
            watcher.DevicesChangedEvent += OnWatcherRepositoryChangedEvent;

            // A probe already in progress is not restarted; its results arrive later through
            // DevicesChangedEvent.
            if (!watcher.IsProbing)
            {
                watcher.Probe();
            }
            watcher.TestOnline(Workflow.GetCurrentTargets());

            FillLists();
        }


        #region Helper methods

        /// <summary>
        /// Selects the first item only when the list has items and none is selected, so an existing
        /// user choice is kept.
        /// </summary>
        private static void SelectAtLeastOne(ListView lv)
        {
            if (lv != null && lv.Items.Count > 0 && lv.SelectedItems.Count == 0)
            {
                lv.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// Rebuilds every list rather than inserting the one device, since the device may belong to
        /// another cell or complete a stored pairing.
        /// </summary>
        private void AddDevice(FullDeviceInfo device)
        {
            FillLists();
        }

        private void AddTextToProjectTitleLabel()
        {
            String tmpText = UserMessageResource.ControllerInProject;
            tmpText += Workflow.CurrentProjectInfo.Name;

            autoLabelDeviceControllerTitle.Text = tmpText;
        }

        private void AddTextToTargetTitleLabel()
        {
            String tmpText = UserMessageResource.ControllerInCell;
            // With no cell, the title shows only the resource prefix.
            if (Workflow.OnlineDevices.CurrentProject.Cell != null)
            {
                tmpText += Workflow.OnlineDevices.CurrentProject.Cell.Name;
            }

            autoLabelTargetTitle.Text = tmpText;
        }

        private void ButtonAdvConnectClick(object sender, EventArgs e)
        {
            // Both lists are single-select, so this requires exactly one controller and one
            // unassigned device to be chosen.
            if (listViewDeviceController.SelectedItems.Count == 1 && listViewDisconnected.SelectedItems.Count == 1)
            {
                // The tags were set by HandleConnectedTargets (controller) and FillDeviceItem
                // (device), which these casts rely on.
                var deviceController = (IDeviceController)listViewDeviceController.SelectedItems[0].Tag;
                var target = (FullDeviceInfo)listViewDisconnected.SelectedItems[0].Tag;

                if (Workflow.ValidateTarget(deviceController, target))
                {
                    // Stores the pairing and rebuilds, so the pair moves to the top of the
                    // controller and connected lists.
                    Workflow.OnlineDevices.SetKnownTargetInfo(deviceController, target);
                    FillLists();
                    listViewConnected.Select();
                }
                else
                {
                    // Each side is shown as name, type and firmware joined by " ,", for example
                    // "Ctrl1 ,TypeA ,1.0".
                    MessageBox.Show(
                        string.Format(
                            Properties.Resources.ErrorIncompatibleDeviceTypes,
                            deviceController.DisplayName + " ," + deviceController.ControllerType + " ," + deviceController.FirmwareVersion,
                            target.Name + " ," + target.Type + " ," + target.FirmwareVersion),
                        Properties.Resources.ErrorIncompatibleDeviceTypesTitel,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                }
            }
        }

        private void ButtonAdvDisconnectClick(object sender, EventArgs e)
        {
            if (listViewDeviceController.SelectedItems.Count == 1)
            {
                var deviceController = (IDeviceController)listViewDeviceController.SelectedItems[0].Tag;
                // Clearing the stored target means the next rebuild lists the controller as
                // unconnected and returns its device to the disconnected list.
                Workflow.OnlineDevices.SetKnownTargetInfo(deviceController, null);
                FillLists();
                listViewDisconnected.Select();
            }
        }

        private void ButtonAdvSelectCellClick(object sender, EventArgs e)
        {
            // Hands control back to the workflow with the ChangeCell command instead of changing
            // the cell here.
            OnRaiseFinished(DeploymentWorkflowCommand.ChangeCell);
        }

        private void ChangeDevice(FullDeviceInfo device)
        {
            // Changes to devices outside the current cell leave the lists unchanged.
            if (device.CellId == Workflow.OnlineDevices.CurrentProject.Cell.Id)
            {
                FillLists();
            }
        }

        private void EnableConnectionButtons()
        {
            var deviceControllerSelected = listViewDeviceController.SelectedItems.Count == 1;
            var connectedTargetSelected = listViewConnected.SelectedItems.Count == 1;
            var disconnectedTargetSelected = listViewDisconnected.SelectedItems.Count == 1;

            // Connect needs one controller and one unassigned device selected.
            buttonAdvConnect.Enabled = deviceControllerSelected && disconnectedTargetSelected;

            // Disconnect needs the selected controller and the selected connected device to sit at
            // the same row, which is true only for a pair, since connected controllers are
            // inserted at index 0 together with their device.
            buttonAdvDisconnect.Enabled = deviceControllerSelected &&
                connectedTargetSelected &&
                listViewDeviceController.SelectedItems[0].Index == listViewConnected.SelectedItems[0].Index;
        }

        private void ExclusivelistViewEnter(object sender, EventArgs e)
        {
            // Wired only to the Enter events of the connected and disconnected lists.
            var sless = sender as ListView;
            if (sless == null || sless.Items.Count == 0)
            {
                return;
            }

            // Clearing the other list keeps a selection in at most one of the connected and
            // disconnected lists.
            if ((lastEnteredListView != null) && (sless != lastEnteredListView))
            {
                lastEnteredListView.SelectedItems.Clear();
            }
            lastEnteredListView = sless;
            SelectAtLeastOne(sless);
        }

        private void FillDeviceItem(ListViewItem item, FullDeviceInfo device)
        {
            // Sub-items fill the second and third columns with address and type; Name set to the
            // device id allows key lookups, and Tag is read back by the connect handler.
            item.SubItems.AddRange(new[] { device.BaseAddress, device.Type });
            item.ImageKey = GetImageKey(device);
            item.Name = device.Id;
            item.Text = device.Name;
            item.Tag = device;
        }

        private void FillLists()
        {
            // Everything is cleared first because HandleConnectedTargets inserts pairs at index 0
            // and would otherwise mix with old rows.
            listViewConnected.Items.Clear();
            listViewDisconnected.Items.Clear();
            listViewDeviceController.Items.Clear();

            DeviceInfoCollection targets;
            // Fills the controller and connected lists and returns the cell's devices that are not
            // paired with any controller.
            HandleConnectedTargets(out targets);

            foreach (var device in targets)
            {
                var item = new ListViewItem();
         
                FillDeviceItem(item, device);
                listViewDisconnected.Items.Add(item);
            }

            // Restores the selection to the list the user last entered; otherwise prefers the
            // connected list when it has items.
            if (lastEnteredListView != null)
            {
                SelectAtLeastOne(lastEnteredListView);
            }
            else if (listViewConnected.Items.Count > 0)
            {
                SelectAtLeastOne(listViewConnected);
            }
            else
            {
                SelectAtLeastOne(listViewDisconnected);
            }

            SelectAtLeastOne(listViewDeviceController);

            // For example, 3 controllers, 3 connected rows and 0 disconnected rows enable Next;
            // any unassigned device, any unpaired controller or no controllers at all disable it.
            base.buttonAdvNext.Enabled = listViewDisconnected.Items.Count == 0 && listViewDeviceController.Items.Count > 0 &&
                                         listViewConnected.Items.Count == listViewDeviceController.Items.Count;
        }

        private void FormatColumns()
        {
            columnName.Width = -1;
            columnAssinedTarget.Width = -1;
            columnHeader1.Width = -1;
            columnHeader2.Width = -1;
            columnHeader3.Width = -1;
            columnHeader4.Width = -1;
            columnHeader5.Width = -1;
            columnHeader6.Width = -1;
        }

        /// <summary>
        /// Collect all known, connected and disconnected targets located in the currently selected cell
        /// </summary>
        /// <param name="targets">A collection of fully discribed targets which are known but not yet connected</param>
        private void HandleConnectedTargets(out DeviceInfoCollection targets)
        {
            // Always returns a non-null collection, empty when no cell is selected.
            targets = new DeviceInfoCollection();
            var cell = Workflow.OnlineDevices.CurrentProject.Cell;
            if (cell == null)
            {
                return;
            }

            // All devices the watcher reports for the cell start as unassigned; paired ones are
            // removed below.
            var devices = watcher.GetDevices(new DeviceFilter(cell.Id));
            targets.AddRange(devices);

            foreach (var deviceController in Workflow.OnlineDevices.CurrentProject.DeviceControllers)
            {
                if (this.listViewDeviceController.Items.ContainsKey(deviceController.Name))
                {
                    return;
                }

                // Each controller starts with an empty target column and the unknown-target image,
                // and is changed only if a valid pairing is found.
                var deviceControllerItem =
                    new ListViewItem(new[] { deviceController.DisplayName, string.Empty }, "TargetUnknown")
                    {
                        Tag = deviceController,
                        Name = deviceController.Name
                    };

                var knownTarget = Workflow.OnlineDevices.GetKnownTargetInfo(deviceController);
                if (knownTarget != null)
                {
                    FullDeviceInfo device = null;
                    // A stored target without an id is matched by base address instead; one with
                    // an id is found only if the watcher reports it in this cell.
                    if (knownTarget.Id == null)
                    {
                        device = FindDeviceByIp(knownTarget.BaseAddress);
                    }
                    else if (targets.Contains(knownTarget.Id))
                    {
                        device = targets[knownTarget.Id];
                    }

                    // A stored pairing counts only if the device is present and still passes
                    // ValidateTarget; the pairing is stored again with the current device info.
                    if (device != null && Workflow.ValidateTarget(deviceController, device))
                    {
                        Workflow.OnlineDevices.SetKnownTargetInfo(deviceController, device);
                        deviceControllerItem.SubItems[1].Text = device.Name + "(" + device.BaseAddress + ")";
                        deviceControllerItem.ImageKey = "DeviceController";
                        // Paired controller and device are inserted at index 0 in both lists,
                        // keeping rows aligned: controllers C1 paired, C2 unpaired, C3 paired give
                        // controllers [C3, C1, C2] and connected [T3, T1].
                        listViewDeviceController.Items.Insert(0, deviceControllerItem);

                        var item = new ListViewItem();
                        FillDeviceItem(item, device);
                        listViewConnected.Items.Insert(0, item);
                        
                        // remove connected device from disconnected list
                        targets.Remove(device.Id);
                        continue;
                    }
                }
                // Device controller not in online mode (device not exist or incompatible device)
                listViewDeviceController.Items.Add(deviceControllerItem);
            }
        }
        #endregion Helper methods

        #region Control Event Handlers

        private void ListViewConnectedSelectedIndexChanged(object sender, EventArgs e)
        {
            // Acting only when this list has focus keeps the selections set below from triggering
            // the handlers of the other lists again.
            if (listViewConnected.Focused && listViewConnected.SelectedItems.Count == 1)
            {
                var selIndex = listViewConnected.SelectedItems[0].Index;
                // Rows beyond the controller count have no matching controller and are left alone.
                if (selIndex < listViewDeviceController.Items.Count)
                {
                    listViewDeviceController.Items[selIndex].Selected = true;
                    listViewDisconnected.SelectedItems.Clear();
                }
            }
            EnableConnectionButtons();
        }

        private void ListViewDeviceControllerSelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewDeviceController.Focused && listViewDeviceController.SelectedItems.Count == 1)
            {
                var selIndex = listViewDeviceController.SelectedItems[0].Index;
                // Rows below the connected count are paired controllers, so their device is
                // selected at the same index.
                if (selIndex < listViewConnected.Items.Count)
                {
                    listViewConnected.Items[selIndex].Selected = true;
                    listViewDisconnected.SelectedItems.Clear();
                }
                else
                {
                    // An unpaired controller gets the first unassigned device selected, ready for
                    // Connect.
                    if (listViewDisconnected.Items.Count > 0)
                    {
                        listViewDisconnected.Items[0].Selected = true;
                    }

                    listViewConnected.SelectedItems.Clear();
                }
            }
            EnableConnectionButtons();
        }

        private void RemoveDevice(FullDeviceInfo device)
        {
            FillLists();
        }

        private void SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selecting an unassigned device clears the connected selection and makes sure a
            // controller is selected, so Connect can be enabled.
            if (listViewDisconnected.Focused && listViewDisconnected.SelectedItems.Count == 1)
            {
                listViewConnected.SelectedItems.Clear();
                SelectAtLeastOne(listViewDeviceController);
            }
            EnableConnectionButtons();
        }

        #endregion Control Event Handlers

        #region DeviceWatcher Event Handler

        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.Diagnostics.Trace.WriteLine(System.String,System.String)", Justification = "Debug output.")]
        private void OnWatcherRepositoryChangedEvent(object sender, DevicesChangedEventArgs ea)
        {
            // Watcher events may arrive on another thread; the call is queued onto the UI thread
            // and processed there.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<DevicesChangedEventArgs>(this.OnWatcherRepositoryChangedEvent), new object[] { sender, ea });
                return;
            }
            // Drops events queued before OnUnDisplaying removed the subscription.
            if (this.watcher == null)
            {
                return;
            }

            switch (ea.ChangeType)
            {
                // A cleared repository only empties the lists; they are filled again by later add
                // events.
                case RepositoryChangeType.RepositoryCleared:
                    listViewConnected.Items.Clear();
                    listViewDisconnected.Items.Clear();
                    listViewDeviceController.Items.Clear();
                    break;

                case RepositoryChangeType.RepositoryAdd:
                    AddDevice(ea.Device);
                    break;

                case RepositoryChangeType.RepositoryRemove:
                    RemoveDevice(ea.Device);
                    break;

                case RepositoryChangeType.RepositoryChange:
                    ChangeDevice(ea.Device);
                    break;

                // Probe notifications need no list update.
                case RepositoryChangeType.RepositoryProbe:
                    break;

                // Any change type not listed here throws.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion DeviceWatcher Event Handler


        #region Windows Forms Designer Generated Code

        #region Dispose

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Windows.Forms.Control.AccessibilityObject")]
        protected override void Dispose(bool disposing)
        {
            // The components container owns gridBagLayout1 and toolTipButtons, so disposing it
            // releases them.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Dispose

        #region InitializeComponent

        /// <summary>
        ///     This method is required for Windows Forms designer support.
        ///     Do not change the method contents inside the source code editor. The Forms designer might
        ///     not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectControllerCard));
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonAdvDisconnect = new System.Windows.Forms.Button();
            this.buttonAdvConnect = new System.Windows.Forms.Button();
            this.buttonAdvDefCell = new System.Windows.Forms.Button();
            this.autoLabelTargetTitle = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.listViewConnected = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.autoLabelDeviceControllerTitle = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.listViewDeviceController = new System.Windows.Forms.ListView();
            this.columnName = new System.Windows.Forms.ColumnHeader();
            this.columnAssinedTarget = new System.Windows.Forms.ColumnHeader();
            this.listViewDisconnected = new System.Windows.Forms.ListView();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.gridBagLayout1 = new Syncfusion.Windows.Forms.Tools.GridBagLayout(this.components);
            this.toolTipButtons = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanelBottom)).BeginInit();
            this.gradientPanelBottom.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridBagLayout1)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonAdvNext
            // 
            this.toolTipButtons.SetToolTip(this.buttonAdvNext, resources.GetString("buttonAdvNext.ToolTip"));
            // 
            // buttonAdvCancel
            // 
            this.toolTipButtons.SetToolTip(this.buttonAdvCancel, resources.GetString("buttonAdvCancel.ToolTip"));
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.buttonAdvDisconnect);
            this.panel1.Controls.Add(this.buttonAdvConnect);
            this.panel1.Controls.Add(this.buttonAdvDefCell);
            this.panel1.Controls.Add(this.autoLabelTargetTitle);
            this.panel1.Controls.Add(this.autoLabelDeviceControllerTitle);
            this.panel1.Controls.Add(this.listViewDisconnected);
            this.panel1.Controls.Add(this.listViewConnected);
            this.panel1.Controls.Add(this.listViewDeviceController);
            this.panel1.Name = "panel1";
            // 
            // buttonAdvDisconnect
            // 
            this.gridBagLayout1.SetConstraints(this.buttonAdvDisconnect, ((Syncfusion.Windows.Forms.Tools.GridBagConstraints)(resources.GetObject("buttonAdvDisconnect.Constraints"))));
            resources.ApplyResources(this.buttonAdvDisconnect, "buttonAdvDisconnect");
            this.buttonAdvDisconnect.Name = "buttonAdvDisconnect";
            this.gridBagLayout1.SetPreferredSize(this.buttonAdvDisconnect, ((System.Drawing.Size)(resources.GetObject("buttonAdvDisconnect.PreferredSize"))));
            this.toolTipButtons.SetToolTip(this.buttonAdvDisconnect, resources.GetString("buttonAdvDisconnect.ToolTip"));
            this.buttonAdvDisconnect.Click += new System.EventHandler(this.ButtonAdvDisconnectClick);
            // 
            // buttonAdvConnect
            // 
            this.gridBagLayout1.SetConstraints(this.buttonAdvConnect, ((Syncfusion.Windows.Forms.Tools.GridBagConstraints)(resources.GetObject("buttonAdvConnect.Constraints"))));
            resources.ApplyResources(this.buttonAdvConnect, "buttonAdvConnect");
            this.buttonAdvConnect.Name = "buttonAdvConnect";
            this.gridBagLayout1.SetPreferredSize(this.buttonAdvConnect, ((System.Drawing.Size)(resources.GetObject("buttonAdvConnect.PreferredSize"))));
            this.toolTipButtons.SetToolTip(this.buttonAdvConnect, resources.GetString("buttonAdvConnect.ToolTip"));
            this.buttonAdvConnect.Click += new System.EventHandler(this.ButtonAdvConnectClick);
            // 
            // buttonAdvDefCell
            // 
            this.gridBagLayout1.SetConstraints(this.buttonAdvDefCell, ((Syncfusion.Windows.Forms.Tools.GridBagConstraints)(resources.GetObject("buttonAdvDefCell.Constraints"))));
            resources.ApplyResources(this.buttonAdvDefCell, "buttonAdvDefCell");
            this.gridBagLayout1.SetMinimumSize(this.buttonAdvDefCell, ((System.Drawing.Size)(resources.GetObject("buttonAdvDefCell.MinimumSize"))));
            this.buttonAdvDefCell.MinimumSize = new System.Drawing.Size(75, 20);
            this.buttonAdvDefCell.Name = "buttonAdvDefCell";
            this.gridBagLayout1.SetPreferredSize(this.buttonAdvDefCell, ((System.Drawing.Size)(resources.GetObject("buttonAdvDefCell.PreferredSize"))));
            this.toolTipButtons.SetToolTip(this.buttonAdvDefCell, resources.GetString("buttonAdvDefCell.ToolTip"));
            this.buttonAdvDefCell.Click += new System.EventHandler(this.ButtonAdvSelectCellClick);
            // 
            // autoLabelTargetTitle
            // 
            this.autoLabelTargetTitle.DY = -17;
            this.autoLabelTargetTitle.LabeledControl = this.listViewConnected;
            resources.ApplyResources(this.autoLabelTargetTitle, "autoLabelTargetTitle");
            this.autoLabelTargetTitle.Name = "autoLabelTargetTitle";
            this.autoLabelTargetTitle.Position = Syncfusion.Windows.Forms.Tools.AutoLabelPosition.Above;
            this.toolTipButtons.SetToolTip(this.autoLabelTargetTitle, resources.GetString("autoLabelTargetTitle.ToolTip"));
            // 
            // listViewConnected
            // 
            resources.ApplyResources(this.listViewConnected, "listViewConnected");
            this.listViewConnected.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.gridBagLayout1.SetConstraints(this.listViewConnected, ((Syncfusion.Windows.Forms.Tools.GridBagConstraints)(resources.GetObject("listViewConnected.Constraints"))));
            this.listViewConnected.HideSelection = false;
            this.listViewConnected.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewConnected.Items")))});
            this.listViewConnected.MinimumSize = new System.Drawing.Size(100, 80);
            this.gridBagLayout1.SetMinimumSize(this.listViewConnected, ((System.Drawing.Size)(resources.GetObject("listViewConnected.MinimumSize"))));
            this.listViewConnected.MultiSelect = false;
            this.listViewConnected.Name = "listViewConnected";
            this.gridBagLayout1.SetPreferredSize(this.listViewConnected, ((System.Drawing.Size)(resources.GetObject("listViewConnected.PreferredSize"))));
            this.listViewConnected.UseCompatibleStateImageBehavior = false;
            this.listViewConnected.View = System.Windows.Forms.View.Details;
            this.listViewConnected.SelectedIndexChanged += new System.EventHandler(this.ListViewConnectedSelectedIndexChanged);
            this.listViewConnected.Enter += new System.EventHandler(this.ExclusivelistViewEnter);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // autoLabelDeviceControllerTitle
            // 
            this.autoLabelDeviceControllerTitle.DY = -17;
            this.autoLabelDeviceControllerTitle.LabeledControl = this.listViewDeviceController;
            resources.ApplyResources(this.autoLabelDeviceControllerTitle, "autoLabelDeviceControllerTitle");
            this.autoLabelDeviceControllerTitle.Name = "autoLabelDeviceControllerTitle";
            this.autoLabelDeviceControllerTitle.Position = Syncfusion.Windows.Forms.Tools.AutoLabelPosition.Above;
            this.toolTipButtons.SetToolTip(this.autoLabelDeviceControllerTitle, resources.GetString("autoLabelDeviceControllerTitle.ToolTip"));
            // 
            // listViewDeviceController
            // 
            resources.ApplyResources(this.listViewDeviceController, "listViewDeviceController");
            this.listViewDeviceController.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnName,
            this.columnAssinedTarget});
            this.gridBagLayout1.SetConstraints(this.listViewDeviceController, ((Syncfusion.Windows.Forms.Tools.GridBagConstraints)(resources.GetObject("listViewDeviceController.Constraints"))));
            this.listViewDeviceController.HideSelection = false;
            this.listViewDeviceController.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewDeviceController.Items")))});
            this.listViewDeviceController.MinimumSize = new System.Drawing.Size(100, 100);
            this.gridBagLayout1.SetMinimumSize(this.listViewDeviceController, ((System.Drawing.Size)(resources.GetObject("listViewDeviceController.MinimumSize"))));
            this.listViewDeviceController.MultiSelect = false;
            this.listViewDeviceController.Name = "listViewDeviceController";
            this.gridBagLayout1.SetPreferredSize(this.listViewDeviceController, ((System.Drawing.Size)(resources.GetObject("listViewDeviceController.PreferredSize"))));
            this.listViewDeviceController.UseCompatibleStateImageBehavior = false;
            this.listViewDeviceController.View = System.Windows.Forms.View.Details;
            this.listViewDeviceController.SelectedIndexChanged += new System.EventHandler(this.ListViewDeviceControllerSelectedIndexChanged);
            // 
            // columnName
            // 
            resources.ApplyResources(this.columnName, "columnName");
            // 
            // columnAssinedTarget
            // 
            resources.ApplyResources(this.columnAssinedTarget, "columnAssinedTarget");
            // 
            // listViewDisconnected
            // 
            resources.ApplyResources(this.listViewDisconnected, "listViewDisconnected");
            this.listViewDisconnected.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader6});
            this.gridBagLayout1.SetConstraints(this.listViewDisconnected, ((Syncfusion.Windows.Forms.Tools.GridBagConstraints)(resources.GetObject("listViewDisconnected.Constraints"))));
            this.listViewDisconnected.HideSelection = false;
            this.listViewDisconnected.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("listViewDisconnected.Items")))});
            this.listViewDisconnected.MinimumSize = new System.Drawing.Size(100, 80);
            this.gridBagLayout1.SetMinimumSize(this.listViewDisconnected, ((System.Drawing.Size)(resources.GetObject("listViewDisconnected.MinimumSize"))));
            this.listViewDisconnected.MultiSelect = false;
            this.listViewDisconnected.Name = "listViewDisconnected";
            this.gridBagLayout1.SetPreferredSize(this.listViewDisconnected, ((System.Drawing.Size)(resources.GetObject("listViewDisconnected.PreferredSize"))));
            this.listViewDisconnected.UseCompatibleStateImageBehavior = false;
            this.listViewDisconnected.View = System.Windows.Forms.View.Details;
            this.listViewDisconnected.SelectedIndexChanged += new System.EventHandler(this.SelectedIndexChanged);
            this.listViewDisconnected.Enter += new System.EventHandler(this.ExclusivelistViewEnter);
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // columnHeader6
            // 
            resources.ApplyResources(this.columnHeader6, "columnHeader6");
            // 
            // gridBagLayout1
            // 
            this.gridBagLayout1.BottomMargin = 2;
            this.gridBagLayout1.ContainerControl = this.panel1;
            this.gridBagLayout1.HorzFarMargin = 14;
            this.gridBagLayout1.HorzNearMargin = 14;
            this.gridBagLayout1.TopMargin = 24;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "ConnectControllerCard";
            this.Controls.SetChildIndex(this.gradientPanelBottom, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanelBottom)).EndInit();
            this.gradientPanelBottom.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridBagLayout1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion InitializeComponent

        private Panel panel1;
        private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabelTargetTitle;
        private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabelDeviceControllerTitle;
        private ListView listViewDisconnected;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private ListView listViewConnected;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ListView listViewDeviceController;
        private ColumnHeader columnName;
        private ColumnHeader columnAssinedTarget;
        /// <summary>
        /// Arranges the buttons, labels and lists inside panel1 using the constraints loaded from
        /// resources.
        /// </summary>
        private Syncfusion.Windows.Forms.Tools.GridBagLayout gridBagLayout1;
        private Button buttonAdvDisconnect;
        private Button buttonAdvConnect;
        private Button buttonAdvDefCell;
        private IContainer components;
        private ToolTip toolTipButtons;

        #endregion Windows Forms Designer Generated Code
    }
}
