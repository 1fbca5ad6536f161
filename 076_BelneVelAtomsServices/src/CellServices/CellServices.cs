namespace BelneVel.AtomsServices.CellServices
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;

  using Syritia.ObjectStore.DomainObjects;
  using Syritia.ObjectStore.Model;

  using JetBrains.Annotations;

  using BelneVel.Atoms;
  using BelneVel.Atoms.Device;
  using BelneVel.Atoms.KinematicMachine;
  using BelneVel.Atoms.PhysicalObject;
  using BelneVel.AtomsServices.DeviceControllerServices;
  using BelneVel.AtomsServices.Interfaces.CellServices;
  using BelneVel.AtomsServices.Interfaces.DeviceControllerServices;
  using BelneVel.Contracts.Discovery;
  using BelneVel.CoreUtil.IO;
  using BelneVel.Online;

  /// <summary>
  /// Provides services for a cell and forwards change notifications of its contents.
  /// </summary>
  public class CellServices : ICellServices, IDisposable
  {
    /// <summary>
    /// The cell device controllers.
    /// </summary>
    private readonly IDomainObjectList<IDeviceController> cellDeviceControllers;

    /// <summary>
    /// The device controller services dictionary.
    /// </summary>
    private readonly IDictionary<IDeviceController, IDeviceControllerServices> deviceControllerServicesDict;

    /// <summary>
    /// Every robot controller of this cell is registered for online events in this repository.
    /// </summary>
    private readonly IDeviceWatcher devicesWatcher;

    /// <summary>
    /// Records notification registrations from the notifiers on lists of Physical Object.
    /// </summary>
    private readonly GeometricChangesNotifier geometricChangesNotifier;

    /// <summary>
    /// Get online controllers method delegate.
    /// </summary>
    private readonly Func<IList<IOnlineDeviceController>> getOnlineControllersMethod;

    /// <summary>
    /// The list of networks round team lists.
    /// </summary>
    private readonly List<IDomainObjectList<IRoboTeam>> networksRoboTeams;

    /// <summary>
    /// The physical objects.
    /// </summary>
    private readonly IDomainObjectList<IPhysicalObject> physicalObjects;

    /// <summary>
    /// The robot network.
    /// </summary>
    private readonly IDomainObjectList<IRobotsNetwork> robotsNetworks;

    /// <summary>
    /// The current RobotTeam list dictionary.
    /// </summary>
    private readonly IDictionary<IRobotsNetwork, IList<IRoboTeam>> currentRoboTeamsDict;

    /// <summary>
    /// The cell.
    /// </summary>
    private ICell cell;

    /// <summary>
    /// The current cell name.
    /// </summary>
    private string cellName;

    /// <summary>
    /// The current cell physical objects.
    /// </summary>
    private IList<IPhysicalObject> currentCellPhysicalObjects;

    /// <summary>
    /// The current cell device controllers.
    /// </summary>
    private IList<IDeviceController> currentDeviceControllers;

    /// <summary>
    /// Indicates whether this instance has been disposed.
    /// </summary>
    private bool disposed;

    /// <summary>
    /// Initializes a new instance of the <see cref="CellServices"/> class.
    /// </summary>
    /// <param name="cell">The cell.</param>
    /// <param name="onlineDevices">The online devices.</param>
    public CellServices([NotNull] ICell cell, IOnlineDevices onlineDevices)
    {
      // A null cell is rejected up front because every handler and refresh below reads the cell's
      // lists and name.
      if (cell == null)
      {
        throw new ArgumentNullException("cell");
      }

      this.cell = cell;
      this.cellDeviceControllers = cell.DeviceControllers;
      this.physicalObjects = cell.PhysicalObjects;
      this.cellName = cell.DisplayName;
      // Without online devices there is no watcher, so online-device changes are never observed
      // and no online query method is set.
      if (onlineDevices != null)
      {
        this.devicesWatcher = onlineDevices.AllDeviceWatcher;
        // Kept as a delegate so BeginGetOnlineControllers can run GetOnlineControllers
        // asynchronously through BeginInvoke.
        this.getOnlineControllersMethod = this.GetOnlineControllers;
        this.devicesWatcher.DevicesChangedEvent += this.OnOnlineDevicesChanged;
      }

      // A cell change matters only for its display name, which filters the online devices in
      // GetOnlineControllers.
      cell.ObjectChanged += this.OnCellChanged;
      this.cellDeviceControllers.ListChanged += this.OnCellDeviceControllersListChanged;
      this.physicalObjects.ListChanged += this.OnCellPhysicalObjectsListChanged;
      this.robotsNetworks = this.Cell.RobotNetworks;
      this.robotsNetworks.ListChanged += this.OnRobotsNetworksChanged;

      // These collections must exist before the Refresh calls below, which fill them and attach
      // handlers to their entries.
      this.deviceControllerServicesDict = new Dictionary<IDeviceController, IDeviceControllerServices>();
      // Created with no objects so that nothing is registered yet; RefreshCellPhysicalObjects
      // registers the cell's objects right after.
      this.geometricChangesNotifier = new GeometricChangesNotifier(null);
      this.geometricChangesNotifier.GeometricChanged += this.OnGeometricChanged;

      this.networksRoboTeams = new List<IDomainObjectList<IRoboTeam>>();
      this.currentRoboTeamsDict = new Dictionary<IRobotsNetwork, IList<IRoboTeam>>();
      // The three refreshes take the initial snapshots that later change notifications report as
      // the old state.
      this.RefreshDeviceControllers();
      this.RefreshCellPhysicalObjects();
      // This also raises RoboTeamsChanged once with null arguments while still inside the
      // constructor.
      this.RefreshRoboTeams();
    }

    /// <summary>
    /// Finalizes an instance of the <see cref="CellServices"/> class.
    /// </summary>
    ~CellServices()
    {
      this.Dispose(false);
    }

    /// <summary>
    /// Occurs when [cell active devices changed].
    /// </summary>
    public event EventHandler<ControllerChildsChangedEventArgs<IActiveDevice>> CellActiveDevicesChanged;

    /// <summary>
    /// Occurs when [cell controller components changed].
    /// </summary>
    public event EventHandler<ControllerChildsChangedEventArgs<IControllerComponent>> CellControllerComponentsChanged;

    /// <summary>
    /// Occurs when [DeviceControllersChange].
    /// </summary>
    public event EventHandler<DeviceControllersChangedEventArgs<IDeviceController>> DeviceControllersChanged;

    /// <summary>
    /// Occurs when [geometric list changed].
    /// </summary>
    public event ListChangedEventHandler GeometricChanged;

    /// <summary>
    /// Occurs when the cell has changed its name or the online state of a controller has been changed.
    /// </summary>
    public event EventHandler OnlineControllersChanged;

    /// <summary>
    /// Occurs when a physical object is added or removed from the cell.
    /// </summary>
    public event EventHandler<PhysicalObjectsChangedEventArgs<IPhysicalObject>> PhysicalObjectsChanged;

    /// <summary>
    /// Occurs when [RobotTeamsChange].
    /// </summary>
    public event EventHandler<DomainObjectsListChangedEventArgs<IRoboTeam>> RoboTeamsChanged;

    /// <summary>
    /// Gets the cell associated with this cell services.
    /// </summary>
    public ICell Cell
    {
      get
      {
        return this.cell;
      }
    }

    /// <summary>
    /// Adds the physical object to the cell and sets its display name.
    /// </summary>
    /// <typeparam name="T">A class implementing <see cref="IPhysicalObject"/>.</typeparam>
    /// <param name="displayName">Name of the display.</param>
    /// <param name="physicalObject">The physical object.</param>
    /// <returns>The <paramref name="physicalObject"/>.</returns>
    /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="physicalObject"/> is null.</exception>
    public T AddPhysicalObject<T>(string displayName, T physicalObject) where T : class, IPhysicalObject
    {
      this.VerifyNotDisposed();

      if (physicalObject == null)
      {
        throw new ArgumentNullException("physicalObject");
      }

      // The object returned by Add is the one renamed and cast back to T.
      IPhysicalObject physObj = this.cell.PhysicalObjects.Add(physicalObject);
      physObj.DisplayName = displayName;
      return (T)physObj;
    }

    /// <summary>
    /// Begins the get online controllers.
    /// </summary>
    /// <param name="userCallback">The user callback.</param>
    /// <param name="stateObject">The state object.</param>
    /// <returns>An IAsyncResult that represents the status of operation.</returns>
    public IAsyncResult BeginGetOnlineControllers(AsyncCallback userCallback, object stateObject)
    {
      this.VerifyNotDisposed();
      // The delegate runs GetOnlineControllers on a thread-pool thread; its result and any
      // exception come back through EndGetOnlineControllers.
      return this.getOnlineControllersMethod.BeginInvoke(userCallback, stateObject);
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing,
    /// or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
    }

    /// <summary>
    /// Ends the get online controllers.
    /// </summary>
    /// <param name="result">The result.</param>
    /// <returns>The online controllers of cell services.</returns>
    public IList<IOnlineDeviceController> EndGetOnlineControllers(IAsyncResult result)
    {
      // Rethrows any exception from GetOnlineControllers, including ObjectDisposedException if
      // this instance was disposed before the query ran.
      return this.getOnlineControllersMethod.EndInvoke(result);
    }

    /// <summary>
    /// Get kinematic machines.
    /// </summary>
    /// <returns>Get all kinematic machines.</returns>
    public IEnumerable<IKinematicMachine> GetKinematicMachines()
    {
      this.VerifyNotDisposed();
      // The query is lazy: the disposed check runs only at this call, and the cell's list is read
      // when the result is enumerated.
      return this.physicalObjects.OfType<IKinematicMachine>().Select(physicalObject => physicalObject);
    }

    /// <summary>
    /// Given a motion master, retrieves all motion slaves.
    /// </summary>
    /// <param name="motionMaster">A motion master.</param>
    /// <returns>Motion slaves of a given motion master.</returns>
    public IEnumerable<IKinematicMachine> GetMotionSlaves(IKinematicMachine motionMaster)
    {
      // Only customers that also name this master among their motion masters count as slaves.
      return motionMaster.GetCustomers(typeof(IKinematicMachine)).OfType<IKinematicMachine>().Where(
        m => m.MotionMasters.Contains(motionMaster));
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources
    /// </summary>
    /// <param name="disposing">
    /// Set to <c>true</c> when called from <see cref="Interfaces.CellServices.ICellServices.Dispose"/>.
    /// Set to <c>false</c> when called from the finalizer <see cref="CellServices.Finalize"/>.
    /// </param>
    protected virtual void Dispose(bool disposing)
    {
      // Repeated calls do nothing after the first.
      if (this.disposed)
      {
        return;
      }

      if (disposing)
      {
        // Handlers are detached before anything is disposed, so no event reaches this instance
        // while it is being torn down.
        this.cell.ObjectChanged -= this.OnCellChanged;
        this.cellDeviceControllers.ListChanged -= this.OnCellDeviceControllersListChanged;
        this.physicalObjects.ListChanged -= this.OnCellPhysicalObjectsListChanged;
        this.robotsNetworks.ListChanged -= this.OnRobotsNetworksChanged;
        if (this.devicesWatcher != null)
        {
          this.devicesWatcher.DevicesChangedEvent -= this.OnOnlineDevicesChanged;
        }

        // Detach change notifications from control services and dispose.
        foreach (IDeviceControllerServices controllerServices in this.deviceControllerServicesDict.Values)
        {
          controllerServices.ControllerComponentsChanged -= this.OnCellControllerComponentsChanged;
          controllerServices.ActiveDevicesChanged -= this.OnCellActiveDevicesChanged;
          controllerServices.Dispose();
        }

        // After clearing, a later RefreshDeviceControllers would have nothing left to detach.
        this.deviceControllerServicesDict.Clear();

        // Dispose the notifier for Geometiric changes.
        this.geometricChangesNotifier.GeometricChanged -= this.OnGeometricChanged;
        this.geometricChangesNotifier.Dispose();

        // Robot team lists are detached here, and the networks list is detached above.
        this.DetachLisrChangedEventHandler();

        // Cell returns null from now on.
        this.cell = null;
      }

      // The flag is set even on the finalizer path, where no managed objects are touched.
      this.disposed = true;
    }

    /// <summary>
    /// Raises the DeviceControllersChanged event.
    /// </summary>
    /// <param name="e">Event argumentes sent with this event.</param>
    protected virtual void OnDeviceControllersChanged(DeviceControllersChangedEventArgs<IDeviceController> e)
    {
      var handler = this.DeviceControllersChanged;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the OnlineControllersChanged event.
    /// </summary>
    protected virtual void OnOnlineControllersChanged()
    {
      var handler = this.OnlineControllersChanged;
      if (handler != null)
      {
        handler(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Raises the PhysicalObjectsChanged event.
    /// </summary>
    /// <param name="e">Event argumentes sent with this event.</param>
    protected virtual void OnPhysicalObjectsChanged(PhysicalObjectsChangedEventArgs<IPhysicalObject> e)
    {
      var handler = this.PhysicalObjectsChanged;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Raises the RoboTeamsChanged event.
    /// </summary>
    /// <param name="e">Event argumentes sent with this event.</param>
    protected virtual void OnRoboTeamsChanged(DomainObjectsListChangedEventArgs<IRoboTeam> e)
    {
      var handler = this.RoboTeamsChanged;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Gets the online controllers.
    /// </summary>
    /// <returns>The online controllers of cell services.</returns>
    private IList<IOnlineDeviceController> GetOnlineControllers()
    {
      this.VerifyNotDisposed();

      // Create list with devices that are in production in the current cell.
      var deviceIds = new HashSet<string>();
      // Identifiers of controllers already configured in the cell; matching online devices are
      // left out of the result.
      List<IDeviceController> controllers = this.Cell.DeviceControllers.ToList();
      for (int i = controllers.Count - 1; i >= 0; i--)
      {
        deviceIds.Add(controllers[i].Identifier);
      }

      // Create list with online controllers minus the devices used by controllers in production.
      var onlineControllers = new List<IOnlineDeviceController>();
      // Only devices reporting this cell's name are kept, compared case-insensitively in the
      // current culture, so a device with no cell name never matches.
      foreach (var device in this.devicesWatcher.GetAllDevices())
      {
        if (device.CellName != null
            && device.CellName.Equals(this.cellName, StringComparison.CurrentCultureIgnoreCase)
            && !deviceIds.Contains(device.Id))
        {
          // Each remaining device is wrapped in a new OnlineDeviceController on every call.
          onlineControllers.Add(new OnlineDeviceController(device));
        }
      }

      return onlineControllers;
    }

    /// <summary>
    /// The verification if the instance is not disposed.
    /// </summary>
    private void VerifyNotDisposed()
    {
      if (this.disposed)
      {
        throw new ObjectDisposedException(this.GetType().ToString());
      }
    }

    /// <summary>
    /// Forwards the Cell Active devices change.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e">Event arguments sent with this event.</param>
    private void OnCellActiveDevicesChanged(object sender, ControllerChildsChangedEventArgs<IActiveDevice> e)
    {
      var handler = this.CellActiveDevicesChanged;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Reacts on changes of the cell.
    /// </summary>
    /// <param name="sender">The cell.</param>
    /// <param name="e">The <see cref="Syritia.ObjectStore.Model.ObjectChangedEventArgs"/> instance containing the event data.</param>
    private void OnCellChanged(object sender, ObjectChangedEventArgs e)
    {
      // Other changes to the cell leave the online controller list unaffected.
      if (this.cellName == this.cell.DisplayName)
      {
        // no change
        return;
      }

      this.cellName = this.cell.DisplayName;
      this.OnOnlineControllersChanged();
    }

    /// <summary>
    /// Forwards the Cell ControllerComponents change.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e">Event arguments sent with this event.</param>
    private void OnCellControllerComponentsChanged(object sender, ControllerChildsChangedEventArgs<IControllerComponent> e)
    {
      var handler = this.CellControllerComponentsChanged;
      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Called when [cell device controllers list changed].
    /// </summary>
    /// <param name="sender">The cell.</param>
    /// <param name="e">The <see cref="ListChangedEventArgs"/> instance containing the event data.</param>
    private void OnCellDeviceControllersListChanged(object sender, ListChangedEventArgs e)
    {
      // An item edit leaves the set of controllers unchanged, so no refresh is needed; only a new
      // identifier changes which online devices are excluded.
      if (e.ListChangedType == ListChangedType.ItemChanged)
      {
        if (e.PropertyDescriptor.Name == "Identifier")
        {
          this.OnOnlineControllersChanged();
        }

        return;
      }

      // Any add, remove or reset changes the excluded identifiers, so the online list is signalled
      // before the refresh.
      this.OnOnlineControllersChanged();

      // The old snapshot must be captured before RefreshDeviceControllers replaces it, so the
      // event carries both states.
      var oldControllers = this.currentDeviceControllers;
      this.RefreshDeviceControllers();
      this.OnDeviceControllersChanged(
        new DeviceControllersChangedEventArgs<IDeviceController>(
          e.ListChangedType,
          e.NewIndex,
          e.OldIndex,
          this.Cell,
          oldControllers,
          this.currentDeviceControllers));
    }
    
    /// <summary>
    /// Called when [cell physical objects list changed].
    /// </summary>
    /// <param name="sender">The cell.</param>
    /// <param name="e">The <see cref="ListChangedEventArgs"/> instance containing the event data.</param>
    private void OnCellPhysicalObjectsListChanged(object sender, ListChangedEventArgs e)
    {
      // Same ordering as for controllers: keep the old snapshot, then rebuild the list and the
      // geometric registrations.
      var oldPhysicalObjects = this.currentCellPhysicalObjects;
      this.RefreshCellPhysicalObjects();
      
      this.OnPhysicalObjectsChanged(
        new PhysicalObjectsChangedEventArgs<IPhysicalObject>(
          e.ListChangedType,
          e.NewIndex,
          e.OldIndex,
          this.Cell,
          oldPhysicalObjects,
          this.currentCellPhysicalObjects));
    }
    
    /// <summary>
    /// Called when [geometric list changed].
    /// </summary>
    /// <param name="sender">The physical object or movement description of a kinematic machine of a cell.</param>
    /// <param name="e">
    /// The <see cref="ListChangedEventArgs"/> instance containing the modification data.
    /// </param>
    private void OnGeometricChanged(object sender, ListChangedEventArgs e)
    {
      var handler = this.GeometricChanged;
      if (handler != null)
      {
        // The original sender, the changed geometric list, is passed on rather than this instance.
        handler(sender, e);
      }
    }
    
    /// <summary>
    /// Called when [online devices changed].
    /// </summary>
    /// <param name="sender">Sender of this event.</param>
    /// <param name="e">Event arguments sent with this event.</param>
    private void OnOnlineDevicesChanged(object sender, DevicesChangedEventArgs e)
    {
      if (e.Device == null)
      {
        return;
      }

      // A device that is created or deleted may have belonged to this cell, so those always
      // notify; other changes notify only when the device reports this cell's name.
      if (e.ChangeType == RepositoryChangeType.Delete
          || e.ChangeType == RepositoryChangeType.Create
          || (e.Device.CellName != null && e.Device.CellName.Equals(this.cellName, StringComparison.CurrentCultureIgnoreCase)))
      {
        this.OnOnlineControllersChanged();
      }
    }

    /// <summary>
    /// Event handler for the ListChanged event of active RobotNetworks.
    /// </summary>
    /// <param name="sender">
    /// The source of the event.
    /// </param>
    /// <param name="e">
    /// A <see cref="ListChangedEventArgs"/> that contains the event data.
    /// </param>
    private void OnRobotsNetworksChanged(object sender, ListChangedEventArgs e)
    {
      // Any change to the networks rebuilds all team lists and their handlers.
      this.RefreshRoboTeams();
    }

    /// <summary>
    /// Refreshes the current cell physical objects.
    /// </summary>
    private void RefreshCellPhysicalObjects()
    {
      this.currentCellPhysicalObjects = new List<IPhysicalObject>();
      foreach (var physicalObject in this.Cell.PhysicalObjects)
      {
        this.currentCellPhysicalObjects.Add(physicalObject);
      }

      this.geometricChangesNotifier.RefreshPhysicalObjects(this.currentCellPhysicalObjects);
    }

    /// <summary>
    /// Refreshes the current cell device controllers.
    /// </summary>
    private void RefreshDeviceControllers()
    {
      // Controllers present both before and after keep their existing services and subscriptions.
      this.currentDeviceControllers = new List<IDeviceController>(this.Cell.DeviceControllers);

      // Detach controller change notifications from removed controller services.
      foreach (IDeviceController controller in this.deviceControllerServicesDict.Keys.ToList())
      {
        if (!this.currentDeviceControllers.Contains(controller))
        {
          IDeviceControllerServices controllerServices = this.deviceControllerServicesDict[controller];
          controllerServices.ControllerComponentsChanged -= this.OnCellControllerComponentsChanged;
          controllerServices.ActiveDevicesChanged -= this.OnCellActiveDevicesChanged;
          // The services of a removed controller are disposed here, since this instance owns them
          // once they are added to the dictionary.
          controllerServices.Dispose();
          this.deviceControllerServicesDict.Remove(controller);
        }
      }

      // Add new controller services.
      foreach (IDeviceController controller in this.currentDeviceControllers)
      {
        if (!this.deviceControllerServicesDict.ContainsKey(controller))
        {
          IDeviceControllerServices controllerServices = global::BelneVel.AtomsServices.DeviceControllerServices.DeviceControllerServices.GetInstance(controller);
          controllerServices.ControllerComponentsChanged += this.OnCellControllerComponentsChanged;
          controllerServices.ActiveDevicesChanged += this.OnCellActiveDevicesChanged;
          this.deviceControllerServicesDict.Add(controller, controllerServices);
        }
      }
    }

    /// <summary>
    /// Refreshes the current robot teams of all robot networks of the cell.
    /// </summary>
    private void RefreshRoboTeams()
    {
      // Detach change notifications from standing lists.
      this.DetachLisrChangedEventHandler();
      // Handlers must be detached before the lists are cleared, or the old team lists would keep
      // calling this instance.
      this.networksRoboTeams.Clear();
      this.currentRoboTeamsDict.Clear();

      foreach (var network in this.Cell.RobotNetworks)
      {
        IDomainObjectList<IRoboTeam> roboTeams = network.RoboTeams;
        roboTeams.ListChanged += this.RoboTeamsOnListChanged;
        this.networksRoboTeams.Add(roboTeams);
        // A copy, so a later change can be reported against the state before it.
        this.currentRoboTeamsDict[network] = roboTeams.ToList();
      }

      // Null arguments mean the whole team set was rebuilt; per-list changes come through
      // RoboTeamsOnListChanged with full details.
      this.OnRoboTeamsChanged(null);
    }

    /// <summary>
    /// Detach all robot team list change notification.
    /// </summary>
    private void DetachLisrChangedEventHandler()
    {
      foreach (IDomainObjectList<IRoboTeam> netTeams in this.networksRoboTeams)
      {
        netTeams.ListChanged -= this.RoboTeamsOnListChanged;
      }
    }

    /// <summary>
    /// The change notification handler for changes of any robotics network robot teams lists.
    /// </summary>
    /// <param name="sender">Sender of this event.</param>
    /// <param name="e">Arguments of ListChanged even.</param>
    private void RoboTeamsOnListChanged(object sender, ListChangedEventArgs e)
    {
      var list = sender as IDomainObjectList<IRoboTeam>;
      if (list != null)
      {
        // The list's Context is its owning network and is read through the non-generic list
        // interface.
        var network = list.Context as IRobotsNetwork;
        if (network != null)
        {
          // The stored snapshot is the old state; it is replaced by a new copy before the event is
          // raised.
          var oldRoboTeams = this.currentRoboTeamsDict[network];
          var newRoboTeams = network.RoboTeams.ToList();
          this.currentRoboTeamsDict[network] = newRoboTeams;
          this.OnRoboTeamsChanged(new DomainObjectsListChangedEventArgs<IRoboTeam>(e.ListChangedType, e.NewIndex, e.OldIndex, oldRoboTeams, newRoboTeams));
        }
      }
    }
  }
}
