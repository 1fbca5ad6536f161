using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.Misc;
using BelneVel.Common.LockHandling;
using BelneVel.MadaConfiguration.FileGenerators;
using BelneVel.MadaConfiguration.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;

namespace BelneVel.MadaConfiguration.ViewModel
{
  /// <summary>
  /// ViewModel fuer die Landalia-Kinematische Kette.
  /// </summary>
  public sealed class KinematicNodeViewModel : DomainObjectViewModel<IKinematicNode>
  {
    /// <summary>
    /// Backing field to Brake test parameter validation context.
    /// </summary>
    private IValidationContext brakeTestValidationContext;

    /// <summary>
    /// Initializes a new instance of the <see cref="KinematicNodeViewModel" /> class.
    /// </summary>
    /// <param name="kinematicNode">Das DomainObject von dem die ViewModels abgeleitet werden sollen.</param>
    /// <param name="serviceProvider">The service provider.</param>
    /// <param name="resolveResource">The resource resolver.</param>
    public KinematicNodeViewModel(IKinematicNode kinematicNode, IServiceProvider serviceProvider, Func<string, string> resolveResource) : this(null, kinematicNode, serviceProvider, resolveResource, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="KinematicNodeViewModel" /> class.
    /// </summary>
    /// <param name="machineViewModel">The machine that the provided kinematic node is part of.</param>
    /// <param name="kinematicNode">Das DomainObject von dem die ViewModels abgeleitet werden sollen.</param>
    /// <param name="serviceProvider">The service provider.</param>
    /// <param name="resolveResource">The resource resolver.</param>
    /// <param name="canParameterEditCondition">The parameter edit condition (may be null).</param>
    public KinematicNodeViewModel(KinematicMachineViewModel machineViewModel, IKinematicNode kinematicNode, IServiceProvider serviceProvider, Func<string, string> resolveResource, LockCondition canParameterEditCondition) : base(kinematicNode, serviceProvider, resolveResource, canParameterEditCondition)
    {
      // Parameter verwalten
      Dictionary<IDomainObject, PropertyViewModel> knownParaList = GetMachineNodeModels(machineViewModel);

      // Each own parameter is swapped for the machine view model's instance with the same owner,
      // so node and machine share one view model and edits stay in sync.
      foreach (PropertyViewModel parameter in GetParameters())
      {
        // Lookup is by owning domain object; with no machine view model the dictionary is empty
        // and every own parameter is used.
        if (knownParaList.TryGetValue(parameter.PropertyOwner, out PropertyViewModel fallbackParameter))
        {
          // The dirty handler is attached to whichever instance is actually added, so changes made
          // through the machine view model also reach this node.
          fallbackParameter.IsDirtyChanged += OnParameterIsDirtyChanged;
          Parameters.Add(fallbackParameter);
        }
        else
        {
          parameter.IsDirtyChanged += OnParameterIsDirtyChanged;
          Parameters.Add(parameter);
        }
      }

      // Get parameter of the master drive of the kinematic node
      if (kinematicNode.MasterDrive != null)
      {
        // Master drive parameters come after the node's own ones; the empty strings and the 1 are
        // passed as they stand.
        AddDriveParameters(string.Empty, string.Empty, kinematicNode.MasterDrive, 1);
      }

      // Must run after all parameters are added, because the brake test lookups search the filled
      // Parameters collection.
      InitializeBrakeTestValidationContext(resolveResource);
    }

    /// <summary>
    /// Gets the MADA services depending on the catalog location.
    /// </summary>
    public IMadaServices MadaServices
    {
      get
      {
        // Nodes without a machine or controller, as when edited in the catalog editor, fall back
        // to the catalog editor environment.
        if (DomainObject.KinematicMachine == null || DomainObject.KinematicMachine.Controller == null)
        {
          return BelneVel.AtomsServices.ExtensionMethods.DomainObjectExtensions.GetService<IMadaServicesFactory>(DomainObject).GetMadaServices(new CatalogEditorEnvironmentContext());
        }

        return BelneVel.AtomsServices.ExtensionMethods.DomainObjectExtensions.GetService<IMadaServicesFactory>(DomainObject).GetMadaServices(DomainObject.KinematicMachine.Controller);
      }
    }

    /// <summary>
    /// Gets brake test parameters validation context.
    /// </summary>
    public IValidationContext BrakeTestValidationContext
    {
      get => brakeTestValidationContext;
      set => brakeTestValidationContext = value;
    }

    /// <summary>
    /// Builds an owner-to-view-model map over the machine's whole parameter tree; returns an empty
    /// map when no machine view model is given.
    /// </summary>
    private static Dictionary<IDomainObject, PropertyViewModel> GetMachineNodeModels(
      KinematicMachineViewModel machineViewModel)
    {
      Dictionary<IDomainObject, PropertyViewModel> knownParaList
        = new Dictionary<IDomainObject, PropertyViewModel>();

      if (machineViewModel != null)
      {
        foreach (PropertyViewModel pm in GetModels(machineViewModel.Parameters))
        {
          // If several models share an owner, the first one met in depth-first order wins; later
          // ones are skipped instead of throwing on a duplicate key.
          if (!knownParaList.ContainsKey(pm.PropertyOwner))
          {
            knownParaList.Add(pm.PropertyOwner, pm);
          }
        }
      }

      return knownParaList;
    }

    /// <summary>
    /// Depth-first walk: yields each model before the items nested in it, at any depth.
    /// </summary>
    private static IEnumerable<PropertyViewModel> GetModels(IEnumerable<PropertyViewModel> parameters)
    {
      foreach (var model in parameters)
      {
        yield return model;

        var items = model as ItemsPropertyViewModel;
        if (items != null)
        {
          foreach (var item in GetModels(items.Items))
          {
            yield return item;
          }
        }
      }
    }

    /// <summary>
    /// Leaves the context null unless both brake test parameters exist and the controller firmware
    /// is at least 8.5.0; consumers must handle null.
    /// </summary>
    private void InitializeBrakeTestValidationContext(Func<string, string> resolveResource)
    {
      var brakeTestActivated = GetBrakeTestActivatedParameter();
      var motionDriverSimulation = GetMotionDriverSimulationParameter();

      if (brakeTestActivated == null || motionDriverSimulation == null)
      {
        BrakeTestValidationContext = null;
        return;
      }

      Version minimalRequiredVersion = new Version(8, 5, 0);
      // A node with no machine or no controller is treated like too-old firmware.
      if (DomainObject.KinematicMachine?.Controller == null ||
          !ElementVersionCheck.HasMinimalRequiredFirmwareVersion(
            DomainObject.KinematicMachine.Controller,
            minimalRequiredVersion))
      {
        BrakeTestValidationContext = null;
        return;
      }

      // Decoupling capability is taken once here; later changes to DecouplingPossible do not reach
      // this context.
      BrakeTestValidationContext = new BrakeTestValidationContext(
        resolveResource,
        DomainObject.DecouplingPossible);

      BrakeTestValidationContext.Add(brakeTestActivated);
      BrakeTestValidationContext.Add(motionDriverSimulation);
    }

    private PropertyViewModel GetMotionDriverSimulationParameter()
    {
      // The id is matched exactly and case-sensitively; the first match wins.
      return Parameters.FirstOrDefault(param => param.Id == "MotionDriverSimulation");
    }

    private PropertyViewModel GetBrakeTestActivatedParameter()
    {
      return Parameters.FirstOrDefault(param => param.Id == "BrakeTestActivated");
    }
  }
}
