/*
 * Prepares the safety configuration of one device controller for project generation. CreateProject
 * loads or creates the safe grid project through a mediator, builds a view model for the expected
 * safe PLC revision, then initializes that view model with a new mediator, a product service and a
 * machine data service. The view model field is the state shared by the other members:
 * SetCustomerInterface82, SaveSafetyConfig and ImportMachineData act on it, so CreateProject or
 * the internal constructor must have set it first. Disposing the creator also disposes the view
 * model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.Interfaces.Safety;
using BelneVel.ProjectGenerator.Action;
using BelneVel.ProjectGenerator.Mappings;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel;
using BelneVel.SafetyConfig.WorkVisualImpl;

namespace BelneVel.ProjectGenerator.Implementation
{
  public class SafetyProjectCreator : LightWeightService, IToolProjectCreator
  {
    /// <summary>
    /// Creates a SafetyTool project creator for the device controller.
    /// </summary>
    /// <param name="serviceProvider"></param>
    /// <param name="deviceController"></param>
    public SafetyProjectCreator(IServiceProvider serviceProvider, IDeviceController deviceController)
      : base(serviceProvider)
    {
      Controller = deviceController;
    }

    /// <summary>
    /// Takes an already built view model, so SetCustomerInterface82 and SaveSafetyConfig can run
    /// without calling CreateProject.
    /// </summary>
    internal SafetyProjectCreator(IServiceProvider serviceProvider,
      IDeviceController deviceController,
      ISafetyConfigWorkVisualVM safetyConfigViewModel)
      : base(serviceProvider)
    {
      Controller = deviceController;
      safetyConfigWorkVisualVm = safetyConfigViewModel;
    }

    /// <summary>
    /// Device controller.
    /// </summary>
    public IDeviceController Controller { get; set; }

    /// <summary>
    /// Creates a SafetyTool project.
    /// </summary>
    public void CreateProject()
    {
      var dataModelFactory = new DataModelFactoryWorkVisual(ServiceProvider, new SafetyApplicationEnvironmentWorkVisual());
      var customerSpecificGeneralLogger = new MessageLogger("General", "SafetyConfig");
      var generalMessageLogger = new MessageLogger("General", "BelneVel.ProjectGenerator");

      bool isNewCreated;
      // This mediator is disposed when the block ends, so it only loads the project and supplies
      // the revision; InitSafetyConfig receives a second, newly created mediator.
      using (var safetyConfigMediator = dataModelFactory.CreateMediator(Controller))
      {
        isNewCreated = safetyConfigMediator.LoadExistingOrCreateNewSafeGridProject();
        var expectedRevision = safetyConfigMediator.ExpectedSafePlcRevision;
        var safetyPlausibilityBuilder =
          dataModelFactory.CreateSafetyPlausibilityEngineBuilder(expectedRevision);
        safetyConfigWorkVisualVm = dataModelFactory.CreateWorkVisualViewModel(expectedRevision,
          customerSpecificGeneralLogger,
          generalMessageLogger,
          safetyPlausibilityBuilder);
      }
      safetyConfigWorkVisualVm.InitSafetyConfig(dataModelFactory.CreateMediator(Controller),
        dataModelFactory.CreateSafetyProductService(Controller),
        dataModelFactory.CreateSafetyMachineDataService());
      // The defaults are applied only to a freshly created project, in this order, so an existing
      // configuration keeps its loaded values.
      if (isNewCreated)
      {
        safetyConfigWorkVisualVm.ForceControllerSpecificParameterValues();
        safetyConfigWorkVisualVm.SetControllerSpecificDefaultValues();
        safetyConfigWorkVisualVm.SetProductSpecificParameterValues();
        generalMessageLogger.AddInfo("DefaultSafetyConfigurationCreated", Controller.DisplayName);
      }
    }

    /// <summary>
    /// Sets the customer interface parameters according to the action. 
    /// The method doesn't have any effect for firmware versions above 8.2.
    /// </summary>
    /// <param name="actionDescription">CustomerInterface82</param>
    /// <param name="generatorEnvironment">Gererator environment</param>
    /// <exception cref="T:BelneVel.ProjectGenerator.ProjectGeneratorException">
    /// SafetyCustomerInterfaceUnknown if the action paremeter Option doesn't name a known software option with the given Id.
    /// </exception>
    public void SetCustomerInterface82(SetSafetyParametersAction actionDescription,
      IGeneratorEnvironment generatorEnvironment)
    {
      //CustomerInterface82 has to be set, if firmware version BELOW WoV 4.0
      if (generatorEnvironment.FirmwareVersion.Major < 8 ||
          (generatorEnvironment.FirmwareVersion.Major == 8 && generatorEnvironment.FirmwareVersion.Minor <= 2))
      {
        // Reached only for firmware 8.2 or older, e.g. 7.5 or 8.2; 8.3 and 9.0 skip the whole
        // block.
        var safetyMapping = actionDescription.SafetyMapping;
        var customerInterface = ValidateMappingParameter82(safetyMapping);
        safetyConfigWorkVisualVm.CommonData.CustomerInterface.Value = customerInterface;
      }
    }

    internal static void ImportMachineData(ISafetyConfigWorkVisualVM safetyConfigWorkVisualVm1)
    {
      safetyConfigWorkVisualVm1.ImportMachineDataFromObjectStore();
    }

    /// <summary>
    /// The mapping's Option must name an entry from GetCustomerInterfaceConstants82 whose value
    /// equals the Id parsed as an int; e.g. Id "5" passes only if that entry holds 5. An unknown
    /// Option or a different value raises SafetyCustomerInterfaceUnknown. An Id that is not an
    /// integer makes int.Parse throw before the lookup.
    /// </summary>
    internal static uint ValidateMappingParameter82(SafetyMapping safetyMapping)
    {
      var customerInterfaceConstants = GetCustomerInterfaceConstants82();
      var customerInterfaceValue = int.Parse(safetyMapping.CustomerInterface.Id);
      int interfaceValue;
      if (customerInterfaceConstants.TryGetValue(safetyMapping.CustomerInterface.Option, out interfaceValue) &&
          (interfaceValue == customerInterfaceValue))
      {
        return (uint) customerInterfaceValue;
      }
      throw MessageHelper.CreateException(ExceptionSource.Internal,
        ProjectGeneratorErrorCode.SafetyCustomerInterfaceUnknown);
    }

    internal void SaveSafetyConfig()
    {
      // Save is called only when the view model reports changes. A failed save raises
      // SafetyProjectCreatorSaveFailed rather than returning quietly.
      if (!safetyConfigWorkVisualVm.ValuesChanged) return;
      if (!safetyConfigWorkVisualVm.Save())
        throw MessageHelper.CreateException(ExceptionSource.Operation,
          ProjectGeneratorErrorCode.SafetyProjectCreatorSaveFailed);
    }

    /// <summary></summary>
    protected override void OnDisposing()
    {
      base.OnDisposing();
      // The field stays null when neither CreateProject nor the internal constructor has set it,
      // hence the check.
      if (safetyConfigWorkVisualVm != null)
        safetyConfigWorkVisualVm.Dispose();
    }

    private static IEnumerable<System.Reflection.FieldInfo> GetConstants(Type type)
    {
      var fieldInfos = type.GetFields();
      return fieldInfos;
    }

    /// <summary>
    /// Builds a name-to-int table from the public fields and properties of
    /// SoftwareOptionsParameter82, reading each value from a new instance and parsing its string
    /// form.
    /// </summary>
    private static Dictionary<string, int> GetCustomerInterfaceConstants82()
    {
      var interfaceValues = new Dictionary<string, int>();
      var constatntFieldInfos =
        GetConstants(typeof (SoftwareOptionsParameter82)).ToList();
      foreach (var fieldInfo in constatntFieldInfos)
      {
        // String-typed members are left out, so only non-string members become entries; a field
        // whose value does not parse as an int makes int.Parse throw.
        if (fieldInfo.FieldType.FullName == "System.String") continue;
        var value = int.Parse(fieldInfo.GetValue(new SoftwareOptionsParameter82()).ToString());
        interfaceValues.Add(fieldInfo.Name, value);
      }
      var constatntPropertyInfos =
        GetProperties(typeof (SoftwareOptionsParameter82)).ToList();
      foreach (var propertyInfo in constatntPropertyInfos)
      {
        if (propertyInfo.PropertyType.FullName == "System.String") continue;
        // Unlike fields, a property that cannot be read or parsed is skipped silently and simply
        // gets no entry.
        try
        {
          var value =
            int.Parse(propertyInfo.GetValue(new SoftwareOptionsParameter82(), null).ToString());
          interfaceValues.Add(propertyInfo.Name, value);
        }
        catch (Exception)
        { }
      }
      return interfaceValues;
    }

    private static IEnumerable<System.Reflection.PropertyInfo> GetProperties(Type type)
    {
      var propertyInfos = type.GetProperties();
      return propertyInfos;
    }

    /// <summary>
    /// Set by CreateProject or the internal constructor; the other members read it without a null
    /// check, except OnDisposing.
    /// </summary>
    private ISafetyConfigWorkVisualVM safetyConfigWorkVisualVm;
  }
}
