/*
 * Runs a wizard card on which the user picks the robot cell that the deployment targets and
 * assigns controllers to cells. Devices reported by the workflow's device watcher fill two lists:
 * those whose cell Id equals the chosen cell go to the connected list, and all others go to the
 * available list. The cell list is built from the devices' cell Ids plus pinned cells. Watcher
 * events are marshalled onto the UI thread: a starting probe clears the lists, devices are added,
 * updated or removed as they arrive, and a finished probe re-adds pinned cells, sorts, restores a
 * selection and restarts a timer for the next probe. Three reentrancy flags keep the selection
 * handlers and list rebuilds from setting each other off, while connect, disconnect and cell edits
 * change the lists locally and push the new assignment to the online service.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;
using BelneVel.Atoms.Device;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Discovery;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.KrcOnline.UI.Controls;
using BelneVel.KrcOnline.UI.Properties;
using BelneVel.Online;
using BelneVel.OnlineServicesFacade;
using Syncfusion.Windows.Forms.Tools;
using DeviceInfo = BelneVel.Contracts.DeviceInfoService.DeviceInfo;

#endregion

namespace BelneVel.KrcOnline.UI.Cards
{
  /// <summary>
  /// This card is displaying all available robot controllers.
  /// User can choose the robot controller used for this application
  /// </summary>
  public class SelectTargetCellCard : CardBase
  {
    /// <summary>
    /// Cells kept in the cell list even when no discovered device belongs to them: the workflow's
    /// current target cell and cells created with the New Cell button. CleanUpCellList spares them
    /// by Id, ShowPinnedCells re-adds them after a probe, and OnDisplaying and RefreshContent clear
    /// them.
    /// </summary>
    private CellDescriptionCollection pinnedCells = new CellDescriptionCollection();

    /// <summary>
    /// Constructor
    /// </summary>
    public SelectTargetCellCard(DeploymentWorkFlow workflow)
      : base(workflow)
    {
      InitializeComponent();

      // Configure ListViews
      listViewCells.MultiSelect = false;
      // Single selection is assumed throughout: handlers read SelectedItems[0] and
      // EnableConnectionButtons counts exactly one.
      listViewConnectedControllers.MultiSelect = false;
      listViewAllControllers.MultiSelect = false;

      listViewCells.SmallImageList = ImageListSmall;
      listViewAllControllers.SmallImageList = ImageListSmall;
      listViewConnectedControllers.SmallImageList = ImageListSmall;

      // Sorting None leaves the order to ListViewItemComparer, which Sort() applies after each
      // fill and probe so online controllers come before offline or unknown ones.
      listViewConnectedControllers.Sorting = SortOrder.None;
      listViewConnectedControllers.ListViewItemSorter = new ListViewItemComparer();

      listViewAllControllers.Sorting = SortOrder.None;
      listViewAllControllers.ListViewItemSorter = new ListViewItemComparer();
    }

    /// <summary>
    /// Called when the card is no longer displayed
    /// </summary>
    protected internal override void OnUnDisplaying()
    {
      // Stopping the timer and detaching the handler keeps probes and device events from updating
      // the card while it is hidden; OnDisplaying restarts both.
      timerRefresh.Stop();
      Workflow.OnlineDevices.AllDeviceWatcher.DevicesChangedEvent -= watcher_RepositoryChangedEvent;
    }

    /// <summary>
    /// Called when the card is displaying
    /// </summary>
    protected override void OnDisplaying()
    {
      // Buttons start disabled; the selection handlers enable them once a cell and a controller
      // are selected.
      buttonAdvNext.Enabled = false;
      buttonAdvConnect.Enabled = false;
      buttonAdvDisconnect.Enabled = false;

      // clear highlighting of selected item
      ShowInfo();

      listViewCells.Items.Clear();

      // Only the workflow's current target cell is pinned on entry, so it stays listed even if no
      // device reports it. AddItemToViewCells selects it, because lastSelectedCell now matches and
      // no cell is selected yet.
      pinnedCells.Clear();
      lastSelectedCell = Workflow.CurrentTargetCell;
      if (lastSelectedCell != null)
      {
        pinnedCells.Add(lastSelectedCell);
        AddItemToViewCells(lastSelectedCell);
      }

      // Builds both controller lists and their cells from the watcher's current devices before any
      // new probe starts.
      FillDeviceLists(true);

      // Defaults the list that ShowInfo and AddItemToViewConnectedControllers treat as active.
      if (lastEnteredListView == null)
        lastEnteredListView = listViewConnectedControllers;

      listViewCells.Select();

      // Removing before adding keeps the handler attached once even if the card is displayed again
      // without OnUnDisplaying in between.
      Workflow.OnlineDevices.AllDeviceWatcher.DevicesChangedEvent -= watcher_RepositoryChangedEvent;
      Workflow.OnlineDevices.AllDeviceWatcher.DevicesChangedEvent += watcher_RepositoryChangedEvent;

      timerRefresh.Start();

      // Starts a probe right away unless one is running; its ProbingFinished event restarts the
      // timer.
      if (!Workflow.OnlineDevices.AllDeviceWatcher.IsProbing)
        Workflow.OnlineDevices.AllDeviceWatcher.Probe();
    }

    /// <summary>
    /// When the user clicks on next, this method is called
    /// </summary>
    protected override void OnNext()
    {
      // Next proceeds only with exactly one cell selected; otherwise the button is disabled and
      // the card stays.
      if (listViewCells.SelectedItems.Count == 1)
      {
        Workflow.CurrentTargetCell = listViewCells.SelectedItems[0].Tag as CellDescription;

        // Setze Target, falls noch nicht gesetzt
        if (Workflow.IsProjectFromSolution() && Workflow.OnlineDevices.CurrentProject.DeviceControllers.Count == 1 &&
            listViewConnectedControllers.Items.Count == 1)
        {
          // When a solution project has exactly one device controller and exactly one controller
          // is connected to the chosen cell, that controller is recorded as the project's target,
          // but only if ValidateTarget accepts it and the target has no Identifier yet.
          IDeviceController target = Workflow.OnlineDevices.CurrentProject.DeviceControllers[0];
          FullDeviceInfo info = (FullDeviceInfo) listViewConnectedControllers.Items[0].Tag;

          if (Workflow.ValidateTarget(target, info) && string.IsNullOrEmpty(target.Identifier))
            Workflow.OnlineDevices.SetKnownTargetInfo(target, info);
        }

        // Runs only after CurrentTargetCell is stored, so the next card sees the chosen cell.
        base.OnNext();
      }
      else
        buttonAdvNext.Enabled = false;
    }

    /// <summary>
    /// Selects at least one item.
    /// </summary>
    /// <param name="lv">The ListView.</param>
    private static void SelectAtLeastOne(ListView lv)
    {
      // Selects the first item in the list's current order only if nothing is selected; an
      // existing selection is left alone, and null or empty lists are ignored.
      if (lv == null || lv.Items.Count <= 0)
        return;

      if (lv.SelectedItems.Count == 0)
      {
        lv.Items[0].Selected = true;
      }
    }

    /// <summary>
    /// helper
    /// </summary>
    private void AddCellOfDevice(FullDeviceInfo device)
    {
      // Devices without a cell Id add nothing, and a cell already listed under that Id is not
      // added twice, so the first device of a cell supplies its name and description; a missing
      // name or description becomes an empty string.
      if (device == null)
        throw new ArgumentNullException("device");

      if (string.IsNullOrEmpty(device.CellId))
        return;

      if (listViewCells.Items.ContainsKey(device.CellId))
        return;

      AddItemToViewCells(new CellDescription(device.CellId, device.CellName ?? string.Empty, device.CellDescription ?? string.Empty));
    }

    /// <summary>
    /// adds the device to the existing ListViews
    /// </summary>
    private void AddDevice(FullDeviceInfo device, bool addCell)
    {
      // GetSelectedCell falls back to lastSelectedCell, so devices that arrive while no cell is
      // selected (for example after ProbingStarting cleared the cell list) are still routed by the
      // last chosen cell. A device whose CellId equals that cell's Id goes to the connected list,
      // and any other device goes to the available list.
      var selectedCell = GetSelectedCell();
      if (selectedCell != null && selectedCell.Id.Equals(device.CellId))
        AddItemToViewConnectedControllers(device);
      else
        AddItemToViewAllControllers(device);

      // if this device is part of a cell add the cell to the cell-list
      if (addCell)
        AddCellOfDevice(device);
    }

    private void AddItemToViewAllControllers(FullDeviceInfo device)
    {
      // Adds without selecting, so discovered devices do not take the selection in the available
      // list.
      AddItemToViewAllControllers(device, false);
    }

    /// <summary>
    /// AddItem for AllControllers list
    /// remember do prevent overwriting ListSubItems with dfifferent content
    /// use Tag to access actual device info
    /// </summary>
    private void AddItemToViewAllControllers(FullDeviceInfo device, bool selectItem)
    {
      if (!listViewAllControllers.Items.ContainsKey(device.Id))
      {
        string cellName = string.IsNullOrEmpty(device.CellName) ? "<none>" : device.CellName;

        // feed listview
        ListViewItem item = new ListViewItem();
        FillDeviceItem(item, device, cellName);
        listViewAllControllers.Items.Add(item);

        // Selected is only written when it must change.
        if (item.Selected != selectItem)
          item.Selected = selectItem;
      }
    }

    private ListViewItem AddItemToViewCells(CellDescription cellDescription)
    {
      // Cells are keyed by Id; a null result means the Id was already listed and nothing was
      // added.
      if (listViewCells.Items.ContainsKey(cellDescription.Id))
        return null;

      if (listViewCells.Items.Find(cellDescription.Id, false).Length > 0)
      {
        return null;
      }

      for (int i = 0; i < listViewCells.Items.Count; i++)
      {
        if (listViewCells.Items[i].Name == cellDescription.Id)
        {
          return null;
        }
      }

      // While this flag is set, a selection made here does not make
      // listViewCells_SelectedIndexChanged rebuild the controller lists.
      inAddItemToViewCells = true;
      try
      {
        ListViewItem item = new ListViewItem(new []{cellDescription.Name}, "TargetCell");
        item.Tag = cellDescription;
        item.Name = cellDescription.Id;

        listViewCells.Items.Add(item);

        // Auto-selects the added cell only outside list rebuilds and outside the cell selection
        // handler, and only when no cell is selected and this is the last chosen cell. Example:
        // after ProbingStarting clears the cells, the first device that reports the previously
        // chosen cell brings that cell back selected, and the handler sees the same Id and does
        // not refill.
        if (this.inFillDeviceLists == false &&
            this.inListViewCellsSelectedIndexChanged == false &&
            listViewCells.SelectedItems.Count == 0 &&
            this.lastSelectedCell != null &&
            this.lastSelectedCell.Id == cellDescription.Id &&
            !item.Selected)
          item.Selected = true;

        return item;
      }
      finally
      {
        // Reset in finally so an exception while adding cannot leave refills suppressed.
        this.inAddItemToViewCells = false;
      }
    }

    /// <summary>
    /// AddItem for AllConnectedControllers list
    /// remember do prevent overwriting ListSubItems with dfifferent content
    /// use Tag to access actual device info
    /// </summary>
    private void AddItemToViewConnectedControllers(FullDeviceInfo device)
    {
      // The new item is selected only when the connected list is the active one (or none has been
      // entered yet) and nothing in it is selected, so the first connected controller becomes the
      // default choice.
      bool selectItem = false;
      if (this.listViewConnectedControllers == this.lastEnteredListView || lastEnteredListView == null)
        selectItem = 
          listViewConnectedControllers.SelectedItems.Count == 0 || listViewConnectedControllers.Items.Count == 0;

      AddItemToViewConnectedControllers(device, selectItem);
    }

    /// <summary>
    /// AddItem for AllConnectedControllers list
    /// remember do prevent overwriting ListSubItems with dfifferent content
    /// use Tag to access actual device info
    /// </summary>
    private void AddItemToViewConnectedControllers(FullDeviceInfo device, bool selectItem)
    {
      if (!listViewConnectedControllers.Items.ContainsKey(device.Id))
      {
        ListViewItem item = new ListViewItem();
        // The second column shows the controller's address, or <???> when it has none.
        FillDeviceItem(item, device, device.BaseAddress ?? "<???>");
        listViewConnectedControllers.Items.Add(item);

        if (item.Selected != selectItem)
          item.Selected = selectItem;
      }
    }

    /// <summary>
    /// handler of the click event of the buttonAdvConnect button in the 'adv' table mode
    /// </summary>
    private void buttonAdvConnect_Click(object sender, EventArgs e)
    {
      // Requires exactly one cell and at least one available controller; MultiSelect is off, so at
      // most one device moves per click.
      ListView.SelectedListViewItemCollection selectedCells = listViewCells.SelectedItems;
      ListView.SelectedListViewItemCollection selectedDevices = listViewAllControllers.SelectedItems;

      if (selectedCells.Count != 1 || selectedDevices.Count == 0)
        return;

      CellDescription cell = (CellDescription)selectedCells[0].Tag;

      foreach (ListViewItem nextDevice in selectedDevices)
      {
        FullDeviceInfo selectedDevice = (FullDeviceInfo) nextDevice.Tag;

        // Feed ListView
        nextDevice.Remove();
        // The device now carries the chosen cell's Id and name and an empty member list, and is
        // then re-added, selected, to the connected list.
        selectedDevice.CellId = cell.Id;
        selectedDevice.CellName = cell.Name;
        selectedDevice.CellMembers = new string[0];
        AddItemToViewConnectedControllers(selectedDevice, true);

        // Feed Configuration
        SetDeviceInfo(selectedDevice, cell);
      }

      // Focusing the connected list runs its Enter handler, which clears the other list's
      // selection and refreshes the info panel.
      listViewConnectedControllers.Select();
    }

    /// <summary>
    /// handler of the click event of the buttonAdvDisconnect button in the 'adv' table mode
    /// </summary>
    private void buttonAdvDisconnect_Click(object sender, EventArgs e)
    {
      // Mirror of connect: each selected connected controller loses its cell fields, goes back to
      // the available list selected, and the service is told it has no cell.
      ListView.SelectedListViewItemCollection selectedDevices = listViewConnectedControllers.SelectedItems;
      ListView.SelectedListViewItemCollection selectedCells = listViewCells.SelectedItems;

      if (selectedDevices.Count == 0 || selectedCells.Count != 1)
        return;

      foreach (ListViewItem nextDevice in selectedDevices)
      {
        FullDeviceInfo selectedDevice = (FullDeviceInfo) nextDevice.Tag;

        nextDevice.Remove();
        selectedDevice.CellId = null;
        selectedDevice.CellName = null;
        selectedDevice.CellMembers = new string[0];
        AddItemToViewAllControllers(selectedDevice, true);
        SetDeviceInfo(selectedDevice, null);
      }

      listViewAllControllers.Select();
    }

    /// <summary>
    /// handler of the click event of the buttonAdvNewCell button in the 'adv' table mode
    /// </summary>
    private void buttonAdvNewCell_Click(object sender, EventArgs e)
    {
      // The new cell gets a fresh GUID as Id and a default name of the NewCellName resource plus
      // the list count plus one, so with two cells listed the suffix is 3. The dialog may change
      // these values, and Cancel discards the cell.
      Guid guid = Guid.NewGuid();
      CellDescription newCell = new CellDescription(guid.ToString(),
                                                    Resources.NewCellName + (listViewCells.Items.Count + 1),
                                                    string.Empty);

      using (CellPropertiesForm dlg = new CellPropertiesForm(newCell))
      {
        if (dlg.ShowDialog(this) != DialogResult.OK)
          return;

        newCell = dlg.CellDescription;
      }

      // Pinned so that CleanUpCellList keeps it although no device belongs to it yet.
      this.pinnedCells.Add(newCell);
      ListViewItem item = AddItemToViewCells(newCell);
      // Selecting it runs listViewCells_SelectedIndexChanged, which rebuilds the controller lists
      // for this empty cell and leaves every device in the available list.
      item.Selected = true;
      EnableConnectionButtons();

      ShowInfo();
      item.EnsureVisible();
    }

    /// <summary>
    /// Click handler of <c>buttonAdvRefresh</c>.
    /// - causes refresh of watched addresses
    /// - causes refreshing of tables by first clearing all entries and than refill them
    ///   using latest knowledge
    /// </summary>
    private void buttonAdvRefresh_Click(object sender, EventArgs e)
    {
      // Refresh stays disabled until the watcher reports ProbingFinished.
      this.buttonAdvRefresh.Enabled = false;
      this.RefreshContent();
    }

    private void buttonFind_Click(object sender, EventArgs e)
    {
      using (IPAddressForm dlg = new IPAddressForm())
      {
        if (dlg.ShowDialog(this) != DialogResult.OK)
          return;

        try
        {
        // A device already listed in either list is only selected there; otherwise its base
        // address is added to the watcher's monitored addresses.
        FullDeviceInfo device = FindDeviceByIp(dlg.IPAddress.ToString());
        if (device != null)
        {
          if (device.Id != null && listViewAllControllers.Items.ContainsKey(device.Id))
          {
            listViewAllControllers.Items[device.Id].Selected = true;
          }
          else
              if (device.Id != null && listViewConnectedControllers.Items.ContainsKey(device.Id))
              {
                  listViewConnectedControllers.Items[device.Id].Selected = true;
              }
              else
          {
                Workflow.OnlineDevices.AllDeviceWatcher.AddMonitoringAddress(device.BaseAddress, true);
              }
        }
        else
        {
          MessageBox.Show(string.Format(Resources.ErrorNoDeviceFound, dlg.IPAddress), Resources.ErrorNoDeviceFoundTitel,
            MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        }
        catch (ArgumentException)
        {
          // Each of the listed lookup failures shows the same not-found message as a null result;
          // other exceptions are not caught here.
          MessageBox.Show(string.Format(Resources.ErrorNoDeviceFound, dlg.IPAddress), Resources.ErrorNoDeviceFoundTitel,
            MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        catch (NotSupportedException)
        {
          MessageBox.Show(string.Format(Resources.ErrorNoDeviceFound, dlg.IPAddress), Resources.ErrorNoDeviceFoundTitel,
            MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        catch (PingException)
        {
          MessageBox.Show(string.Format(Resources.ErrorNoDeviceFound, dlg.IPAddress), Resources.ErrorNoDeviceFoundTitel,
            MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        catch (SocketException)
        {
          MessageBox.Show(string.Format(Resources.ErrorNoDeviceFound, dlg.IPAddress), Resources.ErrorNoDeviceFoundTitel,
            MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        catch (OnlineServiceFaultException)
        {
          MessageBox.Show(string.Format(Resources.ErrorNoDeviceFound, dlg.IPAddress), Resources.ErrorNoDeviceFoundTitel,
            MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
      }
    }

    /// <summary>
    /// updates device info
    /// possible move
    /// </summary>
    private void ChangeDevice(FullDeviceInfo device)
    {
      ListView lvDevices;

      string secondColumn;
      if (listViewAllControllers.Items.ContainsKey(device.Id))
      {
        secondColumn = string.IsNullOrEmpty(device.CellName) ? "<none>" : device.CellName;
        lvDevices = listViewAllControllers;
      }
      else if (listViewConnectedControllers.Items.ContainsKey(device.Id))
      {
        secondColumn = device.BaseAddress ?? "<none>";
        lvDevices = listViewConnectedControllers;
      }
      else
      {
        // if this is a new device to list, then add it
        this.AddDevice(device, true);
        return;
      }

      ListViewItem item = lvDevices.Items[device.Id];
      // The previous info is read from Tag before FillDeviceItem overwrites it; comparing its
      // CellId with the new one tells whether the cell list needs updating.
      DeviceInfo oldInfo = item.Tag as DeviceInfo;
      this.FillDeviceItem(item, device, secondColumn);

      // Feed cell list; the cell might have changed
      if (oldInfo != null && oldInfo.CellId != device.CellId)
      {
        // Adds the device's new cell if it is unknown; CleanUpCellList then drops cells that no
        // device references any more.
        this.AddCellOfDevice(device);

        // remove a cell if the cell is not used any more by any member-device
        this.CleanUpCellList();
      }
    }

    /// <summary>
    /// removes a cell if the cell is not used any more by any member-device
    /// </summary>
    private void CleanUpCellList()
    {
      // Note: this is an efficience thing
      Dictionary<string, IGrouping<string, FullDeviceInfo>> cellIDs =
        this.Workflow.OnlineDevices.AllDeviceWatcher.GetAllDevices()
          .Where(dev => dev.CellId != null).GroupBy(dev => dev.CellId).ToDictionary(g => g.Key ?? "?");

      // A cell item survives if some watched device reports its Id or it is pinned; items without
      // a CellDescription tag are skipped. Example: if the last device of cell X moves to cell Y
      // and X is not pinned, X is removed.
      foreach (ListViewItem nextCell in listViewCells.Items)
      {
        CellDescription cell = nextCell.Tag as CellDescription;
        if (cell == null)
          continue;

        if (!cellIDs.ContainsKey(cell.Id) && !this.pinnedCells.Contains(cell.Id))
          listViewCells.Items.Remove(nextCell);
      }

      // Restores a cell selection, preferring lastSelectedCell, if the removal left none.
      SelectAtLeastOneCell();
    }

    /// <summary>
    /// changes cell properties
    /// </summary>
    private void editToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // Works on the single selected cell; an unchanged name and description end without any
      // update.
      ListView.SelectedListViewItemCollection items = listViewCells.SelectedItems;
      if (items.Count == 1)
      {
        ListViewItem item = items[0];

        CellDescription cellDescription = item.Tag as CellDescription;
        if (cellDescription == null)
          return;

        using (CellPropertiesForm dlg = new CellPropertiesForm(cellDescription))
        {
          if (dlg.ShowDialog(this) == DialogResult.OK)
          {
            // cell-properties unchanged => exit
            CellDescription newCellDescription = dlg.CellDescription;
            if (newCellDescription.Name == cellDescription.Name &&
                newCellDescription.Description == cellDescription.Description)
            {
              return;
            }

            cellDescription = newCellDescription;

            // search for same Name of list
            foreach (ListViewItem nextCell in listViewCells.Items)
            {
              // Names must be unique among the other cells, ignoring case; for example, renaming
              // to 'cell 1' is refused if 'Cell 1' exists.
              if ((nextCell.Index != item.Index) &&
                  (string.Compare(nextCell.Text, cellDescription.Name, true) == 0))
              {
                MessageBox.Show(Resources.ErrorNameUnique);
                return;
              }
            }

            // set name
            item.Text = cellDescription.Name;

            // set tag
            item.Tag = cellDescription;

            // The edited description is pushed for every controller in the connected list, which
            // holds the devices of the selected cell.
            SetTargetInfoForControllersOfCell(cellDescription);

            ShowInfo();
          }
        }
      }
    }

    /// <summary>
    /// enables/disables connection-buttons (selecting Controllers and Cells)
    /// </summary>
    private void EnableConnectionButtons()
    {
      // Connect needs one cell and one available controller, and Disconnect needs one cell and one
      // connected controller.
      bool cellSelected = listViewCells.SelectedItems.Count == 1;
      bool controllerSelected = listViewConnectedControllers.SelectedItems.Count == 1;
      bool anotherControllerSelected = listViewAllControllers.SelectedItems.Count == 1;

      buttonAdvConnect.Enabled = cellSelected && anotherControllerSelected;
      buttonAdvDisconnect.Enabled = cellSelected && controllerSelected;
    }

    private void ExclusivelistView_Enter(object sender, EventArgs e)
    {
      // Entering one controller list clears the selection in the previously entered one, so only
      // one device list holds the selection that ShowInfo and the buttons act on; empty lists are
      // ignored and do not become the active list.
      ListView listView = sender as ListView;
      if (listView == null || listView.Items.Count == 0)
        return;

      //für zweiten Fall:
      if (this.lastEnteredListView != null && listView != this.lastEnteredListView)
        this.lastEnteredListView.SelectedItems.Clear();

      this.lastEnteredListView = listView;

      //für ersten Fall:
      SelectAtLeastOne(listView);
      ShowInfo();
    }

    private void FillDeviceItem(ListViewItem item, FullDeviceInfo device, string secondColumn)
    {
      // Reuses the second sub-item when present, so refreshing an item from ChangeDevice does not
      // add extra columns. Name is set to the device Id, which is the key for all ContainsKey,
      // indexer and RemoveByKey lookups in the device lists.
      if (item.SubItems.Count > 1)
        item.SubItems[1].Text = secondColumn;
      else
        item.SubItems.Add(secondColumn);
      item.ImageKey = GetImageKey(device);
      item.Name = device.Id;
      item.Text = device.Name;
      item.Tag = device;
    }

    /// <summary>
    /// adds all devices to the existing ListViews
    /// </summary>
    private void FillDeviceLists(bool addCell)
    {
      // Guards against reentry from the selection handlers while the lists are rebuilt.
      if (inFillDeviceLists)
        return;

      inFillDeviceLists = true;
      try
      {
        // Both device lists are rebuilt from the watcher's snapshot; with addCell false (from the
        // cell selection handler) the cell list is left as it is.
        listViewAllControllers.Items.Clear();
        listViewConnectedControllers.Items.Clear();

        foreach (FullDeviceInfo nextDevice in Workflow.OnlineDevices.AllDeviceWatcher.GetAllDevices())
          AddDevice(nextDevice, addCell);
      }
      finally
      {
        inFillDeviceLists = false;
      }
      // Sorting and re-selection run after the flag is cleared. Cell re-selection is skipped when
      // called from the cell selection handler, whose own selection must stand.
      listViewCells.Sort();
      listViewAllControllers.Sort();
      listViewConnectedControllers.Sort();

      if (!this.inListViewCellsSelectedIndexChanged)
        SelectAtLeastOneCell();

      SelectAtLeastOneDevice();
    }

    private CellDescription GetSelectedCell()
    {
      // Falls back to lastSelectedCell when no single cell is selected, for example while the cell
      // list is empty during a probe; returns null only if no cell was ever chosen.
      ListView.SelectedListViewItemCollection selectedCells = listViewCells.SelectedItems;

        if (selectedCells.Count == 1)
            return (CellDescription) selectedCells[0].Tag;
        else if (this.lastSelectedCell != null)
            return this.lastSelectedCell;

        return null;
    }

    private void listViewAll_SelectedIndexChanged(object sender, EventArgs e)
    {
      EnableConnectionButtons();
      // Selecting in one device list clears the other, so only one controller is selected across
      // both.
      if (listViewAllControllers.SelectedItems.Count == 1)
      {
        listViewConnectedControllers.SelectedItems.Clear();
      }
      ShowInfo();
    }

    private void listViewController_SelectedIndexChanged(object sender, EventArgs e)
    {
      EnableConnectionButtons();
      if (listViewConnectedControllers.SelectedItems.Count == 1)
      {
        listViewAllControllers.SelectedItems.Clear();
      }
      ShowInfo();
    }

    private void listViewCells_AfterLabelEdit(object sender, LabelEditEventArgs e)
    {
      // An empty label, or null when the edit is abandoned, cancels the edit and keeps the old
      // name.
      if (string.IsNullOrEmpty(e.Label))
      {
        e.CancelEdit = true;

        return;
      }

      ListViewItem item = listViewCells.Items[e.Item];
      CellDescription cell = item.Tag as CellDescription;
      if (cell == null)
        return;

      foreach (ListViewItem nextCell in listViewCells.Items)
      {
        // A name that matches another cell, ignoring case, is refused, and editing restarts so the
        // user can enter another name.
        if ((nextCell.Index != e.Item) &&
            (string.Compare(nextCell.Text, e.Label, true) == 0))
        {
          e.CancelEdit = true;
          MessageBox.Show(Resources.ErrorNameUnique);
          item.BeginEdit();
          return;
        }
      }

      // The CellDescription in the Tag is renamed in place and then sent to the service for every
      // connected controller.
      cell.Name = e.Label;
      SetTargetInfoForControllersOfCell(cell);
      ShowInfo();
    }

    private void listViewCells_BeforeLabelEdit(object sender, LabelEditEventArgs e)
    {
      // Every cell may be renamed in place.
      e.CancelEdit = false;
    }

    private void listViewCells_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Marks the handler as running, so FillDeviceLists skips cell re-selection and
      // AddItemToViewCells does not auto-select while it works.
      this.inListViewCellsSelectedIndexChanged = true;
      try
      {
        ListView.SelectedListViewItemCollection selectedCells = listViewCells.SelectedItems;
        CellDescription cell = null;
        if (selectedCells.Count > 0)
          cell = (CellDescription) selectedCells[0].Tag;

        if (cell != null)
        {
          // Controller lists are rebuilt only when the selected cell actually changes, and not
          // when the selection came from AddItemToViewCells. Deselecting all cells keeps
          // lastSelectedCell, so devices stay split by the last choice.
          if (this.lastSelectedCell == null || this.lastSelectedCell.Id != cell.Id)
          {
            this.lastSelectedCell = cell;
            if (!this.inAddItemToViewCells)
              FillDeviceLists(false);
          }
        }

        // Next is enabled only with exactly one cell selected.
        buttonAdvNext.Enabled = listViewCells.SelectedItems.Count == 1;

        EnableConnectionButtons();
      }
      finally
      {
        this.inListViewCellsSelectedIndexChanged = false;
      }
    }

    /// <summary>
    /// helper of <c>buttonAdvRefresh_Click()</c>
    /// </summary>
    private void RefreshContent()
    {
      // Clears all lists and pinned cells and stops the timer before resetting the watcher; the
      // timer and the Refresh button come back on ProbingFinished.
      this.buttonAdvNext.Enabled = false;

      timerRefresh.Stop();

      listViewCells.Items.Clear();
      listViewAllControllers.Items.Clear();
      listViewConnectedControllers.Items.Clear();

      pinnedCells.Clear();

      ShowInfo();

      Workflow.OnlineDevices.AllDeviceWatcher.Reset();
    }

    /// <summary>
    /// Adds the cells which are marked as pinned to the view
    /// </summary>
    private void ShowPinnedCells()
    {
      // AddItemToViewCells skips Ids already listed, so this only restores pinned cells that went
      // missing when ProbingStarting cleared the list.
      foreach (CellDescription nextCell in pinnedCells)
        AddItemToViewCells(nextCell);
    }

    /// <summary>
    /// removes the device from the existing ListViews
    /// </summary>
    private void RemoveDevice(DeviceInfo device)
    {
      // The device is removed from whichever list holds it, and then cells left without member
      // devices are dropped.
      if (listViewAllControllers.Items.ContainsKey(device.Id))
      {
        listViewAllControllers.Items.RemoveByKey(device.Id);
      }
      if (listViewConnectedControllers.Items.ContainsKey(device.Id))
      {
        listViewConnectedControllers.Items.RemoveByKey(device.Id);
      }

      CleanUpCellList();
    }

    private void SelectAtLeastOneCell()
    {
      // Acts only when the cell list is not empty and does not hold exactly one selection;
      // lastSelectedCell wins if it is still listed, otherwise the first cell in sort order is
      // selected.
      if (listViewCells.SelectedItems.Count != 1 && listViewCells.Items.Count > 0)
      {
        if (this.lastSelectedCell != null && listViewCells.Items.ContainsKey(this.lastSelectedCell.Id))
        {
          ListViewItem item = listViewCells.Items[this.lastSelectedCell.Id];
          if (!item.Selected)
            item.Selected = true;
        }
        else
          SelectAtLeastOne(listViewCells);
      }
    }

    private void SelectAtLeastOneDevice()
    {
      // Prefers the connected list, so a controller of the chosen cell is the default; the
      // available list is used only when the cell has none.
      if (listViewConnectedControllers.Items.Count > 0)
      {
        SelectAtLeastOne(listViewConnectedControllers);
      }
      else if (listViewAllControllers.Items.Count > 0)
      {
        SelectAtLeastOne(listViewAllControllers);
      }

      ShowInfo();
    }

    /// <summary>
    /// Send configuration of setup (selected controller) to service, service will take care of
    /// current configuration of Workbench-Application.
    /// </summary>
    /// <param name="selectedDevice"></param>
    /// <param name="cell"></param>
    private void SetDeviceInfo(BelneVel.Contracts.DeviceInfoService.FullDeviceInfo selectedDevice, CellDescription cell)
    {
      try
      {
        // A service fault is logged with the device's name and address appended to its message
        // arguments as 'Name (address)', instead of being thrown, so a failure for one device does
        // not stop loops over several.
        Workflow.OnlineDevices.SetDeviceInfo(selectedDevice, cell);
      }
      catch (OnlineServiceFaultException ex)
      {
        FullDeviceInfo deviceInfo = new FullDeviceInfo(selectedDevice);
        ex.Error.MessageArguments.Add(deviceInfo.Name + " (" + deviceInfo.BaseAddress + ")");
        Workflow.OnlineMessageLog.AddError(ex);
      }
    }

    private void SetTargetInfoForControllersOfCell(CellDescription cell)
    {
      foreach (ListViewItem connectedController in listViewConnectedControllers.Items)
      {
        FullDeviceInfo info = (FullDeviceInfo)connectedController.Tag;

        SetDeviceInfo(info, cell);
      }
    }

    private void ShowInfo()
    {
      FullDeviceInfo selectedDevice = null;
      // The device comes from the active list if it has a single selection, otherwise from the
      // connected list and then from the available list. Cell details are taken from the device's
      // own cell fields; with no selected device both boxes stay empty.
      if (this.lastEnteredListView != null && this.lastEnteredListView.SelectedItems.Count == 1)
      {
        selectedDevice = this.lastEnteredListView.SelectedItems[0].Tag as FullDeviceInfo;
      }
      else if (listViewConnectedControllers.SelectedItems.Count == 1)
      {
        selectedDevice = listViewConnectedControllers.SelectedItems[0].Tag as FullDeviceInfo;
      }
      else if (listViewAllControllers.SelectedItems.Count == 1)
      {
        selectedDevice = listViewAllControllers.SelectedItems[0].Tag as FullDeviceInfo;
      }

      richTextBoxCell.Clear();
      if (selectedDevice != null)
      {
        richTextBoxCell.Lines = new[]
                          {
                            UserMessageResource.lblCell,
                            UserMessageResource.lblName + " " + selectedDevice.CellName,
                            UserMessageResource.lblId + " " + selectedDevice.CellId,
                            selectedDevice.CellDescription
                          };
      }

      richTextBoxController.Clear();
      if (selectedDevice != null)
      {
        richTextBoxController.Lines = new[]
                          {
                            UserMessageResource.lblController,
                            UserMessageResource.lblName + " " + selectedDevice.Name,
                            UserMessageResource.lblId + " " + selectedDevice.Id,
                            UserMessageResource.lblAddress + " " + selectedDevice.BaseAddress,
                            UserMessageResource.lblType + " " + selectedDevice.Type,
                            UserMessageResource.lblVersion + " " + selectedDevice.FirmwareVersion + " " +
                            selectedDevice.FirmwareVersionAppendix,
                            UserMessageResource.lblSerialNo + " " + selectedDevice.Serialnumber,
                            UserMessageResource.lblManufacturer + " " + selectedDevice.Manufacturer,
                            selectedDevice.Description
                          };
      }
    }

    /// <summary>
    /// handler of the tick event of the instance of a <c>System.Windows.Forms.Timer</c> to periodically
    /// cause the probing of known addresses
    /// this method of periodic probing is used for all addresses known or manually added
    /// </summary>
    private void timerRefresh_Tick(object sender, EventArgs e)
    {
      // The timer runs once per probe: it stops on each tick and ProbingFinished restarts it, so
      // the 240000 ms interval (four minutes) runs from the end of one probe to the start of the
      // next, and a running probe is not started twice.
      timerRefresh.Stop();

      if (!Workflow.OnlineDevices.AllDeviceWatcher.IsProbing)
        Workflow.OnlineDevices.AllDeviceWatcher.Probe();
    }

    /// <summary>
    /// handler of the event that one or more device were added to or removed from the list of available devices
    /// </summary>
    private void watcher_RepositoryChangedEvent(object sender, DevicesChangedEventArgs ea)
    {
      // Watcher events can arrive on another thread; BeginInvoke re-posts them to the UI thread
      // asynchronously, and this call returns at once.
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new EventHandler<DevicesChangedEventArgs>(watcher_RepositoryChangedEvent), sender, ea);
        return;
      }

      switch (ea.ChangeType)
      {
        case RepositoryChangeType.ProbingFinished:
          // When a probe is done, Refresh is re-enabled, the timer is restarted for the next
          // probe, pinned cells are restored, the lists are re-sorted and a default controller is
          // selected.
          this.buttonAdvRefresh.Enabled = true;
          this.timerRefresh.Start();

          this.ShowPinnedCells();

          this.listViewCells.Sort();
          this.listViewAllControllers.Sort();
          this.listViewConnectedControllers.Sort();

          this.SelectAtLeastOneDevice();
          break;

        // The chosen cell is remembered before the lists are emptied, so AddDevice keeps routing
        // by it and AddItemToViewCells can reselect it when a device reports it again.
        case RepositoryChangeType.ProbingStarting:
          // save selected in Cell-list
          lastSelectedCell = GetSelectedCell();

          // empty the device lists
          listViewCells.Items.Clear();
          listViewAllControllers.Items.Clear();
          listViewConnectedControllers.Items.Clear();

          break;

        case RepositoryChangeType.DeviceFound:
          // A found device also adds its cell; changed devices are updated in place, and removed
          // ones may take their cell with them.
          this.AddDevice(ea.Device, true);
          break;

        case RepositoryChangeType.DeviceRemoved:
          this.RemoveDevice(ea.Device);
          break;

        case RepositoryChangeType.DeviceChanged:
          this.ChangeDevice(ea.Device);
          break;
          
        default:
          // Any other change type is rejected with an exception.
          throw new ArgumentOutOfRangeException();
      }
    }

    #region IDisposable-implementation

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Disposes the designer's container, which owns the timer, tooltip, context menu and layouts
      // created with it.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion

    #region EventHandling

    /// <summary>
    /// Set while AddItemToViewCells runs; stops the cell selection handler from rebuilding the
    /// controller lists.
    /// </summary>
    private bool inAddItemToViewCells;
    /// <summary>
    /// Set while FillDeviceLists runs; blocks reentry and the auto-selection in AddItemToViewCells.
    /// </summary>
    private bool inFillDeviceLists;
    /// <summary>
    /// Set while listViewCells_SelectedIndexChanged runs; stops FillDeviceLists and
    /// AddItemToViewCells from changing the cell selection under it.
    /// </summary>
    private bool inListViewCellsSelectedIndexChanged;
    /// <summary>
    /// Controller list the user last entered; ShowInfo reads it first, and new connected
    /// controllers are auto-selected only when it is the connected list or null.
    /// </summary>
    private ListView lastEnteredListView;
    /// <summary>
    /// Last chosen cell, kept when the cell list is cleared or deselected; it decides how devices
    /// are routed and which cell is reselected.
    /// </summary>
    private CellDescription lastSelectedCell;

    #endregion

    #region Windows Form Designer generated code

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel panelGrid;
    private System.Windows.Forms.ListView listViewCells;
    private System.Windows.Forms.ColumnHeader columnHeaderName;
    private Syncfusion.Windows.Forms.Tools.GridBagLayout gridBagLayoutAll;
    private System.Windows.Forms.ListView listViewAllControllers;
    private System.Windows.Forms.ColumnHeader columnHeader3;
    private System.Windows.Forms.ColumnHeader columnHeader4;
    private System.Windows.Forms.ListView listViewConnectedControllers;
    private System.Windows.Forms.ColumnHeader columnHeader1;
    private System.Windows.Forms.ColumnHeader columnHeader2;
    private Syncfusion.Windows.Forms.Tools.GradientPanel gradientPanelInfo;
    private System.Windows.Forms.RichTextBox richTextBoxCell;
    private System.Windows.Forms.RichTextBox richTextBoxController;
    private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabelCells;
    private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabelController;
    private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabelInfo;
    private System.Windows.Forms.Button buttonAdvRefresh;
    private System.Windows.Forms.Button buttonAdvNewCell;
    private System.Windows.Forms.Button buttonAdvDisconnect;
    private System.Windows.Forms.Button buttonAdvConnect;
    private Syncfusion.Windows.Forms.Tools.AutoLabel autoLabelAvailable;
    private System.Windows.Forms.Panel panelConnect;
    private Syncfusion.Windows.Forms.Tools.GridBagLayout gridBagLayoutInfo;
    private System.Windows.Forms.Timer timerRefresh;
    private System.Windows.Forms.ContextMenuStrip contextMenuStripCellActions;
    private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
    private System.Windows.Forms.Button buttonFind;
    private System.Windows.Forms.ToolTip toolTipButtons;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectTargetCellCard));
            this.panelGrid = new System.Windows.Forms.Panel();
            this.panelConnect = new System.Windows.Forms.Panel();
            this.buttonFind = new System.Windows.Forms.Button();
            this.buttonAdvConnect = new System.Windows.Forms.Button();
            this.buttonAdvDisconnect = new System.Windows.Forms.Button();
            this.autoLabelCells = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.listViewCells = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStripCellActions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autoLabelAvailable = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.listViewAllControllers = new System.Windows.Forms.ListView();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.buttonAdvNewCell = new System.Windows.Forms.Button();
            this.buttonAdvRefresh = new System.Windows.Forms.Button();
            this.autoLabelInfo = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.gradientPanelInfo = new Syncfusion.Windows.Forms.Tools.GradientPanel();
            this.richTextBoxCell = new System.Windows.Forms.RichTextBox();
            this.richTextBoxController = new System.Windows.Forms.RichTextBox();
            this.autoLabelController = new Syncfusion.Windows.Forms.Tools.AutoLabel();
            this.listViewConnectedControllers = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.gridBagLayoutAll = new Syncfusion.Windows.Forms.Tools.GridBagLayout(this.components);
            this.gridBagLayoutInfo = new Syncfusion.Windows.Forms.Tools.GridBagLayout(this.components);
            this.timerRefresh = new System.Windows.Forms.Timer(this.components);
            this.toolTipButtons = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanelBottom)).BeginInit();
            this.gradientPanelBottom.SuspendLayout();
            this.panelGrid.SuspendLayout();
            this.panelConnect.SuspendLayout();
            this.contextMenuStripCellActions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanelInfo)).BeginInit();
            this.gradientPanelInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridBagLayoutAll)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridBagLayoutInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonAdvNext
            // 
            resources.ApplyResources(this.buttonAdvNext, "buttonAdvNext");
            this.toolTipButtons.SetToolTip(this.buttonAdvNext, resources.GetString("buttonAdvNext.ToolTip"));
            // 
            // buttonAdvCancel
            // 
            resources.ApplyResources(this.buttonAdvCancel, "buttonAdvCancel");
            this.toolTipButtons.SetToolTip(this.buttonAdvCancel, resources.GetString("buttonAdvCancel.ToolTip"));
            // 
            // panelGrid
            // 
            resources.ApplyResources(this.panelGrid, "panelGrid");
            this.panelGrid.Controls.Add(this.panelConnect);
            this.panelGrid.Controls.Add(this.autoLabelCells);
            this.panelGrid.Controls.Add(this.autoLabelAvailable);
            this.panelGrid.Controls.Add(this.buttonAdvNewCell);
            this.panelGrid.Controls.Add(this.buttonAdvRefresh);
            this.panelGrid.Controls.Add(this.autoLabelInfo);
            this.panelGrid.Controls.Add(this.autoLabelController);
            this.panelGrid.Controls.Add(this.gradientPanelInfo);
            this.panelGrid.Controls.Add(this.listViewAllControllers);
            this.panelGrid.Controls.Add(this.listViewConnectedControllers);
            this.panelGrid.Controls.Add(this.listViewCells);
            this.panelGrid.Name = "panelGrid";
            // 
            // panelConnect
            // 
            this.gridBagLayoutAll.SetConstraints(this.panelConnect, resources.GetObject("panelConnect.Constraints"));
            this.panelConnect.Controls.Add(this.buttonFind);
            this.panelConnect.Controls.Add(this.buttonAdvConnect);
            this.panelConnect.Controls.Add(this.buttonAdvDisconnect);
            resources.ApplyResources(this.panelConnect, "panelConnect");
            this.panelConnect.MinimumSize = new System.Drawing.Size(178, 23);
            this.gridBagLayoutAll.SetMinimumSize(this.panelConnect, ((System.Drawing.Size)(resources.GetObject("panelConnect.MinimumSize"))));
            this.panelConnect.Name = "panelConnect";
            this.gridBagLayoutAll.SetPreferredSize(this.panelConnect, ((System.Drawing.Size)(resources.GetObject("panelConnect.PreferredSize"))));
            // 
            // buttonFind
            // 
            resources.ApplyResources(this.buttonFind, "buttonFind");
            this.buttonFind.Name = "buttonFind";
            this.toolTipButtons.SetToolTip(this.buttonFind, resources.GetString("buttonFind.ToolTip"));
            this.buttonFind.Click += new System.EventHandler(this.buttonFind_Click);
            // 
            // buttonAdvConnect
            // 
            resources.ApplyResources(this.buttonAdvConnect, "buttonAdvConnect");
            this.buttonAdvConnect.Name = "buttonAdvConnect";
            this.toolTipButtons.SetToolTip(this.buttonAdvConnect, resources.GetString("buttonAdvConnect.ToolTip"));
            this.buttonAdvConnect.Click += new System.EventHandler(this.buttonAdvConnect_Click);
            // 
            // buttonAdvDisconnect
            // 
            resources.ApplyResources(this.buttonAdvDisconnect, "buttonAdvDisconnect");
            this.buttonAdvDisconnect.Name = "buttonAdvDisconnect";
            this.toolTipButtons.SetToolTip(this.buttonAdvDisconnect, resources.GetString("buttonAdvDisconnect.ToolTip"));
            this.buttonAdvDisconnect.Click += new System.EventHandler(this.buttonAdvDisconnect_Click);
            // 
            // autoLabelCells
            // 
            resources.ApplyResources(this.autoLabelCells, "autoLabelCells");
            this.autoLabelCells.DY = -18;
            this.autoLabelCells.LabeledControl = this.listViewCells;
            this.autoLabelCells.Name = "autoLabelCells";
            this.autoLabelCells.Position = Syncfusion.Windows.Forms.Tools.AutoLabelPosition.Top;
            this.toolTipButtons.SetToolTip(this.autoLabelCells, resources.GetString("autoLabelCells.ToolTip"));
            // 
            // listViewCells
            // 
            resources.ApplyResources(this.listViewCells, "listViewCells");
            this.listViewCells.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName});
            this.gridBagLayoutAll.SetConstraints(this.listViewCells, resources.GetObject("listViewCells.Constraints"));
            this.listViewCells.ContextMenuStrip = this.contextMenuStripCellActions;
            this.listViewCells.FullRowSelect = true;
            this.listViewCells.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewCells.HideSelection = false;
            this.listViewCells.LabelEdit = true;
            this.listViewCells.MinimumSize = new System.Drawing.Size(80, 80);
            this.gridBagLayoutAll.SetMinimumSize(this.listViewCells, ((System.Drawing.Size)(resources.GetObject("listViewCells.MinimumSize"))));
            this.listViewCells.MultiSelect = false;
            this.listViewCells.Name = "listViewCells";
            this.gridBagLayoutAll.SetPreferredSize(this.listViewCells, ((System.Drawing.Size)(resources.GetObject("listViewCells.PreferredSize"))));
            this.listViewCells.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewCells.UseCompatibleStateImageBehavior = false;
            this.listViewCells.View = System.Windows.Forms.View.Details;
            this.listViewCells.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listViewCells_AfterLabelEdit);
            this.listViewCells.SelectedIndexChanged += new System.EventHandler(this.listViewCells_SelectedIndexChanged);
            this.listViewCells.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listViewCells_BeforeLabelEdit);
            // 
            // columnHeaderName
            // 
            resources.ApplyResources(this.columnHeaderName, "columnHeaderName");
            // 
            // contextMenuStripCellActions
            // 
            this.contextMenuStripCellActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editToolStripMenuItem});
            this.contextMenuStripCellActions.Name = "contextMenuStripCellActions";
            this.contextMenuStripCellActions.ShowImageMargin = false;
            resources.ApplyResources(this.contextMenuStripCellActions, "contextMenuStripCellActions");
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
            this.editToolStripMenuItem.Click += new System.EventHandler(this.editToolStripMenuItem_Click);
            // 
            // autoLabelAvailable
            // 
            this.autoLabelAvailable.DY = -17;
            resources.ApplyResources(this.autoLabelAvailable, "autoLabelAvailable");
            this.autoLabelAvailable.LabeledControl = this.listViewAllControllers;
            this.autoLabelAvailable.Name = "autoLabelAvailable";
            this.autoLabelAvailable.Position = Syncfusion.Windows.Forms.Tools.AutoLabelPosition.Top;
            this.toolTipButtons.SetToolTip(this.autoLabelAvailable, resources.GetString("autoLabelAvailable.ToolTip"));
            // 
            // listViewAllControllers
            // 
            resources.ApplyResources(this.listViewAllControllers, "listViewAllControllers");
            this.listViewAllControllers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3,
            this.columnHeader4});
            this.gridBagLayoutAll.SetConstraints(this.listViewAllControllers, resources.GetObject("listViewAllControllers.Constraints"));
            this.listViewAllControllers.FullRowSelect = true;
            this.listViewAllControllers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewAllControllers.HideSelection = false;
            this.listViewAllControllers.MinimumSize = new System.Drawing.Size(100, 70);
            this.gridBagLayoutAll.SetMinimumSize(this.listViewAllControllers, ((System.Drawing.Size)(resources.GetObject("listViewAllControllers.MinimumSize"))));
            this.listViewAllControllers.MultiSelect = false;
            this.listViewAllControllers.Name = "listViewAllControllers";
            this.gridBagLayoutAll.SetPreferredSize(this.listViewAllControllers, ((System.Drawing.Size)(resources.GetObject("listViewAllControllers.PreferredSize"))));
            this.listViewAllControllers.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewAllControllers.UseCompatibleStateImageBehavior = false;
            this.listViewAllControllers.View = System.Windows.Forms.View.Details;
            this.listViewAllControllers.SelectedIndexChanged += new System.EventHandler(this.listViewAll_SelectedIndexChanged);
            this.listViewAllControllers.Enter += new System.EventHandler(this.ExclusivelistView_Enter);
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // buttonAdvNewCell
            // 
            resources.ApplyResources(this.buttonAdvNewCell, "buttonAdvNewCell");
            this.gridBagLayoutAll.SetConstraints(this.buttonAdvNewCell, resources.GetObject("buttonAdvNewCell.Constraints"));
            this.gridBagLayoutAll.SetMinimumSize(this.buttonAdvNewCell, ((System.Drawing.Size)(resources.GetObject("buttonAdvNewCell.MinimumSize"))));
            this.buttonAdvNewCell.MinimumSize = new System.Drawing.Size(75, 20);
            this.buttonAdvNewCell.Name = "buttonAdvNewCell";
            this.gridBagLayoutAll.SetPreferredSize(this.buttonAdvNewCell, ((System.Drawing.Size)(resources.GetObject("buttonAdvNewCell.PreferredSize"))));
            this.toolTipButtons.SetToolTip(this.buttonAdvNewCell, resources.GetString("buttonAdvNewCell.ToolTip"));
            this.buttonAdvNewCell.Click += new System.EventHandler(this.buttonAdvNewCell_Click);
            // 
            // buttonAdvRefresh
            // 
            resources.ApplyResources(this.buttonAdvRefresh, "buttonAdvRefresh");
            this.gridBagLayoutAll.SetConstraints(this.buttonAdvRefresh, resources.GetObject("buttonAdvRefresh.Constraints"));
            this.gridBagLayoutAll.SetMinimumSize(this.buttonAdvRefresh, ((System.Drawing.Size)(resources.GetObject("buttonAdvRefresh.MinimumSize"))));
            this.buttonAdvRefresh.MinimumSize = new System.Drawing.Size(75, 18);
            this.buttonAdvRefresh.Name = "buttonAdvRefresh";
            this.gridBagLayoutAll.SetPreferredSize(this.buttonAdvRefresh, ((System.Drawing.Size)(resources.GetObject("buttonAdvRefresh.PreferredSize"))));
            this.toolTipButtons.SetToolTip(this.buttonAdvRefresh, resources.GetString("buttonAdvRefresh.ToolTip"));
            this.buttonAdvRefresh.Click += new System.EventHandler(this.buttonAdvRefresh_Click);
            // 
            // autoLabelInfo
            // 
            resources.ApplyResources(this.autoLabelInfo, "autoLabelInfo");
            this.autoLabelInfo.DY = -19;
            this.autoLabelInfo.LabeledControl = this.gradientPanelInfo;
            this.autoLabelInfo.Name = "autoLabelInfo";
            this.autoLabelInfo.Position = Syncfusion.Windows.Forms.Tools.AutoLabelPosition.Top;
            this.toolTipButtons.SetToolTip(this.autoLabelInfo, resources.GetString("autoLabelInfo.ToolTip"));
            // 
            // gradientPanelInfo
            // 
            resources.ApplyResources(this.gradientPanelInfo, "gradientPanelInfo");
            this.gradientPanelInfo.BackgroundColor = new Syncfusion.Drawing.BrushInfo(System.Drawing.SystemColors.Window);
            this.gradientPanelInfo.Border3DStyle = System.Windows.Forms.Border3DStyle.Flat;
            this.gradientPanelInfo.BorderColor = System.Drawing.Color.SteelBlue;
            this.gradientPanelInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gridBagLayoutAll.SetConstraints(this.gradientPanelInfo, resources.GetObject("gradientPanelInfo.Constraints"));
            this.gradientPanelInfo.Controls.Add(this.richTextBoxCell);
            this.gradientPanelInfo.Controls.Add(this.richTextBoxController);
            this.gridBagLayoutAll.SetMinimumSize(this.gradientPanelInfo, ((System.Drawing.Size)(resources.GetObject("gradientPanelInfo.MinimumSize"))));
            this.gradientPanelInfo.MinimumSize = new System.Drawing.Size(80, 100);
            this.gradientPanelInfo.Name = "gradientPanelInfo";
            this.gridBagLayoutAll.SetPreferredSize(this.gradientPanelInfo, ((System.Drawing.Size)(resources.GetObject("gradientPanelInfo.PreferredSize"))));
            // 
            // richTextBoxCell
            // 
            resources.ApplyResources(this.richTextBoxCell, "richTextBoxCell");
            this.richTextBoxCell.BackColor = System.Drawing.SystemColors.Window;
            this.richTextBoxCell.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gridBagLayoutInfo.SetConstraints(this.richTextBoxCell, resources.GetObject("richTextBoxCell.Constraints"));
            this.richTextBoxCell.Cursor = System.Windows.Forms.Cursors.Default;
            this.richTextBoxCell.DetectUrls = false;
            this.gridBagLayoutInfo.SetMinimumSize(this.richTextBoxCell, ((System.Drawing.Size)(resources.GetObject("richTextBoxCell.MinimumSize"))));
            this.richTextBoxCell.MinimumSize = new System.Drawing.Size(192, 177);
            this.richTextBoxCell.Name = "richTextBoxCell";
            this.gridBagLayoutInfo.SetPreferredSize(this.richTextBoxCell, ((System.Drawing.Size)(resources.GetObject("richTextBoxCell.PreferredSize"))));
            this.richTextBoxCell.ReadOnly = true;
            this.richTextBoxCell.ShortcutsEnabled = false;
            this.richTextBoxCell.TabStop = false;
            // 
            // richTextBoxController
            // 
            resources.ApplyResources(this.richTextBoxController, "richTextBoxController");
            this.richTextBoxController.BackColor = System.Drawing.SystemColors.Window;
            this.richTextBoxController.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.gridBagLayoutInfo.SetConstraints(this.richTextBoxController, resources.GetObject("richTextBoxController.Constraints"));
            this.richTextBoxController.Cursor = System.Windows.Forms.Cursors.Default;
            this.richTextBoxController.DetectUrls = false;
            this.gridBagLayoutInfo.SetMinimumSize(this.richTextBoxController, ((System.Drawing.Size)(resources.GetObject("richTextBoxController.MinimumSize"))));
            this.richTextBoxController.MinimumSize = new System.Drawing.Size(192, 154);
            this.richTextBoxController.Name = "richTextBoxController";
            this.gridBagLayoutInfo.SetPreferredSize(this.richTextBoxController, ((System.Drawing.Size)(resources.GetObject("richTextBoxController.PreferredSize"))));
            this.richTextBoxController.ReadOnly = true;
            this.richTextBoxController.ShortcutsEnabled = false;
            this.richTextBoxController.TabStop = false;
            // 
            // autoLabelController
            // 
            resources.ApplyResources(this.autoLabelController, "autoLabelController");
            this.autoLabelController.DY = -18;
            this.autoLabelController.LabeledControl = this.listViewConnectedControllers;
            this.autoLabelController.Name = "autoLabelController";
            this.autoLabelController.Position = Syncfusion.Windows.Forms.Tools.AutoLabelPosition.Top;
            this.toolTipButtons.SetToolTip(this.autoLabelController, resources.GetString("autoLabelController.ToolTip"));
            // 
            // listViewConnectedControllers
            // 
            resources.ApplyResources(this.listViewConnectedControllers, "listViewConnectedControllers");
            this.listViewConnectedControllers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.gridBagLayoutAll.SetConstraints(this.listViewConnectedControllers, resources.GetObject("listViewConnectedControllers.Constraints"));
            this.listViewConnectedControllers.FullRowSelect = true;
            this.listViewConnectedControllers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewConnectedControllers.HideSelection = false;
            this.listViewConnectedControllers.MinimumSize = new System.Drawing.Size(100, 100);
            this.gridBagLayoutAll.SetMinimumSize(this.listViewConnectedControllers, ((System.Drawing.Size)(resources.GetObject("listViewConnectedControllers.MinimumSize"))));
            this.listViewConnectedControllers.MultiSelect = false;
            this.listViewConnectedControllers.Name = "listViewConnectedControllers";
            this.gridBagLayoutAll.SetPreferredSize(this.listViewConnectedControllers, ((System.Drawing.Size)(resources.GetObject("listViewConnectedControllers.PreferredSize"))));
            this.listViewConnectedControllers.UseCompatibleStateImageBehavior = false;
            this.listViewConnectedControllers.View = System.Windows.Forms.View.Details;
            this.listViewConnectedControllers.SelectedIndexChanged += new System.EventHandler(this.listViewController_SelectedIndexChanged);
            this.listViewConnectedControllers.Enter += new System.EventHandler(this.ExclusivelistView_Enter);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // gridBagLayoutAll
            // 
            this.gridBagLayoutAll.BottomMargin = 2;
            this.gridBagLayoutAll.ContainerControl = this.panelGrid;
            this.gridBagLayoutAll.HorzFarMargin = 14;
            this.gridBagLayoutAll.HorzNearMargin = 14;
            this.gridBagLayoutAll.TopMargin = 24;
            // 
            // gridBagLayoutInfo
            // 
            this.gridBagLayoutInfo.ContainerControl = this.gradientPanelInfo;
            // 
            // timerRefresh
            // 
            this.timerRefresh.Interval = 240000;
            this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelGrid);
            this.Name = "SelectTargetCellCard";
            this.Controls.SetChildIndex(this.gradientPanelBottom, 0);
            this.Controls.SetChildIndex(this.panelGrid, 0);
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanelBottom)).EndInit();
            this.gradientPanelBottom.ResumeLayout(false);
            this.panelGrid.ResumeLayout(false);
            this.panelGrid.PerformLayout();
            this.panelConnect.ResumeLayout(false);
            this.contextMenuStripCellActions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gradientPanelInfo)).EndInit();
            this.gradientPanelInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridBagLayoutAll)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridBagLayoutInfo)).EndInit();
            this.ResumeLayout(false);

    }

    #endregion

    #region Nested type: ListViewItemComparer

    /// <summary>
    /// Orders online controllers before offline and unknown ones, and otherwise by item text.
    /// Example: an online item 'B' sorts before an offline 'A'; two online items, or an online item
    /// and one with another image key, are compared by text with string.Compare.
    /// </summary>
    private class ListViewItemComparer : Comparer<ListViewItem>
    {
      #region Methods

      public override int Compare(ListViewItem x, ListViewItem y)
      {
        if (x.ImageKey == "TargetOnline")
        {
          if (y.ImageKey == "TargetOffline" || y.ImageKey == "TargetUnknown")
            return -1;
        }
        if (y.ImageKey == "TargetOnline")
        {
          if (x.ImageKey == "TargetOffline" || x.ImageKey == "TargetUnknown")
            return 1;
        }
        return string.Compare(x.Text, y.Text);
      } 

      #endregion
    }

    #endregion
  }
}
