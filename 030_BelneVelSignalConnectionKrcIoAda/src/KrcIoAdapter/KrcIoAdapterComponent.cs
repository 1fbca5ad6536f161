/*
 * Decides which signal pairs this KRC I/O adapter lets the signal-connection framework join, and
 * loads, saves and extends the adapter's project nodes. For a proposed connection, the public
 * CanConnect pairs the two collections by index. Each pair passes the configured
 * adapter-combination constraints, which are matched against the controller's firmware and product
 * class, and then the private CanConnect tries its validators in a fixed order with
 * validateExisting false. IsConnectionValid rechecks an existing connection with the same
 * validators and validateExisting true. Configuration, adapter combinations and connection logic
 * are cached lazily on first read. TypeLoader exists only after Initialize, and the merge manager
 * factory is registered in it only when startup is completing.
 */
namespace BelneVel.SignalConnection.KrcIoAdapter.KrcIoAdapter
{
  using Syritia.ObjectStore;
  using Syritia.ObjectStore.DomainObjects;
  using Syritia.SignalConnection;
  using Syritia.UIFramework;
  using AtomsServices.Commands;
  using BelneVel.AtomsServices;
  using BelneVel.AtomsServicesInterfaces;
  using BelneVel.CoreUtil.Misc;
  using BelneVel.SignalConnection.Common;
  using BelneVel.SignalConnection.Common.KrcSpecific;
  using BelneVel.SignalConnection.KrcIoAdapter.AAdapter;
  using BelneVel.SignalConnection.KrcIoAdapter.Assistants;
  using BelneVel.SignalConnection.KrcIoAdapter.Configuration;
  using BelneVel.SignalConnection.KrcIoAdapter.Merge.Implementations;
  using BelneVel.SignalConnection.KrcIoAdapter.Merge.Interfaces;
  using System;
  using System.Collections.ObjectModel;
  using System.Collections.Specialized;
  using System.Linq;
  using LandaliaAtoms = BelneVel.Atoms;
  using IService = System.IServiceProvider;

  /// <summary>The KRC IO Adapter system.</summary>
  public class KrcIoAdapterComponent : AAdapter<KrcIoSignal>, IKrcIoAdapter, IAdapterBase, ISignalProvider, IService
  {
    /// <summary>
    /// When this is null, GetMaximumKrcIoOutputConnections falls back to the rule based on the
    /// active controller's firmware.
    /// </summary>
    private readonly IMaximumKrcIoOutputConnections maximumKrcIoOutputConnectionsProvider;

    /// <summary>
    /// Filled on the first read of AdapterCombinations and kept; the setter can replace the cached
    /// array.
    /// </summary>
    private AdapterCombination[] adapterCombinations;

    /// <summary>
    /// Read from the configuration service on the first access of Configuration, then reused.
    /// </summary>
    private Configuration.KrcIoAdapterConfiguration configuration;

    private IConnectionLogic connectionLogic;

    /// <summary>
    /// Explicit value assigned through the internal setter; while it is null, ControllerInfo builds
    /// a fresh wrapper around DeviceController on every read.
    /// </summary>
    private IControllerInfo controllerInfo;

    /// <summary>
    /// Passes null, so the firmware-based maximum applies.
    /// </summary>
    public KrcIoAdapterComponent() : this(null)
    {
    }

    /// <summary>
    /// Lets a fixed provider for the maximum output connection count be supplied instead of the
    /// firmware rule.
    /// </summary>
    internal KrcIoAdapterComponent(IMaximumKrcIoOutputConnections maximumKrcIoOutputConnectionsProvider)
    {
      this.maximumKrcIoOutputConnectionsProvider = maximumKrcIoOutputConnectionsProvider;
    }

    /// <summary>Gets the name of the KrcIoAdapter system.</summary>
    public override string SystemName
    {
      // The static helpers and GetMaximumKrcIoOutputConnections compare provider names against
      // this same literal, so changing it here alone would split the two notions of a KRC signal.
      get { return "KrcIoAdapter"; }
    }

