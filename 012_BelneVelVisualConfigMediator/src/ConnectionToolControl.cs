/*
 * Hosts a two-pane signal connection editor: signal providers on the left are matched with the
 * providers they can connect to on the right, and each provider gets a tab holding a signal tree.
 * Init reads its services from the control's Site, builds and deduplicates the tabs, picks the
 * first source provider with partners as the initial browser pair, and attaches the event handlers
 * that Dispose later removes. A tree selection reloads the item list for that side from its
 * ListProvider, filters the items and connections, and refreshes the three view controls while
 * they are suspended. Provider change events raised off the UI thread are passed back to it with
 * BeginInvoke. The constructor must run first, and Init must run once the Site is set, before the
 * control is used.
 */
using System;
using System.Text;
using System.Collections.Specialized;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.Windows.Forms;

using Syritia.Components;
using Syritia.SignalConnection;
using BelneVel.VisualConfig.Mediator.Filter;
using Syritia.SignalConnection.Controls;
using Syritia.SignalConnection.UI;
using Syritia.MessageQueue;

namespace BelneVel.VisualConfig.Mediator
{
  public partial class ConnectionToolControl : UserControl, IConnectionControl, ISignalViewControlService
  {
    private Syritia.UIFramework.IUIFramework2 uiFramework;
    private ISignalConnectionService signalConnectionService;
    private ISignalConnectMediatorService signalConnectMediatorService;
    private IAuthorizationService authorizationService;
    private ICommonResourceService2 commonResourceService;
    /// <summary>
    /// Item sources for each pane. Init creates them once, from the first source tab that has any
    /// destination provider and from that provider's opposite. TreeSelectionHandlingMethod then
    /// reads them.
    /// </summary>
    private ListProvider browserSource;
    private ListProvider browserDestination;
    /// <summary>
    /// Last tree item chosen on each side. TreeSelectionHandlingMethod stores it before it reloads
    /// that side's list.
    /// </summary>
    private ITreeItem selectedTreeItemSource;
    private ITreeItem selectedTreeItemDestination;
    /// <summary>
    /// Unfiltered lists and their filtered counterparts. Init creates all of them empty, so a
    /// selection or filter pass starts from an empty state.
    /// </summary>
    private IList<ConnectableSignal> mainItemsSource;
    private IList<ConnectableSignal> mainItemsDestination;
    private IList<ConnectableSignal> filteredItemsSource;
    private IList<ConnectableSignal> filteredItemsDestination;
    private List<ConnectedItem> filteredConnections;
    /// <summary>
    /// Bitmap copies of the resource images, made in Init.
    /// </summary>
    private Image imageUnconnectedInput;
    private Image imageUnconnectedOutput;
    private Image imageUnconnectedInOut;
    private Image imageConnectedInput;
    private Image imageConnectedOutput;
    private Image imageConnectedInOut;
    private Image imageMultipleConnectedInput;
    private Image imageMultipleConnectedOutput;
    private Image imageMultipleConnectedInOut;
    private Image imageConnectedInputFdt;
    private Image imageUnconnectedInputFdt;
    private Image imageConnectedOutputFdt;
    private Image imageUnconnectedOutputFdt;
    private Image imageMultipleConnectedInputFdt;
    private Image imageMultipleConnectedOutputFdt;
    private bool projectOpen;
    private bool delayProviderContentsChange;
    private int delayProviderContentsChangeCounter;
    private FilterOptions filterOptionSource;
    private FilterOptions filterOptionDestination;
    private bool sourceSplitAndGroup;
    private IList<ConnectionControlColumn> columnListSource;
    private IList<ConnectionControlColumn> columnListDestination;
    private bool suspendTabPageSelected;
    private bool suppressChangeDefaultPage;
    private IMessageQueueWorker messageQueueWorker;
    private SignalConnectionPrintDocument printDocument;
    private StringCollection nodes;
    private bool toolConnectEnabled;
    private bool toolDisconnectEnabled;
    private bool toolSearchTextEnabled;
    private Control lastFocusControl;
    private bool disposed;
    private CommandStates cacheSplitResultSource;
    private CommandStates cacheSplitResultDestination;
    private int headerHeight;
    private Rectangle pageRect;
    private Rectangle rectPageHeader;
    private Rectangle reactPageFooter;
    private Rectangle sourceRect;
    private Rectangle destinationRect;
    private string projectTitle;
    private DateTime currentDate;
    private int pageNumber;
    private Font pageFont;
    private int rowCount;
    private int currentRow;
    private int sourceColumnCount;
    private int destinationColumnCount;
    private IList<ConnectionControlColumn> printColumnListSource;
    private IList<ConnectionControlColumn> printColumnListDestination;
    private int visibleSourceCount;
    private int visibleDestinationCount;
    private List<PrintItem> printItemList;
    private List<PrintRowElement> printRowElementList;
    private bool cacheResultSourceCanEdit;
    private bool cacheResultDestinationCanEdit;
    private bool cacheResultSourceCanDelete;
    private bool cacheResultDestinationCanDelete;
    private bool inSplitterMoved;
    private IContainer components;
    private SplitContainer splitContainerConnection;
    private SplitContainer splitContainerTrees;
    private TabControl tabControlAdapterSource;
    private TabControl tabControlAdapterDestination;
    private Panel panelConnectionControl;
    private Panel panelToolTop;
    private Panel panelToolBottom;
    private SplitContainer splitContainerToolBarTop;
    private ToolStrip toolStripSource;
    private ToolStripButton filterInputSource;
    private ToolStripButton filterOutputSource;
    private ToolStrip toolStripDestination;
    private ToolStripButton filterInputDestination;
    private ToolStripButton filterOutputDestination;
    private ToolStripButton filterSignalSource;
    private ToolStripButton searchSignalSource;
    private ToolStripButton filterSignalDestination;
    private ToolStripButton searchSignalDestination;
    private SplitContainer splitContainerToolBarBottom;
    private ToolStrip toolStripConnection;
    private ToolStripButton toolConnect;
    private ToolStrip toolStripFilterSignals;
    private ToolStrip toolStripToolsRight;
    private SplitContainer splitContainerConnectionControl;
    private SplitContainer splitContainerSignals;
    private ToolStrip toolStripDisconnect;
    private ToolStripButton toolDisconnect;
    private ToolStripButton filterConnected;
    private ToolStripButton filterNonConnected;
    private ToolStripButton deleteSignalDestination;
    private ToolStripButton editSignalDestination;
    private ToolStripButton createSignalDestination;
    private ToolStrip toolStripToolsLeft;
    private ToolStripButton createSignalSource;
    private ToolStripButton editSignalSource;
    private ToolStripButton deleteSignalSource;
    private ToolStripLabel toolStripLabelBitInformationSource;
    private ToolStripLabel toolStripLabelBitInformationDestination;
    private SignalViewControl signalViewControlLeft;
    private SignalViewControl signalViewControlRight;
    private SignalDetailedConnectionsControl signalDetailedConnectionsControl;
    private ToolStripButton searchText;
    private ToolStripButton searchDown;
    private ToolStripTextBox toolStripTextBoxSearch;
    private ToolStripLabel toolStripLabelSearch;
    private ToolStripButton searchUp;
    private ToolStripButton toolStripButtonCollapseSignalView;
    private ToolStripButton toolStripButtonCollapseConnectionView;
    /// <summary>
    /// Every tab page Init builds. A source page exists only for a provider with at least one
    /// combination, and a destination page exists once per display name. Dispose walks these lists
    /// to detach the tree handlers.
    /// </summary>
    private List<TabPage> tabPagesSource = new List<TabPage>();
    private List<TabPage> tabPagesDestination = new List<TabPage>();
    /// <summary>
    /// Starts empty, with capacity zero.
    /// </summary>
    private IList<ConnectableSignal> nextSelectedSignals = new List<ConnectableSignal>(0);
    /// <summary>
    /// Both filters start enabled, so connected and unconnected signals are both shown by default.
    /// </summary>
    private bool isFilterConnected = true;
    private bool isFilterNonConnected = true;
    /// <summary>
    /// Fraction of the client width used for the initial splitter positions in Init.
    /// </summary>
    private float splitterPositionFactor = 0.5f;
    private IList<ConnectableSignal> cacheSplitSelectedItemsSource = new List<ConnectableSignal>();
    private IList<ConnectableSignal> cacheSplitSelectedItemsDestination = new List<ConnectableSignal>();
    private IList<ConnectableSignal> cacheSelectedItemsSourceCanEdit = new List<ConnectableSignal>();
    private IList<ConnectableSignal> cacheSelectedItemsDestinationCanEdit = new List<ConnectableSignal>();
    private IList<ConnectableSignal> cacheSelectedItemsSourceCanDelete = new List<ConnectableSignal>();
    private IList<ConnectableSignal> cacheSelectedItemsDestinationCanDelete = new List<ConnectableSignal>();

