namespace BelneVel.ProjectGenerator.Implementation
{
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using Syritia.ObjectStore;
  using Syritia.ObjectStore.DomainObjects;
  using Syritia.ObjectStore.Model;
  using Atoms.Device;
  using Atoms.KinematicMachine;
  using AtomsServices;
  using AtomsServices.Commands;
  using AtomsServices.ExtensionMethods;
  using AtomsServices.Interfaces;
  using AtomsServices.ProjectTemplatesHandling;
  using Contracts.DeviceInfoService;
  using CoreUtil;
  using CoreUtil.ExceptionHandling;
  using CoreUtil.IO;
  using BelneVel.AtomsServicesInterfaces;
  using BelneVel.MadaConfiguration;
  using BelneVel.MadaConfiguration.Connections;
  using BelneVel.MadaConfiguration.Interfaces;
  using BelneVel.WorkVisualCommonUI.PropertyGrid.WorkVisualWrappers;
  using BelneVel.ProjectGenerator.Mappings;
  using DeployTarget = DeploymentPackage.KrcTargetHelper;
  using IUIFramework2 = Syritia.UIFramework.IUIFramework2;

  /// <summary>
  /// The project creator
  /// </summary>
  internal class ProjectCreator : LightWeightService
  {
    /// <summary>
    /// The active device controller context name
    /// </summary>
    internal const string ActiveControllerContextName = "BelneVel.ActiveDeviceController";

    /// <summary>
    /// The atoms services field
    /// </summary>
    private IAtomsServices atomsServices;

    /// <summary>
    /// The catalog service field
    /// </summary>
    private ICatalogService catalogServiceField;

    /// <summary>
    /// The command provider
    /// </summary>
    private ICommandProvider commandProviderField;

    /// <summary>
    /// The fdt creator field
    /// </summary>
    private IFdtProjectCreator fdtCreatorField;

    /// <summary>
    /// Holds the Mada machine catalog service instance. Never use directly! Use
    /// the MachineCatalogService property for retrieving the instance.
    /// </summary>
    private IMachineCatalogService machineCatalogService;

    /// <summary>
    /// The mada factory
    /// </summary>
    private IMadaServicesFactory madaFactory;

    /// <summary>
    /// The object store
    /// </summary>
    private IObjectStore objectStoreField;

    /// <summary>
    /// The visual config creator field
    /// </summary>
    private IToolProjectCreator visualConfigCreatorField;