    /// <summary>
    /// Called by the framework when a project (a document) is opened. This method must be implemented for properly handling
    /// the project's data.
    /// </summary>
    /// <param name="uri">
    /// URI that points to the project that is to be opened; the URIs of the single nodes within the project are derived from
    /// this URI.
    /// </param>
    public override void ProjectOpen(Uri uri)
    {
      // The flag is set before loading and cleared afterwards, also when LoadAllNodes throws.
      this.ProjectOpening = true;

      // Notifications stay suppressed while Reset and LoadAllNodes run and are resumed in the
      // finally block.
      this.SuppressEvents();
      this.Reset(false);
      try
      {
        this.LoadAllNodes();
      }
      finally
      {
        this.ResumeEvents();
        this.ProjectOpening = false;
      }
    }

    /// <summary>
    /// Called when a project is saved. Calls the ProjectSave method of core <see cref="T:Syritia.Core.Component" /> class.
    /// </summary>
    /// <param name="uri">
    /// URI that points to the project that is to be saved; the URIs of the single nodes within the project are derived from
    /// this URI.
    /// </param>
    public override void ProjectSave(Uri uri)
    {
      // The base save runs before, and outside, the transaction opened below.
      base.ProjectSave(uri);

      // The value returned here is handed to both CommitTransaction and RollbackTransaction, so
      // the same decision governs how the save is closed.
      var hasTransaction = this.ObjectStore.CurrentTransactionDomain.StartTransactionIf("Saving '" + this.DisplayName + "'");

      try
      {
        this.RootNode.Nodes.SaveResources(this);

        this.ObjectStore.CurrentTransactionDomain.CommitTransaction(hasTransaction);
      }
      catch (Exception error)
      {
        // A failed save is rolled back and logged, not rethrown; Modified is set so the project
        // still counts as unsaved.
        this.ObjectStore.CurrentTransactionDomain.RollbackTransaction(hasTransaction);

        global::BelneVel.CoreUtil.Logging.DebugLogger.WriteError(error);
        this.Modified = true;
      }
    }

    /// <summary>Gets the service object of the specified type.</summary>
    /// <param name="serviceType">An object that specifies the type of service object to get. </param>
    /// <returns>
    /// A service object of type <paramref name="serviceType" />.
    /// </returns>
    /// <exception cref="ArgumentNullException"><paramref name="serviceType" /> is <c>null</c>.</exception>
    public object GetService(Type serviceType)
    {
      object service = null;
      // Before Initialize, TypeLoader is null and only the base provider is asked. A null
      // serviceType skips the container and then throws ArgumentNullException while the base
      // call's argument is evaluated.
      if (serviceType != null && this.TypeLoader != null)
      {
        service = this.TypeLoader.Resolve(serviceType);
      }

      return service ?? base.GetService(
                 serviceType ?? throw new ArgumentNullException(nameof(serviceType)));
    }

    internal AdapterCombination[] AdapterCombinations
    {
      // A missing entry, or one that is not an AdapterCombination array, becomes an empty array
      // that stays cached, so CanConnectAdapterCombination then allows every pair.
      get { return this.adapterCombinations ?? (this.adapterCombinations = (this.ConfigurationService.ReadConfiguration("BelneVel.SignalConnection.AdapterCombinations") as AdapterCombination[] ?? new AdapterCombination[0])); }
      set { this.adapterCombinations = value; }
    }

    /// <summary>
    /// Created in Initialize; null until then.
    /// </summary>
    internal global::BelneVel.CoreUtil.DependencyInjection.IContainer TypeLoader { get; private set; }