    /// <summary>
    /// Builds the designer layout, hides the two bit-information labels with empty text, and
    /// creates the print document. The PrintPage handler is attached here rather than in Init, so
    /// the document exists even if Init never runs.
    /// </summary>
    public ConnectionToolControl()
    {
      InitializeComponent();
      toolStripLabelBitInformationSource.Text = string.Empty;
      toolStripLabelBitInformationSource.Visible = false;
      toolStripLabelBitInformationDestination.Text = string.Empty;
      toolStripLabelBitInformationDestination.Visible = false;
      printDocument = new SignalConnectionPrintDocument();
      printDocument.PrintPage += new PrintPageEventHandler(printDocument_PrintPage);
    }

    /// <summary>
    /// Runs its body only once, because the disposed flag blocks later calls. The managed clean-up
    /// mirrors the subscriptions made in Init.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (!disposed)
      {
        if (disposing)
        {
          // Handlers are removed from the same objects Init attached them to; if Init never ran,
          // signalConnectionService is null and this loop is skipped.
          if (signalConnectionService != null)
          foreach (ISignalProvider signalProvider in signalConnectionService.SignalProviders)
          {
            signalProvider.ContentsChanged -= new EventHandler(ProviderContentsChangedHandlingMethod);
            signalProvider.SignalsChanged -= new EventHandler(ProviderSignalsChangedHandlingMethod);

            // The two tab-page loops sit inside the provider loop, so they run once per provider.
            // Controls[0] is the SignalTreeControl, the only child Init adds to each page.
            foreach (TabPage sourcePage in tabPagesSource)
            {
              ((SignalTreeControl)sourcePage.Controls[0]).SelectionChanged -= new EventHandler<SelectionChangedEventArgs>(TreeSelectionHandlingMethod);
            }

            foreach (TabPage destinationPage in tabPagesDestination)
            {
              ((SignalTreeControl)destinationPage.Controls[0]).SelectionChanged -= new EventHandler<SelectionChangedEventArgs>(TreeSelectionHandlingMethod);
            }
          }

          // Checked separately from the loop above, because Init subscribes ConnectionsLoaded only
          // after it has finished building the tabs.
          if (signalConnectionService != null)
          {
            signalConnectionService.ConnectionsLoaded -= new EventHandler<EventArgs>(signalConnectionService_ConnectionsLoaded);
          }
          // These view handlers are removed without a null check on the view controls.
          this.signalViewControlLeft.GotFocus -= new EventHandler(view_GotFocus);
          this.signalViewControlRight.GotFocus -= new EventHandler(view_GotFocus);
          this.signalDetailedConnectionsControl.GotFocus -= new EventHandler(view_GotFocus);
          signalViewControlLeft.ConnectionControlClick -= new EventHandler<ConnectionControlClick2EventArgs>(signalViewControl_ConnectionControlClick);
          signalViewControlRight.ConnectionControlClick -= new EventHandler<ConnectionControlClick2EventArgs>(signalViewControl_ConnectionControlClick);
          signalDetailedConnectionsControl.ConnectionControlClick -= new EventHandler<ConnectionControlClick2EventArgs>(signalViewControl_ConnectionControlClick);

          // Null when Init never ran or the site had no authorization service; otherwise undoes
          // the RightsChanged subscription.
          if (authorizationService != null)
          {
            authorizationService.RightsChanged -= new EventHandler<EventArgs>(authorizationService_RightsChanged);
          }

          if (pageFont != null)
          {
            pageFont.Dispose();
          }

          if (components != null)
          {
            components.Dispose();
          }
        }
        // The base class is disposed for both the managed and the finalizer path, and only then is
        // the flag set.
        base.Dispose(disposing);
        disposed = true;
      }
    }

