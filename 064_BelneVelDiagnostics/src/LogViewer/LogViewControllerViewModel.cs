/*
 * Backs the bindings of a log viewer for one controller device. A message collector, built on
 * connect unless one was injected, hands batches to AddMessages. AddMessages fills either the
 * message list and its per-type counts, or the system log, whose view is filtered by module,
 * severity and search words. The system log is requested only on the first selection of its tab
 * after connecting, and a progress bar runs until no items are left. Services are fetched lazily
 * from the site and cached. Jumping from a message may first download and open the controller's
 * active project and activate that controller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Forms;
using System.Windows.Input;
using Syritia.Components;
using Syritia.Fdt.Container;
using Syritia.ObjectStore;
using Syritia.ObjectStoreUI;
using Syritia.UIFramework;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.Common;
using BelneVel.Common.ResourceAccess;
using BelneVel.Common.ViewModel;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.Contracts.Monitoring;
using BelneVel.Controls.ComboBox;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Diagnostics.Configuration;
using BelneVel.OnlineServicesFacade;
using ProjectInfo = BelneVel.Contracts.ProjectInfo;
using WpfApplication = System.Windows.Application;
using WpfButton = System.Windows.Controls.Button;
using WpfContextMenu = System.Windows.Controls.ContextMenu;
using WpfMessageBox = System.Windows.MessageBox;
using Cursor = System.Windows.Forms.Cursor;
using Cursors = System.Windows.Forms.Cursors;
using ICommand = System.Windows.Input.ICommand;
using MessageSeverity = BelneVel.Contracts.Monitoring.MessageSeverity;

namespace BelneVel.Diagnostics.LogViewer
{
  /// <summary>
  /// <see cref="IControllerViewModel"/> of log viewer component. Provides properties to bind log viewer user interface controls to
  /// </summary>
  public class LogViewControllerViewModel : ViewModelBase, IControllerViewModel, IServiceProvider
  {
    #region private fields/consts

    internal const string MessageLogIdentifier = "krc.message:\\Messages";
    /// <summary>
    /// AddMessages sends a batch to the system log only when its Source equals this string exactly;
    /// a batch from any other source goes to the message list.
    /// </summary>
    internal const string SystemLogIdentifier = "krc.message:\\SystemLog";

    /// <summary>
    /// Holds raw LogMessage objects and is the source of CollectionView, so filtering works on
    /// these rather than on view models. It is assigned only in InitializeFields, so the cached
    /// view stays bound to the same instance.
    /// </summary>
    internal ObservableCollection<LogMessage> systemLogs;
    /// <summary>
    /// Holds the active message entries. Withdrawals remove entries, so the per-type counts are
    /// recomputed from this list instead of being kept incrementally.
    /// </summary>
    private ObservableCollection<LogMessageViewModel> messageLogs;
    private ICollectionView collectionView;
    /// <summary>
    /// Set when the system log download starts and reset in OnDisconnecting, so each connection
    /// fetches the system log at most once, however often the tab is toggled.
    /// </summary>
    private bool systemLogLoadedOnce;
    private IUIFramework2 uiFramework;
    private ISyritiaCommandManager commandManager;
    private Visibility systemLogProgBarVisibility = Visibility.Hidden;
    private MessageCollector theMessageCollector;
    /// <summary>
    /// Holds the lower-cased words of SearchText, split on single spaces. It stays null until the
    /// first search, and FilterCallback treats null as no text filter.
    /// </summary>
    private string[] searchTexts;
    private string searchText;
    private string searchTextBoxText;
    private string statusBarText = string.Empty;
    private bool isOnline;
    private int systemLogProgBarValue;
    private int systemLogProgBarMaxValue;
    /// <summary>
    /// These four counters are recomputed after every message log batch in AddMessages.
    /// </summary>
    private int quitMesCnt;
    private int stateMesCnt;
    private int infoMesCnt;
    private int waitMesCnt;
    private string errorMessage = string.Empty;
    private IObjectStore objectStore;
    private bool systemLogTabSelected;
    private IObjectStoreUI2 objectStoreUI;
    private bool connectedToController;
    private ObservableCheckedItemCollection moduleFilterList;
    private ObservableCheckedItemCollection severityFilterList;
    private string selectAllNoneText;
    private ICommand resetFilterCommand;
    /// <summary>
    /// Toggle state of ResetFilterCommand: false means the next run clears every filter item, true
    /// means it selects every item. It starts false, which matches the all-selected initial filters
    /// and the Select None caption.
    /// </summary>
    private bool showAll;
    /// <summary>
    /// Set by the constructors that take configs, or read once from the configuration service
    /// inside JumpUriConfig.
    /// </summary>
    private MessageJumpUrisConfiguration[] jumpUriConfig;
    private CommandInfo openCommand;
    private CommandInfo activateControllerCommand;
    private IAtomsServices atomsServices;
    private ISyritiaFdtContainer fdtContainer;
    private ICredentialProvider credentialProvider;

    #endregion

    #region ctor

    /// <summary>
    /// Initializes an instance of <see cref="LogViewControllerViewModel"/> class.
    /// </summary>
    public LogViewControllerViewModel()
    {
      // Collector, site and jump configuration stay unset here. OnConnected builds the collector,
      // and services come from the site once it is assigned.
      InitializeFields();
    }

    /// <summary>
    /// An injected collector makes OnConnected skip building its own. Configs passed here keep
    /// JumpUriConfig from asking the configuration service.
    /// </summary>
    public LogViewControllerViewModel(MessageCollector testCollector, ISite site, MessageJumpUrisConfiguration[] configs)
    {
      JumpUriConfig = configs;
      Site = site;
      theMessageCollector = testCollector;

      InitializeFields();
    }

    public LogViewControllerViewModel(MessageCollector testCollector, ISite site, MessageJumpUrisConfiguration[] configs, IUIFramework2 fw, ISyritiaFdtContainer container)
    {
      JumpUriConfig = configs;
      Site = site;
      theMessageCollector = testCollector;
      uiFramework = fw;
      InitializeFields();
      // A non-null container here means FdtContainer never asks the site for one. InitializeFields
      // does not touch this field, so assigning it after that call is harmless.
      fdtContainer = container;
    }

    #endregion

    #region public properties

    /// <summary>
    /// Gets the filtered view of the system log messages.
    /// </summary>
    public ICollectionView CollectionView => collectionView ??
                (collectionView = new ListCollectionView(systemLogs) { Filter = FilterCallback });

    /// <summary>
    /// Gets or sets the search filter text that is applied to the log message entries.
    /// </summary>
    public string SearchText
    {
      get { return searchText; }
      set
      {
        if (SearchText == value)
        {
          return;
        }
        // The text is lower-cased once here, so FilterCallback only needs to lower-case the
        // message side. For example, "Motor 12" is stored as the words "motor" and "12", and a
        // message must match both.
        searchText = value.ToLower();
        searchTexts = searchText.Split(' ');
        // Reruns FilterCallback over the whole system log so the view reflects the new words.
        CollectionView.Refresh();
        FirePropertyChanged("SearchText");
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether view model shows connection status (online) or only the locally stored log messages
    /// </summary>
    public bool IsOnline
    {
      get { return isOnline; }
      set
      {
        // There is no equality check, so every set raises both notifications, including ShowCtrl,
        // which depends on this value.
        isOnline = value;
        FirePropertyChanged("IsOnline");
        FirePropertyChanged("ShowCtrl");
      }
    }

    /// <summary>
    /// Gets displayed path ( Cell / Controller) of selected path
    /// </summary>
    public string DisplayPath => DeviceInfo.CellName + " / " + DeviceInfo.Name + " " + DeviceInfo.HostName;

    /// <summary>
    /// Gets the caption text of the message count.
    /// </summary>
    public string CountText
    {
      get
      {
        return Resources.Strings[
          "BelneVel.Diagnostics.LogViewEditorComponent.CountText"];
      }
    }

    /// <summary>
    /// Gets the Text to Show-up for Severity Filter.
    /// </summary>
    public string SeverityFilterDefaultText
    {
      get
      {
        return Resources.Strings[
          "BelneVel.Diagnostics.LogViewEditorComponent.SeverityFilter"];
      }
    }

    /// <summary>
    /// Gets the Text to Show-up for Module Filter List.
    /// </summary>
    public string ModuleFilterDefaultText
    {
      get
      {
        return Resources.Strings[
          "BelneVel.Diagnostics.LogViewEditorComponent.ModuleFilter"];
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="FullDeviceInfo"/> of the selected device
    /// </summary>
    public FullDeviceInfo DeviceInfo { get; set; }

    #endregion

    #region bind to ui properties

    /// <summary>
    /// Gets a collection of log message entries.
    /// </summary>
    public ObservableCollection<LogMessageViewModel> MessageLogs
    {
      get { return messageLogs; }
    }

    /// <summary>
    /// Gets or sets the maximum value of the progressbar that displays the download progress of the system logs.
    /// </summary>
    public int SystemLogProgBarMaxValue
    {
      get { return systemLogProgBarMaxValue; }
      set
      {
        if (systemLogProgBarMaxValue != value)
        {
          systemLogProgBarMaxValue = value;
          FirePropertyChanged("SystemLogProgBarMaxValue");
        }
      }
    }

    /// <summary>
    /// Gets or sets the current value of the progressbar that displays the download progress of the system logs.
    /// </summary>
    public int SystemLogProgBarValue
    {
      get { return systemLogProgBarValue; }
      set
      {
        if (systemLogProgBarValue != value)
        {
          systemLogProgBarValue = value;
          FirePropertyChanged("SystemLogProgBarValue");
        }
      }
    }

    /// <summary>
    /// Gets or sets a text message that pops up in the status bar.
    /// </summary>
    public string StatusBarText
    {
      get { return statusBarText; }
      set
      {
        if (StatusBarText == value)
        {
          return;
        }
        statusBarText = value;
        FirePropertyChanged("StatusBarText");
      }
    }

    public string SearchTextBoxText
    {
      get { return searchTextBoxText; }
      set
      {
        if (searchTextBoxText == value)
        {
          return;
        }
        searchTextBoxText = value;
        FirePropertyChanged("SearchTextBoxText");
      }
    }

    /// <summary>
    /// Gets or sets the count of messages with <see cref="MessageSeverity.Quit"/> style
    /// </summary>
    public int QuitMesCnt
    {
      get { return quitMesCnt; }
      set
      {
        if (quitMesCnt != value)
        {
          quitMesCnt = value;
          FirePropertyChanged("QuitMesCnt");
        }
      }
    }

    /// <summary>
    /// Gets or sets the count of messages with <see cref="MessageSeverity.State"/> style
    /// </summary>
    public int StateMesCnt
    {
      get { return stateMesCnt; }
      set
      {
        if (stateMesCnt != value)
        {
          stateMesCnt = value;
          FirePropertyChanged("StateMesCnt");
        }
      }
    }

    /// <summary>
    /// Gets or sets the count of messages with <see cref="MessageSeverity.Information"/> style
    /// </summary>
    public int InfoMesCnt
    {
      get { return infoMesCnt; }
      set
      {
        if (infoMesCnt != value)
        {
          infoMesCnt = value;
          FirePropertyChanged("InfoMesCnt");
        }
      }
    }

    /// <summary>
    /// Gets or sets the count of messages with <see cref="MessageSeverity.Wait"/> style
    /// </summary>
    public int WaitMesCnt
    {
      get { return waitMesCnt; }
      set
      {
        if (waitMesCnt != value)
        {
          waitMesCnt = value;
          FirePropertyChanged("WaitMesCnt");
        }
      }
    }

    /// <summary>
    /// Gets or sets the visibility of the progress bar.
    /// </summary>
    public Visibility SystemLogProgBarVisibility
    {
      get { return systemLogProgBarVisibility; }
      set
      {
        if (systemLogProgBarVisibility != value)
        {
          systemLogProgBarVisibility = value;
          FirePropertyChanged("SystemLogProgBarVisibility");
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the system log tab is active/visible.
    /// </summary>
    public bool SystemLogTabSelected
    {
      get { return systemLogTabSelected; }
      set
      {
        if (systemLogTabSelected == value)
          return;

        systemLogTabSelected = value;
        // Only the first selection after connecting starts a download. The maximum comes from the
        // collector's system log count, and AddMessages advances the value by each batch size.
        if (value && systemLogLoadedOnce == false)
        {
          // Only the entries are cleared; modules already in ModuleFilterList stay listed.
          systemLogs.Clear();
          SystemLogProgBarValue = 0;
          SystemLogProgBarMaxValue = theMessageCollector.NumberOfSysLogMessages;
          SystemLogProgBarVisibility = Visibility.Visible;
          StatusBarText = Resources.Strings[
            "BelneVel.Diagnostics.LogViewEditorComponent.LoadData"];
          if (theMessageCollector != null)
            theMessageCollector.StartCollectingSystemLog();
          systemLogLoadedOnce = true;
        }
        FirePropertyChanged("SystemLogTabSelected");
      }
    }

    /// <summary>
    /// Gets or sets error message.
    /// </summary>
    public string ErrorMessage
    {
      get { return errorMessage; }
      set
      {
        if (ErrorMessage == value)
        {
          return;
        }
        errorMessage = value;
        FirePropertyChanged("ErrorMessage");
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the controller is connected or not.
    /// </summary>
    public bool ConnectedToController
    {
      get { return connectedToController; }
      set
      {
        // Like IsOnline, this raises ShowCtrl on every set, because ShowCtrl combines both flags.
        connectedToController = value;
        FirePropertyChanged("ConnectedToController");
        FirePropertyChanged("ShowCtrl");
      }
    }

    public bool ShowCtrl
    {
      // True only when online mode is on and the collector last reported a connection.
      get { return IsOnline && ConnectedToController; }
    }

    public string SelectAllNoneText
    {
      get { return selectAllNoneText; }
      set
      {
        if (SelectAllNoneText == value)
        {
          return;
        }
        selectAllNoneText = value;
        FirePropertyChanged("SelectAllNoneText");
      }
    }

    /// <summary>
    /// Gets or sets the module filter check list.
    /// </summary>
    public ObservableCheckedItemCollection ModuleFilterList
    {
      get { return moduleFilterList; }
      set
      {
        if (ModuleFilterList == value)
        {
          return;
        }
        moduleFilterList = value;
        // The refresh makes a replaced list take effect at once. Replacing the list does not move
        // the SelectionChanged handler attached in OnConnected.
        CollectionView.Refresh();
        FirePropertyChanged("ModuleFilterList");
      }
    }

    /// <summary>
    /// Gets or sets the message severity filter check list.
    /// </summary>
    public ObservableCheckedItemCollection SeverityFilterList
    {
      get { return severityFilterList; }
      set
      {
        if (SeverityFilterList == value)
        {
          return;
        }
        severityFilterList = value;
        // During construction this setter is the first code to touch CollectionView, so it is the
        // point where the view is created.
        CollectionView.Refresh();
        FirePropertyChanged("SeverityFilterList");
      }
    }

    /// <summary>
    /// Gets or sets site
    /// </summary>
    public sealed override ISite Site
    {
      get { return base.Site; }
      set { base.Site = value; }
    }

    #endregion

    #region protected properties

    #region services

    /// <summary>
    /// Gets the object store.
    /// </summary>
    public IObjectStore ObjectStore => objectStore ?? (objectStore = GetService<IObjectStore>());

    /// <summary>
    /// Gets the object store UI.
    /// </summary>
    public IObjectStoreUI2 ObjectStoreUI => objectStoreUI ?? (objectStoreUI = GetService<IObjectStoreUI2>());

    /// <summary>
    /// Gets a <see cref="IUIFramework2"/> component.
    /// </summary>
    protected IUIFramework2 UIFramework => uiFramework ?? (uiFramework = GetService<IUIFramework2>());

    /// <summary>
    /// Gets a <see cref="ISyritiaCommandManager"/> component.
    /// </summary>
    protected ISyritiaCommandManager CommandManager => commandManager ?? (commandManager = GetService<ISyritiaCommandManager>());

    /// <summary>
    /// Looked up by command name on first use and cached. OpenAndActivateProjectFromController
    /// executes it with the downloaded file path as its single argument.
    /// </summary>
    protected CommandInfo OpenCommand => openCommand ?? (openCommand = CommandManager.GetCommandInfo("BrisaLio.File.OpenSolution"));

    /// <summary>
    /// Executed with the matching IDeviceController as its single argument once the downloaded
    /// project is open.
    /// </summary>
    protected CommandInfo ActivateControllerCommand => activateControllerCommand ?? (activateControllerCommand = CommandManager.GetCommandInfo("BelneVel.ToolMediatorComponent.ActivateController"));

    protected IAtomsServices AtomsServices => atomsServices ?? (atomsServices = GetService<IAtomsServices>());

    protected ICredentialProvider CredentialProvider => credentialProvider ?? (credentialProvider = GetService<ICredentialProvider>());

    /// <summary>
    /// Fetched from the site only if the constructor supplied no container. Jump uses it to look
    /// for a device proxy by display name.
    /// </summary>
    private ISyritiaFdtContainer FdtContainer => fdtContainer ?? (fdtContainer = GetService<ISyritiaFdtContainer>());

    #endregion

    /// <summary>
    /// Gets the reset filter command.
    /// </summary>
    public ICommand ResetFilterCommand
    {
      get
      {
        // Created once. Each execution toggles between selecting and clearing every filter entry.
        return resetFilterCommand ?? (resetFilterCommand = new RelayCommand(ResetFilterPropertiesExecute));
      }
    }

    #endregion

    public object GetService(Type serviceType)
    {
      // Answers IServiceProvider requests by passing them unchanged to the site, returning
      // whatever it gives, null included.
      return Site.GetService(serviceType);
    }

    /// <summary>
    /// Creates resource accessor.
    /// </summary>
    /// <returns>Created resource accessor.</returns>
    protected override IIndexedResourceAccessor CreateResourceAccessor()
    {
      return new CommonResourceAccessor(CommonResourceService);
    }

    protected override void OnConnected()
    {
      base.OnConnected();

      // Filters start with every entry selected, so the toggle caption offers Select None.
      SelectAllNoneText = Resources.Strings[
        "BelneVel.Diagnostics.LogViewEditorComponent.SelectNone"];
      SearchTextBoxText = Resources.Strings[
        "BelneVel.Diagnostics.LogViewEditorComponent.SearchTextBoxText"];

      // The loading text stays as the error message until a message log batch or a connection
      // change replaces it.
      ErrorMessage = Resources.Strings[
        "BelneVel.Diagnostics.LogViewEditorComponent.LoadData"];

      // Online
      if (theMessageCollector == null)
      {
        // Built only when no collector was injected. The collector gets OnMessagesAvailable as its
        // callback and a dispatcher wrapper for the current WPF application.
        var monitoringFacade = new MonitoringFacade(DeviceInfo, CredentialProvider);
        theMessageCollector = new MessageCollector(monitoringFacade, OnMessagesAvailable, new DefaultDispatcherAccess(WpfApplication.Current.Dispatcher), CredentialProvider);
      }

      // Subscribed before connecting, so state changes raised while connecting reach the handler.
      theMessageCollector.ConnectionChanged += OnMessageCollectorConnectionChanged;
      theMessageCollector.ConnectAndCollectMessageLog();

      // Every filter check box change refreshes the view. OnDisconnecting removes exactly these
      // two handlers.
      SeverityFilterList.SelectionChanged += FilterSelectionChanged;
      ModuleFilterList.SelectionChanged += FilterSelectionChanged;
    }

    protected override void OnDisconnecting()
    {
      base.OnDisconnecting();

      if (theMessageCollector != null)
      {
        // The collector is unsubscribed, disposed and dropped, so the next OnConnected builds a
        // fresh one even if one had been injected.
        theMessageCollector.ConnectionChanged -= OnMessageCollectorConnectionChanged;
        theMessageCollector.Dispose();
        theMessageCollector = null;
      }

      SeverityFilterList.SelectionChanged -= FilterSelectionChanged;
      ModuleFilterList.SelectionChanged -= FilterSelectionChanged;

      // Emptying both lists and resetting the flag makes a reconnect start empty and reload the
      // system log on the next tab selection. Counters and module filter entries are left as they
      // are.
      MessageLogs.Clear();
      systemLogs.Clear();
      systemLogLoadedOnce = false;
    }

    private void InitializeFields()
    {
      systemLogLoadedOnce = false;
      systemLogs = new ObservableCollection<LogMessage>();
      messageLogs = new ObservableCollection<LogMessageViewModel>();

      // This must come after systemLogs is assigned, because the property setter refreshes
      // CollectionView, which builds the view over systemLogs on first access. The module list is
      // set through its field, so no second refresh happens.
      SeverityFilterList = GetMessageSeverities();
      moduleFilterList = new ObservableCheckedItemCollection();
    }

    internal MessageJumpUrisConfiguration[] JumpUriConfig
    {
      get
      {
        // Once the array is resolved or injected it is reused. A missing service, or a result of
        // another type, leaves the field null, so later reads ask again.
        if (jumpUriConfig != null)
          return jumpUriConfig;

        const string jumpUriConfigPath = "BelneVel.Diagnostics.Configuration.MessageJumpUris";
        var service = GetService(typeof(ISyritiaConfigurationService)) as ISyritiaConfigurationService;
        if (service != null)
        {
          jumpUriConfig = service.ReadConfiguration(jumpUriConfigPath) as MessageJumpUrisConfiguration[];
        }
        return jumpUriConfig;
      }
      private set { jumpUriConfig = value; }
    }

    private void ResetFilterPropertiesExecute(object o)
    {
      // Handlers are detached so any SelectionChanged raised by the per-item changes does not
      // refresh the view each time; one Refresh at the end covers them all.
      SeverityFilterList.SelectionChanged -= FilterSelectionChanged;
      ModuleFilterList.SelectionChanged -= FilterSelectionChanged;

      // On the first run showAll is false, so every item is cleared, the view becomes empty and
      // the caption switches to Select All. The next run selects everything again.
      if (showAll)
      {
        foreach (CheckedComboBoxItem item in SeverityFilterList)
        {
          item.IsSelected = true;
        }

        foreach (CheckedComboBoxItem item in ModuleFilterList)
        {
          item.IsSelected = true;
        }
        showAll = false;
        SelectAllNoneText = Resources.Strings[
          "BelneVel.Diagnostics.LogViewEditorComponent.SelectNone"];
      }
      else
      {

        foreach (CheckedComboBoxItem item in SeverityFilterList)
        {
          item.IsSelected = false;
        }

        foreach (CheckedComboBoxItem item in ModuleFilterList)
        {
          item.IsSelected = false;
        }
        showAll = true;
        SelectAllNoneText = Resources.Strings[
          "BelneVel.Diagnostics.LogViewEditorComponent.SelectAll"];
      }
      SeverityFilterList.SelectionChanged += FilterSelectionChanged;
      ModuleFilterList.SelectionChanged += FilterSelectionChanged;

      CollectionView.Refresh();
    }

    private bool FilterCallback(object obj)
    {
      var lm = obj as LogMessage;
      // Items that are not LogMessage instances are hidden.
      if (lm == null)
        return false;

      //Module
      var found = false;
      // A message passes only if a selected module item has exactly its module name. While the
      // module list is still empty, nothing passes.
      foreach (CheckedComboBoxItem item in ModuleFilterList)
      {
        if (item.IsSelected == false || item.DisplayName != lm.Module)
          continue;

        found = true;
        break;
      }
      if (found == false)
        return false;

      //Severity
      found = false;
      // Severity is matched by enum name, because GetMessageSeverities builds the items from
      // ToString().
      foreach (CheckedComboBoxItem item in SeverityFilterList)
      {
        if (item.IsSelected == false || item.DisplayName != lm.Severity.ToString())
          continue;

        found = true;
        break;
      }
      if (found == false)
        return false;

      // Each non-empty word must appear in the module, the severity name, the date text or the
      // message text, and all words must match. For example, "alarm 42" keeps an Alarm message
      // whose text contains "42".
      if (searchTexts != null)
      {
        foreach (var searchText in searchTexts)
        {
          if (string.IsNullOrEmpty(searchText))
            continue;

          // The date text uses the default string forms of DateTime and TimeSpan, so what a date
          // search matches depends on the current culture's format.
          var date = lm.Time.Date + " " + lm.Time.TimeOfDay;
          if (!lm.Module.ToLowerInvariant().Contains(searchText) &&
              !lm.Severity.ToString().ToLowerInvariant().Contains(searchText) &&
              !date.Contains(searchText) &&
              !lm.Text.ToLower().Contains(searchText))
            return false;
        }
      }

      return true;
    }

    private void OnMessageCollectorConnectionChanged(ConnectionChangedEventHandlerArgs connectArgs)
    {
      // Every state change updates ShowCtrl through ConnectedToController. An error class not
      // listed below leaves ErrorMessage unchanged.
      ConnectedToController = connectArgs.Connected;
      switch (connectArgs.ErrorClass)
      {
        case ErrorClassification.Empty:
          ErrorMessage = string.Empty;
          break;

        case ErrorClassification.ConnectionLost:
          ErrorMessage = Resources.Strings[
            "BelneVel.Diagnostics.LogViewEditorComponent.CommunicationError"];
          // Only a lost connection also puts text into the status bar.
          StatusBarText = Resources.Strings[
            "BelneVel.Diagnostics.LogViewEditorComponent.CommunicationError"];
          break;

        case ErrorClassification.ServiceNotAvailable:
          ErrorMessage = Resources.Strings[
            "BelneVel.Diagnostics.LogViewEditorComponent.ServiceNotAvailable"];
          break;

        case ErrorClassification.DeviceNotAvailable:
          ErrorMessage = Resources.Strings[
            "BelneVel.Diagnostics.LogViewEditorComponent.DeviceNotAvailable"];
          break;
      }
    }

    private T GetService<T>() where T : class
    {
      // Unlike the public GetService, this asks the base class and throws ServiceNotFoundException
      // when the service is missing or of another type, so the lazy service properties never cache
      // null.
      var serviceObject = base.GetService(typeof(T));
      var service = serviceObject as T;
      if (service == null)
      {
        throw new ServiceNotFoundException();
      }

      return service;
    }

    private void FilterSelectionChanged(object sender, EventArgs e)
    {
      CollectionView.Refresh();
    }

    private ObservableCheckedItemCollection GetMessageSeverities()
    {
      // All five severities start selected, and their names must equal
      // LogMessage.Severity.ToString() for FilterCallback to match them.
      return new ObservableCheckedItemCollection { new CheckedComboBoxItem(MessageSeverity.State.ToString(), true), new CheckedComboBoxItem(MessageSeverity.Quit.ToString(), true), new CheckedComboBoxItem(MessageSeverity.Wait.ToString(), true), new CheckedComboBoxItem(MessageSeverity.Information.ToString(), true), new CheckedComboBoxItem(MessageSeverity.Alarm.ToString(), true) };
    }

    /// <summary>
    /// Takes a batch read by the message collector: system log entries join the system log (and their modules the
    /// module filter), message log entries the message list, where a withdrawal removes the message it withdraws.
    /// </summary>
    private void AddMessages(LogMessageResult result)
    {
      if (result.Source == SystemLogIdentifier)
      {
        foreach (var message in result.Messages)
        {
          systemLogs.Add(message);
          // A module is added on its first appearance and starts selected, so new system log
          // entries are visible by default.
          if (!ModuleFilterList.Cast<CheckedComboBoxItem>().Any(item => item.DisplayName == message.Module))
            ModuleFilterList.Add(new CheckedComboBoxItem(message.Module, true));
        }
        // Progress counts received entries. Once the collector reports no items left, the bar
        // hides and the loading text clears.
        SystemLogProgBarValue += result.Messages.Count;
        if (result.ItemsLeft <= 0)
        {
          SystemLogProgBarVisibility = Visibility.Hidden;
          StatusBarText = string.Empty;
        }
        return;
      }

      foreach (var message in result.Messages)
      {
        if (message.Type == MessageType.Withdraw)
        {
          // A withdrawal removes the first entry with the same number and module. Withdrawing an
          // entry that is not in the list does nothing.
          var withdrawn = messageLogs.FirstOrDefault(m => m.Number == message.Number && m.Module == message.Module);
          if (withdrawn != null)
            messageLogs.Remove(withdrawn);
        }
        else
        {
          messageLogs.Add(new LogMessageViewModel(message, this));
        }
      }

      // Counts are recomputed over the whole list after each batch, so withdrawals are reflected.
      // For example, adding two Info entries and then withdrawing one leaves InfoMesCnt at 1.
      QuitMesCnt = messageLogs.Count(m => m.Type == MessageType.Quitt);
      StateMesCnt = messageLogs.Count(m => m.Type == MessageType.State);
      InfoMesCnt = messageLogs.Count(m => m.Type == MessageType.Info);
      WaitMesCnt = messageLogs.Count(m => m.Type == MessageType.Wait);
      // Any message log batch clears the loading or error text set in OnConnected or by a
      // connection change.
      ErrorMessage = string.Empty;
    }

    private void OnMessagesAvailable(LogMessageResult logMessageResult)
    {
      // Serves as the collector's callback; null batches are ignored.
      if (logMessageResult != null)
      {
        this.AddMessages(logMessageResult);
      }
    }

    /// <summary>
    /// Returns true only when the project downloads, the open command leaves a solution open whose
    /// connection string equals the downloaded path with the project extension, and a controller
    /// with this device's id exists. Any exception yields false.
    /// </summary>
    bool OpenAndActivateProjectFromController(FullDeviceInfo devInfo)
    {
      var deviceInfoFacade = new DeviceInfoFacade(devInfo, CredentialProvider);

      // The previous cursor is restored in finally on every path, the early returns included.
      var lastCursor = Cursor.Current;
      try
      {
        Cursor.Current = Cursors.WaitCursor;
        var loadedFileInfo = LoadProjectFromController(deviceInfoFacade);
        if (loadedFileInfo == null)
        {
          return false;
        }

        var connectionString = loadedFileInfo.FullName;

        OpenCommand.Command.Execute(null, new object[] { connectionString });

        if (!ObjectStore.Solution.IsOpen)
          return false;

        // Confirms that the open solution is the downloaded file: the path with its extension
        // changed to the object store's project extension, compared case-insensitively.
        if (!String.Equals(ObjectStore.Solution.ConnectionString, Path.ChangeExtension(connectionString, ObjectStore.Configuration.ProjectExtension),
          StringComparison.OrdinalIgnoreCase))
          return false;

        var controller = GetControllerToActivate();
        if (controller == null)
          return false;

        ActivateControllerCommand.Command.Execute(null, new object[] { controller });
        return true;
      }
      catch (Exception)
      {
        return false;
      }
      finally
      {
        Cursor.Current = lastCursor;
      }
    }

    internal void Jump(Uri jumpUri)
    {
      // Jumps to ProfinetDeviceDiagMon paths, and jumps whose first parameter names a device proxy
      // in the FDT container, go straight to the UI framework. Other jumps first need the
      // controller's project opened and activated.
      bool navigateToDsl = true;
      string pid = jumpUri.GetParameter(0);
      if (jumpUri.AbsolutePath.ToLowerInvariant().Contains("ProfinetDeviceDiagMon".ToLowerInvariant()))
      {
        navigateToDsl = false;
      }
      if (navigateToDsl && BelneVel.Diagnostics.Extensions.GetDtmProxyByDisplayName(FdtContainer, pid) != null)
      {
        navigateToDsl = false;
      }
      bool navigateDone = false;
      if (navigateToDsl)
      {
        navigateDone = OpenAndActivateProjectFromController(DeviceInfo);
      }
      // In effect: jump unless a project load was needed and failed.
      if ((navigateToDsl && navigateDone) || !navigateToDsl)
      {
        UIFramework.Jump(jumpUri);
      }
    }

    private IDeviceController GetControllerToActivate()
    {
      // Searches the cell's controllers one by one for the identifier of the current DeviceInfo
      // and returns null when none matches.
      var devices = AtomsServices.TheCell.DeviceControllers;
      foreach (var device in devices)
      {
        if (device.Identifier == DeviceInfo.Id)
          return device;
      }
      return null;
    }

    private FileInfo LoadProjectFromController(DeviceInfoFacade deviceInfoFacade)
    {
      try
      {
        // DownloadProject handles its own errors, so exceptions caught here come mainly from
        // querying the projects. They are logged and reported to the user, and null is returned.
        var project = deviceInfoFacade.GetProjects().ActiveProject;
        return DownloadProject(project);
      }
      catch (Exception ex)
      {
        DebugLogger.WriteError(ex);
        MessageLogger.WriteError(
          "Online",
          Resources.Strings[
            "BelneVel.Diagnostics.DiagnosticsComponent.Caption"] + ": " + Resources.Strings[
              "BelneVel.Diagnostics.LogViewEditorComponent.NoProj"],
          string.Empty);
        return null;
      }
    }

    private FileInfo DownloadProject(ProjectInfo projectInfo)
    {
      try
      {
        // The file goes into a fixed subfolder of the default solution directory, named after the
        // project with the extension ".xxx". That extension is replaced by the real one of the
        // downloaded file before the move.
        var directory = Path.Combine(ObjectStoreUI.Configuration.DefaultSolutionDirectory, "Downloaded Projects");
        var fileName = $"{projectInfo.Name}.xxx";
        fileName = Path.Combine(directory, fileName);

        // Rejects a project name that resolves outside the folder, such as one with
        // parent-directory parts. The trailing separator stops a sibling folder that shares the
        // prefix from passing.
        var fullDirectory = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        if (!Path.GetFullPath(fileName).StartsWith(fullDirectory, StringComparison.OrdinalIgnoreCase))
        {
          return null;
        }

        // The user must agree first. The check that follows stops the download when the same
        // project is still open afterwards.
        if (UserAgreesToOpenSolution())
        {
          if (ObjectStore.Solution.IsOpen &&
              String.Compare(ObjectStore.Solution.ConnectionString, Path.ChangeExtension(fileName, ObjectStore.Configuration.ProjectExtension), StringComparison.InvariantCultureIgnoreCase)==0)
          {
            return null;
          }
        }
        else
        {
          return null;
        }

        FileInfo theFileInfo;
        //Download File to local DownLoadedProjects Dir
        using (var deploymentFacade = new DeploymentFacade(DeviceInfo, CredentialProvider))
        {
          // The downloader returns the name of the file it produced, and only its extension is
          // used to build the final name.
          var file = deploymentFacade.DownloadProject(fileName, projectInfo);
          var ext = Path.GetExtension(file);

          var newFileName = Path.ChangeExtension(fileName, ext);
          // Existing files under the final name are deleted first. For deployed-project files, the
          // matching project-extension file is also deleted. A failed delete aborts the download.
          if (!EnsureFileIsFree(newFileName))
          {
            return null;
          }

          //remove project
          var fileExtension = Path.GetExtension(newFileName);
          if ((fileExtension != null) && fileExtension.Contains(objectStore.Configuration.DeployedProjectExtension.Replace(".", string.Empty)) &&
              !EnsureFileIsFree(Path.ChangeExtension(newFileName, ObjectStore.Configuration.ProjectExtension)))
          {
            return null;
          }

          // Renames the download from the ".xxx" name to the name with its real extension.
          new FileInfo(fileName).MoveTo(newFileName);
          theFileInfo = new FileInfo(newFileName);
        }

        return theFileInfo;
      }
      catch (Exception ex)
      {
        DebugLogger.WriteError(ex);
        return null;
      }
    }

    private bool UserAgreesToOpenSolution()
    {
      // With a solution open, the user is asked before it is saved (if dirty) and closed. With
      // none open, the user is asked before one is opened. Cancel returns false.
      if (ObjectStore.Solution.IsOpen)
      {
        if (
          WpfMessageBox.Show(
            Resources.Strings[
              "BelneVel.Diagnostics.LogViewEditorComponent.CloseOpenProjDiag"],
            Resources.Strings[
              "BelneVel.Diagnostics.LogViewEditorComponent.Caption"],
            MessageBoxButton.OKCancel,
            MessageBoxImage.Question)
          == MessageBoxResult.Cancel)
          return false;

        if (ObjectStore.Solution.IsDirty)
          ObjectStore.Solution.Save();

        ObjectStore.Solution.Close();
      }
      else if (WpfMessageBox.Show(
        Resources.Strings[
          "BelneVel.Diagnostics.LogViewEditorComponent.OpenProjDiag"],
        Resources.Strings[
          "BelneVel.Diagnostics.LogViewEditorComponent.Caption"],
        MessageBoxButton.OKCancel,
        MessageBoxImage.Question)
               == MessageBoxResult.Cancel)
        return false;

      // Returns true only when no solution is open afterwards.
      return !ObjectStore.Solution.IsOpen;
    }

    private bool EnsureFileIsFree(string fileName)
    {
      try
      {
        var fileInfo = new FileInfo(fileName);
        if (fileInfo.Exists)
        {
          // Resetting the attributes clears flags such as read-only so the delete can run. A
          // missing file counts as free, and any error is logged and returns false.
          fileInfo.Attributes = FileAttributes.Normal;
          fileInfo.Delete();
        }
      }
      catch (Exception ex)
      {
        DebugLogger.WriteError(ex);
        return false;
      }
      return true;
    }
  }
}