    public Configuration.KrcIoAdapterConfiguration Configuration
    {
      get
      {
        if (this.configuration == null)
        {
          // A missing entry throws the "not found" error, and an entry of another type throws the
          // "invalid format" error; once a valid value is cached it is never read again.
          var config = this.ConfigurationService.ReadConfiguration("BelneVel.SignalConnection.KrcIoAdapter.Configuration");

          this.configuration = (config ?? throw new InvalidOperationException("Configuration BelneVel.SignalConnection.KrcIoAdapter.Configuration not found.")) as Configuration.KrcIoAdapterConfiguration;
          if (this.configuration == null)
          {
            throw new InvalidOperationException("Configuration BelneVel.SignalConnection.KrcIoAdapter.Configuration has invalid format.");
          }
        }

        return this.configuration;
      }
    }

    public IConnectionLogic ConnectionLogic
    {
      get
      {
        // Built on first use from SignalConnectionService; the setter lets another implementation
        // be supplied.
        return this.connectionLogic ?? (this.connectionLogic = new ConnectionLogic(this.SignalConnectionService));
      }
      set
      {
        this.connectionLogic = value;
      }
    }

    public IControllerInfo ControllerInfo
    {
      get
      {
        if (this.controllerInfo != null)
        {
          return this.controllerInfo;
        }

        // Not cached: each read creates a new ControllerInfo from the current DeviceController.
        if (this.DeviceController != null)
        {
          return new ControllerInfo(this.DeviceController);
        }

        // Null here makes CanConnectAdapterCombination allow every combination.
        return null;
      }
      internal set
      {
        this.controllerInfo = value;
      }
    }

    public override LandaliaAtoms.Device.ISignalsGroup Storage
    {
      get
      {
        return null;
      }
    }