    /// <summary>
    /// Needs a Site that supplies ISignalConnectionService, ICommonResourceService2 and
    /// IMessageQueueWorker. The first two are dereferenced without a null check, and a missing
    /// worker raises ServiceNotFoundException. Each call replaces the lists and filter options, but
    /// it also rebuilds the tab pages and adds the handlers again.
    /// </summary>
    public void Init()
    {
      filterOptionSource = new FilterOptions();
      filterOptionDestination = new FilterOptions();

      nodes = new StringCollection();

      columnListSource = new List<ConnectionControlColumn>();
      columnListDestination = new List<ConnectionControlColumn>();

      mainItemsSource = new List<ConnectableSignal>();
      mainItemsDestination = new List<ConnectableSignal>();
      filteredItemsSource = new List<ConnectableSignal>();
      filteredItemsDestination = new List<ConnectableSignal>();
      filteredConnections = new List<ConnectedItem>();

      // to be able to change the resource bitmaps
      // see http://msdn.microsoft.com/en-us/library/ywt7w622.aspx
      imageUnconnectedInput = BelneVel.VisualConfig.Mediator.Properties.Resources.UnconnectedInput.ToBitmap();
      imageUnconnectedOutput = BelneVel.VisualConfig.Mediator.Properties.Resources.UnconnectedOutput.ToBitmap();
      imageUnconnectedInOut = BelneVel.VisualConfig.Mediator.Properties.Resources.UnconnectedInOut.ToBitmap();
      imageConnectedInput = BelneVel.VisualConfig.Mediator.Properties.Resources.ConnectedInput.ToBitmap();
      imageConnectedOutput = BelneVel.VisualConfig.Mediator.Properties.Resources.ConnectedOutput.ToBitmap();
      imageConnectedInOut = BelneVel.VisualConfig.Mediator.Properties.Resources.ConnectedInOut.ToBitmap();
      imageMultipleConnectedInput = BelneVel.VisualConfig.Mediator.Properties.Resources.MultipleConnectedInput.ToBitmap();
      imageMultipleConnectedOutput = BelneVel.VisualConfig.Mediator.Properties.Resources.MultipleConnectedOutput.ToBitmap();
      imageMultipleConnectedInOut = BelneVel.VisualConfig.Mediator.Properties.Resources.MultipleConnectedInOut.ToBitmap();
      imageConnectedInputFdt = BelneVel.VisualConfig.Mediator.Properties.Resources.ConnectedInputFdt.ToBitmap();
      imageUnconnectedInputFdt = BelneVel.VisualConfig.Mediator.Properties.Resources.UnconnectedInputFdt.ToBitmap();
      imageConnectedOutputFdt = BelneVel.VisualConfig.Mediator.Properties.Resources.ConnectedOutputFdt.ToBitmap();
      imageUnconnectedOutputFdt = BelneVel.VisualConfig.Mediator.Properties.Resources.UnconnectedOutputFdt.ToBitmap();
      imageMultipleConnectedInputFdt = BelneVel.VisualConfig.Mediator.Properties.Resources.MultipleConnectedInputFdt.ToBitmap();
      imageMultipleConnectedOutputFdt = BelneVel.VisualConfig.Mediator.Properties.Resources.MultipleConnectedOutputFdt.ToBitmap();

      // The 'as' casts leave a field null when the service is missing or has another type.
      signalConnectMediatorService = GetService(typeof(ISignalConnectMediatorService)) as ISignalConnectMediatorService;
      signalConnectionService = GetService(typeof(ISignalConnectionService)) as ISignalConnectionService;
      commonResourceService = GetService(typeof(ICommonResourceService2)) as ICommonResourceService2;

      // A direct cast: a missing service stays null, but a service of the wrong type throws
      // InvalidCastException.
      uiFramework = (Syritia.UIFramework.IUIFramework2)GetService(typeof(Syritia.UIFramework.IUIFramework2));



      authorizationService = GetService(typeof(IAuthorizationService)) as IAuthorizationService;
      // Subscribed before the worker check below, so if Init throws there this handler stays
      // attached until Dispose removes it.
      if (authorizationService != null)
      {
        authorizationService.RightsChanged += new EventHandler<EventArgs>(authorizationService_RightsChanged);
      }

      messageQueueWorker = (IMessageQueueWorker)GetService(typeof(IMessageQueueWorker));
      if (messageQueueWorker == null)
      {
        throw new ServiceNotFoundException("IMessageQueueWorker");
      }

      // First pass: build the tabs. GetSignalProviderCombinations returns the providers this one
      // can connect to, and also reports its opposite provider, which this pass does not use.
      foreach (ISignalProvider signalProvider in signalConnectionService.SignalProviders)
      {
        ISignalProvider oppositeProvider;
        IList<ISignalProvider> combinations = signalConnectionService.GetSignalProviderCombinations(signalProvider, out oppositeProvider);

        // A provider with no combinations gets no tab, but it still receives the ContentsChanged
        // and SignalsChanged handlers at the end of the loop.
        if (combinations.Count > 0)
        {
          TabPage tabPage = new TabPage();
          tabPage.Tag = signalProvider;
          tabPage.Name = signalProvider.DisplayName;
          tabPage.Text = signalProvider.DisplayName;

          // The Site is set before the tree's Init runs, so the tree can use the same services as
          // this control.
          SignalTreeControl signalTreeControl = new SignalTreeControl(signalProvider, AdapterOrientation.Left);
          signalTreeControl.Site = this.Site;
          signalTreeControl.Init();
          signalTreeControl.Dock = DockStyle.Fill;
          tabPage.Controls.Add(signalTreeControl);
          tabPagesSource.Add(tabPage);

          // register for SelectionChanged events
          signalTreeControl.SelectionChanged += new EventHandler<SelectionChangedEventArgs>(TreeSelectionHandlingMethod);

          // lets check for equal providers in tabPagesDestination first ...
          foreach (ISignalProvider provider in combinations)
          {
            // Deduplicates destination tabs by display name. If providers A and B both combine
            // with C, C's page is built while A is processed and skipped for B. Two distinct
            // providers with the same display name share the first page.
            bool bEqualFound = false;
            foreach (TabPage page in tabPagesDestination)
            {
              if (page.Name == provider.DisplayName)
              {
                bEqualFound = true;
                break;
              }
            }

            if (!bEqualFound)
            {
              // Reuses the locals tabPage and signalTreeControl. The source tree is already stored
              // in tabPagesSource and subscribed, so overwriting the locals loses nothing.
              tabPage = new TabPage();
              tabPage.Tag = provider;
              tabPage.Name = provider.DisplayName;
              tabPage.Text = provider.DisplayName;
              signalTreeControl = new SignalTreeControl(provider, AdapterOrientation.Right);
              signalTreeControl.Site = this.Site;
              signalTreeControl.Init();
              signalTreeControl.Dock = DockStyle.Fill;
              tabPage.Controls.Add(signalTreeControl);
              tabPagesDestination.Add(tabPage);
              // register for SelectionChanged events
              signalTreeControl.SelectionChanged += new EventHandler<SelectionChangedEventArgs>(TreeSelectionHandlingMethod);
            }
          }
        }

        // Attached for every provider, whether or not it got a tab.
        signalProvider.ContentsChanged += new EventHandler(ProviderContentsChangedHandlingMethod);
        signalProvider.SignalsChanged += new EventHandler(ProviderSignalsChangedHandlingMethod);
      }


      TabPage sourceActiveTabPage = null;
      TabPage destinationActiveTabPage = null;

      // Second pass: show the tabs. Combinations are queried again, this time to get the opposite
      // provider for each source.
      foreach (TabPage sourcePage in tabPagesSource)
      {
        ISignalProvider oppositeSignalProvider;
        IList<ISignalProvider> destinations = signalConnectionService.GetSignalProviderCombinations((ISignalProvider)sourcePage.Tag, out oppositeSignalProvider);

        if (destinations.Count > 0)
        {
          // Every source page is added to the tab control. This is the same condition under which
          // it was built in the first pass.
          tabControlAdapterSource.Controls.Add(sourcePage);

          // Only the first source page added here sets the browser pair and fills the destination
          // tab control. Example: sources A (combines with C) and B (combines with D) show tab C
          // only, while D's page stays in tabPagesDestination without being displayed.
          if (browserSource == null)
          {
            browserSource = new ListProvider((ISignalProvider)sourcePage.Tag, AdapterOrientation.Left);
            sourceActiveTabPage = sourcePage;

            if (browserDestination == null)
            {
              browserDestination = new ListProvider(oppositeSignalProvider, AdapterOrientation.Right);
            }

            // Destination pages keep their tabPagesDestination order. A page is shown only if its
            // provider is among the first source's combinations.
            foreach (TabPage destinationPage in tabPagesDestination)
            {
              bool isInTheList = false;
              foreach (ISignalProvider provider in destinations)
              {
                if (provider == (ISignalProvider)destinationPage.Tag)
                {
                  isInTheList = true;
                  break;
                }
              }
              if (isInTheList) { tabControlAdapterDestination.Controls.Add(destinationPage); }

              // The destination page to select is the one whose provider is the first source's
              // opposite provider.
              if (isInTheList && (ISignalProvider)destinationPage.Tag == oppositeSignalProvider)
              {
                destinationActiveTabPage = destinationPage;
              }
            }
          }
        }
      }

      // Each view receives this control as its service. The flag is true for the left view and
      // false for the right view.
      signalViewControlLeft.InitializeControl(this, true);
      signalViewControlRight.InitializeControl(this, false);
      signalDetailedConnectionsControl.InitializeControl(this);

      // init splitter
      splitContainerTrees.SplitterDistance = (int)(ClientSize.Width * splitterPositionFactor);
      signalDetailedConnectionsControl.SplitterDistance = (int)(ClientSize.Width * splitterPositionFactor);

      // Columns are set up before OnItemsChanged, so the first item notification reaches views
      // whose columns are already in place.
      signalViewControlLeft.ChangeColumns();
      signalViewControlRight.ChangeColumns();
      signalDetailedConnectionsControl.ChangeColumns();

      OnItemsChanged();
      UpdateToolbuttonState();
      UpdateSearchControlsState();

      // Marks the chosen tree as active and selects its tab. This happens only after views,
      // columns and button states are initialised.
      if (sourceActiveTabPage != null)
      {
        ((SignalTreeControl)sourceActiveTabPage.Controls[0]).ActiveSignalTree = true;
        tabControlAdapterSource.SelectedTab = sourceActiveTabPage;
      }

      if (destinationActiveTabPage != null)
      {
        ((SignalTreeControl)destinationActiveTabPage.Controls[0]).ActiveSignalTree = true;
        tabControlAdapterDestination.SelectedTab = destinationActiveTabPage;
      }

      // Subscribed last, once the tabs and views exist, so these handlers never see a half-built
      // control.
      signalConnectionService.ConnectionsLoaded += new EventHandler<EventArgs>(signalConnectionService_ConnectionsLoaded);
      signalViewControlLeft.ConnectionControlClick += new EventHandler<ConnectionControlClick2EventArgs>(signalViewControl_ConnectionControlClick);
      signalViewControlRight.ConnectionControlClick += new EventHandler<ConnectionControlClick2EventArgs>(signalViewControl_ConnectionControlClick);
      signalDetailedConnectionsControl.ConnectionControlClick += new EventHandler<ConnectionControlClick2EventArgs>(signalViewControl_ConnectionControlClick);

      // Runs the filter buttons' handler once with a null sender, applying the filter logic at
      // start-up.
      filterButtons_CheckStateChanged(null, EventArgs.Empty);
      // Tooltip texts come from the common resource service. Both sides share the same key for
      // each action.
      searchSignalSource.ToolTipText = commonResourceService.GetString("ConnectionTool.SearchSignal.ToolTip@SignalConnectionCommandResources");
      searchSignalDestination.ToolTipText = commonResourceService.GetString("ConnectionTool.SearchSignal.ToolTip@SignalConnectionCommandResources");
      createSignalSource.ToolTipText = commonResourceService.GetString("ConnectionTool.CreateSignal.ToolTip@SignalConnectionCommandResources");
      createSignalDestination.ToolTipText = commonResourceService.GetString("ConnectionTool.CreateSignal.ToolTip@SignalConnectionCommandResources");
      editSignalSource.ToolTipText = commonResourceService.GetString("ConnectionTool.EditSignal.ToolTip@SignalConnectionCommandResources");
      editSignalDestination.ToolTipText = commonResourceService.GetString("ConnectionTool.EditSignal.ToolTip@SignalConnectionCommandResources");
      deleteSignalSource.ToolTipText = commonResourceService.GetString("ConnectionTool.DeleteSignal.ToolTip@SignalConnectionCommandResources");
      deleteSignalDestination.ToolTipText = commonResourceService.GetString("ConnectionTool.DeleteSignal.ToolTip@SignalConnectionCommandResources");
      filterSignalSource.ToolTipText = commonResourceService.GetString("ConnectionTool.FilterDialog.ToolTip@SignalConnectionCommandResources");
      filterSignalDestination.ToolTipText = commonResourceService.GetString("ConnectionTool.FilterDialog.ToolTip@SignalConnectionCommandResources");
      toolConnect.ToolTipText = commonResourceService.GetString("ConnectionTool.Connect@SignalConnectionCommandResources");
      toolDisconnect.ToolTipText = commonResourceService.GetString("ConnectionTool.Disconnect@SignalConnectionCommandResources");
      searchUp.ToolTipText = commonResourceService.GetString("ConnectionTool.SearchUp.ToolTip@SignalConnectionCommandResources");
      searchDown.ToolTipText = commonResourceService.GetString("ConnectionTool.SearchDown.ToolTip@SignalConnectionCommandResources");
      toolStripButtonCollapseConnectionView.ToolTipText = commonResourceService.GetString("ConnectionTool.ConnectionViewCollapse.ToolTip@SignalConnectionCommandResources");
      toolStripButtonCollapseSignalView.ToolTipText = commonResourceService.GetString("ConnectionTool.SignalViewCollapse.ToolTip@SignalConnectionCommandResources");

      // Focus on any of the three views is recorded in lastFocusControl.
      this.signalViewControlLeft.GotFocus += new EventHandler(view_GotFocus);
      this.signalViewControlRight.GotFocus += new EventHandler(view_GotFocus);
      this.signalDetailedConnectionsControl.GotFocus += new EventHandler(view_GotFocus);
      // PreviewKeyDown is attached to the TextBox hosted by the ToolStripTextBox, not to the
      // ToolStrip item itself.
      this.toolStripTextBoxSearch.Control.PreviewKeyDown += new PreviewKeyDownEventHandler(toolStripSearchControl_PreviewKeyDown);

      // The two bit-information labels get their own painting, and the label widths are
      // recalculated whenever either tool strip changes size.
      this.toolStripLabelBitInformationSource.Paint += new PaintEventHandler(toolStripLabelBitInformationSource_Paint);
      this.toolStripLabelBitInformationDestination.Paint += new PaintEventHandler(toolStripLabelBitInformationDestination_Paint);
      this.toolStripToolsLeft.Resize += new EventHandler(toolStripTools_Resize);
      this.toolStripToolsRight.Resize += new EventHandler(toolStripTools_Resize);
    }

