namespace BelneVel.BrisaLio.ProjectManager
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.IO;
  using System.Linq;
  using System.Windows.Forms;
  using BelneVel.AtomsServices.Interfaces;
  using BelneVel.AtomsServices.ProjectTemplatesHandling;
  using BelneVel.CoreUtil.Logging;
  using BelneVel.CoreUtil.Misc;
  using BelneVel.BrisaLio.Properties;
  using Syncfusion.Windows.Forms;

  /// <summary>
  /// Class to select a file by browsing the directory tree
  /// </summary>
    public partial class BrowseForFile : UserControl
    {
    /// <summary>
    /// 10 is only the initial capacity. The stack grows without limit.
    /// </summary>
    private readonly Stack<DirectoryInfo> backStack = new Stack<DirectoryInfo>(10);
    private FileSystemWatcher fileWatcher;
    private FileSystemInfo selectedFileName;
    private string startupDirectory;
    private string filesFilter = "*.*";
    /// <summary>
    /// Set by CreateNewfolder and consumed by the next watcher refresh, which starts renaming the
    /// new folder.
    /// </summary>
    private string nameToStartEdit;

    /// <summary>
    /// Name of the folder which should get selected if the next tick of fileWatcher is fired.
    /// Needed because the FileWatcher is notified to late for a renamed file or folder.
    /// </summary>
    private string nameToSelectOnNexttFileWatchChange;

    /// <summary>
    /// Counter for retrigger the fileWatcherTimer
    /// </summary>
    private int timerCount;

    /// <summary>
    /// Occurs when a list item that is not a directory has been double clicked.
    /// </summary>
    public event EventHandler ListItemDoubleClicked;

    /// <summary>
    /// Event occurs when file name has changed
    /// </summary>
    public event EventHandler SelectedFileNameChanged;

    /// <summary>
    /// A protected int containing the fileType image index
    /// </summary>
    protected static int fileTypeImageIndex = -1;

    /// <summary>
    /// Initializes a new instance of the <see cref="BrowseForFile"/> class.
    /// </summary>
    public BrowseForFile()
    {
      this.InitializeComponent();
      this.AutoSelect = true;

      this.comboDropDownSelectFolder.PopupContainer.PopupHost.VisibleChanged += this.OnPopupVisibleChanged;
    }

    /// <summary>
    /// Gets or sets a value indicating whether the first file listed will be automatically selected or not
    /// </summary>
    public bool AutoSelect { get; set; }

    /// <summary>
    /// Gets or Sets the files filter
    /// </summary>
    /// <value>The files filter.</value>
    public string FilesFilter
    {
      get { return this.filesFilter; }
      set { this.filesFilter = value; }
    }

    /// <summary>
    /// Gets or sets the project templates manager.
    /// </summary>
    public IProjectTemplatesManager ProjectTemplatesManager { get; set; }

    /// <summary>
    /// Gets the selected path.
    /// </summary>
    /// <value>The selected path.</value>
    public FileSystemInfo SelectedFilePath
    {
      get
      {
        return this.selectedFileName;
      }

      private set
      {
        // FileSystemInfo compares by reference. After the list is refilled, the same path arrives
        // as a new object and raises the event again.
        if (value != this.selectedFileName)
        {
          this.selectedFileName = value;
          this.FireSelectedFileNameChanged();
        }
      }
    }

    /// <summary>
    /// Gets or sets the startup directory.
    /// </summary>
    /// <value>The startup directory.</value>
    public string StartupDirectory
    {
      get
      {
        // Once a directory is displayed, this returns the shown folder rather than the value last
        // assigned.
        if (this.listViewFiles.Tag is DirectoryInfo)
        {
          return ((DirectoryInfo)this.listViewFiles.Tag).FullName;
        }

        return this.startupDirectory;
      }

      set { this.startupDirectory = value; this.SetStartupDir(); }
    }

    /// <summary>
    /// Raises the SelectedFileNameChanged event.
    /// </summary>
    protected void FireSelectedFileNameChanged()
    {
      if (this.SelectedFileNameChanged != null)
      {
        this.SelectedFileNameChanged(this, EventArgs.Empty);
      }
    }

    private FileSystemWatcher FileWatcher
    {
      get
      {
        if (this.fileWatcher == null)
        {
          // SynchronizingObject marshals watcher events onto this control's UI thread, so the
          // handler can touch the timer directly. Only name changes of files and folders are
          // watched. Content changes are ignored and no Changed handler is attached.
          this.fileWatcher = new FileSystemWatcher
            {
              SynchronizingObject = this,
              Filter = "*.*",
              NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName
            };

          this.fileWatcher.Renamed += this.FileWatcherChanged;
          this.fileWatcher.Created += this.FileWatcherChanged;
          this.fileWatcher.Deleted += this.FileWatcherChanged;
        }

        return this.fileWatcher;
      }
    }

    /// <summary>
    /// Closes this instance.
    /// </summary>
    public void Close()
    {
      // Stops a pending deferred selection report so it cannot fire after the list is cleared.
      this.timerReactOnSelItemChanged.Enabled = false;
      this.listViewFiles.BeginUpdate();
      this.listViewFiles.Clear();
      this.listViewFiles.EndUpdate();
      this.comboDropDownSelectFolder.SetTextAndImage(String.Empty, null);

      this.backStack.Clear();
    }

    /// <summary>
    /// Gets the string from date time.
    /// </summary>
    /// <param name="time">The time.</param>
    /// <returns>Date and time string</returns>
    protected static string GetStringFromDateTime(DateTime time)
    {
      return time.ToString("g");
    }

    /// <summary>
    /// Adds the item to list.
    /// </summary>
    /// <param name="item">Item to add.</param>
    /// <param name="itemGroup">The item group.</param>
    /// <returns>List view item which is added to the item list</returns>
    protected ListViewItem AddItemToList(FileSystemInfo item, ListViewGroup itemGroup)
    {
      ListViewItem newItem = new ListViewItem(item.Name)
                             {
                               Tag = item,
                               ImageIndex = SystemImageListManager.GetIconIndex(item.FullName),
                               ToolTipText = item.FullName
                             };

      newItem.SubItems.AddRange(new[] 
        { 
          new ListViewItem.ListViewSubItem(newItem, GetStringFromDateTime(item.LastWriteTime)), 
          new ListViewItem.ListViewSubItem(newItem, GetStringFromDateTime(item.CreationTime)) 
        });

      if (itemGroup != null)
      {
        newItem.Group = itemGroup;
        // The item is placed in the group and also added to the ListView items, which a group item
        // needs in order to be shown. The ListView's returned item is passed back to the caller.
        newItem = itemGroup.Items.Add(newItem);
      }

      return this.listViewFiles.Items.Add(newItem);
    }

    /// <summary>
    /// Fills the list.
    /// </summary>
    /// <param name="selectedItem">The selected item.</param>
    protected virtual void FillList(DirectoryInfo selectedItem)
    {
      this.FillList(selectedItem, null);
      this.SelectItem(null);
    }

    /// <summary>
    /// Fills the list.
    /// </summary>
    /// <param name="selectedItem">The selected item.</param>
    /// <param name="itemsGroup">The items group.</param>
    protected virtual void FillList(DirectoryInfo selectedItem, ListViewGroup itemsGroup)
    {
      if (itemsGroup != null)
      {
        this.RemoveItemsFromGroup(itemsGroup);
      }
      else
      {
        this.listViewFiles.Items.Clear();
      }

      try
      {
        // Folders come first, then files. Each group is ordered by name with
        // StringLogicalComparer. The files filter applies only to files.
        foreach (DirectoryInfo subDir in selectedItem.GetDirectories().OrderBy(f => f.Name, StringLogicalComparer.Default))
        {
          this.AddItemToList(subDir, itemsGroup);
        }
      }
      catch (Exception e)
      {
        DebugLogger.WriteError(e);
      }

      // The two listings use separate try blocks, so a failure while reading folders still lets
      // files be listed. Errors are only logged and the list stays partial.
      try
      {
        foreach (FileInfo file in selectedItem.GetFiles(this.FilesFilter)
                                  .OrderBy(f => f.Name, StringLogicalComparer.Default))
        {
          this.AddItemToList(file, itemsGroup);
        }
      }
      catch (Exception e)
      {
        DebugLogger.WriteError(e);
      }
    }

    /// <summary>
    /// Removes all listView items from the given item group and the listView ItemList
    /// </summary>
    /// <param name="itemsGroup">The group which items should get removed.</param>
    protected void RemoveItemsFromGroup(ListViewGroup itemsGroup)
    {
      if (itemsGroup == null)
      {
        return;
      }

      // The items are copied first, so removing them from the ListView does not change the
      // collection being enumerated. Removing an item from a group alone would leave it in the
      // ListView.
      foreach (ListViewItem item in itemsGroup.Items.OfType<ListViewItem>().ToList())
      {
        itemsGroup.ListView.Items.Remove(item);
      }

      itemsGroup.Items.Clear();
    }

    /// <summary>
    /// Selects the item.
    /// </summary>
    /// <param name="itemsGroup">The items group.</param>
    protected void SelectItem(ListViewGroup itemsGroup)
    {
      if (itemsGroup != null && itemsGroup.Items.Count > 0)
      {
        foreach (ListViewItem item in itemsGroup.Items)
        {
          // With a group, every template item whose display name is "KRC4Project" is selected.
          if (item.Tag is ProjectTemplateDescription && ((ProjectTemplateDescription)item.Tag).DisplayName.Equals(
              "KRC4Project", StringComparison.OrdinalIgnoreCase))
          {
            item.Selected = true;
          }
        }
      }
      else if (this.listViewFiles.Items.Count > 0)
      {
        // The first item always gets focus, but it is selected only when AutoSelect is set.
        this.listViewFiles.Items[0].Focused = true;
        if (this.AutoSelect)
        {
          this.listViewFiles.Items[0].Selected = true;
        }
      }

      // Called directly so that SelectedFilePath is updated even when no selection event was
      // raised.
      this.OnListViewFilesSelectedIndexChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// Handles the EnabledChanged event of the BrowseForFile control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void BrowseForFile_EnabledChanged(object sender, EventArgs e)
    {
      this.comboDropDownSelectFolder.TextBox.Enabled = 
        this.comboDropDownSelectFolder.DropDownButton.Enabled = 
        this.toolBar.Enabled =
        this.barItemUp.Enabled = 
        this.barItemBack.Enabled = 
        this.comboDropDownSelectFolder.Enabled = 
        this.toolBar.Enabled = this.Enabled;

      this.comboDropDownSelectFolder.TextBox.BackColor = this.listViewFiles.BackColor;

      // Disabling empties the path box and the list. Re-enabling with an empty list reloads the
      // startup folder.
      if (!this.Enabled)
      {
        this.comboDropDownSelectFolder.SetTextAndImage(string.Empty, null);
        this.listViewFiles.Clear();
      }
      else
      {
        if (this.listViewFiles.Items.Count == 0)
        {
          this.SetStartupDir();
        }
      }
    }

    /// <summary>
    /// Clears the back stack.
    /// </summary>
    private void ClearBackStack()
    {
      this.backStack.Clear();
      this.barItemBack.Enabled = false;
    }

    /// <summary>
    /// Closes the pop up.
    /// </summary>
    private void ClosePopUp()
    {
      if (this.comboDropDownSelectFolder.PopupContainer.IsShowing())
      {
        this.comboDropDownSelectFolder.PopupContainer.HidePopup(PopupCloseType.Done);
      }
    }

    /// <summary>
    /// Does the undo last change.
    /// </summary>
    private void DoBack()
    {
      if (this.backStack.Count == 0)
      {
        return;
      }

      // correct back one element
      DirectoryInfo selectedDir = this.backStack.Pop();
      if (selectedDir == null)
      {
        return;
      }

      // Setting SelectedPath navigates through OnSelectedDirectoryChanged, which pushes the
      // directory being left onto backStack. The second Pop below removes that entry again, so
      // Back keeps walking further back instead of swapping between two folders.
      this.explorerTree.SelectedPath = selectedDir.FullName;

      // The already back stepped item must be deleted
      this.backStack.Pop();

      if (this.backStack.Count == 0)
      {
        this.barItemBack.Enabled = false;
      }
    }

    /// <summary>
    /// Does the up.
    /// </summary>
    private void DoUp()
    {
      DirectoryInfo selectedDir = this.listViewFiles.Tag as DirectoryInfo;
      // Nothing happens at a drive root, which has no parent.
      if ((selectedDir != null) && (selectedDir.Parent != null))
      {
        this.explorerTree.SelectedPath = selectedDir.Parent.FullName;
      }
    }

    /// <summary>
    /// Ensures the columns visible.
    /// </summary>
    private void EnsureColumnsVisible()
    {
      if (this.listViewFiles.Columns.Count == 0)
      {
        this.listViewFiles.Columns.AddRange(new[] { this.columnHeaderName, this.columnHeaderChanged, this.columnHeaderCreated });
      }
    }

    /// <summary>
    /// Sets the files changed timer, if there was any change.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.IO.FileSystemEventArgs"/> instance containing the event data.</param>
    private void FileWatcherChanged(object sender, FileSystemEventArgs e)
    {
      // never listen to changes in an KRC4 database file -> cause performance problems
      if (Path.GetExtension(e.Name).ToLowerInvariant().CompareTo(".ldb") == 0)
      {
        return;
      }

      this.timerFileWatcherEvent.Enabled = true;

      // if changes continue occur, the timer is retriggered, but limit to 1sec
      this.timerCount++;
      if (this.timerCount > 2)
      {
        this.timerCount = 2;
      }
    }

    /// <summary>
    /// Gets the selected item.
    /// </summary>
    /// <returns>Selected file system information</returns>
    private FileSystemInfo GetSelectedItem()
    {
      if (this.listViewFiles.SelectedItems.Count == 0)
      {
        return null;
      }

      return this.listViewFiles.SelectedItems[0].Tag as FileSystemInfo;
    }

    /// <summary>
    /// Handles the DoubleClick event of the listViewFiles control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void OnListViewFilesDoubleClick(object sender, EventArgs e)
    {
      FileSystemInfo selectedItem = this.GetSelectedItem();

      // Folders navigate. Everything else, including an empty selection, raises
      // ListItemDoubleClicked.
      if ((selectedItem != null) && (selectedItem is DirectoryInfo))
      {
        this.explorerTree.SelectedPath = selectedItem.FullName;
        return;
      }

      if (this.ListItemDoubleClicked != null)
      {
        // inform TemplateSelection Dialog, that user whats to start with the selected item
        this.ListItemDoubleClicked(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Called when [list view files preview key down].
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.PreviewKeyDownEventArgs"/> instance containing the event data.</param>
    private void OnListViewFilesPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
      if (!this.listViewFiles.Focused)
      {
        return;
      }

      if (e.KeyCode == Keys.Return)
      {
        // Marking Return as an input key keeps it in the list, so it opens the item instead of
        // being taken as a dialog key.
        e.IsInputKey = true;
        this.OnListViewFilesDoubleClick(this, EventArgs.Empty);
        return;
      }

      if (e.KeyCode == Keys.Back)
      {
        this.OnToolBarButtonClick(this.barItemBack, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Handles the SelectedIndexChanged event of the listView control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void OnListViewFilesSelectedIndexChanged(object sender, EventArgs e)
    {
      // Moving the selection from one item to another first deselects, which raises this event
      // with nothing selected. An empty selection is therefore only reported if it still holds
      // when the 25 ms timer fires.
      this.timerReactOnSelItemChanged.Enabled = false;

      if (this.listViewFiles.SelectedItems.Count == 0)
      {
        this.timerReactOnSelItemChanged.Enabled = true;
        return;
      }

      this.SetSelectedFilePath();
    }

    /// <summary>
    /// Called when [list view files visible changed].
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void OnListViewFilesVisibleChanged(object sender, EventArgs e)
    {
      if (this.listViewFiles.Visible)
      {
        // update image list
        this.listViewFiles.SmallImageList = SystemImageListManager.ImageList;
        this.listViewFiles.LargeImageList = SystemImageListManager.ImageList;
      }
    }

    /// <summary>
    /// Called when [popup visible changed].
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void OnPopupVisibleChanged(object sender, EventArgs e)
    {
      // The tree is enabled only while the popup is shown. When the popup closes, focus returns to
      // the list.
      if (!this.comboDropDownSelectFolder.PopupContainer.PopupHost.Visible)
      {
        this.comboDropDownSelectFolder.PopupControl.Enabled = false;

        this.listViewFiles.Select();
        this.listViewFiles.Focus();
      }
      else
      {
        this.comboDropDownSelectFolder.PopupControl.Enabled = true;
      }
    }

    /// <summary>
    /// Sets the path to the selcted template path and fires item selected.
    /// </summary>
    private void SetSelectedFilePath()
    {
      try
      {
        this.SelectedFilePath = this.GetSelectedItem();
      }
      catch
      {
        this.SelectedFilePath = null;
      }
    }

    /// <summary>
    /// Sets the startup dir and initializes the controls.
    /// </summary>
    private void SetStartupDir()
    {
      // Columns are restored before the Enabled check, because listViewFiles.Clear() removes
      // columns as well as items.
      this.EnsureColumnsVisible();

      if (!this.Enabled)
      {
        return;
      }

      this.explorerTree.RefreshDrives();
      this.explorerTree.SelectedPath = this.startupDirectory;

      // Runs after navigation, so the push made by OnSelectedDirectoryChanged is discarded and the
      // startup folder begins with no back history.
      this.ClearBackStack();
    }

    /// <summary>
    /// Called when [timer refresh list tick].
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void OnTimerFileWatcherEventTick(object sender, EventArgs e)
    {
      // Debounce for watcher events. The timer ticks every 500 ms and timerCount is capped at 2,
      // so the list is refilled only after the count runs down to zero. Example: one event sets
      // the count to 1 and the refresh runs on the next tick. A burst sets it to 2, giving one
      // tick of 1 and the refresh on the tick after.
      this.timerCount--;
      if (this.timerCount > 0)
      {
        return;
      }

      this.timerFileWatcherEvent.Enabled = false;

      DirectoryInfo selectedItem = this.listViewFiles.Tag as DirectoryInfo;
      if (selectedItem != null)
      {
        // The list is refilled before names are looked up, because SelectFolderName can only find
        // items that are already listed. FillList(DirectoryInfo) also selects the first item,
        // which the steps below may override.
        this.FillList(selectedItem);
      }

      // A pending new-folder edit takes precedence. In that case a pending rename name is kept and
      // handled on a later refresh.
      if (!string.IsNullOrEmpty(this.nameToStartEdit))
      {
        this.SelectFolderName(this.nameToStartEdit, true);
        this.nameToStartEdit = null;
      }
      else if (!string.IsNullOrEmpty(this.nameToSelectOnNexttFileWatchChange))
      {
        this.SelectFolderName(this.nameToSelectOnNexttFileWatchChange, false);
        this.nameToSelectOnNexttFileWatchChange = null; 
      }
    }

    /// <summary>
    /// Called when [timer react on sel item changed tick].
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void OnTimerReacOnSelItemChangedTick(object sender, EventArgs e)
    {
      this.timerReactOnSelItemChanged.Enabled = false;

      if (!this.Enabled)
      {
        return;
      }

      this.SetSelectedFilePath();
    }

    /// <summary>
    /// Called when a toolbar button has been clicked.
    /// </summary>
    /// <param name="sender">The object which sent the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void OnToolBarButtonClick(object sender, EventArgs e)
    {
      if (sender == this.barItemBack)
      {
        this.DoBack();
      }
      else if (sender == this.barItemUp)
      {
        this.DoUp();
      }
      else if (sender == this.barItemSmallIcons)
      {
        this.listViewFiles.View = View.SmallIcon;
      }
      else if (sender == this.barItemListView)
      {
        this.listViewFiles.View = View.List;
      }
      else if (sender == this.barItemLarge)
      {
        this.listViewFiles.View = View.LargeIcon;
      }
      else if (sender == this.barItemDetails)
      {
        this.listViewFiles.View = View.Details;
      }
      else if (sender == this.barItemNewFolder)
      {
        this.CreateNewfolder();
      }
    }

    /// <summary>
    /// Creates the new folder in the current directory.
    /// </summary>
    private void CreateNewfolder()
    {
      if (!(this.listViewFiles.Tag is DirectoryInfo))
      {
        return;
      }

      DirectoryInfo currentDir = this.listViewFiles.Tag as DirectoryInfo;
      this.nameToStartEdit = Resources.NewFolderName;

      int counter = 1;
      try
      {
        // Finds the first free name. Because counter starts at 1 and is pre-incremented, the
        // sequence is the base name, then "(2)", "(3)", and so on.
        while (currentDir.GetDirectories(this.nameToStartEdit, SearchOption.TopDirectoryOnly).Any())
        {
          this.nameToStartEdit = string.Format("{0} ({1})", Resources.NewFolderName, ++counter);
        }

        // The list is not refilled here. The watcher's Created event triggers the refresh, and that
        // refresh starts the label edit on nameToStartEdit.
        currentDir.CreateSubdirectory(this.nameToStartEdit);
      }
      catch (Exception e)
      {
        DebugLogger.WriteError(e);
        this.nameToStartEdit = null;
      }
    }

    /// <summary>
    /// Selects the name of the folder.
    /// </summary>
    /// <param name="nameToSelect">Name to select.</param>
    /// <param name="startEdit">if set to <c>true</c> edit for renaming get started.</param>
    private void SelectFolderName(string nameToSelect, bool startEdit)
    {
      ListViewItem itemToStartEdit = this.listViewFiles.FindItemWithText(nameToSelect);

      if (itemToStartEdit == null)
      {
        return;
      }

      itemToStartEdit.EnsureVisible();
      if (startEdit)
      {
        itemToStartEdit.BeginEdit();
        return;
      }

      itemToStartEdit.Selected = true;
      itemToStartEdit.Focused = true;
    }

    /// <summary>
    /// Called when [before label edit].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.LabelEditEventArgs"/> instance containing the event data.</param>
    private void OnBeforeLabelEdit(object sender, LabelEditEventArgs e)
    {
      if (e.Item < 0 || e.Item >= this.listViewFiles.Items.Count)
      {
        e.CancelEdit = true;
        return;
      }

      DirectoryInfo editDir = this.listViewFiles.Items[e.Item].Tag as DirectoryInfo;
      // Only folders with a parent may be renamed. Files and drive roots are refused.
      e.CancelEdit = ((editDir == null) || (editDir.Parent == null));
    }

    /// <summary>
    /// Called when [after label edit].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.LabelEditEventArgs"/> instance containing the event data.</param>
    private void OnAfterLabelEdit(object sender, LabelEditEventArgs e)
    {
      // Label is null when the edit was cancelled or left unchanged.
      if (e.Label == null)
      {
        return;
      }

      DirectoryInfo changeDir = this.listViewFiles.Items[e.Item].Tag as DirectoryInfo;
      if (changeDir == null)
      {
        return;
      }

      try
      {
        // A change only in letter case counts as no change and is not applied. The edit simply
        // keeps the typed text.
        if (string.Compare(e.Label, changeDir.Name, StringComparison.OrdinalIgnoreCase) != 0)
        {
          changeDir.MoveTo(Path.Combine(changeDir.Parent.FullName, e.Label));
          
          // file watcher not send any change for the new folder name
          // this event is needed for re-sorting the folder name
          // and mark again the current folder
          this.nameToSelectOnNexttFileWatchChange = e.Label;
        }
      }
      catch
      {
        this.listViewFiles.Items[e.Item].Text = e.Label;
        this.listViewFiles.Items[e.Item].BeginEdit();
      }
    }

    /// <summary>
    /// Called when [selected dir changed].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "ImageList handled by SystemImageListManager")]
    private void OnSelectedDirectoryChanged(object sender, EventArgs e)
    {
      if (!this.Enabled)
      {
        return;
      }

      string currentPath = this.explorerTree.SelectedPath;
      if (string.IsNullOrEmpty(currentPath))
      {
        return;
      }

      DirectoryInfo selectedItem = new DirectoryInfo(currentPath);
      
      // close popup after selecting new folder
      this.ClosePopUp();

      DirectoryInfo oldSelectedItem = this.listViewFiles.Tag as DirectoryInfo;
      if (oldSelectedItem != null)
      {
        // The folder being left is pushed on every change, including changes made by DoBack and
        // SetStartupDir; those callers pop or clear the stack afterwards.
        this.backStack.Push(oldSelectedItem);
        this.barItemBack.Enabled = true;
      }

      // listViewFiles.Tag holds the directory currently shown. StartupDirectory, DoUp,
      // CreateNewfolder and the watcher refresh all read it from here.
      this.listViewFiles.Tag = selectedItem;

      this.comboDropDownSelectFolder.SetTextAndImage(selectedItem.Name, SystemImageListManager.GetIcon(selectedItem.FullName));
      this.comboDropDownSelectFolder.TextBox.SelectionStart = this.comboDropDownSelectFolder.TextBox.TextLength;
      this.comboDropDownSelectFolder.TextBox.ScrollToCaret();

      this.listViewFiles.BeginUpdate();
      this.listViewFiles.Items.Clear();
      this.FillList(selectedItem);
      this.listViewFiles.EndUpdate();

      // need to fire selection changed event for changing the folder thru the editbox
      this.listViewFiles.Items.Add(string.Empty).Remove();

      try
      {
        // The path is only reassigned when it differs. If setting it or enabling events throws,
        // for example because the folder is gone, the watcher is switched off and the list stops
        // following disk changes.
        if (FileWatcher.Path != selectedItem.FullName)
        {
          FileWatcher.Path = selectedItem.FullName;
        }

        FileWatcher.EnableRaisingEvents = true;
      }
      catch
      {
        FileWatcher.EnableRaisingEvents = false;
      }
    }
  }
}