    /// <summary>
    /// Determines whether a <paramref name="source" /> is allowed to be connected to specified signal
    /// <paramref name="destination" />
    /// </summary>
    /// <param name="source">The source signal collection.</param>
    /// <param name="destination">The destination signal collection.</param>
    /// <param name="errorMessages">The error messages, if there was an error when checking the signals.</param>
    /// <returns>Returns true if both signal can be connected, otherwise false.</returns>
    public override bool CanConnect(
      ReadOnlyCollection<ConnectableSignal> source,
      ReadOnlyCollection<ConnectableSignal> destination,
      StringCollection errorMessages)
    {
      // Signals are paired by position, source[i] with destination[i]; collections of different
      // length are refused, and two empty collections return true.
      var count = source.Count;
      if (count != destination.Count)
      {
        return false;
      }

      for (var i = 0; i < count; i++)
      {
        var from = source[i];
        if (from == null)
        {
          return false;
        }

        var to = destination[i];
        if (to == null)
        {
          return false;
        }

        if (!this.CanConnectAdapterCombination(from, to))
        {
          //connecting these adapters is not allowed
          return false;
        }

        // Continuing here accepts only the current pair; the remaining pairs are still checked.
        if (!this.ConnectionLogic.IsBelneVelAdapter(from) || !this.ConnectionLogic.IsBelneVelAdapter(to))
        {
          //we cannot check for connection rules so let's say it's okay
          continue;
        }

        // Either direction is enough. For an FDT signal in source and a KRC signal in destination,
        // the first call fails the KRC-to-FDT checks, and the reversed call can still pass them.
        if (!this.CanConnect(from, to) && !this.CanConnect(to, from))
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>Determines whether the provided signals can get grouped to a resource.</summary>
    /// <param name="ioSignals">The signals that have to be grouped.</param>
    /// <param name="dataType">
    /// The target data type of the grouped signal or <c>null</c> to let it be calculated by the provided
    /// signals.
    /// </param>
    /// <returns><c>true</c> if the signals can be grouped</returns>
    public override bool CanGroup(ReadOnlyCollection<ConnectableSignal> ioSignals, IecType dataType)
    {
      // A single analog KRC I/O signal blocks grouping; otherwise the base class decides.
      foreach (var ioSignal in ioSignals)
      {
        if (ioSignal.IsAnalogKrcIOSignal())
        {
          return false;
        }
      }

      return base.CanGroup(ioSignals, dataType);
    }
    /// <summary>
    /// The result limits how many non-KRC signals a KRC signal may be connected to. The injected
    /// provider wins; otherwise the active controller's firmware decides.
    /// </summary>
    int GetMaximumKrcIoOutputConnections(ConnectableSignal signal)
    {
      if (this.maximumKrcIoOutputConnectionsProvider != null)
      {
        return this.maximumKrcIoOutputConnectionsProvider.GetMaximumKrcIoOutputConnections(signal);
      }

      var deviceController = this.ActiveDeviceController;
      if (deviceController != null)
      {
        var firmwareVersion = deviceController.FirmwareVersion;
        // The range "[8.6;" starts at 8.6 and has no upper end.
        if (new VersionRangeParser().IsInRange(firmwareVersion, "[8.6;"))
        {
          // Only outputs of this adapter get the configured maximum of 5; inputs and signals of
          // other providers get 1.
          return signal.IOType == IOType.Out && signal.SignalProviderSystemName == "KrcIoAdapter"
                                        ? GetConfiguredMaximumKrcOutConnections()
                                        : 1;
        }
      }

      // With no active controller or with older firmware, the limit is 1.
      return 1;
    }

    /// <summary>Creates the tree item for the instance of the specific adapter.</summary>
    /// <param name="parent">the parent of the created item. If it is the null root node it is ignored.</param>
    /// <param name="storage">the underlying data object.</param>
    /// <returns>the created tree item</returns>
    /// <exception cref="NotSupportedException">Always thrown.</exception>
    public override ATreeItem<KrcIoSignal> CreateTreeItem(ATreeItem<KrcIoSignal> parent, LandaliaAtoms.INamedDomainObject storage)
    {
      throw new NotSupportedException();
    }

    /// <summary>Is called by the framework before file loading in order to perform initialization tasks.</summary>
    public override void Initialize()
    {
      // Base initialization runs first. The container is bound to ComponentFramework, and the
      // factory registration waits for StartupCompleting, so GetService cannot resolve
      // IPlcMergeManagerFactory before then.
      base.Initialize();

      this.TypeLoader = new global::BelneVel.CoreUtil.DependencyInjection.Container(this.ComponentFramework);
      this.ComponentFramework.StartupCompleting += this.StartupCompleting;
    }

    /// <summary>Determines whether the specified connection is valid.</summary>
    /// <param name="source">The source signal.</param>
    /// <param name="destination">The destination signal.</param>
    /// <param name="errorMessages">The error messages in case of undetermined tats.</param>
    /// <returns><c>true</c> if the connection could be established, otherwise <c>false</c></returns>
    public override bool IsConnectionValid(ConnectableSignal source, ConnectableSignal destination, StringCollection errorMessages)
    {
      // Dispatch depends only on provider names and their order. KRC to FDT, KRC to KRC and FDT to
      // FDT are checked as existing connections.
      if (IsKrcFdtConnection(source, destination))
      {
        return this.ValidateKrcFdt(source, destination, true);
      }

      if (IsKrcKrcConnection(source, destination))
      {
        return this.ValidateKrcKrc(source, destination, true);
      }

      // Any other pairing, for example FDT source with KRC destination, counts as valid without
      // further checks.
      return !IsFdtFdtConnection(source, destination) || this.ValidateFdtFdt(source, destination, true);
    }

    internal bool CanConnectAdapterCombination(ConnectableSignal from, ConnectableSignal to)
    {
      var controllerInfo = this.ControllerInfo;
      // No controller information means the constraints cannot be evaluated.
      if (controllerInfo == null)
      {
        // Return "true", because the adapter combinations does not need to be checked. Return
        // "false" would disable the connecting of input- and outputs to any other signal.
        return true;
      }

      // The first constraint naming both providers, in either order, decides; later matches are
      // ignored, and a pair with no matching constraint is allowed.
      foreach (var constraint in this.AdapterCombinations)
      {
        if ((constraint.SignalProvider1 == from.SignalProviderSystemName && constraint.SignalProvider2 == to.SignalProviderSystemName)
          || (constraint.SignalProvider1 == to.SignalProviderSystemName && constraint.SignalProvider2 == from.SignalProviderSystemName))
        {
          if (constraint.Products == null)
          {
            // there are no conditions so connecting is allowed
            return true;
          }

          // An empty Products list refuses the pair. Otherwise the pair is allowed if at least one
          // product matches the controller's firmware version and product class.
          return constraint.Products.Any(product => product.Matches(controllerInfo.FirmwareVersion, controllerInfo.ProductClass));
        }
      }

      return true;
    }

    /// <summary>
    /// With validateExisting true an existing connection is rechecked; with false a proposed
    /// connection is checked, and both signals must come from the FDT adapter.
    /// </summary>
    internal bool ValidateFdtFdt(ConnectableSignal source, ConnectableSignal destination, bool validateExisting)
    {
      if (source == null || destination == null)
      {
        return false;
      }

      // Two inputs or two outputs are never valid.
      if (source.IOType == destination.IOType)
      {
        return false;
      }

      if (validateExisting)
      {
        if (source.IOType == IOType.Out && this.ConnectionLogic.IsSafeFieldbusOutputSignal(source))
        {
          return false;
        }

        if (destination.IOType == IOType.Out && this.ConnectionLogic.IsSafeFieldbusOutputSignal(destination))
        {
          return false;
        }

        // An FDT input feeding an FDT output is invalid once that output has more than one
        // connected signal.
        if (source.IOType == IOType.In && destination.IOType == IOType.Out && this.SignalConnectionService.GetConnectedSignals(destination).Count > 1)
        {
          return false;
        }
      }
      else
      {
        if (source.SignalProviderSystemName != "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter")
        {
          return false;
        }

        if (destination.SignalProviderSystemName != "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter")
        {
          return false;
        }

        // An output that is a safe fieldbus output, or that is already connected to an FDT input
        // or to an output, cannot take a new connection.
        if (source.IOType == IOType.Out)
        {
          if (this.ConnectionLogic.IsSafeFieldbusOutputSignal(source) ||
              this.ConnectionLogic.IsConnectedToFdtInput(source) ||
              this.ConnectionLogic.IsConnectedToOutput(source))
          {
            return false;
          }
        }

        if (destination.IOType == IOType.Out)
        {
          if (this.ConnectionLogic.IsSafeFieldbusOutputSignal(destination) ||
              this.ConnectionLogic.IsConnectedToFdtInput(destination) ||
              this.ConnectionLogic.IsConnectedToOutput(destination))
          {
            return false;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Only a KRC input feeding a KRC output passes. Existing connections need both signals
    /// digital; proposals also need both signals from this adapter and a destination not yet
    /// connected to a KRC signal.
    /// </summary>
    internal bool ValidateKrcKrc(ConnectableSignal source, ConnectableSignal destination, bool validateExisting)
    {
      if (source.IOType != IOType.In)
      {
        return false;
      }

      if (destination.IOType != IOType.Out)
      {
        return false;
      }

      if (validateExisting)
      {
        if (!this.ConnectionLogic.IsDigitalSignal(source) || !this.ConnectionLogic.IsDigitalSignal(destination))
        {
          return false;
        }
      }
      else
      {
        if (source.SignalProviderSystemName != SystemName)
        {
          return false;
        }

        if (destination.SignalProviderSystemName != SystemName)
        {
          return false;
        }

        if (this.ConnectionLogic.IsConnectedToKrc(destination))
        {
          return false;
        }

        if (!this.ConnectionLogic.IsDigitalSignal(source))
        {
          return false;
        }

        if (!this.ConnectionLogic.IsDigitalSignal(destination))
        {
          return false;
        }
      }

      return true;
    }

    /// <inheritdoc />
    protected override void OnStartUpCompleted(object sender, EventArgs e)
    {
      base.OnStartUpCompleted(sender, e);

      // Adds three extra columns whose headers are read from the common resource strings.
      this.CustomColumns.Add(new SymbolTableEntryColumn(this.CommonResourceService.GetString("KrcIoAdapter.SymbolTableEntry")));
      this.CustomColumns.Add(new CalibrationFactorColumn(this.CommonResourceService.GetString("KrcIoAdapter.CalibrationFactor")));
      this.CustomColumns.Add(new ParityColumn(this.CommonResourceService.GetString("KrcIoAdapter.Parity")));
    }

    /// <summary>
    /// Exact, order-sensitive string comparisons: KRC to FDT matches, but FDT to KRC does not,
    /// which is why the public CanConnect tries both directions.
    /// </summary>
    private static bool IsFdtFdtConnection(ConnectableSignal source, ConnectableSignal destination)
    {
      return source.SignalProviderSystemName == "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter" &&
             destination.SignalProviderSystemName == "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter";
    }

    private static bool IsKrcFdtConnection(ConnectableSignal source, ConnectableSignal destination)
    {
      return source.SignalProviderSystemName == "KrcIoAdapter" &&
             destination.SignalProviderSystemName == "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter";
    }

    private static bool IsKrcKrcConnection(ConnectableSignal source, ConnectableSignal destination)
    {
      return source.SignalProviderSystemName == "KrcIoAdapter" &&
             destination.SignalProviderSystemName == "KrcIoAdapter";
    }

    /// <summary>
    /// The display name is set to the system name. The command runs at once, inside whatever
    /// transaction the caller holds.
    /// </summary>
    private void AddSignal(IObjectStore objectStore, LandaliaAtoms.Device.ISignalsGroup parentGroup, string systemName, Syritia.Atom.IecType iecType, Syritia.Atom.IOType ioType)
    {
      var newCommand = new AddSignalDeclarationCommand(objectStore);
      newCommand.IOType = ioType;
      newCommand.IecType = iecType;
      newCommand.SystemName = systemName;
      newCommand.SignalsGroup = parentGroup;
      newCommand.DisplayName = systemName;
      newCommand.Execute();
    }

    /// <summary>
    /// Returns the created group so that signals or further groups can be nested under it.
    /// </summary>
    private global::BelneVel.Atoms.Device.ISignalsGroup AddSignalsGroup(string name, global::BelneVel.Atoms.Device.ISignalsGroup parentGroup, IObjectStore objectStore)
    {
      var newGroupCommand = new AddSignalsGroupCommand(objectStore);
      newGroupCommand.ParentSignalsGroup = parentGroup;
      newGroupCommand.SystemName = name;
      newGroupCommand.DisplayName = name;
      newGroupCommand.Execute();

      return newGroupCommand.CreatedSignalsGroup;
    }

    /// <summary>
    /// The first check that passes accepts the pair. A KRC variable paired with an MP variable, or
    /// a Proconos signal on either side, is accepted before any direction or type rule applies.
    /// </summary>
    private bool CanConnect(ConnectableSignal source, ConnectableSignal destination)
    {
      if (KrcVariablesMpVariablesAssistant.IsKrcVariableMpVariablePair(source, destination))
      {
        return true;
      }

      if (ConnectionHelper.IsProconosSignal(source) || ConnectionHelper.IsProconosSignal(destination))
      {
        return true;
      }

      if (this.ValidateKrcFdt(source, destination, false))
      {
        return true;
      }

      if (this.CanConnectKrcFdtBack(source, destination))
      {
        return true;
      }

      if (this.ValidateFdtFdt(source, destination, false))
      {
        return true;
      }

      if (this.ValidateKrcKrc(source, destination, false))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Accepts a KRC input going to an FDT output only while the input is digital or analog and has
    /// no connections to non-KRC signals. For example, one existing FDT connection gives 1 &gt; 0,
    /// so the pair is refused.
    /// </summary>
    private bool CanConnectKrcFdtBack(ConnectableSignal source, ConnectableSignal destination)
    {
      if (source.SignalProviderSystemName != "KrcIoAdapter")
      {
        return false;
      }

      if (destination.SignalProviderSystemName != "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter")
      {
        return false;
      }

      if (source.IOType != IOType.In || destination.IOType != IOType.Out)
      {
        return false;
      }

      if (!this.ConnectionLogic.IsDigitalSignal(source) && !this.ConnectionLogic.IsAnalogSignal(source))
      {
        return false;
      }

      if (this.HasMoreThanMaxConnectionsWithoutToKrc(source, 0))
      {
        return false;
      }

      return true;
    }

    private int GetConfiguredMaximumKrcOutConnections()
    {
      return 5;
    }

    private LandaliaAtoms.Device.IDeviceController ActiveDeviceController
    {
      // The conditional access gives null when the UI framework service is missing, and the cast
      // gives null when the context value is not a device controller.
      get { return (this.GetService(typeof(IUIFramework2)) as IUIFramework2)?.GetContext("BelneVel.ActiveDeviceController").Value as LandaliaAtoms.Device.IDeviceController; }
    }

    private bool HasMoreThanMaxConnectionsWithoutToKrc(ConnectableSignal signal, int maximumConnectionsCount)
    {
      // Only connections to signals of other providers count, and the comparison is strict. With a
      // maximum of 5, five such connections give false and six give true.
      return this.SignalConnectionService.GetConnectedSignals(signal).Count(connectedSignal => connectedSignal.SignalProviderSystemName != SystemName) > maximumConnectionsCount;
    }

    /// <summary>
    /// Does nothing if CabControl already exists. Otherwise, in one transaction, it creates
    /// CabControl with three subgroups: two DINT PowerDownByPLC signals, DINT outputs Diagnosis.1
    /// to Diagnosis.9, and BOOL inputs E2E7.1 to E2E7.8.
    /// </summary>
    private void InitializeCabControlSignals(IDomainObjectList<LandaliaAtoms.Device.ISignalsGroup> signalGroups)
    {
      var objectStore = this.GetService(typeof(IObjectStore)) as IObjectStore;

      if (signalGroups.Contains("CabControl"))
      {
        return;
      }

      using (var transaction = new OsTrans(objectStore, "AddSignalGroup"))
      {
        var newGroupCommand = new AddSignalsGroupCommand(objectStore);
        // The new group is attached to the controller that owns the signal group list.
        newGroupCommand.DeviceController = signalGroups.Context as LandaliaAtoms.Device.IDeviceController;
        newGroupCommand.SystemName = "CabControl";
        newGroupCommand.DisplayName = "CabControl";
        newGroupCommand.Execute();

        var cabControl = newGroupCommand.CreatedSignalsGroup;

        var group = this.AddSignalsGroup("PowerDownByPLC", cabControl, objectStore);
        this.AddSignal(objectStore, group, "INPowerDownByPLC", Syritia.Atom.IecType.DINT, Syritia.Atom.IOType.In);
        this.AddSignal(objectStore, group, "OUTPowerDownByPLC", Syritia.Atom.IecType.DINT, Syritia.Atom.IOType.Out);

        group = this.AddSignalsGroup("Diagnosis", cabControl, objectStore);
        for (var i = 1; i <= 9; i++)
        {
          this.AddSignal(objectStore, group, "Diagnosis." + i, Syritia.Atom.IecType.DINT, Syritia.Atom.IOType.Out);
        }

        group = this.AddSignalsGroup("E2 & E7 Berechtigung", cabControl, objectStore);
        for (var i = 1; i <= 8; i++)
        {
          this.AddSignal(objectStore, group, "E2E7." + i, Syritia.Atom.IecType.BOOL, Syritia.Atom.IOType.In);
        }

        // EndUpdate is reached only after every command has succeeded; if one throws, the using
        // block disposes the transaction without it.
        transaction.EndUpdate();
      }
    }

    private void LoadAllNodes()
    {
      // Order matters: load, clear the root's nodes, reload resources, then append the CabControl
      // signals.
      this.Load();

      this.RootNode.Nodes.Clear();
      this.RootNode.Nodes.LoadResources(this);

      // the following code is only for development. Re-enable it, if you add a new CAB control signal.
      if (!bool.TryParse(System.Configuration.ConfigurationManager.AppSettings["CreateCabControlSignals"], out var createCabControlSignals))
      {
        // A missing or unparsable setting counts as false, so CabControl signals are created only
        // when the setting reads true.
        createCabControlSignals = false;
      }

      // Without a device controller, no CabControl signals are loaded at all.
      if (this.DeviceController == null)
      {
        return;
      }

      var signalGroups = this.DeviceController.SignalGroups;
      if (!signalGroups.Contains("CabControl") && createCabControlSignals)
      {
        this.InitializeCabControlSignals(signalGroups);
      }

      // Runs whether or not the group was just created here.
      this.RootNode.Nodes.LoadSignalsFromSignalGroup("CabControl", this);
    }

    private void StartupCompleting(object sender, EventArgs e)
    {
      // Registered once per process, when startup is completing.
      this.TypeLoader.Register<IPlcMergeManagerFactory, PlcMergeManagerFactory>().WithLifetime(global::BelneVel.CoreUtil.DependencyInjection.Lifetime.PerProcess);
    }

    /// <summary>
    /// With validateExisting true, an existing connection is rechecked. Mixed directions are valid
    /// only as input to output without multiple connection. For equal directions, a KRC output may
    /// have up to the maximum non-KRC connections, while a KRC input may have any number.
    /// </summary>
    private bool ValidateKrcFdt(ConnectableSignal source, ConnectableSignal destination, bool validateExisting)
    {
      if (validateExisting)
      {
        if (source.IOType != destination.IOType)
        {
          if (source.IOType == IOType.In && destination.IOType == IOType.Out &&
              !this.ConnectionLogic.IsMultipleConnection(source, destination))
          {
            return true;
          }

          return false;
        }
        else
        {
          if (!this.ConnectionLogic.IsDigitalSignal(source) && !this.ConnectionLogic.IsAnalogSignal(source))
          {
            return false;
          }

          if (source.IOType == IOType.Out && this.ConnectionLogic.IsSafeFieldbusOutputSignal(destination))
          {
            return false;
          }

          if (source.IOType == IOType.Out && source.SignalProviderSystemName == "KrcIoAdapter")
          {
            if (this.HasMoreThanMaxConnectionsWithoutToKrc(source, this.GetMaximumKrcIoOutputConnections(source)))
            {
              return false;
            }
          }
          else
          {
            if (source.IOType == IOType.In && source.SignalProviderSystemName == "KrcIoAdapter")
            {
              //KrcIO can connect multiple fieldbus signals
              return true;
            }

            if (this.ConnectionLogic.IsMultipleConnection(source, destination))
            {
              return false;
            }
          }

          return true;
        }
      }
      else
      {
        // For a proposal, the source must be a KRC signal, the destination an FDT signal, and both
        // must have the same direction.
        if (source.SignalProviderSystemName != "KrcIoAdapter")
        {
          return false;
        }

        if (destination.SignalProviderSystemName != "Syritia.SignalConnection.Adapter.Fdt.FdtSignalAdapter")
        {
          return false;
        }

        if (source.IOType != destination.IOType)
        {
          return false;
        }

        if (!this.ConnectionLogic.IsDigitalSignal(source) && !this.ConnectionLogic.IsAnalogSignal(source))
        {
          return false;
        }

        if (destination.IOType == IOType.Out && this.ConnectionLogic.IsConnected(destination))
        {
          return false;
        }

        if (source.IOType == IOType.Out && this.ConnectionLogic.IsSafeFieldbusOutputSignal(destination))
        {
          return false;
        }

        // The threshold is the maximum minus one because the proposed link adds one. With firmware
        // 8.6 or later, a KRC output with 4 FDT links passes (4 > 4 is false), and one with 5 is
        // refused. For an input the maximum is 1, so any existing non-KRC link refuses the
        // proposal.
        if (this.HasMoreThanMaxConnectionsWithoutToKrc(source, this.GetMaximumKrcIoOutputConnections(source) - 1))
        {
          return false;
        }
      }

      return true;
    }
  }
}