    private void toolStripTools_Resize(object sender, EventArgs e)
    {
      CalculateToolStripLabelWidths();
    }

    /// <summary>
    /// Clears the label's area with its back color so that only this drawing shows. It then draws
    /// the text across the whole label with EndEllipsis, so text too long for the current width
    /// ends in an ellipsis instead of being cut off.
    /// </summary>
    private void toolStripLabelBitInformationSource_Paint(object sender, PaintEventArgs e)
    {
      e.Graphics.Clear(toolStripLabelBitInformationSource.BackColor);
      TextRenderer.DrawText(e.Graphics, toolStripLabelBitInformationSource.Text, toolStripLabelBitInformationSource.Font,
        new Rectangle(0, 0, toolStripLabelBitInformationSource.Width, toolStripLabelBitInformationSource.Height),
        toolStripLabelBitInformationSource.ForeColor, toolStripLabelBitInformationSource.BackColor,
        TextFormatFlags.EndEllipsis);
    }

    /// <summary>
    /// Same drawing as the source label, applied to the destination label.
    /// </summary>
    private void toolStripLabelBitInformationDestination_Paint(object sender, PaintEventArgs e)
    {
      e.Graphics.Clear(toolStripLabelBitInformationDestination.BackColor);
      TextRenderer.DrawText(e.Graphics, toolStripLabelBitInformationDestination.Text, toolStripLabelBitInformationDestination.Font,
        new Rectangle(0, 0, toolStripLabelBitInformationDestination.Width, toolStripLabelBitInformationDestination.Height),
        toolStripLabelBitInformationDestination.ForeColor, toolStripLabelBitInformationDestination.BackColor,
        TextFormatFlags.EndEllipsis);
    }

