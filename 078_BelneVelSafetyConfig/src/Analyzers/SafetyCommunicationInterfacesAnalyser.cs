/*
 * Reports when a controller's safety communication hardware breaks one of a fixed series of rules,
 * and proposes fixes built from catalog entries. Analyze first skips controllers that need no
 * check. It then gathers the communication devices through ICommunicationInterface, using a
 * different call for the controller currently active in the UI context, and passes them to a
 * PlausibilityRuleFactory. IsCommunicationInterfaceUniquelyDefined returns the key of the first
 * failed rule. That key serves as the resource key for the message and as the selector for fixes
 * in CreateSolutions and CreateC4Solutions. Each fix carries a CommandInfos and runs through Add
 * or RemoveCibComponents, which take their commands from the command provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.Common.ResourceAccess;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.ProjectAnalysis.Analyzers;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.Common.BusConfiguration;
using BelneVel.SafetyConfig.ViewModel.Model;
using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck.Rules;
using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck.Rules.CommunicationInterfaceRules;

namespace BelneVel.SafetyConfig.Analyzers
{
  /// <summary>
  /// Project analyser verifying if the communication interface is correctly present, depending on the bus system and the hardware components (e. g. SIB).
  /// </summary>
  public class SafetyCommunicationInterfacesAnalyser : AnalyzerBase<IDeviceController>
  {
    #region Fields

    /// <summary>
    /// Looked up once in the constructor; its Value is read again on every ActiveDeviceController
    /// access.
    /// </summary>
    private readonly IContext activeDeviceControllerContext;
    private readonly ICommunicationInterface communicationInterface;

    private IIndexedResourceAccessor safetyWorkVisualResources;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Validates all three dependencies and sets up the default CommunicationInterface.
    /// </summary>
    [InjectionConstructor]
    public SafetyCommunicationInterfacesAnalyser(IUIFramework2 uiFramework, ICatalogService catalogService, ICommandProvider commandProvider)
    {
      if (uiFramework == null)
        throw new ArgumentNullException("uiFramework");
      if (catalogService == null)
        throw new ArgumentNullException("catalogService");
      if (commandProvider == null)
        throw new ArgumentNullException("commandProvider");

      this.communicationInterface = new CommunicationInterface();
      this.CatalogService = catalogService;
      this.CommandProvider = commandProvider;

      this.activeDeviceControllerContext = uiFramework.GetContext("BelneVel.ActiveDeviceController");
    }

    /// <summary>
    /// Chains to the injection constructor, which first creates the default CommunicationInterface;
    /// this body then replaces it with the supplied one.
    /// </summary>
    internal SafetyCommunicationInterfacesAnalyser(IUIFramework2 uiFramework, ICatalogService catalogService, ICommandProvider commandProvider, ICommunicationInterface communicationInterface)
      : this(uiFramework, catalogService, commandProvider)
    {
      this.communicationInterface = communicationInterface;
    }

    #endregion Constructors

    #region Properties

    public IDeviceController ActiveDeviceController 
    {
      get
      {
        // Null when nothing is active or the context holds something other than a device
        // controller.
        return this.activeDeviceControllerContext.Value as IDeviceController;
      }
    }

    /// <summary>
    /// Settable after construction; CreateSolutions and CreateC4Solutions read the current value
    /// every time they run.
    /// </summary>
    public ICatalogService CatalogService { get; set; }

    public ICommandProvider CommandProvider { get; set; }

    private IIndexedResourceAccessor SafetyWorkVisualResources
    {
      get
      {
        return this.safetyWorkVisualResources ?? (this.safetyWorkVisualResources = new FrameworkResourceAccessor("SafetyConfigWorkVisual"));
      }
    }

    #endregion Properties

    #region Methods

    #region Overrides of AnalyzerBase<IDeviceController>
    
    /// <summary>
    /// Analyze is an iterator, so none of these checks runs until the caller enumerates the
    /// results.
    /// </summary>
    public override IEnumerable<AnalyzerResult> Analyze(IDeviceController deviceController)
    {
      // Controller is out of date.
      if (deviceController.IsOutOfDate)
      {
        yield break;
      }

      if (String.IsNullOrEmpty(deviceController.FirmwareVersion))
      {
        yield break;
      }

      var kinematicMachines = deviceController.ActiveDevices.OfType<IKinematicMachine>();

      // Without robot no safety needed
      var kinematicMachineAreRemoteMasters = kinematicMachines.Any();
      // Continues as soon as one active device is an IKinematicMachine.
      if (!kinematicMachineAreRemoteMasters)
      {
        yield break;
      }

      // Krc4Pc controllers stop here; CreateSolutions offers fixes only for Krc4.
      if (deviceController.GetControllerGenerationType() == ControllerGenerationType.Krc4Pc)
      {
        yield break;
      }

      CommunicationDevices communicationInterface;
      // Only the controller active in the UI context uses GetCommunicationDevices; every other
      // controller, and every controller when nothing is active, goes through the
      // inactive-controller lookup.
      if (this.ActiveDeviceController != null && Equals(deviceController, this.ActiveDeviceController))
      {
        communicationInterface = this.communicationInterface.GetCommunicationDevices(deviceController);
      }
      else
      {
        // analysis for not active Controller (New/controller)
        communicationInterface = this.communicationInterface.GetCommunicationDevicesForInactiveController(deviceController);
      }

      var plausibilityRuleFactory = new PlausibilityRuleFactory(deviceController, communicationInterface);

      var reason = IsCommunicationInterfaceUniquelyDefined(plausibilityRuleFactory);

      // A null key means every rule passed.
      if (reason.IsNullOrWhiteSpace())
      {
        yield break;
      }

      // May be null, in which case the error is reported without fixes.
      Solution[] solutions = this.CreateSolutions(deviceController, reason);

      // The id is fixed per controller whichever rule failed, e.g. C1#NoCommunicationInterface,
      // while the failed rule's key selects the message text and the controller display name fills
      // its argument.
      yield
        return
          AnalyzerResult.Error(this, deviceController.Name + "#NoCommunicationInterface", this.SafetyWorkVisualResources.GetString(null, reason, deviceController.DisplayName), solutions);
    }

    /// <summary>
    /// Tries the rules in a fixed order, and the first unfulfilled rule decides the result, so that
    /// order sets which problem is reported when several apply. For example, a controller with no
    /// safety interface reports NoSafetyCommunicationInterface and no pairing rule is evaluated.
    /// Returns null when all eight rules pass.
    /// </summary>
    internal static string IsCommunicationInterfaceUniquelyDefined(IPlausibilityRuleFactory plausibilityRuleFactory)
    {
      // Hardware check

      if (plausibilityRuleFactory == null)
      {
        throw new ArgumentNullException("plausibilityRuleFactory");
      }

      var anySafetyInterfaceRule = plausibilityRuleFactory.CreateRule<HasAnySafetyInterfaceRule>();
      if (!anySafetyInterfaceRule.Fulfilled())
        return SafetyConfigConstants.NoSafetyCommunicationInterface;

      var sibExtendedWithSibRule = plausibilityRuleFactory.CreateRule<HasSibExtendedWithSibRule>();
      if (!sibExtendedWithSibRule.Fulfilled())
        return SafetyConfigConstants.SIBExtendedNeedsSIB;

      var sibWithoutCipSafetyRule = plausibilityRuleFactory.CreateRule<HasSibWithoutCipSafetyRule>();
      if (!sibWithoutCipSafetyRule.Fulfilled())
        return SafetyConfigConstants.SIBAndCIPSafetyNotAllowed;

      var sibWithoutProfisafeRule = plausibilityRuleFactory.CreateRule<HasSibWithoutProfisafeRule>();
      if (!sibWithoutProfisafeRule.Fulfilled())
        return SafetyConfigConstants.SIBAndProfisafeNotAllowed;

      var sibWithoutFsoeRule = plausibilityRuleFactory.CreateRule<HasSibWithoutFsoeRule>();
      if (!sibWithoutFsoeRule.Fulfilled())
        return SafetyConfigConstants.SIBAndFSoENotAllowed;

      var profisafeWithoutFsoeRule = plausibilityRuleFactory.CreateRule<HasProfisafeWithoutFsoeRule>();
      if (!profisafeWithoutFsoeRule.Fulfilled())
        return SafetyConfigConstants.ProfisafeAndFSoENotAllowed;

      var cipSafetyWithoutFsoeRule = plausibilityRuleFactory.CreateRule<HasCipSafetyWithoutFsoeRule>();
      if (!cipSafetyWithoutFsoeRule.Fulfilled())
        return SafetyConfigConstants.CIPSafetyAndFSoENotAllowed;

      var profisafeWithoutCipSafetyRule = plausibilityRuleFactory.CreateRule<HasProfisafeWithoutCipSafetyRule>();
      if (!profisafeWithoutCipSafetyRule.Fulfilled())
        return SafetyConfigConstants.ProfisafeAndCIPSafetyNotAllowed;

      return null;
    }

    /// <summary>
    /// Returns false when the data is not a CommandInfos or its provider has no add command.
    /// Otherwise it adds each component in array order, so a SIB plus extended pair adds the SIB
    /// first.
    /// </summary>
    private static bool Add(object data)
    {
      var commandInfos = data as CommandInfos;
      var addComponentCommand = commandInfos?.Provider.GetCommand<IAddControllerComponentCommand>();

      if (addComponentCommand == null)
      {
        return false;
      }
      else
      {
        foreach (var component in commandInfos.Components)
        {
          addComponentCommand.Execute(commandInfos.Controller, component);
        }
        return true;
      }
    }

    /// <summary>
    /// Maps a failed rule key to fixes for Krc4 controllers. Both SIB boards are looked up before
    /// the branch is chosen. Keys for Profisafe, CIP Safety and FSoE pairings without a SIB fall
    /// through to null, so those errors come without fixes.
    /// </summary>
    private Solution[] CreateC4Solutions(IDeviceController deviceController, ICatalog controllersCatalog, string reason)
    {
      var sib = CatalogService.GetElement<IControllerComponent>("Safety Interface Board SIB Standard (SION-SIB-STD)", controllersCatalog);
      var sibe = CatalogService.GetElement<IControllerComponent>("Safety Interface Board SIB Extended (SION-SIB-EXT)", controllersCatalog);

      if (reason == SafetyConfigConstants.NoSafetyCommunicationInterface)
      {
        // Standard and MasterHand subtypes get one CIB fix; every other subtype gets two choices:
        // a SIB alone, or a SIB with its extension.
        if (deviceController.GetControllerSubtype() == ControllerSubtype.Standard || deviceController.GetControllerSubtype() == ControllerSubtype.MasterHand)
        {
          var cib = CatalogService.GetElement<IControllerComponent>("CIB SR Safety Modul (SION-CIB-SR)", controllersCatalog);
          return new[]
          {
            new Solution(this.SafetyWorkVisualResources.GetString(null, "UseSafetyInterface", "CIB SR Safety Modul (SION-CIB-SR)"), Add, new CommandInfos(deviceController, this.CommandProvider, cib))
          };
        }
        else
        {
          return new[]
          {
            new Solution(this.SafetyWorkVisualResources.GetString(null, "UseSafetyInterface", "Safety Interface Board Standard (SION-SIB-STD)"), Add, new CommandInfos(deviceController, this.CommandProvider, sib)),
            new Solution(this.SafetyWorkVisualResources.GetString(null, "UseSafetyInterface", "Safety Interface Board Extended (SION-SIB-EXT)"), Add, new CommandInfos(deviceController, this.CommandProvider, sib, sibe))
          };
        }   
      }
      if (reason == SafetyConfigConstants.SIBExtendedNeedsSIB)
      {
        return new[]
        {
          new Solution(this.SafetyWorkVisualResources.GetString(null, "UseSafetyInterface", "Safety Interface Board Standard (SION-SIB-STD)"), Add, new CommandInfos(deviceController, this.CommandProvider, sib))
        };
      }

      // For each of the three SIB conflicts the fix removes the SIB boards; the CommandInfos holds
      // no components because RemoveCibComponents finds them itself.
      if (reason == SafetyConfigConstants.SIBAndProfisafeNotAllowed || reason == SafetyConfigConstants.SIBAndCIPSafetyNotAllowed || reason == SafetyConfigConstants.SIBAndFSoENotAllowed)
      {
        return new[]
      {
          new Solution(this.SafetyWorkVisualResources.GetString(null, "RemoveSibAndSibExt"), RemoveCibComponents, new CommandInfos(deviceController, this.CommandProvider))
        };
      }

      return null;
    }

    /// <summary>
    /// Returns null, meaning no fixes, when the controllers catalog is missing, the provider has no
    /// add command, or the controller is not Krc4. The add command is only tested for presence
    /// here; Add fetches it again when a fix runs.
    /// </summary>
    private Solution[] CreateSolutions(IDeviceController deviceController, string reason)
    {
      if (!CatalogService.ContainsCatalog("LandaliaControllers"))
      {
        return null;
      }

      var controllersCatalog = CatalogService.GetCatalog("LandaliaControllers");

      var addComponentCommand = CommandProvider.GetCommand<IAddControllerComponentCommand>();
      if (addComponentCommand == null)
      {
        return null;
      }

      if (deviceController.GetControllerGenerationType() == ControllerGenerationType.Krc4)
      {
        return this.CreateC4Solutions(deviceController, controllersCatalog, reason);
      }

      return null;
    }

    /// <summary>
    /// Carries everything a fix action needs; the params array lets it hold zero, one or two
    /// components.
    /// </summary>
    class CommandInfos
    {
      public CommandInfos(IDeviceController controller, ICommandProvider provider, params IControllerComponent[] components)
      {
        this.Controller = controller;
        this.Provider = provider;
        this.Components = components;
      }

      public IDeviceController Controller { get; }

      public ICommandProvider Provider { get; }

      public IControllerComponent[] Components { get; }
    }

    /// <summary>
    /// Removes every component whose type is exactly the standard or extended SIB type, and returns
    /// true even when none matched.
    /// </summary>
    private bool RemoveCibComponents(object data)
    {
      var commandInfos = data as CommandInfos;
      if (commandInfos == null)
      {
        return false;
      }

      // Matches are gathered before any delete runs, so no deletion happens while
      // ControllerComponents is being enumerated.
      var componentsToBeRemoved = new List<IControllerComponent>();

      foreach (var component in commandInfos.Controller.ControllerComponents)
      {
        if (component.ComponentType == "SION-SIB-STD" || component.ComponentType == "SION-SIB-EXT")
        {
          componentsToBeRemoved.Add(component);
        }
      }

      // All deletes share one OsTrans scope, with a single EndUpdate after the last one.
      using (var transaction = new OsTrans(commandInfos.Controller))
      {
        var removeCommand = commandInfos.Provider.GetCommand<IDeleteControllerComponentCommand>();
        componentsToBeRemoved.ForEach(removeCommand.Execute);
        transaction.EndUpdate();
      }
      return true;
    }
    #endregion Overrides of AnalyzerBase<IDeviceController>

    #endregion Methods
  }
}