    /// <summary>
    /// Initializes a new instance of the <see cref="ProjectCreator"/> class.
    /// </summary>
    /// <param name="serviceProvider">The service provider.</param>
    /// <param name="environment">The environment.</param>
    public ProjectCreator(IServiceProvider serviceProvider, IGeneratorEnvironment environment)
        : base(serviceProvider)
    {
      this.Environment = environment;
      this.DomainModules = new DomainModulsRepository();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProjectCreator"/> class.
    /// This constructor is used for unit testing.
    /// </summary>
    /// <param name="serviceProvider">The service provider.</param>
    /// <param name="environment">The environment.</param>
    /// <param name="fdtProjectCreator">The FDT project creator.</param>
    internal ProjectCreator(IServiceProvider serviceProvider, IGeneratorEnvironment environment, IFdtProjectCreator fdtProjectCreator)
      : this(serviceProvider, environment)
    {
      this.fdtCreatorField = fdtProjectCreator;
    }

    /// <summary>
    /// Gets the domain modules.
    /// </summary>
    /// <value>The domain modules.</value>
    public IDictionary<string, BelneVel.Atoms.INamedDomainModule> DomainModules { get; }

    /// <summary>
    /// Gets the environment.
    /// </summary>
    /// <value>The environment.</value>
    public IGeneratorEnvironment Environment { get; }

    /// <summary>
    /// Gets the object store.
    /// </summary>
    /// <value>The object store.</value>
    public IObjectStore ObjectStore => this.objectStoreField ?? (this.objectStoreField = BelneVel.AtomsServices.AtomModelExtensions.GetService<IObjectStore>(ServiceProvider));

    /// <summary>Gets the FDT project creator.</summary>
    /// <value>The FDT project creator.</value>
    internal IFdtProjectCreator FdtProjectCreator => this.fdtCreatorField ?? (this.fdtCreatorField = this.GetFdtCreator());

    /// <summary>
    /// Gets the project path.
    /// </summary>
    /// <value>The project path.</value>
    protected string ProjectPath { get; private set; }

    /// <summary>
    /// Gets the solution.
    /// </summary>
    /// <value>The solution.</value>
    protected ISolution Solution { get; private set; }

    /// <summary>
    /// Gets the atoms services.
    /// </summary>
    /// <value>The atoms services.</value>
    private IAtomsServices AtomsServices => this.atomsServices ?? (this.atomsServices = BelneVel.AtomsServices.AtomModelExtensions.GetService<IAtomsServices>(ServiceProvider));

    /// <summary>
    /// Gets the catalog service.
    /// </summary>
    /// <value>The catalog service.</value>
    private ICatalogService CatalogService => this.catalogServiceField ?? (this.catalogServiceField = BelneVel.AtomsServices.AtomModelExtensions.GetService<ICatalogService>(ServiceProvider));

    /// <summary>
    /// Gets the command provider.
    /// </summary>
    /// <value>The command provider.</value>
    private ICommandProvider CommandProvider => this.commandProviderField ?? (this.commandProviderField = BelneVel.AtomsServices.AtomModelExtensions.GetService<ICommandProvider>(ServiceProvider));

    /// <summary>
    /// Gets the machine catalog service.
    /// </summary>
    /// <value>The machine catalog service.</value>
    private IMachineCatalogService MachineCatalogService =>
        this.machineCatalogService ?? (this.machineCatalogService = BelneVel.AtomsServices.AtomModelExtensions.GetService<IMachineCatalogService>(ServiceProvider));

    /// <summary>
    /// Gets the mada factory.
    /// </summary>
    /// <value>The mada factory.</value>
    private IMadaServicesFactory MadaFactory => this.madaFactory ?? (this.madaFactory = BelneVel.AtomsServices.AtomModelExtensions.GetService<IMadaServicesFactory>(ServiceProvider));

    /// <summary>
    /// Adds the catalog.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns>Syritia.ObjectStore.Model.ICatalog.</returns>
    public ICatalog AddCatalog(string name)
    {
      return this.AddCatalog(this.Environment.CatalogPath, name);
    }

    /// <summary>
    /// Adds the catalog.
    /// </summary>
    /// <param name="catalogPath">The catalog path.</param>
    /// <param name="name">The name.</param>
    /// <returns>Syritia.ObjectStore.Model.ICatalog.</returns>
    public ICatalog AddCatalog(string catalogPath, string name)
    {
      // Builds root/catalogPath/name with the catalog extension; for example "Cat", "Robots" and
      // root "C:\Gen" give "C:\Gen\Cat\Robots" plus that extension, normalized to a full path.
      var tempCatalogPath = Path.Combine(catalogPath, name);
      tempCatalogPath = Path.ChangeExtension(tempCatalogPath, this.CatalogService.GetCatalogExtension());
      tempCatalogPath = Path.Combine(this.Environment.RootPath, tempCatalogPath);
      tempCatalogPath = Path.GetFullPath(tempCatalogPath);
      try
      {
        return this.CatalogService.AddCatalog(tempCatalogPath);
      }
      catch (Exception e)
      {
        // The error is logged with the resolved path and the exception is rethrown unchanged.
        LogHelper.WriteError("Exception from type {0} while adding catalog {1}: {2}", 6, e.GetType(), tempCatalogPath, e.Message);
        throw;
      }
    }

    /// <summary>
    /// Adds the COM DTM.
    /// </summary>
    /// <param name="actionDescription">The action description.</param>
    public void AddComDTM(BelneVel.ProjectGenerator.Action.AddComDTMAction actionDescription)
    {
      this.FdtProjectCreator?.AddComDtm(actionDescription);
    }

    /// <summary>
    /// Adds the controller component.
    /// </summary>
    /// <param name="addControllerComponentAction">The add controller component action.</param>
    /// <exception cref="ArgumentException">
    /// DeviceControllerNotKnown
    /// or
    /// Parent of Machine is not an IDeviceController.
    /// </exception>
    /// <exception cref="ProjectGeneratorException"></exception>
    /// <exception cref="MessageHelper.CreateException">CatalogElementNotFound -&gt;  + addControllerComponentAction.Name</exception>
    public void AddControllerComponent(BelneVel.ProjectGenerator.Action.AddControllerComponentAction addControllerComponentAction)
    {
      if (!this.DomainModules.ContainsKey(addControllerComponentAction.ParentElement))
      {
        throw new ArgumentException("DeviceControllerNotKnown");
      }

      if (!(this.DomainModules[addControllerComponentAction.ParentElement] is IDeviceController parentDeviceController))
      {
        throw new ArgumentException("Parent of Machine is not an IDeviceController");
      }

      // Components already present, for example defaults kept by the synchronization step, make
      // this action a no-op.
      if (parentDeviceController.ControllerComponents.Contains(((ElementMapping)addControllerComponentAction.Mapping).CatalogElement))
      {
        // If controller component is already part of controller, do nothing here, it is fine
        return;
      }

      if (!this.CatalogService.ContainsCatalog(addControllerComponentAction.Catalog))
      {
        this.AddCatalog(addControllerComponentAction.Catalog);
      }

      if (!(this.CatalogService.GetElement<IControllerComponent>(addControllerComponentAction.Name, addControllerComponentAction.Catalog) is IControllerComponent controllerComponent))
      {
        throw MessageHelper.CreateException(ExceptionSource.DomainModelError, ProjectGeneratorErrorCode.CatalogElementNotFound, addControllerComponentAction.Name);
      }

      var addComponentCommand = this.CommandProvider.GetCommand<IAddControllerComponentCommand>();
      addComponentCommand.Execute(parentDeviceController, controllerComponent);
    }

    /// <summary>
    /// Adds the device controller.
    /// </summary>
    /// <param name="action">The action.</param>
    /// <param name="orderedActionDescriptions">
    /// Describes all actions ordered in the order they are executed
    /// </param>
    public void AddDeviceController(BelneVel.ProjectGenerator.Action.AddDeviceControllerAction action, IEnumerable<BelneVel.ProjectGenerator.Action.ActionDescription> orderedActionDescriptions)
    {
      if (!this.CatalogService.ContainsCatalog(action.Catalog))
      {
        this.AddCatalog(action.Catalog);
      }

      var cacheName = string.Empty;
      if (action.Mapping.Parameters.TryGetValue("RobotCatalogName", out cacheName) && !this.CatalogService.ContainsCatalog(cacheName))
      {
        this.AddCatalog(KinematicCatalog.ToAvailableKCatCatalog(cacheName));
      }

      // When FirmwareType is missing or empty the created exception is not thrown, so execution
      // continues with firmwareType null or empty and no "V" prefix is applied.
      if (!action.KssMapping.Parameters.TryGetValue("FirmwareType", out var firmwareType) || firmwareType == string.Empty)
      {
        MessageHelper.CreateException(ExceptionSource.ConfigurationError, ProjectGeneratorErrorCode.MappingParameterNotFound, "FirmwareType");
      }

      var preName = string.Empty;
      // A VSS firmware type selects the catalog element whose name carries a "V" prefix; for
      // example Name "KRC4" becomes model "VKRC4".
      if (string.Compare(firmwareType, "VSS", StringComparison.CurrentCultureIgnoreCase) == 0)
      {
        preName = "V";
      }

      var modelName = preName + action.Name;

      if (!(this.CatalogService.GetElement<IDeviceController>(modelName, action.Catalog) is IDeviceController deviceControllerCatalogElement))
      {
        throw MessageHelper.CreateException(ExceptionSource.ConfigurationError, ProjectGeneratorErrorCode.CatalogElementNotFound, action.Catalog, action.Name);
      }

      var addDeviceCommand = this.CommandProvider.GetCommand<IAddDeviceControllerToCellCommand>();
      addDeviceCommand.OriginalDeviceController = deviceControllerCatalogElement;
      ((ICommand)addDeviceCommand).Execute();

      addDeviceCommand.DeviceController.FirmwareVersion = action.FirmwareVersion;
      addDeviceCommand.DeviceController.SerialNumber = action.SerialNumber;
      // The identifier is reset to an empty GUID string until SetTargetDevice assigns the real
      // device identity.
      addDeviceCommand.DeviceController.Identifier = Guid.Empty.ToString();
      // Keyed by the action id; later actions find the controller through this id as their
      // ParentElement, and GetDeviceController expects it under the key "Controller" (keys are
      // case-insensitive).
      this.DomainModules[action.Id] = addDeviceCommand.DeviceController;

      // Must run right after the controller is created and before any AddControllerComponent
      // action executes, because it disables those actions whose component already came with the
      // controller.
      this.SyncronizeDefaultControllerControllerComponents(addDeviceCommand.DeviceController.ControllerComponents, orderedActionDescriptions);

      var uiContextService = BelneVel.AtomsServices.AtomModelExtensions.GetService<IUIFramework2>(ServiceProvider);
      if (uiContextService != null)
      {
        uiContextService.GetContext(ActiveControllerContextName).Value = addDeviceCommand.DeviceController;
      }

      // Reading FdtProjectCreator creates and initializes the FDT project on first access, so this
      // check also triggers that creation.
      if (this.FdtProjectCreator != null)
      {
        this.FdtProjectCreator.Controller = addDeviceCommand.DeviceController;
      }

      // The visual config creator is only informed when it already exists; this method never
      // creates it.
      if (this.visualConfigCreatorField != null)
      {
        this.visualConfigCreatorField.Controller = addDeviceCommand.DeviceController;
      }
    }

    /// <summary>
    /// Adds the ethercat COM DTM.
    /// </summary>
    /// <param name="actionDescription">The action description.</param>
    public void AddEthercatComDTM(BelneVel.ProjectGenerator.Action.AddEthercatComDTMAction actionDescription)
    {
      this.FdtProjectCreator?.AddEthercatComDtm(actionDescription);
    }

    /// <summary>
    /// Adds the ethercat DTM.
    /// </summary>
    /// <param name="actionDescription">The action description.</param>
    public void AddEthercatDTM(BelneVel.ProjectGenerator.Action.AddEthercatDeviceDTMAction actionDescription)
    {
      this.FdtProjectCreator?.AddEthercatDTM(actionDescription);
    }

    /// <summary>
    /// Adds an external file to the controller.
    /// </summary>
    /// <param name="actionDescription">The action description.</param>
    public void AddExternalFile(BelneVel.ProjectGenerator.Action.AddExternalFileAction actionDescription)
    {
      var externalFilehCommand = this.CommandProvider.GetCommand<IAddExternalFileCommand>();
      // The indexer throws KeyNotFoundException when the parent element was never added.
      var controller = this.DomainModules[actionDescription.ParentElement];
      // Files that already exist at the target are overwritten.
      externalFilehCommand.OverwriteExisting = true;
      foreach (var fileName in actionDescription.FileNames)
      {
        var outputPath = fileName.Key;
        var inputPath = fileName.Value;
        // The element type is derived from the target path and its file name.
        var elementType = DeployTarget.GetElementType(outputPath, Path.GetFileName(outputPath)).ToString();
        BelneVel.Atoms.Device.ExternalFileManifest fileManifest = new BelneVel.Atoms.Device.ExternalFileManifest()
        {
          Action = "Copy",
          ActionParameter = outputPath,
          ElementType = elementType,
          AdditionType = Atoms.Device.ExternalFileAdditionType.Always
        };
        externalFilehCommand.Execute(controller, fileManifest, new FileInfo(inputPath), outputPath);
      }
    }

    /// <summary>
    /// Adds the kinematic machine.
    /// </summary>
    /// <param name="addKinematicMachineAction">The add kinematic machine action.</param>
    /// <exception cref="ArgumentException">
    /// DeviceControllerNotKnown
    /// or
    /// Parent of Machine is not an IDeviceController.
    /// </exception>
    /// <exception cref="ProjectGeneratorException"></exception>
    /// <exception cref="MessageHelper.CreateException">CatalogElementNotFound -&gt;  + addKinematicMachineAction.Name</exception>
    public void AddKinematicMachine(BelneVel.ProjectGenerator.Action.AddKinematicMachineAction addKinematicMachineAction)
    {
      if (!this.DomainModules.ContainsKey(addKinematicMachineAction.ParentElement))
      {
        throw new ArgumentException("DeviceControllerNotKnown");
      }

      if (!(this.DomainModules[addKinematicMachineAction.ParentElement] is IDeviceController parentDeviceController))
      {
        throw new ArgumentException("Parent of Machine is not an IDeviceController");
      }

      if (!(this.FindKinematicMachine(addKinematicMachineAction) is IKinematicMachine kinematicMachine))
      {
        throw MessageHelper.CreateException(ExceptionSource.DomainModelError, ProjectGeneratorErrorCode.CatalogElementNotFound, addKinematicMachineAction.Name);
      }

      var kinematicMachineWrapper = new KinematicMachineWrapper(kinematicMachine);

      LogHelper.WriteInfo(
        "Successfully added kinematic machine '{0}, {1}V' from catalog '{2}', Version {3}",
        5,
        kinematicMachine.Name,
        kinematicMachine.GetSupplyVoltage(),
        kinematicMachineWrapper.CatalogName,
        kinematicMachineWrapper.CatalogVersion);

      var addPhysicalObjectCommand = this.CommandProvider.GetCommand<IAddPhysicalObjectToCellCommand>();
      addPhysicalObjectCommand.Execute(kinematicMachine);

      // The catalog machine is only a template; the cell copy returned by the command is the one
      // assigned to the controller.
      if (addPhysicalObjectCommand.PhysicalObject is IKinematicMachine addedKinematicMachine)
      {
        string serialNumber;

        // The ContainsKey test is redundant with TryGetValue but harmless; a missing parameter
        // leaves the catalog serial number untouched.
        if (addKinematicMachineAction.Mapping.Parameters != null
          && addKinematicMachineAction.Mapping.Parameters.ContainsKey("SerialNumber")
          && addKinematicMachineAction.Mapping.Parameters.TryGetValue("SerialNumber", out serialNumber)
          && serialNumber != null)
        {
          // Leading zeros are stripped; for example "000123" becomes "123".
          addedKinematicMachine.SerialNumber = serialNumber.TrimStart('0');
        }

        var addKinematicMachinesToCellCommand = this.CommandProvider.GetCommand<IAddKinematicMachinesToControllerCommand>();
        addKinematicMachinesToCellCommand.Execute(parentDeviceController, addedKinematicMachine);
      }
    }

    /// <summary>
    /// Completes the project.
    /// </summary>
    /// <p>
    /// This methods adds missing controller components (does not breaks, ..).
    /// </p>
    /// <param name="completeControllerComponentsAction">The complete controller components action.</param>
    public void CompleteProject(BelneVel.ProjectGenerator.Action.CompleteProjectAction completeControllerComponentsAction)
    {
      if (!this.DomainModules.ContainsKey(completeControllerComponentsAction.ParentElement))
      {
        throw new ArgumentException("DeviceControllerNotKnown");
      }

      if (!(this.DomainModules[completeControllerComponentsAction.ParentElement] is IDeviceController controller))
      {
        throw new ArgumentException("Parent of Machine is not an IDeviceController");
      }

      if (!this.CatalogService.ContainsCatalog("LandaliaControllers"))
      {
        this.AddCatalog("LandaliaControllers");
      }

      var proposedControllerComponents = this.GetControllerComponentsToAdd(controller).ToList();
      foreach (var proposedComponent in proposedControllerComponents)
      {
        this.CommandProvider.GetCommand<IAddControllerComponentCommand>().Execute(controller, proposedComponent);
        LogHelper.WriteInfo("   Successfully added Controller Component: {0}", -1, proposedComponent);
      }
    }

    /// <summary>
    /// Deletes the controller component.
    /// </summary>
    /// <param name="componentToDelete">The component to delete.</param>
    public void DeleteControllerComponent(IControllerComponent componentToDelete)
    {
      var objectStore = BelneVel.AtomsServices.AtomModelExtensions.GetService<IObjectStore>(ServiceProvider);
      var commandServiceLocal = this.CommandProvider.GetCommand<IDeleteControllerComponentCommand>(objectStore);
      commandServiceLocal.Execute(componentToDelete);
    }

    /// <summary>
    /// Registers the option.
    /// </summary>
    /// <param name="actionDescription">The action description.</param>
    /// <exception cref="ArgumentException">Parent element unknown!</exception>
    /// <exception cref="System.ArgumentException">Parent of Machine is not an IDeviceController</exception>
    /// <exception cref="BelneVel.ProjectGenerator.ProjectGeneratorException">
    /// cancel adding controller,  - Option Mapping does not have valid parameters! Parameter list is null.
    /// or
    /// cancel adding controller,  - Option Mapping does not have valid parameters! RegistryKey or version not defined.
    /// </exception>
    public void RegisterOption(BelneVel.ProjectGenerator.Action.RegisterOptionAction actionDescription)
    {
      if (!this.DomainModules.ContainsKey(actionDescription.ParentElement))
      {
        throw new ArgumentException("Parent element unknown!");
      }

      var parentDeviceController = this.DomainModules[actionDescription.ParentElement] as IDeviceController;
      if (parentDeviceController == null)
      {
        throw new ArgumentException("Parent of Machine is not an IDeviceController");
      }

      if (actionDescription.Mapping.Parameters == null)
      {
        throw MessageHelper.CreateException(ExceptionSource.ConfigurationError, ProjectGeneratorErrorCode.MappingParameterNotFound, "Option Mapping does not have valid parameters! Parameter list is null.");
      }

      // A missing key yields null, which the emptiness check below treats the same as an empty
      // value.
      actionDescription.Mapping.Parameters.TryGetValue("RegistryKey", out var registryKey);
      actionDescription.Mapping.Parameters.TryGetValue("Version", out var versionString);

      if (!string.IsNullOrEmpty(registryKey) && !string.IsNullOrEmpty(versionString))
      {
        var cmd = this.CommandProvider.GetCommand<IAddOptionCommand>();
        var parsedVersion = new System.Version(versionString);

        cmd.Execute(parentDeviceController, registryKey, parsedVersion, actionDescription.CatalogElement);
      }
      else
      {
        throw MessageHelper.CreateException(ExceptionSource.ConfigurationError, ProjectGeneratorErrorCode.MappingParameterNotFound, "Option Mapping does not have valid parameters! RegistryKey or version not defined.");
      }
    }

    /// <summary>
    /// Sets the controller parameters in FDT project.
    /// </summary>
    public void SetControllerParametersInFdtProject()
    {
      // Uses the field, not the property, so parameters are only set when an FDT project was
      // already created and none is created here.
      if (this.fdtCreatorField != null)
      {
        this.FdtProjectCreator.SetControllerParametersInFdtProject();
      }
    }

    /// <summary>
    /// Sets the element parameters.
    /// </summary>
    /// <param name="actionDescription">The action description.</param>
    public void SetElementParameters(BelneVel.ProjectGenerator.Action.SetElementParametersAction actionDescription)
    {
      this.FdtProjectCreator?.SetElementParameter(actionDescription);
    }

    /// <summary>
    /// Sets the ethercat DTM parameter.
    /// </summary>
    /// <param name="actionDescription">The action description.</param>
    public void SetEthercatDTMParameter(BelneVel.ProjectGenerator.Action.SetEthercatDTMParametersAction actionDescription)
    {
      this.FdtProjectCreator?.SetEthercatDtmParameter(actionDescription);
    }

    /// <summary>
    /// Sets the ethernet ip COM DTM parameters.
    /// </summary>
    /// <param name="actionDescription">The action description.</param>
    public void SetEthernetIpComDtmParameters(BelneVel.ProjectGenerator.Action.SetEthernetIpComDtmParametersAction actionDescription)
    {
      this.FdtProjectCreator?.SetEthernetIpComDtmParameter(actionDescription);
    }

    /// <summary>
    /// Sets the FSoE safety parameters.
    /// </summary>
    /// <param name="fsoeSafetyParametersAction">The fsoe safety parameters.</param>
    public void SetFsoeSafetyParameters(BelneVel.ProjectGenerator.Action.SetFsoeSafetyParametersAction fsoeSafetyParametersAction)
    {
      this.FdtProjectCreator?.SetFsoeSafetyParameters(fsoeSafetyParametersAction);
    }

    /// <summary>
    /// Sets the named domain object properties.
    /// </summary>
    /// <param name="actionDescription">The action description.</param>
    /// <exception cref="ArgumentNullException">actionDescription.</exception>
    /// <exception cref="ArgumentException">Domain Object unknown!</exception>
    public void SetNamedDomainObjectProperty(BelneVel.ProjectGenerator.Action.SetNamedDomainObjectPropertyAction actionDescription)
    {
      if (actionDescription == null)
      {
        throw new ArgumentNullException("actionDescription");
      }

      var uri = actionDescription.Uri;
      var value = actionDescription.Value;

      // The URI authority names the domain object; the rest of the URI is interpreted by
      // PropertyAccess as the property to set.
      string parentDomainObject = uri.Authority;
      if (!this.DomainModules.ContainsKey(parentDomainObject))
      {
        throw new ArgumentException("Domain Object unknown!");
      }

      PropertyAccess.SetProperty(this.DomainModules[parentDomainObject], uri, value);
    }

    /// <summary>
    /// Sets the profinet COM DTM parameters.
    /// </summary>
    /// <param name="actionDescription">The action description.</param>
    public void SetProfinetComDtmParameters(BelneVel.ProjectGenerator.Action.SetProfinetComDtmParametersAction actionDescription)
    {
      this.FdtProjectCreator?.SetProfinetComDtmParameter(actionDescription);
    }

    /// <summary>
    /// Sets the safety parameters.
    /// </summary>
    /// <param name="actionDescription">The action description.</param>
    public void SetSafetyParameters(BelneVel.ProjectGenerator.Action.SetSafetyParametersAction actionDescription)
    {
      var deviceController = this.GetDeviceController();

      // The safety project is created, configured and saved in this order within one disposable
      // scope.
      using (var safetyProjectCreator = new SafetyProjectCreator(this.ServiceProvider, deviceController))
      {
        safetyProjectCreator.CreateProject();
        safetyProjectCreator.SetCustomerInterface82(actionDescription, this.Environment);
        safetyProjectCreator.SaveSafetyConfig();
      }
    }

    /// <summary>
    /// Sets the target device.
    /// </summary>
    /// <param name="targetDeviceInfo">The target device information ID.</param>
    /// <exception cref="ArgumentException">DeviceControllerNotKnown.</exception>
    public void SetTargetDevice(FullDeviceInfo targetDeviceInfo)
    {
      if (targetDeviceInfo == null)
      {
        throw new ArgumentNullException("targetDeviceInfo");
      }

      var deviceController = this.GetDeviceController();

      deviceController.Identifier = targetDeviceInfo.Id;
      deviceController.BaseAddress = targetDeviceInfo.BaseAddress;
      deviceController.SerialNumber = targetDeviceInfo.Serialnumber;

      if (!string.IsNullOrEmpty(targetDeviceInfo.FirmwareVersion))
      {
        // Device can run with a later firmware minor version. If this is the case there's no point in updating the FW.
        var infoVersion = BelneVel.Contracts.Version.ExtendedParse(targetDeviceInfo.FirmwareVersion, out var infoExtraInfo);
        // Only major, minor and build are kept; any extra information parsed from the string is
        // dropped.
        var infoVersionString = infoVersion.ToString(3);

        if (!string.IsNullOrEmpty(deviceController.FirmwareVersion))
        {
          var controllerFirmwareVersion = BelneVel.Contracts.Version.ExtendedParse(deviceController.FirmwareVersion, out var controllerVersionExtraInfo);

          // The firmware is replaced only when major and minor match and the build differs; for
          // example controller "8.6.5" with device "8.6.7" becomes "8.6.7". A different major or
          // minor leaves the controller's version unchanged.
          if (infoVersion.Major == controllerFirmwareVersion.Major
            && infoVersion.Minor == controllerFirmwareVersion.Minor
            && infoVersion.Build != controllerFirmwareVersion.Build)
          {
            deviceController.FirmwareVersion = infoVersionString;
            return;
          }
        }
        else
        {
          // A controller without a firmware version takes the device's version directly.
          deviceController.FirmwareVersion = infoVersionString;
        }
      }
    }

    /// <summary>
    /// Creates the project.
    /// </summary>
    /// <param name="projectPath">The project path.</param>
    /// <returns>Syritia.ObjectStore.Model.ISolution.</returns>
    internal virtual ISolution CreateProject(string projectPath)
    {
      this.ProjectPath = projectPath;

      // An open solution is closed first because the project files at this path are deleted and
      // recreated next.
      if (this.ObjectStore.Solution.IsOpen)
      {
        this.ObjectStore.Solution.Close();
      }

      FileExtended.DeleteIfExisting(projectPath, true);
      var projectTemplatesManager = BelneVel.AtomsServices.AtomModelExtensions.GetService<IProjectTemplatesManager>(ServiceProvider);

      var template = new ProjectTemplateDescription
      {
        ProjectName = projectPath,
        Description = "New project description!"
      };

      projectTemplatesManager.CreateProject(template, ServiceProvider);
      this.ObjectStore.Solution.Open(this.ProjectPath);
      this.Solution = this.ObjectStore.Solution;

      // Guards against the template manager producing a project that cannot be opened.
      if (!this.Solution.IsOpen)
      {
        throw new InvalidOperationException("The initial project is not open.");
      }

      return this.Solution;
    }

    /// <summary>
    /// Gets the controller components to add.
    /// </summary>
    /// <param name="controller">The controller.</param>
    /// <returns>List&lt;IControllerComponent&gt;.</returns>
    internal IList<IControllerComponent> GetControllerComponentsToAdd(IDeviceController controller)
    {
      var resultList = new List<IControllerComponent>();
      var controllerProposal = this.GetControllerProposal(controller);

      var requiredComponents = controllerProposal.Children.OfType<ProposalComponentItem>().Where((child) => child.State == ProposalItemState.Required).ToList();
      // With no required items nothing is added, even if the proposal offers optional components.
      if (requiredComponents.Count == 0)
      {
        LogHelper.WriteInfo("   No additional controller components required to complete project.", 4);
        return new List<IControllerComponent>();
      }

      resultList.AddRange(controllerProposal.ControllerProposal.ProposedPositionSensors);
      resultList.AddRange(controllerProposal.ControllerProposal.ProposedAdditionalComponents);
      // Of the general proposed controller components only ballast resistor packs are candidates.
      resultList.AddRange(controllerProposal.ControllerProposal.ProposedControllerComponents.Where((c) => c.ComponentType == "BallastResistorPack"));

      var matchingControllerComponents = new List<IControllerComponent>();
      // Each required item takes the first candidate with the same component type; a required type
      // with no candidate is silently skipped, and two required items of one type both pick the
      // same candidate.
      foreach (var requiredComponent in requiredComponents)
      {
        foreach (var proposedComponent in resultList)
        {
          if (requiredComponent.Component.ComponentType == proposedComponent.ComponentType)
          {
            matchingControllerComponents.Add(proposedComponent);
            break;
          }
        }
      }

      return matchingControllerComponents;
    }

    /// <summary>
    /// Called when [disposing].
    /// </summary>
    protected override void OnDisposing()
    {
      // FDT and visual config creators are disposed before the solution is saved and closed.
      if (this.fdtCreatorField != null)
      {
        this.fdtCreatorField.Dispose();
        this.fdtCreatorField = null;
      }

      if (this.visualConfigCreatorField != null)
      {
        this.visualConfigCreatorField.Dispose();
        this.visualConfigCreatorField = null;
      }

      // The solution is saved before being closed, so disposing this creator persists all changes.
      if (this.Solution != null)
      {
        this.Solution.Save();
        this.Solution.Close();
        this.Solution = null;
      }

      base.OnDisposing();
    }

    /// <summary>
    /// Finds the kinematic machine.
    /// </summary>
    /// <param name="addKinematicMachineAction">The <see cref="BelneVel.ProjectGenerator.Action.AddKinematicMachineAction"/> instance containing the event data.</param>
    /// <returns>
    /// The found kinematic machine.
    /// </returns>
    private IKinematicMachine FindKinematicMachine(BelneVel.ProjectGenerator.Action.AddKinematicMachineAction addKinematicMachineAction)
    {
      var controller = this.GetDeviceController();
      var robotCatalog = this.CatalogService.GetCatalog(addKinematicMachineAction.Catalog) ?? this.AddCatalog(addKinematicMachineAction.Catalog);
      var kinematicMachine = this.LoadKinematicMachineFromCatalog(addKinematicMachineAction.Name, robotCatalog, controller);
      // Alternative locations are searched only when the default catalog lacks the machine and
      // alternatives are configured.
      if (kinematicMachine != null || this.Environment.AlternativeCatalogPaths == null)
      {
        return kinematicMachine;
      }

      string catalogPath = null;

      // If the requested machine is not found in the project's default copy of the RobotCatalog,
      // check the alternative catalog locations.
      var availableAlternativeCatalogPaths = this.Environment.AlternativeCatalogPaths.Where((p) => !string.IsNullOrEmpty(p));

      foreach (var alternativeCatalogPath in availableAlternativeCatalogPaths)
      {
        // The found check sits at the top of the loop, so the warning for a machine found in the
        // last alternative path is never reached; the loop simply ends.
        if (kinematicMachine != null)
        {
          if (string.IsNullOrEmpty(catalogPath))
          {
            break;
          }

          LogHelper.WriteWarning("Found kinematic machine \"{0}\" in alternative catalog \"{1}.\"", 1, addKinematicMachineAction.Name, robotCatalog.ConnectionString);
          break;
        }

        catalogPath = alternativeCatalogPath;

        // The current catalog is removed before the alternative copy with the same name is added,
        // so only one catalog of that name stays in the solution.
        this.ObjectStore.Solution.RemoveCatalog(robotCatalog);
        robotCatalog = this.AddCatalog(catalogPath, addKinematicMachineAction.Catalog);
        kinematicMachine = this.LoadKinematicMachineFromCatalog(addKinematicMachineAction.Name, robotCatalog, controller);
      }

      return kinematicMachine;
    }

    /// <summary>
    /// Gets the controller proposal.
    /// </summary>
    /// <param name="controller">The controller.</param>
    /// <returns>ControllerProposal.</returns>
    private ProposalControllerItem GetControllerProposal(IDeviceController controller)
    {
      var physicalObjects = this.AtomsServices.TheCell.PhysicalObjects.OfType<IKinematicMachine>().Select((physicalObject) => physicalObject).ToList();
      var controllerComponents = this.CatalogService.GetElements<IControllerComponent>().ToList();
      var controllerSpecifications = new List<IDeviceController>
                                       {
                                         this.CatalogService.GetElements<IDeviceController>()
                                             .First((c) => c.ControllerType == controller.ControllerType)
                                       };

      var madaServices = this.MadaFactory.GetMadaServices(controller);

      var controllerProposals = this.MadaFactory.GetAutoConfigurationProvider(madaServices).GetControllerProposals(
        physicalObjects,
        controllerComponents,
        controllerSpecifications);

      // An empty proposal list is reported as a domain error instead of failing on First below.
      if (controllerProposals.FirstOrDefault() == null)
      {
        throw MessageHelper.CreateException(ExceptionSource.DomainModelError, ProjectGeneratorErrorCode.NoProposalAvailable, controller.ToString());
      }

      return new ProposalControllerItem(madaServices, controller, controllerProposals.First());
    }

    /// <summary>
    /// Gets the device controller.
    /// </summary>
    /// <returns>The device controller.</returns>
    /// <exception cref="ProjectGeneratorException"></exception>
    private IDeviceController GetDeviceController()
    {
      if (!this.DomainModules.TryGetValue("Controller", out var deviceController))
      {
        throw MessageHelper.CreateException(ExceptionSource.CallSequenceError, ProjectGeneratorErrorCode.ControllerNotAddedToProject);
      }

      if (!(deviceController is IDeviceController thisController))
      {
        throw MessageHelper.CreateException(ExceptionSource.CallSequenceError, ProjectGeneratorErrorCode.ControllerNotAddedToProject);
      }

      return thisController;
    }

    /// <summary>
    /// Gets the FDT creator.
    /// </summary>
    /// <returns>The FDT creator.</returns>
    private IFdtProjectCreator GetFdtCreator()
    {
      // Updating the FDT catalog precedes creating the FDT project.
      var fdtProjectCreator = new FdtProjectCreator(this.ServiceProvider, this.Environment);
      fdtProjectCreator.UpdateFdtCatalog();
      fdtProjectCreator.CreateProject();
      return fdtProjectCreator;
    }

    /// <summary>
    /// Loads the kinematic machine from catalog.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="catalog">The catalog.</param>
    /// <param name="controller">The controller.</param>
    /// <returns>The kinematic machine instance.</returns>
    private IKinematicMachine LoadKinematicMachineFromCatalog(string name, ICatalog catalog, IDeviceController controller)
    {
      return this.MachineCatalogService.GetMachinesCatalogHandler(catalog)
        .GetMachineVariant(name, controller.GetControllerGenerationType(), controller.GetControllerFirmwareType(), controller.FirmwareVersion, controller.GetVoltage())
        ?.CreateKinematicMachine(this.ObjectStore);
    }

    /// <summary>
    /// Syncronizes the default controller with the new controller.
    /// </summary>
    /// <param name="controllerComponents">The controller components.</param>
    /// <param name="actionDescriptions">Provides a description for each Action</param>
    /// <remarks>
    /// When a controller is added, so called "default controller components" are added as well.
    /// Some action types will also explicitly add controller components to the controller itself.
    /// This implies ControllerComponents added twice.
    /// With this method, this possible "Double-Add" is resolved.
    /// </remarks>
    /// <exception cref="System.ArgumentNullException">Action Descriptions are not allowed to be null.</exception>
    private void SyncronizeDefaultControllerControllerComponents(IEnumerable<IControllerComponent> controllerComponents, IEnumerable<BelneVel.ProjectGenerator.Action.ActionDescription> actionDescriptions)
    {
      if (actionDescriptions == null)
      {
        throw new ArgumentNullException(nameof(actionDescriptions));
      }

      // The action list is enumerated once per controller component, so it is materialized here to
      // avoid re-running a lazy sequence; an existing IList is reused as is, which lets the
      // Enabled changes below land on the caller's action objects.
      var listOfActions = actionDescriptions as IList<BelneVel.ProjectGenerator.Action.ActionDescription> ?? actionDescriptions.ToList();

      // Iterates over a snapshot because DeleteControllerComponent removes items from the
      // controller's live component collection during the loop.
      foreach (var controllerComponent in controllerComponents.ToList())
      {
        bool actionFound = false;
        // Matching is a prefix test on the component name, so a component named with a suffix
        // after the catalog element name still matches; several actions can match one component,
        // but only the first still enabled one is consumed.
        foreach (var toBeAddedComponentActionDescription in listOfActions.OfType<BelneVel.ProjectGenerator.Action.AddControllerComponentAction>().Where(action => controllerComponent.Name.StartsWith(((ElementMapping)action.Mapping).CatalogElement)))
        {
          if (toBeAddedComponentActionDescription.Enabled)
          {
            // Disabling the action (rather than deleting the default component) keeps the
            // component that came with the controller and prevents the later
            // AddControllerComponent step from adding it a second time.
            toBeAddedComponentActionDescription.Enabled = false;
            actionFound = true;
            LogHelper.WriteInfo("Disable action for adding ControllerComponent \"{0}\" that comes with the controller \"{1}.\"", 1, controllerComponent, controllerComponent.Parent);
            break;
          }
        }

        // A default component that no action asks for is removed, so the controller ends up with
        // only the components the action list describes.
        if (!actionFound)
        {
          this.DeleteControllerComponent(controllerComponent);
          LogHelper.WriteInfo("Delete default ControllerComponent \"{0}\" coming with the controller \"{1}\". No action available.", 1, controllerComponent, controllerComponent.Parent);
        }
      }
    }

    /// <summary>
    /// A domain module repository
    /// </summary>
    private class DomainModulsRepository : IDictionary<string, Atoms.INamedDomainModule>
    {
      /// <summary>
      /// The inner implementation.
      /// </summary>
      private readonly IDictionary<string, Atoms.INamedDomainModule> inner = new Dictionary<string, Atoms.INamedDomainModule>();

      /// <summary>
      /// Gets the number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1" />.
      /// </summary>
      /// <returns>
      /// The number of elements contained in the <see cref="T:System.Collections.Generic.ICollection`1" />.
      /// </returns>
      public int Count => this.inner.Count;

      /// <summary>
      /// Gets a value indicating whether the <see cref="T:System.Collections.Generic.ICollection`1" /> is read-only.
      /// </summary>
      /// <returns>
      /// true if the <see cref="T:System.Collections.Generic.ICollection`1" /> is read-only; otherwise, false.
      /// </returns>
      public bool IsReadOnly => this.inner.IsReadOnly;

      /// <summary>
      /// Gets an <see cref="T:System.Collections.Generic.ICollection`1" /> containing the keys of the <see cref="T:System.Collections.Generic.IDictionary`2" />.
      /// </summary>
      /// <returns>
      /// An <see cref="T:System.Collections.Generic.ICollection`1" /> containing the keys of the object that implements <see cref="T:System.Collections.Generic.IDictionary`2" />.
      /// </returns>
      public ICollection<string> Keys => this.inner.Keys;

      /// <summary>
      /// Gets an <see cref="T:System.Collections.Generic.ICollection`1" /> containing the values in the <see cref="T:System.Collections.Generic.IDictionary`2" />.
      /// </summary>
      /// <returns>
      /// An <see cref="T:System.Collections.Generic.ICollection`1" /> containing the values in the object that implements <see cref="T:System.Collections.Generic.IDictionary`2" />.
      /// </returns>
      public ICollection<Atoms.INamedDomainModule> Values => this.inner.Values;

      /// <summary>
      /// Adds an item to the <see cref="T:System.Collections.Generic.ICollection`1" />.
      /// </summary>
      /// <param name="item">The object to add to the <see cref="T:System.Collections.Generic.ICollection`1" />.</param>
      /// <exception cref="T:System.NotSupportedException">The <see cref="T:System.Collections.Generic.ICollection`1" /> is read-only.</exception>
      public void Add(KeyValuePair<string, BelneVel.Atoms.INamedDomainModule> item)
      {
        this.inner.Add(CreateInneKeyValuePair(item));
      }

      /// <summary>
      /// Adds an element with the provided key and value to the <see cref="T:System.Collections.Generic.IDictionary`2" />.
      /// </summary>
      /// <param name="key">The object to use as the key of the element to add.</param>
      /// <param name="value">The object to use as the value of the element to add.</param>
      /// <exception cref="T:System.NotSupportedException">
      /// The <see cref="T:System.Collections.Generic.IDictionary`2" /> is read-only.
      /// </exception>
      public void Add(string key, BelneVel.Atoms.INamedDomainModule value)
      {
        this.inner.Add(key.ToLowerInvariant(), value);
      }

      /// <summary>
      /// Removes all items from the <see cref="T:System.Collections.Generic.ICollection`1" />.
      /// </summary>
      /// <exception cref="T:System.NotSupportedException">The <see cref="T:System.Collections.Generic.ICollection`1" /> is read-only. </exception>
      public void Clear()
      {
        this.inner.Clear();
      }

      /// <summary>
      /// Determines whether the <see cref="T:System.Collections.Generic.ICollection`1" /> contains a specific value
      /// but it converts the values to lower case.
      /// </summary>
      /// <param name="item">The object to locate in the <see cref="T:System.Collections.Generic.ICollection`1" />.</param>
      /// <returns>
      /// true if <paramref name="item" /> is found in the <see cref="T:System.Collections.Generic.ICollection`1" />; otherwise, false.
      /// </returns>
      public bool Contains(KeyValuePair<string, BelneVel.Atoms.INamedDomainModule> item)
      {
        return this.inner.Contains(CreateInneKeyValuePair(item));
      }

      /// <summary>
      /// Determines whether the <see cref="T:System.Collections.Generic.IDictionary`2" /> contains an element with the
      /// specified key, and converts the specified key to lower case.
      /// </summary>
      /// <param name="key">The key to locate in the <see cref="T:System.Collections.Generic.IDictionary`2" />.</param>
      /// <returns>
      /// true if the <see cref="T:System.Collections.Generic.IDictionary`2" /> contains an element with the key;
      /// otherwise, false.
      /// </returns>
      public bool ContainsKey(string key)
      {
        return this.inner.ContainsKey(key.ToLowerInvariant());
      }

      /// <summary>
      /// Copies to.
      /// </summary>
      /// <param name="array">The array.</param>
      /// <param name="arrayIndex">Index of the array.</param>
      public void CopyTo(KeyValuePair<string, BelneVel.Atoms.INamedDomainModule>[] array, int arrayIndex)
      {
        this.inner.CopyTo(array, arrayIndex);
      }

      /// <summary>
      /// Returns an enumerator that iterates through the collection.
      /// </summary>
      /// <returns>
      /// A <see cref="T:System.Collections.Generic.IEnumerator`1" /> that can be used to iterate through the collection.
      /// </returns>
      public IEnumerator<KeyValuePair<string, BelneVel.Atoms.INamedDomainModule>> GetEnumerator()
      {
        return this.inner.GetEnumerator();
      }

      /// <summary>
      /// Removes the first occurrence of a specific object from the <see cref="T:System.Collections.Generic.ICollection`1" />, but it converts the key
      /// to lower case if a valid key is provided.
      /// </summary>
      /// <param name="item">The object to remove from the <see cref="T:System.Collections.Generic.ICollection`1" />.</param>
      /// <returns>
      /// true if <paramref name="item" /> was successfully removed from the <see cref="T:System.Collections.Generic.ICollection`1" />; otherwise, false. This method also returns false if
      /// <paramref name="item" /> is not found in the original <see cref="T:System.Collections.Generic.ICollection`1" />.
      /// </returns>
      public bool Remove(KeyValuePair<string, BelneVel.Atoms.INamedDomainModule> item)
      {
        return this.inner.Remove(CreateInneKeyValuePair(item));
      }

      /// <summary>
      /// Removes the element with the specified key from the <see cref="T:System.Collections.Generic.IDictionary`2" />, and converts the key to
      /// lower case.
      /// </summary>
      /// <param name="key">The key of the element to remove.</param>
      /// <returns>
      /// true if the element is successfully removed; otherwise, false. This method also returns false if
      /// <paramref name="key" /> was not found in the original <see cref="T:System.Collections.Generic.IDictionary`2" />.
      /// </returns>
      public bool Remove(string key)
      {
        return this.inner.Remove(key.ToLowerInvariant());
      }

      /// <summary>
      /// Gets the value associated with the specified key, and converts the key to lower case.
      /// </summary>
      /// <param name="key">The key of the value to get.</param>
      /// <param name="value">
      /// When this method returns, the value associated with the specified key, if the key is found; otherwise, the
      /// default value for the type of the <paramref name="value" /> parameter. This parameter is passed uninitialized.
      /// </param>
      /// <returns>
      /// true if the object that implements <see cref="T:System.Collections.Generic.IDictionary`2" /> contains an element with
      /// the specified key; otherwise, false.
      /// </returns>
      public bool TryGetValue(string key, out BelneVel.Atoms.INamedDomainModule value)
      {
        return this.inner.TryGetValue(key.ToLowerInvariant(), out value);
      }

      /// <summary>
      /// Returns an enumerator that iterates through a collection.
      /// </summary>
      /// <returns>
      /// An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.
      /// </returns>
      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
        return this.GetEnumerator();
      }

      /// <summary>
      /// Gets or sets the element with the specified key, but converts the key to lower case.
      /// </summary>
      /// <param name="key">The key.</param>
      /// <returns>The element with the specific key.</returns>
      /// <exception cref="System.NotSupportedException">Occurs when <c>value</c> is set and <c>this</c> is readonly.</exception>
      public Atoms.INamedDomainModule this[string key]
      {
        get => this.inner[key.ToLowerInvariant()];
        set => this.inner[key.ToLowerInvariant()] = value;
      }

      /// <summary>
      /// Creates an inner key value pair.
      /// </summary>
      /// <param name="item">The item.</param>
      /// <returns>The new key value pair.</returns>
      private static KeyValuePair<string, BelneVel.Atoms.INamedDomainModule> CreateInneKeyValuePair(KeyValuePair<string, BelneVel.Atoms.INamedDomainModule> item)
      {
        // Only the key is normalized; the value is compared by the inner dictionary's default
        // equality.
        return new KeyValuePair<string, BelneVel.Atoms.INamedDomainModule>(item.Key.ToLowerInvariant(), item.Value);
      }
    }
  }
}
