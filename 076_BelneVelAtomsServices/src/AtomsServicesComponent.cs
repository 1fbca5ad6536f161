namespace BelneVel.AtomsServices
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.IO;
  using System.Linq;
  using System.Threading.Tasks;
  using Syritia.Components;
  using Syritia.ObjectStore;
  using Syritia.ObjectStore.DomainObjects;
  using Syritia.ObjectStore.Model;
  using Syritia.UIFramework;
  using BelneVel.AFApplicationCore;
  using BelneVel.Atoms;
  using BelneVel.Atoms.Device;
  using BelneVel.Atoms.KinematicMachine;
  using BelneVel.Atoms.Path;
  using BelneVel.Atoms.PhysicalObject;
  using BelneVel.AtomsServices.AccessRights;
  using BelneVel.AtomsServices.AccessRights.Implementation;
  using BelneVel.AtomsServices.ActionsServices;
  using BelneVel.AtomsServices.CatalogServices;
  using BelneVel.AtomsServices.CellServices;
  using BelneVel.AtomsServices.Commands;
  using BelneVel.AtomsServices.CriticalParameters;
  using BelneVel.AtomsServices.DeviceControllerServices;
  using BelneVel.AtomsServices.DomainObjectAbstraction;
  using BelneVel.AtomsServices.ExtensionMethods;
  using BelneVel.AtomsServices.FeatureAccess;
  using BelneVel.AtomsServices.Interfaces;
  using BelneVel.AtomsServices.Interfaces.CellServices;
  using BelneVel.AtomsServices.Interfaces.CodeGeneration;
  using BelneVel.AtomsServices.Interfaces.CriticalParameters;
  using BelneVel.AtomsServices.Interfaces.DeviceControllerServices;
  using BelneVel.AtomsServices.Interfaces.FileDelete;
  using BelneVel.AtomsServices.Interfaces.FileHistoryManager;
  using BelneVel.AtomsServices.Interfaces.FileWatchers;
  using BelneVel.AtomsServices.Interfaces.MotionNodeServices;
  using BelneVel.AtomsServices.Interfaces.OptionHandling;
  using BelneVel.AtomsServices.Interfaces.PhysicalObjectServices;
  using BelneVel.AtomsServices.Interfaces.ProjectMonitoring;
  using BelneVel.AtomsServices.KinematicMachineServices;
  using BelneVel.AtomsServices.OptionHandling;
  using BelneVel.AtomsServices.OptionHandling.Contracts;
  using BelneVel.AtomsServices.OptionHandling.Contracts.ModifiedFiles;
  using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
  using BelneVel.AtomsServices.OptionHandling.DependencyNode;
  using BelneVel.AtomsServices.OptionHandling.DependencyNode.Interfaces;
  using BelneVel.AtomsServices.OptionHandling.Dependencies;
  using BelneVel.AtomsServices.OptionHandling.FileDelete;
  using BelneVel.AtomsServices.OptionHandling.FileManipulations;
  using BelneVel.AtomsServices.OptionHandling.Logging;
  using BelneVel.AtomsServices.PathServices;
  using BelneVel.AtomsServices.PhysicalObjectServices;
  using BelneVel.AtomsServices.ProjectHistory;
  using BelneVel.AtomsServices.ProjectTemplatesHandling;
  using BelneVel.AtomsServices.PropertiesRootNotification;
  using BelneVel.AtomsServices.Services;
  using BelneVel.AtomsServicesInterfaces;
  using BelneVel.AtomsServicesInterfaces.ActionsServices;
  using BelneVel.AtomsServicesInterfaces.KinematicMachineServices;
  using BelneVel.AtomsServicesInterfaces.PathServices;
  using BelneVel.AtomsServicesInterfaces.PhysicalObjectServices;
  using BelneVel.Common.Configuration;
  using BelneVel.CoreUtil;
  using BelneVel.CoreUtil.DependencyInjection;
  using BelneVel.CoreUtil.IO;
  using BelneVel.CoreUtil.Logging;
  using BelneVel.CoreUtil.Misc;
  using BelneVel.Online;

  /// <summary>
  /// Main component of AtomServices. 
  /// All functionality that should be used by an application must be
  /// query able by implementing an interface and providing a mechanism to query instances for those interfaces (GetService(Type)).
  /// </summary>
  public class AtomsServicesComponent : SyritiaComponent, IAtomsServices, IServiceProvider, IProjectTemplatesManager
  {
    private readonly Dictionary<ICell, ICellServices> cachedCellServices;
    private IActionsServices actionsServices;
    private IObjectStore createProjectObjectStore;
    private IPropertiesRootNotifier notifier;
    private IObjectStore objectStore;
    private IOnlineDevices onlineDevices;
    private PhysicalObjectServices.PhysicalObjectServices physicalObjectsServices;
    private List<IRequiredFile> requiredFiles;
    private ControllerVersionSelector versionSelector;
    private ControllerIoNumberSelector ioNumberSelector;
    private IUIFramework2 uiFramework;
    private readonly ISolutionCleaner solutionCleaner;
    private ControllerSettingsProvider controllerSettingsProvider;
    /// <summary>
    /// Initializes a new instance of the <see cref="AtomsServicesComponent"/> class.
    /// </summary>
    public AtomsServicesComponent()
      : base()
    {
      this.cachedCellServices = new Dictionary<ICell, ICellServices>(2);
      this.solutionCleaner = new SolutionCleaner();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AtomsServicesComponent"/> class.
    /// </summary>
    /// <param name="objectStore">The object store.</param>
    /// <remarks>This constructor is only for unit tests.</remarks>
    public AtomsServicesComponent(IObjectStore objectStore)
      : this()
    {
      this.objectStore = objectStore;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AtomsServicesComponent"/> class.
    /// </summary>
    /// <param name="objectStore">The object store.</param>
    /// <param name="onlineDevices">The instance of IOnlineDevices</param>
    public AtomsServicesComponent(IObjectStore objectStore, IOnlineDevices onlineDevices)
      : this()
    {
      this.objectStore = objectStore;
      this.onlineDevices = onlineDevices;
    }

    /// <summary>
    /// Occurs when [initialize opened solution].
    /// </summary>
    public event EventHandler InitializeOpenedSolution;

    /// <summary>
    /// Gets the local controller.
    /// </summary>
    public IDeviceController LocalDeviceController
    {
      get
      {
        ICell c = TheCell;
        if (c == null)
        {
          return null;
        }

        // The stored local device id is the first key tried; the lookups after it fall back to the
        // computer name, then the computer SID, then a lone controller.
        var localDeviceId = SolutionMetadataManager.GetExtendedInfoField(
          ObjectStore.Solution,
          SolutionMetadataManager.PredefinedFields.LocalDeviceId);

        var dcs = c.DeviceControllers;
        IDeviceController dc = null;
        if (!string.IsNullOrEmpty(localDeviceId))
        {
          // The match ignores case, so an id stored in a different casing than the controller
          // identifier still resolves to the same controller.
          dc = dcs.FirstOrDefault(
            controller => string.Equals(
                controller.Identifier,
                localDeviceId,
                StringComparison.InvariantCultureIgnoreCase));
          // On an installed controller the local controller must carry the computer name, so a
          // match found by a stale stored id is renamed in place. Nothing is renamed when the
          // installation type is Undefined.
          if (
            !ApplicationEnvironment.Current.InstallationType.Equals(KRCInstallationType.Undefined) && dc != null &&
            !string.Equals(localDeviceId,
              SidHelper.ComputerName, StringComparison.InvariantCultureIgnoreCase))
          {
            // For some reason the local device id is wrong and should be corrected promptly.
            dc.Identifier = SidHelper.ComputerName;
          }
        }

        // check if dc available for current pc
        if (dc == null && !ApplicationEnvironment.Current.InstallationType.Equals(KRCInstallationType.Undefined))
        {
          // This fallback runs only on an installed controller and only when the stored id gave no
          // match or was empty.
          var currentComputerName = SidHelper.ComputerName;
          dc = dcs.FirstOrDefault(
            controller => string.Equals(
              controller.Identifier,
              currentComputerName,
              StringComparison.InvariantCultureIgnoreCase));
        }

        if (dc == null && !ApplicationEnvironment.Current.InstallationType.Equals(KRCInstallationType.Undefined))
        {
          // try to get it by current pc sid and rename it by pc name (backwards compatibility)
          var currentComputerSid = SidHelper.GetComputerSID();
          // Older solutions identified the local controller by the computer SID. A match is
          // renamed to the computer name so later lookups succeed through the name step.
          dc = dcs.FirstOrDefault(
            controller => string.Equals(
              controller.Identifier,
              currentComputerSid,
              StringComparison.InvariantCultureIgnoreCase));
          if (dc != null)
          {
            dc.Identifier = SidHelper.ComputerName;
          }
        }

        // With no stored id and exactly one controller, that controller is taken as local
        // regardless of installation type. With a stored id that matched nothing, no controller is
        // chosen, even when the cell has only one.
        if (dc == null && string.IsNullOrEmpty(localDeviceId) && dcs.Count == 1)
        {
          dc = dcs[0];
          // Only a missing identifier is filled in here; an existing identifier is kept even if it
          // differs from the computer name.
          if (dc.Identifier == null)
          {
            dc.Identifier = SidHelper.ComputerName;
          }
        }

        // This writes the resolved identifier back as the stored local device id, so the next read
        // finds it at the first lookup. A controller with a null identifier at this point would
        // throw here.
        if (dc != null && !dc.Identifier.Equals(localDeviceId, StringComparison.InvariantCultureIgnoreCase))
        {
          // local device doesn't match this one - so ensure the value is set - it will be saved on next save
          SolutionMetadataManager.SetExtendedInfoField(
            ObjectStore.Solution,
            SolutionMetadataManager.PredefinedFields.LocalDeviceId,
            dc.Identifier,
            true);
        }

        return dc;
      }
    }

    /// <summary>
    /// Gets the local robot.
    /// </summary>
    public IKinematicMachine LocalRobot
    {
      get
      {
        // This property always returns null; the local robot is never resolved.
        return null;
      }
    }

    /// <summary>
    /// Gets the object store.
    /// </summary>
    /// <value>The object store.</value>
    public IObjectStore ObjectStore
    {
      get
      {
        // The store is fetched from the component framework on first use and cached. A store
        // passed to a constructor is kept and never replaced.
        return this.objectStore ?? (this.objectStore = this.ComponentFramework.GetServiceSafe<IObjectStore>());
      }
    }

    /// <summary>
    /// Gets the properties root changed notifier.
    /// </summary>
    /// <value>The properties root changed notifier.</value>
    public IPropertiesRootNotifier PropertiesRootChanged
    {
      // The notifier is created once against whatever ObjectStore returns at first access.
      get { return this.notifier ?? (this.notifier = new PropertiesRootNotifier(ObjectStore)); }
    }

    /// <summary>
    /// Gets the cell that owns the current module that is being processed - or the first cell if no
    /// module is current.
    /// </summary>
    /// <value>The cell that owns the current module that is being processed - or the first cell if no module is current.</value>
    public ICell TheCell
    {
      // This is recomputed on every access, so repeated uses within one method each query the open
      // solution again.
      get { return GetWorkingCell(ObjectStore); }
    }

    /// <summary>
    /// Creates the cell as a child of the indicated project. Only Projects or Catalogs can contain a cell. 
    /// At the moment, this method allows to create exactly one cell in the solution!
    /// </summary>
    /// <param name="displayName">The display name.</param>
    /// <param name="parent">The parent Composite object where the new cell will be located.</param>
    /// <returns>
    /// The new Cell object.
    /// </returns>
    /// <exception cref="System.ArgumentNullException">If parent is null.</exception>
    /// <exception cref="System.ArgumentException">If parent is not a Project or a Catalog.</exception>
    /// <exception cref="System.InvalidOperationException">If there is already another cell in the final solution.</exception>
    public ICell CreateCell(string displayName, IRoot parent)
    {
      if (parent == null)
      {
        throw new ArgumentNullException("parent", "Nothing is nothing, and it cannot contain anything!");
      }

      if (!(parent is IProject || parent is ICatalog))
      {
        throw new ArgumentException(@"The Cell is the root object, and its parent must be a project or a catalog!", "parent");
      }
      // Only one cell may exist in the working project or catalog. A second call throws even when
      // the new parent is a different root.
      if (TheCell != null)
      {
        throw new InvalidOperationException("A cell already exists in the project.");
      }
      // If AddNew does not produce an ICell, the method returns null and leaves the display name
      // unset.
      var cell = parent.AddNew(typeof(ICell), "Cell") as ICell;
      if (cell != null)
      {
        cell.DisplayName = displayName;
      }

      return cell;
    }

    /// <summary>
    /// Gets the actions services.
    /// </summary>
    /// <returns>An instance of IActionsServices.</returns>
    public IActionsServices GetActionsServices()
    {
      return this.ActionsServices;
    }

    /// <summary>
    /// Gets the active device service.
    /// </summary>
    /// <param name="tcpReference">The TCP reference.</param>
    /// <returns>
    /// An instance of IActiveDeviceService.
    /// </returns>
    public IActiveDeviceService GetActiveDeviceService(ITcpReference tcpReference)
    {
      // A new service is built on each call; nothing is cached per TCP reference.
      return new ActiveDeviceService(tcpReference);
    }

    /// <summary>
    /// Gets the cell services.
    /// </summary>
    /// <param name="cell">The cell.</param>
    /// <param name="checkOnline">if set to <c>true</c> [check online].</param>
    /// <returns>
    /// An instance of ICellServices.
    /// </returns>
    public ICellServices GetCellServices(ICell cell, bool checkOnline)
    {
      // One instance per cell is cached until the solution closes. The checkOnline flag only
      // matters on the first request for a cell; later calls return the cached instance whatever
      // flag they pass.
      lock (this.cachedCellServices)
      {
        ICellServices result;
        if (!this.cachedCellServices.TryGetValue(cell, out result))
        {
          if (checkOnline && OnlineDevices != null)
          {
            result = new CellServices.CellServices(cell, OnlineDevices);
          }
          else
          {
            result = new CellServices.CellServices(cell, null);
          }

          this.cachedCellServices.Add(cell, result);
        }

        return result;
      }
    }

    /// <summary>
    /// Gets the cell services.
    /// </summary>
    /// <param name="cell">The cell.</param>
    public ICellServices GetCellServices(ICell cell)
    {
      // Unlike the overload above, this one always passes the current OnlineDevices, which may be
      // null.
      lock (this.cachedCellServices)
      {
        ICellServices result;
        if (!this.cachedCellServices.TryGetValue(cell, out result))
        {
          result = new CellServices.CellServices(cell, OnlineDevices);
          this.cachedCellServices.Add(cell, result);
        }

        return result;
      }
    }

    public ControllerSettings GetControllerSettings(IDeviceController deviceController)
    {
      return this.ControllerSettingsProvider.GetControllerSettings(deviceController);
    }

    /// <summary>
    /// Gets the device controller services.
    /// </summary>
    /// <param name="controller">The controller.</param>
    /// <returns>An instance of IDeviceControllerServices.</returns>
    public IDeviceControllerServices GetDeviceControllerServices(IDeviceController controller)
    {
      return DeviceControllerServices.DeviceControllerServices.GetInstance(controller);
    }

    /// <summary>
    /// Gets the kinematic machine services.
    /// </summary>
    /// <param name="kinematicMachine">The kinematic machine.</param>
    /// <returns>An instance of IKinematicMachineServices.</returns>
    public IKinematicMachineServices GetKinematicMachineServices(IKinematicMachine kinematicMachine)
    {
      return new KinematicMachineServices.KinematicMachineServices(kinematicMachine, ObjectStore);
    }

    /// <summary>
    /// Gets the latest version.
    /// </summary>
    /// <param name="deviceController">The device controller.</param>
    /// <returns>Representation of the latest version.</returns>
    public string GetLatestVersion(IDeviceController deviceController)
    {
      // The controller type is lower-cased before lookup, so selector keys are expected in lower
      // case. A null type throws here.
      string controllerType = deviceController.ControllerType;
      return this.VersionSelector.GetLatestVersion(controllerType.ToLowerInvariant());
    }

    /// <summary>
    /// Gets the latest version. This overload takes the landalia firmware version into account.
    /// </summary>
    /// <param name="deviceController">The device controller.</param>
    /// <param name="firmwareVersion">The landalia firmware version in String representation.</param>
    /// <returns>Representation of the latest version.</returns>
    /// <exception cref="System.ArgumentException">If no such version is defined in the settings.</exception>
    public string GetLatestVersion(IDeviceController deviceController, string firmwareVersion)
    {
      return this.GetLatestVersion(deviceController.ControllerType, firmwareVersion);
    }

    /// <summary>
    /// Gets the latest version. This overload takes the landalia firmware version into account.
    /// </summary>
    /// <param name="controllerType">The supported landalia controller type string.</param>
    /// <param name="firmwareVersion">The landalia firmware version in String representation.</param>
    /// <returns>Representation of the latest version.</returns>
    /// <exception cref="System.ArgumentException">If no such version is defined in the settings.</exception>
    public string GetLatestVersion(string controllerType, string firmwareVersion)
    {
      // ToLower uses the current culture, unlike the invariant lowering in the other overloads, so
      // the key can differ under cultures with special casing rules.
      return this.VersionSelector.GetLatestVersion(controllerType.ToLower(), firmwareVersion);
    }

    /// <summary>
    /// Gets the latest version.
    /// </summary>
    /// <param name="controllerType">The controller type.</param>
    /// <returns>Representation of the latest version for a given controller type.</returns>
    public string GetLatestVersion(string controllerType)
    {
      return this.VersionSelector.GetLatestVersion(controllerType.ToLowerInvariant());
    }

    /// <summary>
    /// Gets the motion node services.
    /// </summary>
    /// <param name="motionNode">The MotionNode.</param>
    /// <returns>An instance of IMotionNodeServices.</returns>
    public IMotionNodeServices GetMotionNodeServices(IMotionNode motionNode)
    {
      return new MotionNodeServices(this.ObjectStore, motionNode);
    }

    /// <summary>
    /// Gets the path services.
    /// </summary>
    /// <param name="path">The Path.</param>
    /// <returns>An instance of IPathServices.</returns>
    public IPathServices GetPathServices(IPath path)
    {
      return new PathServices.PathServices(this.ObjectStore, path);
    }

    /// <summary>
    /// Gets the physical object services.
    /// </summary>
    /// <returns>An instance of IPhysicalObjectServices.</returns>
    public IPhysicalObjectServices GetPhysicalObjectServices()
    {
      return this.physicalObjectsServices ??
             (this.physicalObjectsServices = new PhysicalObjectServices.PhysicalObjectServices(this.ObjectStore));
    }

    /// <summary>
    /// Gets the required files of the specified device controller.
    /// Required file are based on firmware version and controller type.
    /// </summary>
    /// <param name="deviceController">The device controller instance, including it's firmware version and controller type.</param>
    /// <returns>A list of relative path of the required files.</returns>
    /// <exception cref="ArgumentNullException">deviceController</exception>
    /// <exception cref="ArgumentOutOfRangeException">deviceController</exception>
    public IList<string> GetRequiredFiles(IDeviceController deviceController)
    {
      if (deviceController == null)
      {
        throw new ArgumentNullException("deviceController");
      }

      if (string.IsNullOrEmpty(deviceController.FirmwareVersion))
      {
        throw new ArgumentOutOfRangeException(
          "deviceController", "Controller must have a valid FirmwareVersion");
      }

      // The Version constructor throws FormatException or ArgumentException for text that is not a
      // dotted numeric version, for example "8.x".
      var firmwareVersion = new Version(deviceController.FirmwareVersion);
      return GetRequiredFiles(firmwareVersion, deviceController.ControllerType);
    }

    /// <summary>
    /// Gets a service.
    /// </summary>
    /// <param name="service">The service.</param>
    /// <returns>An instance of a service.</returns>
    /// <exception cref="System.InvalidOperationException">Critical Parameters Manager cannot be accessed prior initialization.</exception>
    public object GetService(Type service)
    {
      // The explicit type checks come first. Only types not matched here fall through to the type
      // loader and then to the base component.
      if (service == typeof(ICommandProvider))
      {
        return CommandProvider.GetInstance(this.ObjectStore);
      }

      if (service == typeof(ICatalogService))
      {
        return CatalogService.GetInstance(this, this.ObjectStore);
      }

      if (service == typeof(IAtomsServices))
      {
        return this;
      }

      if (service == typeof(IProjectTemplatesManager))
      {
        return this;
      }

      if (service == typeof(IFileModelWrapperProvider))
      {
        return FileModelProvider.GetInstance(this, this.ObjectStore);
      }

      if (service == typeof(ISolutionStore))
      {
        return ObjectStoreSolutionStore.GetInstance(this.ObjectStore);
      }

      if (service == typeof(IPropertiesAccessorFactory))
      {
        return PropertiesAccessorFactory.GetInstance(this.ObjectStore);
      }

      if (service == typeof(IDomainObjectAbstractionFactory))
      {
        return DomainObjectAbstractionFactory.GetInstance(this);
      }

      if (service == typeof(IExternalFileProvider))
      {
        return new ExternalFileProvider(ObjectStore);
      }

      if (service == typeof(ITransactionService))
      {
        return new TransactionService(ObjectStore);
      }

      if (service == typeof(IAccessRightsProviderFactory))
      {
        return DefaultAccessRightsProviderFactory.GetInstance(this.ObjectStore);
      }

      if (service == typeof(IAccessRightsManager))
      {
        return AccessRightsManager.GetInstance(this.ObjectStore, this.ComponentFramework);
      }

      if (service == typeof(IProjectHistory))
      {
        return ProjectHistoryHandler.GetInstance(this.ObjectStore);
      }

      if (service == typeof(IProjectMonitoring))
      {
        return ProjectMonitoring.GetInstance();
      }

      if (service == typeof(ICooperationManager))
      {
        return CooperationManager.GetInstance();
      }
      
      if (service == typeof(IDefaultFileProvider))
      {
        // This resolves the catalog service through this same method, so both always come from the
        // same CatalogService.GetInstance call path.
        return DefaultFileProvider.GetInstance(GetService(typeof(ICatalogService)) as ICatalogService);
      }

      if (service == typeof(IKinematicResourcesProvider))
      {
        return KinematicResourcesProvider.GetInstance();
      }

      if (service == typeof(IArchiveFileWatcher))
      {
        return ArchiveFileWatcher.GetInstance(this.ObjectStore);
      }

      if (service == typeof(ICriticalParametersManager))
      {
        // The manager is built by the factory registered in RegisterBasicServices. Before
        // framework startup completes, nothing is registered, so the resolve yields null and this
        // call throws.
        var criticalParametersManager = this.TypeLoader.Resolve<ICriticalParametersManager>();
        if (criticalParametersManager == null)
        {
          throw new InvalidOperationException("Manager cannot be accessed prior initialization.");
        }
        return criticalParametersManager;
      }

      // Services registered in the type loader are resolved once the container has been set up.
      if(service != null && this.TypeLoader != null)
      {
        // TypeLoader is null until Initialize runs; until then this step is skipped and the
        // request goes straight to the base component.
        var service2Return = this.TypeLoader.Resolve(service);
        if (service2Return != null)
        {
          return service2Return;
        }
      }

      return base.GetService(service);
    }

    /// <summary>
    /// Gets all supported versions.
    /// </summary>
    /// <param name="deviceController">The controller type.</param>
    /// <returns>List of all supported versions for a given controller type.</returns>
    public IEnumerable<string> GetSupportedVersions(IDeviceController deviceController)
    {
      string controllerType = deviceController.ControllerType;
      return this.VersionSelector.GetSupportedVersions(controllerType.ToLowerInvariant());
    }

    /// <summary>
    /// Gets all supported IoAddress/value ranges.
    /// </summary>
    /// <param name="deviceController">The controller</param>
    /// <param name="firmwareVersion">The a string representation of the firmware version.</param>
    /// <returns>List of all supported IOAddresses</returns>
    public IEnumerable<int> GetSupportedIoNumbers(IDeviceController deviceController, string firmwareVersion)
    {
      return this.IoNumberSelector.GetSupportedIoNumbers(
        deviceController.ControllerType, firmwareVersion);
    }

    public IDictionary<string, IList<string>> GetAllSupportedVersions()
    {
      return this.VersionSelector.GetAllSupportedVersions();
    }

    /// <summary>
    /// Determines whether the specified device controller is extended.
    /// </summary>
    /// <param name="deviceController">The device controller.</param>
    /// <returns>True if the specified device controller is extended; otherwise, false.</returns>
    /// <exception cref="ArgumentNullException">deviceController</exception>
    public bool IsComplete(IDeviceController deviceController)
    {
      if (deviceController == null)
      {
        throw new ArgumentNullException("deviceController");
      }

      // A controller without a firmware version is never complete. This differs from
      // GetRequiredFiles, which throws in that case.
      if (string.IsNullOrEmpty(deviceController.FirmwareVersion))
      {
        return false;
      }

      Version firmwareVersion;
      try
      {
        // A version string that cannot be parsed is logged and reported as incomplete instead of
        // throwing.
        firmwareVersion = new Version(deviceController.FirmwareVersion);
      }
      catch (Exception e)
      {
        DebugLogger.WriteError(e);
        return false;
      }

      // Firmware below major version 8 counts as complete without any check of files; for example
      // "7.3" returns true at once.
      if(firmwareVersion.Major < 8)
      {
        return true;
      }

      IList<string> filesNotFound;
      // For version 8 and above, every required file for this firmware and controller type must
      // appear among the controller's external files.
      if (AreFilesMissing(
          deviceController, this.GetRequiredFiles(firmwareVersion, deviceController.ControllerType), out filesNotFound))
      {
        // not all required external files were found which is the minimum to be extended
          return false;
      }

      return true;
    }

    bool IAtomsServices.ContainsProperty(IDomainObject domainObject, string propertyName)
    {
      return ContainsProperty(domainObject, propertyName);
    }

    IProperty IAtomsServices.CreateProperty<T>(IDomainObject domainObject, string propertyName, T value)
    {
      return CreateProperty(domainObject, propertyName, value);
    }

    T IAtomsServices.GetPropertyValue<T>(IDomainObject domainObject, string propertyName)
    {
      return GetPropertyValue<T>(domainObject, propertyName);
    }

    /// <summary>
    /// Creates a project based on the provided project template
    /// </summary>
    /// <param name="template">Project template description</param>
    /// <param name="serviceProvider">Service provider</param>
    public void CreateProject(ProjectTemplateDescription template, IServiceProvider serviceProvider)
    {
      // A separate store is used so that building a project from a template leaves the store of
      // the open solution alone. It is created lazily and released at the end of every call.
      if (this.createProjectObjectStore == null)
      {
        this.createProjectObjectStore = CreateNewObjectStore(serviceProvider);
      }

      bool transactionId;
      var useInitialProject = false;
      // If the template ships an initial project file, it is copied to the target name and opened.
      // File.Copy throws if the target already exists, and that exception occurs before the try
      // block.
      if (File.Exists(template.InitialProjectFile))
      {
        File.Copy(template.InitialProjectFile, template.ProjectName);
        this.createProjectObjectStore.Solution.Open(template.ProjectName);
        // When an initial file exists, the transaction starts after the solution is opened; for a
        // blank project it starts before New, so the creation itself falls inside the transaction.
        transactionId = this.createProjectObjectStore.CurrentTransactionDomain.StartTransactionIf("CreateProjectFromTemplate");
      }
      else
      {
        // Create a blank project
        useInitialProject = true;
        transactionId = this.createProjectObjectStore.CurrentTransactionDomain.StartTransactionIf("CreateProjectFromTemplate");
        this.createProjectObjectStore.Solution.New(template.ProjectName);
      }

      try
      {
        // The flag name useInitialProject is true on the blank-project path; the value is passed
        // on as it stands.
        new InitializeSolutionCommand(this.createProjectObjectStore, useInitialProject, true, false).Execute();

        foreach (var action in template.Actions)
        {
          action.Execute(this.createProjectObjectStore, serviceProvider);
        }

        // The version metadata is reset so that the new project does not carry the template's
        // version.
        SolutionMetadataManager.ResetVersion(this.createProjectObjectStore.Solution);
        if (!string.IsNullOrEmpty(template.Image))
        {
          SolutionMetadataManager.SetPreviewImage(this.createProjectObjectStore.Solution, this.CommonResourceService.GetImage(template.Image));
        }

        SolutionMetadataManager.SetSolutionKnownCatalogs(this.createProjectObjectStore.Solution);
        SolutionMetadataManager.SetCreatingTool(this.createProjectObjectStore.Solution);

        // The transaction is committed before Save so that the saved file contains the template
        // actions.
        this.createProjectObjectStore.CurrentTransactionDomain.CommitTransaction(transactionId);
        this.createProjectObjectStore.Solution.Save();
      }
      catch (OperationCanceledException)
      {
        // Actions have been canceled - rethrow to allow calling code to react on canceled creation of project.
        this.createProjectObjectStore.CurrentTransactionDomain.RollbackTransaction(transactionId);
        // On cancellation the half-built file is deleted and the exception is rethrown. The Close
        // below is then skipped, so the temporary store is neither disposed nor cleared here.
        this.createProjectObjectStore.Solution.Close();
        File.Delete(template.ProjectName);
        throw;
      }
      catch (Exception e)
      {
        // Other failures are logged and rolled back, the half-built file is deleted, and the
        // exception is rethrown.
        DebugLogger.WriteError(e);
        this.createProjectObjectStore.CurrentTransactionDomain.RollbackTransaction(transactionId);
        this.createProjectObjectStore.Solution.Close();
        File.Delete(template.ProjectName);
        throw;
      }
      // On success the temporary store is closed, disposed and cleared, so the next call creates
      // a fresh one.
      this.createProjectObjectStore.Solution.Close();
      this.createProjectObjectStore.Dispose();
      this.createProjectObjectStore = null;
    }

    /// <summary>
    /// Creates a project based on the provided project template
    /// </summary>
    /// <param name="template">Project template description</param>
    public void CreateProject(ProjectTemplateDescription template)
    {
      this.CreateProject(template, this);
    }

    /// <summary>
    /// Gets the available templates
    /// </summary>
    /// <returns>List with project template descriptors</returns>
    public IList<ProjectTemplateDescription> GetAvailableTemplates()
    {
      try
      {
        var descriptions = this.ConfigurationService.ReadConfiguration("BelneVel.ProjectTemplateDescriptions");
        // Templates are sorted by their Order value. A missing or malformed configuration,
        // including a failed cast, yields an empty list.
        return ((ProjectTemplateDescription[])descriptions).OrderBy(t => t.Order).ToList();
      }
      catch (Exception e)
      {
        // File might not exist or might be incorrect
        DebugLogger.WriteError(e);
      }

      return new List<ProjectTemplateDescription>();
    }

    /// <summary>
    /// An unavailable component yields null instead of an exception.
    /// </summary>
    public static T GetServiceFromComponent<T>(ISyritiaComponentFramework cf, string componentName) where T : class
    {
      if (!cf.IsComponentAvailable(componentName))
      {
        return default(T);
      }

      return GetServiceFromComponent<T>(cf.GetComponent(componentName));
    }

    /// <summary>
    /// Lookup order: the component itself, then its own GetService, then its site's services. The
    /// first non-null result wins.
    /// </summary>
    public static T GetServiceFromComponent<T>(IComponent component) where T : class
    {
      T result = component as T;
      if (result != null)
      {
        return result;
      }

      IServiceProvider serviceProvider = component as IServiceProvider;
      if (serviceProvider != null)
      {
        result = serviceProvider.GetService(typeof(T)) as T;
        if (result != null)
        {
          return result;
        }
      }

      return (component as SyritiaComponent)?.Site?.GetService(typeof(T)) as T;
    }

    public IOnlineDevices OnlineDevices
    {
      get
      {
        // A device set from the constructor takes precedence. A null result from the framework is
        // not cached, so it is looked up again on the next call.
        if (this.onlineDevices != null)
        {
          return this.onlineDevices;
        }

        if (this.ComponentFramework != null)
        {
          this.onlineDevices = this.ComponentFramework.GetService<IOnlineDevices>();
        }
                    
        return this.onlineDevices;
      }
    }

    internal IList<IRequiredFile> RequiredFiles
    {
      get
      {
        if (this.requiredFiles == null)
        {
          // This is read once and cached; a missing section gives an empty list, so no files are
          // required.
          var config = this.ConfigurationService.ReadConfiguration(
                 RequiredFilesConfiguration.SectionName) as RequiredFilesConfiguration[];
          if (config != null)
          {
            this.requiredFiles = config.OfType<IRequiredFile>().ToList();
          }
          else
          {
            this.requiredFiles = new List<IRequiredFile>();
          }
        }

        return this.requiredFiles;
      }
    }

    /// <summary>
    /// This is set in Initialize; members that use it before then find it null.
    /// </summary>
    internal BelneVel.CoreUtil.DependencyInjection.IContainer TypeLoader { get; private set; }

    internal IUIFramework2 UiFramework
    {
      get
      {
        return this.uiFramework ??
          (this.uiFramework =
           this.GetService(typeof(IUIFramework2)) as IUIFramework2);
      }
    }

    private IActionsServices ActionsServices
    {
      get
      {
        return this.actionsServices ??
          (this.actionsServices = new BelneVel.AtomsServices.ActionsServices.ActionsServices(this.ObjectStore));
      }
    }

    private ControllerIoNumberSelector IoNumberSelector
    {
      get
      {
        if (this.ioNumberSelector == null)
        {
          // The configuration is passed as read, possibly null, and the selector is cached even
          // then, so it is never re-read.
          var config = this.ConfigurationService.ReadConfiguration(
            ControllerIoNumberConfiguration.SectionName) as ControllerIoNumberConfiguration[];
          
          this.ioNumberSelector = new ControllerIoNumberSelector(config);
        }

        return this.ioNumberSelector;
      }
    }

    private ControllerVersionSelector VersionSelector
    {
      get
      {
        if (this.versionSelector == null)
        {
          // This is read once per component lifetime; configuration changes after first use are
          // not picked up.
          var config = this.ConfigurationService.ReadConfiguration(
            ControllerVersionConfiguration.SectionName) as ControllerVersionConfiguration[];
          this.versionSelector = new ControllerVersionSelector(config);
        }

        return this.versionSelector;
      }
    }

    private ControllerSettingsProvider ControllerSettingsProvider
    {
      get
      {
        if (this.controllerSettingsProvider == null)
        {
          var config = this.ConfigurationService.ReadConfiguration(
             ControllerSettingsConfiguration.SectionName) as ControllerSettingsConfiguration[];
          this.controllerSettingsProvider = new ControllerSettingsProvider(config);
        }

        return this.controllerSettingsProvider;
      }
    }

    /// <summary>
    /// Initializes the SyritiaComponent.
    /// </summary>
    public override void Initialize()
    {
      // Registrations are made later, when framework startup is completing, because the
      // option-handling services need the framework to be ready.
      TypeLoader = new BelneVel.CoreUtil.DependencyInjection.Container(ComponentFramework);

      this.ComponentFramework.StartupCompleting += this.OnComponentFrameworkStartupCompleting;
    }

    internal static bool ContainsProperty(IDomainObject domainObject, string propertyName)
    {
      // A null object reports false here, while CreateProperty and GetPropertyValue below would
      // throw on null.
      return domainObject != null && domainObject.ContainsProperty(propertyName);
    }

    internal static IProperty CreateProperty<T>(IDomainObject domainObject, string propertyName, T value)
    {
      return domainObject.CreateProperty<T>(propertyName, value);
    }

    internal static T GetPropertyValue<T>(IDomainObject domainObject, string propertyName)
    {
      return domainObject.GetPropertyValue<T>(propertyName);
    }

    /// <summary>
    /// The working project takes precedence over the working catalog; the first cell found in a
    /// recursive select is returned. If neither is set, or no cell exists, the result is null.
    /// </summary>
    internal static ICell GetWorkingCell(IObjectStore objectStore)
    {
      if (!objectStore.Solution.IsOpen)
      {
        return null;
      }

      IEnumerator<ICell> enumerator = null;
      if (objectStore.Solution.WorkingProject != null)
      {
        enumerator = objectStore.Solution.WorkingProject.Select<ICell>(true).GetEnumerator();
      }
      else if (objectStore.Solution.WorkingCatalog != null)
      {
        enumerator = objectStore.Solution.WorkingCatalog.Select<ICell>(true).GetEnumerator();
      }

      if (enumerator != null && enumerator.MoveNext() && enumerator.Current != null)
      {
        return enumerator.Current;
      }

      return null;
    }

    /// <summary>
    /// Raises the <see cref="InitializeOpenedSolution"/> event.
    /// </summary>
    protected virtual void OnInitializeOpenedSolution()
    {
      this.InitializeOpenedSolution?.Invoke(this, EventArgs.Empty);
    }

    private static bool AreFilesMissing(
      IDeviceController deviceController,
      IList<string> expectedFiles,
      out IList<string> filesNotFound)
    {
      // Both sides are normalised to backslashes and lower case before comparing; for example
      // "R1/Mada/a.dat" matches "r1\mada\a.dat".
      IList<string> localExpectedFiles = new List<string>(expectedFiles.Count);
      foreach (var expectedFile in expectedFiles)
      {
        var converted = expectedFile.Replace('/', '\\').ToLowerInvariant();
        localExpectedFiles.Add(converted);
      }

      foreach (var externalFile in deviceController.ExternalFiles)
      {
        // Each external file removes at most one matching entry, so an expected path listed twice
        // needs two external files.
        var file = externalFile.Manifest.ActionParameter.Replace('/', '\\').ToLowerInvariant();
        if (localExpectedFiles.Contains(file))
        {
          localExpectedFiles.Remove(file);
        }
      }

      filesNotFound = localExpectedFiles;
      return filesNotFound.Count > 0;
    }

    private static void ForceGarbageCollection()
    {
      // Collection runs on a pool thread so that the solution event handlers do not block on
      // finalizers.
      Task.Run(() =>
      {
        GC.Collect();
        GC.WaitForPendingFinalizers();
      });
    }

    /// <summary>
    /// The order matters: orphaned external files are removed before missing ones are added, and
    /// duplicate removal runs after both.
    /// </summary>
    private void CleanUpSolution()
    {
      // First clean the cached mop project files that might come and fix old open solutions only.
      this.solutionCleaner.ClearFileModel(this, this.ObjectStore);

      // Clean the useless external properties of the solution
      this.solutionCleaner.RemoveOrphanedExternalFiles(this.TheCell, this.ObjectStore);

      // Add missing external properties
      this.solutionCleaner.EnsureExternalFilesForAllArchiveFiles(
        this.TheCell,
        this.ObjectStore,
        this.ObjectStore.GetService<ICommandProvider>()?.GetCommand<IAddExternalFileCommand>(this.ObjectStore));

      // Remove extra coupling axis for cells with pra 2.6
      this.solutionCleaner.RemoveExtraAxisCouplings(this.TheCell, this.ObjectStore);

      // Remove multiple external files
      this.solutionCleaner.RemoveMultipleExternalFiles(this.TheCell);

      // Remove orphaned file histories
      this.solutionCleaner.RemoveOrphanedFileHistories(
        this.GetService(typeof(IOrphanedFileHistoryRemover)) as IOrphanedFileHistoryRemover,
        this.TheCell,
        this.ObjectStore);

      // These two calls use the field directly instead of the lazy property; they are reached only
      // after the property has filled the field earlier in this method.
      this.solutionCleaner.EnsureResourceDescriptionEntriesForAllControllers(this.objectStore, this.TheCell?.DeviceControllers);
      this.solutionCleaner.EnsureSupplyVoltagePropertiesForAllControllers(this.objectStore, this.TheCell?.DeviceControllers);
    }

    private IObjectStore CreateNewObjectStore(IServiceProvider serviceProvider)
    {
      var osManager = serviceProvider.GetService(typeof(IObjectStoreManager)) as IObjectStoreManager;
      // Without a store manager, the current store is reused, and CreateProject then closes and
      // disposes it.
      var os = osManager == null ? this.ObjectStore : osManager.Create();

      os.Configuration.DefaultCatalogDirectory = this.ObjectStore.Configuration.DefaultCatalogDirectory;
      os.Configuration.ProjectExtension = this.ObjectStore.Configuration.ProjectExtension;
      os.Configuration.ArchiveType = this.ObjectStore.Configuration.ArchiveType;
      os.Configuration.UseProjectCatalog = this.ObjectStore.Configuration.UseProjectCatalog;
      os.Configuration.CatalogExtension = this.ObjectStore.Configuration.CatalogExtension;

      // Catalogs are registered only when no entry with the same file name exists, so repeated
      // calls do not add duplicates.
      foreach (var registryEntry in this.ObjectStore.CatalogRegistry)
      {
        if (os.CatalogRegistry.FindEntryByFilename(registryEntry.Filename) == null)
        {
          os.CatalogRegistry.Register(registryEntry.Name, registryEntry.Filename, registryEntry.Version, registryEntry.AutomaticUpdate, registryEntry.LoadOnNewSolution);
        }
      }

      return os;
    }

    private IList<string> GetRequiredFiles(Version firmwareVersion, string krcType)
    {
      var requiredFiles = new List<string>();
      var versionParser = new VersionRangeParser();
      var krcTypeParser = new KrcTypeParser();
      foreach (var requiredFile in this.RequiredFiles)
      {
        if (versionParser.IsInRange(firmwareVersion, requiredFile.VersionRange))
        {
          // A file without a controller type range applies to every controller type whose firmware
          // falls in its version range.
          if (requiredFile.KrcTypeRange == null || krcTypeParser.IsInRange(krcType, requiredFile.KrcTypeRange))
          {
            // Use lower-case file names to allow for easier comparison with actual files.
            requiredFiles.Add(requiredFile.Path.ToLowerInvariant());
          }
        }
      }

      return requiredFiles;
    }

    private bool IsSaveSolutionAsContext()
    {
      if (UiFramework != null)
      {
        // A missing context, or one whose value is not a bool, counts as false.
        return (UiFramework.GetContext("BelneVel.SaveSolutionAs")?.Value as bool?) ?? false;
      }

      return false;
    }

    private void OnCatalogRemoved(object sender, CatalogEventArgs e)
    {
      var catalogs = SolutionMetadataManager.GetSolutionKnownCatalogs(this.ObjectStore.Solution);
      // The catalog is matched by display name, ignoring case; an unknown name is ignored.
      var catalog = catalogs.FirstOrDefault(x => x.DisplayName.Equals(e.CatalogName, StringComparison.InvariantCultureIgnoreCase));
      if (catalog == null)
      {
        return;
      }

      catalogs.Remove(catalog);

      SolutionMetadataManager.SetSolutionKnownCatalogs(this.ObjectStore.Solution, catalogs);
    }

    private void OnComponentFrameworkStartupCompleting(object sender, EventArgs e)
    {
      this.RegisterBasicServices();
      this.RegisterOptionHandlingTypes();

      // The handlers are attached once at startup; attaching them again would run each solution
      // event twice.
      this.ObjectStore.Solution.SolutionCreated += this.OnSolutionCreated;
      this.ObjectStore.Solution.SolutionOpened += this.OnSolutionOpened;
      this.ObjectStore.Solution.SolutionOpening += this.OnSolutionOpening;
      this.ObjectStore.Solution.SolutionClosed += this.OnSolutionClosed;
      this.ObjectStore.Solution.SolutionSaving += this.OnSolutionSaving;
      this.ObjectStore.Solution.CatalogRemoved += this.OnCatalogRemoved;
    }

    private void OnSolutionClosed(object sender, EventArgs e)
    {
      FileModelProvider.GetInstance(this, this.ObjectStore).ClearAll();
      if (this.cachedCellServices != null)
      {
        // Cached services are disposed before the cache is cleared, so a reopened solution gets
        // fresh services bound to its cells.
        foreach (var disposable in this.cachedCellServices.Values.OfType<IDisposable>())
        {
          disposable.Dispose();
        }

        this.cachedCellServices.Clear();
      }

      ForceGarbageCollection();
    }

    private void OnSolutionCreated(object sender, SolutionEventArgs e)
    {
      SolutionMetadataManager.SetCreatingTool(this.ObjectStore.Solution);
      // Creating the solution writes the tool metadata and initializes it before subscribers of
      // InitializeOpenedSolution are notified.
      new InitializeSolutionCommand(this.ObjectStore).Execute();
      this.OnInitializeOpenedSolution();
      ForceGarbageCollection();
    }

    private void OnSolutionOpened(object sender, EventArgs e)
    {
      // Controllers are ensured before cleanup, since the cleanup steps read them through TheCell.
      InitializeSolutionCommand.EnsureDacs(this.ObjectStore);
      this.CleanUpSolution();
      this.OnInitializeOpenedSolution();
      ForceGarbageCollection();
    }

    private void OnSolutionOpening(object sender, SolutionCancelEventArgs e)
    {
    }

    private void OnSolutionSaving(object sender, SolutionCancelEventArgs e)
    {
      // During Save As, neither metadata nor the dirty flag is touched.
      if (this.IsSaveSolutionAsContext())
      {
        return;
      }

      SolutionMetadataManager.SetSolutionKnownCatalogs(this.ObjectStore.Solution);

      if (this.ObjectStore.Solution.IsDirty)
      {
        SolutionMetadataManager.UpdateEditingToolVersion(this.ObjectStore.Solution);
        // The dirty flag is reset inside a transaction. Afterwards the transaction history is
        // cleared, so the reset cannot be undone and the earlier edits drop out of undo.
        using (var trans = new OsTrans(this.ObjectStore, "Updating metadata"))
        {
          this.ObjectStore.Solution.IsDirty = false;
          trans.EndUpdate();
        }

        this.ObjectStore.CurrentTransactionDomain.ClearTransactions();
      }
    }

    private void RegisterBasicServices()
    {
      this.TypeLoader.Register<IImageService, ImageService>().WithLifetime(Lifetime.Singleton);
      this.TypeLoader.Register<IArchiveFolderServices, ArchiveFolderServices>().WithLifetime(Lifetime.Singleton);
      this.TypeLoader.Register<IArchiveFileServices, ArchiveFileServices>().WithLifetime(Lifetime.Singleton);
      this.TypeLoader.Register<IProfinetInformationService, ProfinetInformationService>().WithLifetime(Lifetime.Singleton);

      // This is built by a factory on each resolve, without a singleton lifetime. The schema is
      // read from a path relative to the user configuration directory.
      this.TypeLoader.Register<ICriticalParametersManager>(x =>
      {
        var osSchemaPath = Path.Combine(ApplicationEnvironment.Current.KrcUserConfigDirectory, @"..\System\Common\Schemes\CritParams.xsd");
        var accessor = new CriticalParametersAccessor(new FileSystemAccess(), new SchemaValidator(osSchemaPath), ApplicationEnvironment.Current.KrcUserConfigDirectory);
        var factory = new CriticalParametersManagerFactory(this.ConfigurationService, this.ComponentFramework, accessor, this);
        return factory.CreateCriticalParametersManager();
      });      
    }

    private void RegisterOptionHandlingTypes()
    {
      this.TypeLoader.Register<ILegacyDependencyReader>(new LegacyDependencyReader(TheApplication.OptionPackagesPath)).WithLifetime(Lifetime.Singleton);
      this.TypeLoader.Register<IKopFileDependencyReader, KopFileDependencyReader>().WithLifetime(Lifetime.Singleton);
      this.TypeLoader.Register<IDependencyHierarchyWalker, DependencyHierarchyWalker>().WithLifetime(Lifetime.Singleton);
      this.TypeLoader.Register<IOptionCompatibilityAnalyzer, OptionCompatibilityAnalyzer>().WithLifetime(Lifetime.Singleton);
      this.TypeLoader.Register<IFileHistoryManager, FileHistoryManager>().WithLifetime(Lifetime.Singleton);
      this.TypeLoader.Register<IFileManipulationHistoryManager, FileManipulationHistoryManager>().WithLifetime(Lifetime.Singleton);
      this.TypeLoader.Register<IOptionReinstallRecognizer, OptionReinstallRecognizer>().WithLifetime(Lifetime.Singleton);
      this.TypeLoader.Register<IOptionInstructionGenerator, OptionInstructionGenerator>().WithLifetime(Lifetime.Singleton);
      this.TypeLoader.Register<IAddOptionCommandBehavior, AddOptionCommandDefaultBehavior>().WithLifetime(Lifetime.Singleton);
      this.TypeLoader.Register<IOptionInstallationDataGenerator, OptionInstallationDataGenerator>().WithLifetime(Lifetime.Singleton);
      this.TypeLoader.Register<IOptionModifiedFilesProvider, OptionModifiedFilesProvider>().WithLifetime(Lifetime.Singleton);
      this.TypeLoader.Register<IOptionDescriptionDuplicator, OptionDescriptionDuplicator>().WithLifetime(Lifetime.Singleton);
      // The reader is registered as the same instance as the history manager, so this line must
      // stay after the manager's registration.
      this.TypeLoader.Register<IFileManipulationHistoryReader>(this.TypeLoader.Resolve<IFileManipulationHistoryManager>()).WithLifetime(Lifetime.Singleton);
      this.TypeLoader.Register<IOptionFileDeleteProvider, OptionFileDeleteProvider>().WithLifetime(Lifetime.Singleton);
      this.TypeLoader.Register<IOptionHandlingOperationContext, OptionHandlingOperationContext>().WithLifetime(Lifetime.Singleton);
      this.TypeLoader.Register<IDependencyFileInfoBuilder, DependencyFileInfoBuilder>().WithLifetime(Lifetime.Singleton);
      this.TypeLoader.Register<IDependencyFileInformationMatcher, DependencyFileInformationMatcher>().WithLifetime(Lifetime.Singleton);
      this.TypeLoader.Register<IOptionHandlingLogger, OptionHandlingLogger>().WithLifetime(Lifetime.Singleton);
      this.TypeLoader.Register<ITargetFileBlacklistProvider, FileManipulationTargetFileBlacklistProvider>().WithLifetime(Lifetime.Singleton);
      this.TypeLoader.Register<IMovedOptionExternalFilesInR1Handler, MovedOptionExternalFilesInR1Handler>().WithLifetime(Lifetime.Singleton);
      this.TypeLoader.Register<IOptionExternalFileToRemoveFilter, OptionExternalFileToRemoveFilter>().WithLifetime(Lifetime.Singleton);
      this.TypeLoader.Register<IExternalFilesUtilitiesWrapper, ExternalFilesUtilitiesWrapper>().WithLifetime(Lifetime.Singleton);
      this.TypeLoader.Register<IOrphanedFileHistoryRemover, OrphanedFileHistoryRemover>().WithLifetime(Lifetime.Singleton);
    }
  }
}
