namespace BelneVel.BrisaLio.ProjectManager
{
  public partial class BrowseForFile
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private ComboDropDownWithIcon comboDropDownSelectFolder;
    private System.Windows.Forms.Timer timerReactOnSelItemChanged;
    private Syncfusion.Windows.Forms.Tools.XPMenus.XPToolBar toolBar;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItemBack;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItemUp;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItemDetails;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItemSmallIcons;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItemListView;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItemLarge;
    private System.Windows.Forms.Timer timerFileWatcherEvent;

    /// <summary>
    /// The list view showing the files and folders.
    /// </summary>
    protected System.Windows.Forms.ListView listViewFiles;

    /// <summary>
    /// The toolbar item holding the view selection.
    /// </summary>
    protected Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem parentBarItemViews;
    private System.Windows.Forms.ColumnHeader columnHeaderChanged;
    private System.Windows.Forms.ColumnHeader columnHeaderCreated;
    private System.Windows.Forms.ColumnHeader columnHeaderName;
    private BelneVel.BrisaLio.Controls.DrivesAndDirSelector explorerTree;
    private System.Windows.Forms.Panel panelComboAndToolStrip;
    private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem barItemNewFolder;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowseForFile));
      this.panelComboAndToolStrip = new System.Windows.Forms.Panel();
      this.comboDropDownSelectFolder = new ComboDropDownWithIcon();
      this.explorerTree = new BelneVel.BrisaLio.Controls.DrivesAndDirSelector();
      this.toolBar = new Syncfusion.Windows.Forms.Tools.XPMenus.XPToolBar();
      this.barItemBack = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.barItemUp = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.barItemNewFolder = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.parentBarItemViews = new Syncfusion.Windows.Forms.Tools.XPMenus.ParentBarItem();
      this.barItemDetails = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.barItemSmallIcons = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.barItemListView = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.barItemLarge = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
      this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderChanged = new System.Windows.Forms.ColumnHeader();
      this.columnHeaderCreated = new System.Windows.Forms.ColumnHeader();
      this.listViewFiles = new System.Windows.Forms.ListView();
      this.timerReactOnSelItemChanged = new System.Windows.Forms.Timer(this.components);
      this.timerFileWatcherEvent = new System.Windows.Forms.Timer(this.components);
      this.panelComboAndToolStrip.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.comboDropDownSelectFolder)).BeginInit();
      this.SuspendLayout();

      // panelComboAndToolStrip
      this.panelComboAndToolStrip.Controls.Add(this.comboDropDownSelectFolder);
      this.panelComboAndToolStrip.Controls.Add(this.toolBar);
      resources.ApplyResources(this.panelComboAndToolStrip, "panelComboAndToolStrip");
      this.panelComboAndToolStrip.Name = "panelComboAndToolStrip";

      // comboDropDownSelectFolder
      resources.ApplyResources(this.comboDropDownSelectFolder, "comboDropDownSelectFolder");
      this.comboDropDownSelectFolder.BackColor = System.Drawing.Color.FromArgb(234, 242, 251);
      this.comboDropDownSelectFolder.DropDownWidth = 300;
      this.comboDropDownSelectFolder.Name = "comboDropDownSelectFolder";
      this.comboDropDownSelectFolder.PopupControl = this.explorerTree;
      this.comboDropDownSelectFolder.SuppressDropDownEvent = true;

      // explorerTree
      this.explorerTree.BackColor = System.Drawing.Color.FromArgb(234, 242, 251);
      resources.ApplyResources(this.explorerTree, "explorerTree");
      this.explorerTree.Name = "explorerTree";
      this.explorerTree.SelectedPath = null;
      this.explorerTree.SelectedDirectoryChanged += new System.EventHandler(this.OnSelectedDirectoryChanged);

      // toolBar
      resources.ApplyResources(this.toolBar, "toolBar");
      this.toolBar.Bar.BarName = resources.GetString("resource.BarName");
      this.toolBar.Bar.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] { this.barItemBack, this.barItemUp, this.barItemNewFolder, this.parentBarItemViews });
      this.toolBar.Bar.Manager = null;
      this.toolBar.Name = "toolBar";
      this.toolBar.ShowHighlightRectangle = false;

      // barItemBack
      this.barItemBack.Customizable = false;
      this.barItemBack.DisabledImage = ((Syncfusion.Windows.Forms.Tools.XPMenus.ImageExt)(resources.GetObject("barItemBack.DisabledImage")));
      resources.ApplyResources(this.barItemBack, "barItemBack");
      this.barItemBack.Image = ((Syncfusion.Windows.Forms.Tools.XPMenus.ImageExt)(resources.GetObject("barItemBack.Image")));
      this.barItemBack.Click += new System.EventHandler(this.OnToolBarButtonClick);

      // barItemUp
      this.barItemUp.Image = ((Syncfusion.Windows.Forms.Tools.XPMenus.ImageExt)(resources.GetObject("barItemUp.Image")));
      resources.ApplyResources(this.barItemUp, "barItemUp");
      this.barItemUp.Click += new System.EventHandler(this.OnToolBarButtonClick);

      // barItemNewFolder
      this.barItemNewFolder.Image = ((Syncfusion.Windows.Forms.Tools.XPMenus.ImageExt)(resources.GetObject("barItemNewFolder.Image")));
      resources.ApplyResources(this.barItemNewFolder, "barItemNewFolder");
      this.barItemNewFolder.Click += new System.EventHandler(this.OnToolBarButtonClick);

      // parentBarItemViews
      this.parentBarItemViews.ID = "Views";
      this.parentBarItemViews.Image = ((Syncfusion.Windows.Forms.Tools.XPMenus.ImageExt)(resources.GetObject("parentBarItemViews.Image")));
      this.parentBarItemViews.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem[] { this.barItemDetails, this.barItemSmallIcons, this.barItemListView, this.barItemLarge });
      this.parentBarItemViews.Style = Syncfusion.Windows.Forms.VisualStyle.Office2003;
      resources.ApplyResources(this.parentBarItemViews, "parentBarItemViews");

      // barItemDetails
      this.barItemDetails.ID = "Details";
      this.barItemDetails.Image = ((Syncfusion.Windows.Forms.Tools.XPMenus.ImageExt)(resources.GetObject("barItemDetails.Image")));
      resources.ApplyResources(this.barItemDetails, "barItemDetails");
      this.barItemDetails.Click += new System.EventHandler(this.OnToolBarButtonClick);

      // barItemSmallIcons
      this.barItemSmallIcons.ID = "Small";
      this.barItemSmallIcons.Image = ((Syncfusion.Windows.Forms.Tools.XPMenus.ImageExt)(resources.GetObject("barItemSmallIcons.Image")));
      resources.ApplyResources(this.barItemSmallIcons, "barItemSmallIcons");
      this.barItemSmallIcons.Click += new System.EventHandler(this.OnToolBarButtonClick);

      // barItemListView
      this.barItemListView.ID = "List";
      this.barItemListView.Image = ((Syncfusion.Windows.Forms.Tools.XPMenus.ImageExt)(resources.GetObject("barItemListView.Image")));
      resources.ApplyResources(this.barItemListView, "barItemListView");
      this.barItemListView.Click += new System.EventHandler(this.OnToolBarButtonClick);

      // barItemLarge
      this.barItemLarge.ID = "Thumbnails";
      this.barItemLarge.Image = ((Syncfusion.Windows.Forms.Tools.XPMenus.ImageExt)(resources.GetObject("barItemLarge.Image")));
      resources.ApplyResources(this.barItemLarge, "barItemLarge");
      this.barItemLarge.Click += new System.EventHandler(this.OnToolBarButtonClick);

      // column headers
      resources.ApplyResources(this.columnHeaderName, "columnHeaderName");
      resources.ApplyResources(this.columnHeaderChanged, "columnHeaderChanged");
      resources.ApplyResources(this.columnHeaderCreated, "columnHeaderCreated");

      // listViewFiles
      this.listViewFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnHeaderName, this.columnHeaderChanged, this.columnHeaderCreated });
      resources.ApplyResources(this.listViewFiles, "listViewFiles");
      this.listViewFiles.FullRowSelect = true;
      this.listViewFiles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.listViewFiles.HideSelection = false;
      this.listViewFiles.LabelEdit = true;
      this.listViewFiles.MultiSelect = false;
      this.listViewFiles.Name = "listViewFiles";
      this.listViewFiles.ShowItemToolTips = true;
      this.listViewFiles.UseCompatibleStateImageBehavior = false;
      this.listViewFiles.View = System.Windows.Forms.View.Details;
      this.listViewFiles.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.OnAfterLabelEdit);
      this.listViewFiles.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.OnBeforeLabelEdit);
      this.listViewFiles.SelectedIndexChanged += new System.EventHandler(this.OnListViewFilesSelectedIndexChanged);
      this.listViewFiles.VisibleChanged += new System.EventHandler(this.OnListViewFilesVisibleChanged);
      this.listViewFiles.DoubleClick += new System.EventHandler(this.OnListViewFilesDoubleClick);
      this.listViewFiles.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.OnListViewFilesPreviewKeyDown);

      // timerReactOnSelItemChanged
      this.timerReactOnSelItemChanged.Interval = 25;
      this.timerReactOnSelItemChanged.Tick += new System.EventHandler(this.OnTimerReacOnSelItemChangedTick);

      // timerFileWatcherEvent
      this.timerFileWatcherEvent.Interval = 500;
      this.timerFileWatcherEvent.Tick += new System.EventHandler(this.OnTimerFileWatcherEventTick);

      // BrowseForFile
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.explorerTree);
      this.Controls.Add(this.listViewFiles);
      this.Controls.Add(this.panelComboAndToolStrip);
      this.Name = "BrowseForFile";
      this.EnabledChanged += new System.EventHandler(this.BrowseForFile_EnabledChanged);
      this.panelComboAndToolStrip.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.comboDropDownSelectFolder)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