    /// <summary>
    /// Holds the sender only if it is a Control; otherwise the field becomes null.
    /// </summary>
    private void view_GotFocus(object sender, EventArgs e)
    {
      lastFocusControl = sender as Control;
    }

    /// <summary>
    /// All three views are suspended first, and resumed in the finally block, so they come back
    /// even if loading or filtering throws. A Left selection updates only the source side and a
    /// Right selection only the destination side; the tool buttons are refreshed in either case.
    /// </summary>
    private void TreeSelectionHandlingMethod(object sender, SelectionChangedEventArgs e)
    {
      try
      {
        signalViewControlLeft.SuspendView();
        signalViewControlRight.SuspendView();
        signalDetailedConnectionsControl.SuspendView();

        if (e.Orientation == AdapterOrientation.Left)
        {
          // The order matters: store the selection, load the side's item list from its browser,
          // filter the items, filter the connections, rebuild the affected columns, and then
          // notify.
          selectedTreeItemSource = e.SelectedItem;
          GetMainItemList(browserSource);
          FilterMainItems();
          FilterConnections();

          signalViewControlLeft.ChangeColumns();
          signalDetailedConnectionsControl.ChangeColumns();

          OnItemsChanged();
        }

        if (e.Orientation == AdapterOrientation.Right)
        {
          selectedTreeItemDestination = e.SelectedItem;
          GetMainItemList(browserDestination);
          FilterMainItems();
          FilterConnections();

          signalViewControlRight.ChangeColumns();
          signalDetailedConnectionsControl.ChangeColumns();

          OnItemsChanged();
        }

        UpdateToolbuttonState();
      }
      finally
      {
        signalViewControlLeft.ResumeView();
        signalViewControlRight.ResumeView();
        signalDetailedConnectionsControl.ResumeView();
      }
    }

    private void ProviderContentsChangedHandlingMethod(object sender, EventArgs e)
    {
      // Handles events raised on worker threads. BeginInvoke queues the call on the UI thread and
      // returns at once, so the handler does not wait for it to finish.
      if (this.InvokeRequired)
      {
        // we are executing in threadpool context - make sure we call back in gui context
        this.BeginInvoke(
          new ProviderContentsChangedDelegate(ProviderContentsChanged),
          new Object[] { sender });
        return;
      }
      // Already on the UI thread, so the call is made directly. The sender is expected to be an
      // ISignalProvider, and the cast throws if it is not.
      ProviderContentsChanged((ISignalProvider)sender);
    }
  }
}
